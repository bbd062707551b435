using p5rpc.freecam.Configuration;
using Reloaded.Hooks.ReloadedII.Interfaces;
using Reloaded.Mod.Interfaces;

namespace p5rpc.freecam.Template
{
    /// <summary>
    /// The mod's entry point, called by the mod loader.
    /// </summary>
    public class Startup : IMod
    {
        private ModBase _mod = new Mod();

        public void StartEx(IModLoaderV1 loaderApi, IModConfigV1 modConfig)
        {
            var modLoader = (IModLoader)loaderApi;
            var config = (IModConfig)modConfig;
            IReloadedHooks? hooks = null;
            modLoader.GetController<IReloadedHooks>()?.TryGetTarget(out hooks);

            var configuration = Config.FromFile(modLoader.GetModConfigDirectory(config.ModId));
            configuration.ConfigurationUpdated += updated => _mod.ConfigurationUpdated(updated);

            _mod = new Mod(new ModContext
            {
                ModLoader = modLoader,
                Hooks = hooks,
                Logger = modLoader.GetLogger(),
                Owner = this,
                Configuration = configuration,
                ModConfig = config,
            });
        }
    }
}
