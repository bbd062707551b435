using p5rpc.freecam.Configuration;
using Reloaded.Hooks.ReloadedII.Interfaces;
using Reloaded.Mod.Interfaces;

namespace p5rpc.freecam.Template
{
    /// <summary>
    /// What the mod is given when it is created.
    /// </summary>
    public class ModContext
    {
        public IModLoader ModLoader { get; set; } = null!;
        public IReloadedHooks? Hooks { get; set; }
        public ILogger Logger { get; set; } = null!;
        public IMod Owner { get; set; } = null!;
        public Config Configuration { get; set; } = null!;
        public IModConfig ModConfig { get; set; } = null!;
    }
}
