// Stand-in for Reloaded.Hooks: the process's "code at address" table takes the place of the game's
// machine code, and a hook replaces the function pointer at its address instead of patching code.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Reloaded.Hooks.Definitions
{
    public interface IHook<T>
    {
        nint OriginalFunctionWrapperAddress { get; }
        IHook<T> Activate();
    }
}

namespace Reloaded.Hooks.ReloadedII.Interfaces
{
    using Reloaded.Hooks.Definitions;

    public interface IReloadedHooks
    {
        IHook<T> CreateHook<T>(T function, long address) where T : System.Delegate;
    }

    public class ReloadedHooks : IReloadedHooks
    {
        /// <summary>The code at each address of the game: the game fills it and calls through it.</summary>
        public static readonly Dictionary<nint, nint> Code = new();

        public IHook<T> CreateHook<T>(T function, long address) where T : System.Delegate => new Hook<T>(function, (nint)address);

        private class Hook<T>(T function, nint address) : IHook<T> where T : System.Delegate
        {
            public nint OriginalFunctionWrapperAddress { get; private set; }

            public IHook<T> Activate()
            {
                OriginalFunctionWrapperAddress = Code[address];
                Code[address] = Marshal.GetFunctionPointerForDelegate(function);
                return this;
            }
        }
    }
}
