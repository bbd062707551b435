// Stand-in for the Reloaded-II host: loads a mod from a folder (its ModConfig.json), starts it,
// runs the scans it queued, then tells it the loader is initialised. Serves the hooks and
// scanner services (a name in `without` leaves that one out) and a console logger.
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text.Json;
using Reloaded.Hooks.ReloadedII.Interfaces;
using Reloaded.Memory.SigScan.ReloadedII.Interfaces;
using Reloaded.Mod.Interfaces;

namespace Reloaded.Mod.Loader
{
    public class Loader(string folder, params string[] without) : IModLoader
    {
        private readonly ReloadedHooks _hooks = new();
        private readonly StartupScanner _scanner = new();
        private readonly ConsoleLogger _logger = new();

        public event Action? OnModLoaderInitialized;
        public event Action<IModV1, IModConfigV1>? ModLoading;

        public void Load()
        {
            var config = JsonSerializer.Deserialize<ModConfig>(File.ReadAllText(Path.Combine(folder, "ModConfig.json")))!;
            var assembly = Assembly.LoadFrom(Path.Combine(folder, config.ModDll));
            foreach (var type in assembly.GetTypes())
            {
                if (!typeof(IMod).IsAssignableFrom(type))
                    continue;
                var mod = (IMod)Activator.CreateInstance(type)!;
                try
                {
                    mod.StartEx(this, config);
                }
                catch (Exception e)
                {
                    _logger.WriteLine($"[Reloaded] Failed to start {config.ModId}: {e.Message}");
                    return;
                }
            }
            _scanner.Run();
            OnModLoaderInitialized?.Invoke();
        }

        public ILogger GetLogger() => _logger;

        public WeakReference<T>? GetController<T>() where T : class
        {
            object? service = typeof(T) == typeof(IReloadedHooks) ? (Array.IndexOf(without, "hooks") < 0 ? _hooks : null)
                : typeof(T) == typeof(IStartupScanner) ? (Array.IndexOf(without, "scanner") < 0 ? _scanner : null) : null;
            return service == null ? null : new WeakReference<T>((T)service);
        }

        public string GetDirectoryForModId(string modId) => folder;

        public string GetModConfigDirectory(string modId) => Path.Combine(folder, "User", modId);

        private class ModConfig : IModConfig
        {
            public string ModId { get; set; } = "";
            public string ModDll { get; set; } = "";
        }

        private class ConsoleLogger : ILogger
        {
            public void WriteLine(string message) => Console.WriteLine(message);
            public void WriteLineAsync(string message, Color color) => Console.WriteLine(message);
            public void WriteAsync(string message, Color color) => Console.Write(message);
        }
    }
}
