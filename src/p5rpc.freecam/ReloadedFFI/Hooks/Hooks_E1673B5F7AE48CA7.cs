/*
 * Binds the native p5r_freecam functions for the battle camera update: a hook registration taking
 * a (byte*, byte*, float) callback, a user registration taking an nuint callback, the callable
 * export, and setup_battle_hooks, which takes no arguments and returns nothing.
 */
using System.Runtime.InteropServices;
namespace p5rpc.freecam.ReloadedFFI.Hooks
{
    internal static class Hooks_E1673B5F7AE48CA7
    {
        const string __DllName = "p5r_freecam";
        internal unsafe delegate void btl_camera_updateDelegate(byte* p_this, byte* p_pkg, float delta);
        internal delegate void setup_battle_hooksDelegate();
        /// <summary>
        /// The hook callback needs its three parameters in this order, two pointers then the float
        /// delta, to match btl_camera_update; with C# function pointers any mismatch is a compile
        /// error.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_BTL_CAMERA_UPDATE", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_BTL_CAMERA_UPDATE(delegate* unmanaged[Stdcall]<byte*, byte*, float, void> cb);
        [DllImport(__DllName, EntryPoint = "__USER_SET_BTL_CAMERA_UPDATE", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __USER_SET_BTL_CAMERA_UPDATE(delegate* unmanaged[Stdcall]<nuint, void> cb);
        [DllImport(__DllName, EntryPoint = "btl_camera_update", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void btl_camera_update(byte* p_this, byte* p_pkg, float delta);
        /// <summary>
        /// No unsafe modifier is needed here because this import involves no pointers.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "setup_battle_hooks", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal static extern void setup_battle_hooks();
    }
}
