// Stand-in for Reloaded.Mod.Interfaces: the loader's types with only the members P5R Freecam calls.
using System;
using System.Drawing;

namespace Reloaded.Mod.Interfaces
{
    public interface IModLoaderV1
    {
        ILogger GetLogger();
    }

    public interface IModLoader : IModLoaderV1
    {
        event Action OnModLoaderInitialized;
        event Action<IModV1, IModConfigV1> ModLoading;
        WeakReference<T>? GetController<T>() where T : class;
        string GetDirectoryForModId(string modId);
        string GetModConfigDirectory(string modId);
    }

    public interface ILogger
    {
        void WriteLine(string message);
        void WriteLineAsync(string message, Color color);
        void WriteAsync(string message, Color color);
    }

    public interface IModV1
    {
        void StartEx(IModLoaderV1 loaderApi, IModConfigV1 modConfig);
    }

    public interface IMod : IModV1 { }

    public interface IModConfigV1
    {
        string ModId { get; }
    }

    public interface IModConfig : IModConfigV1 { }
}
