/*
 * Declares P/Invoke bindings into the native p5r_freecam library for the event command name, five
 * event camera functions and the event state loop, all using stdcall and exact export names. Most
 * groups come as a set: a __HOOK_SET_ entry taking an unmanaged callback with the same parameters
 * and return type as the matching plain export, a __USER_SET_ entry taking a callback that
 * receives one nuint, and the plain export itself, which managed code can call directly. The two
 * lower-case set_ entries take an nuint and return a byte pointer. The delegate types repeat each
 * export's signature as managed delegates.
 */
using System.Runtime.InteropServices;
namespace p5rpc.freecam.ReloadedFFI.Hooks
{
    internal static class Hooks_8466F944FB6E9AD4
    {
        /// <summary>
        /// Library name shared by every import in the class; on Windows the runtime appends .dll
        /// when resolving it.
        /// </summary>
        const string __DllName = "p5r_freecam";
        /// <summary>
        /// Managed delegate types, one per bound native function, each mirroring that export's
        /// parameter and return types; the byte pointers are raw native addresses passed through
        /// unchanged.
        /// </summary>
        internal unsafe delegate byte* set_event_command_nameDelegate(nuint ofs);
        internal unsafe delegate bool camera_move_direct_func_1_0Delegate(byte* p_work);
        internal unsafe delegate bool camera_set_asset_func_1_0Delegate(byte* p_work);
        internal unsafe delegate bool camera_set_direct_func_1_0Delegate(byte* p_work);
        internal unsafe delegate bool camera_set_field_func_1_0Delegate(byte* p_work);
        internal unsafe delegate bool camera_shake_func_1_0Delegate(byte* p_work);
        internal unsafe delegate byte* set_evt_state_loopDelegate(nuint ofs);
        /// <summary>
        /// Matches both EvtStateLoop and the callback type of __HOOK_SET_EVTSTATELOOP: a byte
        /// pointer and a float in, a 64-bit unsigned value out.
        /// </summary>
        internal unsafe delegate ulong EvtStateLoopDelegate(byte* p_task, float delta);
        /// <summary>
        /// Takes a pointer-sized unsigned integer and returns a raw byte pointer; no marshalling or
        /// null check happens on this side, so callers must handle the result themselves.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "set_event_command_name", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern byte* set_event_command_name(nuint ofs);
        /// <summary>
        /// Unlike the other hook setters, this one takes its callback as a plain nuint, so the
        /// compiler does not check that the address refers to a function of any particular
        /// signature.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_EVENT_COMMAND_TYPES_HOOK", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal static extern void __HOOK_SET_EVENT_COMMAND_TYPES_HOOK(nuint cb);
        /// <summary>
        /// The callback must be an unmanaged stdcall function taking byte* and returning bool, the
        /// same shape as camera_move_direct_func_1_0; in C# such a pointer comes from &amp; on a
        /// static method marked UnmanagedCallersOnly with a matching signature.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_CAMERA_MOVE_DIRECT_FUNC_1_0", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_CAMERA_MOVE_DIRECT_FUNC_1_0(delegate* unmanaged[Stdcall]<byte*, bool> cb);
        /// <summary>
        /// The __USER_SET_ callback has a different shape from the hook callback: it receives one
        /// nuint and returns nothing.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "__USER_SET_CAMERA_MOVE_DIRECT_FUNC_1_0", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __USER_SET_CAMERA_MOVE_DIRECT_FUNC_1_0(delegate* unmanaged[Stdcall]<nuint, void> cb);
        /// <summary>
        /// MarshalAs U1 makes the runtime read the bool result as a single byte rather than as the
        /// default four-byte Win32 BOOL.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "camera_move_direct_func_1_0", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static extern bool camera_move_direct_func_1_0(byte* p_work);
        /// <summary>
        /// The asset, direct, shake and field groups repeat the move-direct pattern exactly: hook
        /// setter, user setter, and a U1-marshalled bool export, all taking the same byte* work
        /// pointer.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_CAMERA_SET_ASSET_FUNC_1_0", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_CAMERA_SET_ASSET_FUNC_1_0(delegate* unmanaged[Stdcall]<byte*, bool> cb);
        [DllImport(__DllName, EntryPoint = "__USER_SET_CAMERA_SET_ASSET_FUNC_1_0", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __USER_SET_CAMERA_SET_ASSET_FUNC_1_0(delegate* unmanaged[Stdcall]<nuint, void> cb);
        [DllImport(__DllName, EntryPoint = "camera_set_asset_func_1_0", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static extern bool camera_set_asset_func_1_0(byte* p_work);
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_CAMERA_SET_DIRECT_FUNC_1_0", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_CAMERA_SET_DIRECT_FUNC_1_0(delegate* unmanaged[Stdcall]<byte*, bool> cb);
        [DllImport(__DllName, EntryPoint = "__USER_SET_CAMERA_SET_DIRECT_FUNC_1_0", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __USER_SET_CAMERA_SET_DIRECT_FUNC_1_0(delegate* unmanaged[Stdcall]<nuint, void> cb);
        [DllImport(__DllName, EntryPoint = "camera_set_direct_func_1_0", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static extern bool camera_set_direct_func_1_0(byte* p_work);
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_CAMERA_SHAKE_FUNC_1_0", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_CAMERA_SHAKE_FUNC_1_0(delegate* unmanaged[Stdcall]<byte*, bool> cb);
        [DllImport(__DllName, EntryPoint = "__USER_SET_CAMERA_SHAKE_FUNC_1_0", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __USER_SET_CAMERA_SHAKE_FUNC_1_0(delegate* unmanaged[Stdcall]<nuint, void> cb);
        [DllImport(__DllName, EntryPoint = "camera_shake_func_1_0", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static extern bool camera_shake_func_1_0(byte* p_work);
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_CAMERA_SET_FIELD_FUNC_1_0", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_CAMERA_SET_FIELD_FUNC_1_0(delegate* unmanaged[Stdcall]<byte*, bool> cb);
        [DllImport(__DllName, EntryPoint = "__USER_SET_CAMERA_SET_FIELD_FUNC_1_0", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __USER_SET_CAMERA_SET_FIELD_FUNC_1_0(delegate* unmanaged[Stdcall]<nuint, void> cb);
        [DllImport(__DllName, EntryPoint = "camera_set_field_func_1_0", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static extern bool camera_set_field_func_1_0(byte* p_work);
        /// <summary>
        /// Same shape as set_event_command_name: an nuint in, a byte pointer out.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "set_evt_state_loop", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern byte* set_evt_state_loop(nuint ofs);
        /// <summary>
        /// The hook callback shares EvtStateLoop's signature, (byte*, float) returning ulong; this
        /// group has no __USER_SET_ counterpart.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_EVTSTATELOOP", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_EVTSTATELOOP(delegate* unmanaged[Stdcall]<byte*, float, ulong> cb);
        /// <summary>
        /// The delta is passed as a 32-bit float under stdcall, and the ulong result comes back
        /// unmarshalled as a 64-bit value.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "EvtStateLoop", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern ulong EvtStateLoop(byte* p_task, float delta);
    }
}
