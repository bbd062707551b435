using System.Runtime.InteropServices;
namespace p5rpc.freecam.ReloadedFFI.Hooks
{
    internal static class Hooks_631BA9466019723E
    {
        const string __DllName = "p5r_freecam";
        internal unsafe delegate byte* setTITLE_RES_PROC_LOOPDelegate(nuint ofs);
        internal unsafe delegate ulong TITLE_RES_PROC_LOOPDelegate(byte* p_task);
        internal unsafe delegate byte* setFUN_141475500Delegate(nuint ofs);
        internal delegate void FUN_141475500Delegate(nuint param_1, nuint param_2, nuint param_3, nuint param_4, nuint param_5, nuint param_6, nuint param_7, nuint param_8, nuint param_9);
        [DllImport(__DllName, EntryPoint = "setTITLE_RES_PROC_LOOP", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern byte* setTITLE_RES_PROC_LOOP(nuint ofs);
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_TITLE_RES_PROC_LOOP", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_TITLE_RES_PROC_LOOP(delegate* unmanaged[Stdcall]<byte*, ulong> cb);
        [DllImport(__DllName, EntryPoint = "TITLE_RES_PROC_LOOP", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern ulong TITLE_RES_PROC_LOOP(byte* p_task);
        [DllImport(__DllName, EntryPoint = "setFUN_141475500", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern byte* setFUN_141475500(nuint ofs);
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_FUN_141475500", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_FUN_141475500(delegate* unmanaged[Stdcall]<nuint, nuint, nuint, nuint, nuint, nuint, nuint, nuint, nuint, void> cb);
        [DllImport(__DllName, EntryPoint = "FUN_141475500", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal static extern void FUN_141475500(nuint param_1, nuint param_2, nuint param_3, nuint param_4, nuint param_5, nuint param_6, nuint param_7, nuint param_8, nuint param_9);
    }
}
