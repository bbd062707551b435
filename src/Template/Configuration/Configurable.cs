using System;
using System.IO;
using System.Text.Json;

namespace p5rpc.freecam.Template.Configuration
{
    /// <summary>
    /// A configuration kept in Config.json in the mod's config directory.
    /// </summary>
    public class Configurable<TParentType> where TParentType : Configurable<TParentType>, new()
    {
        /// <summary>
        /// Raised with the new configuration when Config.json changes.
        /// </summary>
        public event Action<TParentType>? ConfigurationUpdated;

        private FileSystemWatcher? _watcher;

        /// <summary>
        /// Loads Config.json from the directory, writing the defaults when it is absent, and watches it.
        /// </summary>
        public static TParentType FromFile(string directory)
        {
            var path = Path.Combine(directory, "Config.json");
            // The directory must exist before the default file is written and before the watcher
            // is made, since FileSystemWatcher's constructor throws for a missing directory.
            Directory.CreateDirectory(directory);
            if (!File.Exists(path))
                File.WriteAllText(path, JsonSerializer.Serialize(new TParentType()));

            var config = JsonSerializer.Deserialize<TParentType>(File.ReadAllText(path))!;
            config._watcher = new FileSystemWatcher(directory, "Config.json") { EnableRaisingEvents = true };
            config._watcher.Changed += (_, _) =>
            {
                try
                {
                    // Each change delivers a new instance, so the one FromFile returned keeps its
                    // first values. A single save may raise Changed more than once.
                    config.ConfigurationUpdated?.Invoke(JsonSerializer.Deserialize<TParentType>(File.ReadAllText(path))!);
                }
                catch (Exception e) when (e is JsonException or IOException)
                {
                    // The file is still being written or held; its next change brings the whole of it.
                }
            };
            return config;
        }
    }
}
