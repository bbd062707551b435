/*
 * Binds the same native p5r_freecam library for functions named after field PC movement, four
 * fldmain exec steps, six panel and draw updates, the GFD platform hook, the field proc table and
 * camera fovy. The exec and update groups each expose a typed __HOOK_SET_ callback registration,
 * an nuint-taking __USER_SET_ registration and a directly callable export with the identical
 * signature. fldPCMoveUpdate and gfdCameraSetFovy instead have a setter taking an nuint, a hook
 * registration and the export. The platform hook and proc table register their callback as a raw
 * nuint. The class holds no state of its own, so every call is forwarded straight to native code.
 */
using System.Runtime.InteropServices;
namespace p5rpc.freecam.ReloadedFFI.Hooks
{
    internal static class Hooks_C66B66604F72DA2A
    {
        /// <summary>
        /// Library name shared by every import below.
        /// </summary>
        const string __DllName = "p5r_freecam";
        /// <summary>
        /// Same setter shape as the event loop's: an nuint in, a byte pointer out; it pairs with
        /// the void-returning fldPCMoveUpdate.
        /// </summary>
        internal unsafe delegate byte* setfldPCMoveUpdateDelegate(nuint ofs);
        internal unsafe delegate void fldPCMoveUpdateDelegate(byte* p_task, float delta);
        /// <summary>
        /// The four exec delegates share one shape, a single byte* argument and a bool result,
        /// matching wholeExec, saveExec, logExec and campExec.
        /// </summary>
        internal unsafe delegate bool wholeExecDelegate(byte* p_fldmain);
        internal unsafe delegate bool saveExecDelegate(byte* p_fldmain);
        internal unsafe delegate bool logExecDelegate(byte* p_fldmain);
        internal unsafe delegate bool campExecDelegate(byte* p_fldmain);
        /// <summary>
        /// setGfdPlatformHook and setfldProcTable take an nuint and return a byte pointer, like
        /// setfldPCMoveUpdate.
        /// </summary>
        internal unsafe delegate byte* setGfdPlatformHookDelegate(nuint ofs);
        internal unsafe delegate byte* setfldProcTableDelegate(nuint ofs);
        /// <summary>
        /// The six update delegates share the shape (byte*, float) returning ulong, matching the
        /// panel map, date, mission, party panel, roadmap and panel tip exports; each of their hook
        /// setters requires a callback of exactly this type.
        /// </summary>
        internal unsafe delegate ulong fldPanelMapUpdateDelegate(byte* p_this, float delta);
        internal unsafe delegate ulong dateDrawUpdateDelegate(byte* p_this, float delta);
        internal unsafe delegate ulong missionDrawUpdateDelegate(byte* p_this, float delta);
        internal unsafe delegate ulong btlPartyPanelUpdateDelegate(byte* p_this, float delta);
        internal unsafe delegate ulong fldRoadmapUpdateDelegate(byte* p_this, float delta);
        internal unsafe delegate ulong fldPanelTipUpdateDelegate(byte* p_this, float delta);
        internal unsafe delegate byte* setGfdCameraSetFovyDelegate(nuint ofs);
        /// <summary>
        /// Returns void and takes a float after the camera pointer, so a hook for it must not
        /// return a value, unlike the update hooks.
        /// </summary>
        internal unsafe delegate void gfdCameraSetFovyDelegate(byte* p_camera, float fovy);
        /// <summary>
        /// The returned byte pointer is handed back raw; a null result is not checked here.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "setfldPCMoveUpdate", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern byte* setfldPCMoveUpdate(nuint ofs);
        /// <summary>
        /// The callback type has a void return; C# requires an exact signature match when taking a
        /// function pointer, so a method returning ulong or bool is rejected at compile time.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_FLDPCMOVEUPDATE", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_FLDPCMOVEUPDATE(delegate* unmanaged[Stdcall]<byte*, float, void> cb);
        /// <summary>
        /// This group has no __USER_SET_ entry, so only the hook registration and the direct call
        /// are available.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "fldPCMoveUpdate", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void fldPCMoveUpdate(byte* p_task, float delta);
        /// <summary>
        /// The hook callback takes the same byte* the export receives, and its bool result mirrors
        /// wholeExec's.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_WHOLEEXEC", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_WHOLEEXEC(delegate* unmanaged[Stdcall]<byte*, bool> cb);
        /// <summary>
        /// The user callback receives one nuint and returns nothing; every __USER_SET_ entry in
        /// this class uses this same signature.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "__USER_SET_WHOLEEXEC", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __USER_SET_WHOLEEXEC(delegate* unmanaged[Stdcall]<nuint, void> cb);
        /// <summary>
        /// U1 return marshalling reads the native result as one byte; without it the runtime would
        /// expect a four-byte BOOL.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "wholeExec", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static extern bool wholeExec(byte* p_fldmain);
        /// <summary>
        /// saveExec, logExec and campExec repeat wholeExec's trio of hook setter, user setter and
        /// export with the same types, so code written for one can be reused for the others by
        /// swapping the entry names.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_SAVEEXEC", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_SAVEEXEC(delegate* unmanaged[Stdcall]<byte*, bool> cb);
        [DllImport(__DllName, EntryPoint = "__USER_SET_SAVEEXEC", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __USER_SET_SAVEEXEC(delegate* unmanaged[Stdcall]<nuint, void> cb);
        [DllImport(__DllName, EntryPoint = "saveExec", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static extern bool saveExec(byte* p_fldmain);
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_LOGEXEC", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_LOGEXEC(delegate* unmanaged[Stdcall]<byte*, bool> cb);
        [DllImport(__DllName, EntryPoint = "__USER_SET_LOGEXEC", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __USER_SET_LOGEXEC(delegate* unmanaged[Stdcall]<nuint, void> cb);
        [DllImport(__DllName, EntryPoint = "logExec", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static extern bool logExec(byte* p_fldmain);
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_CAMPEXEC", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_CAMPEXEC(delegate* unmanaged[Stdcall]<byte*, bool> cb);
        [DllImport(__DllName, EntryPoint = "__USER_SET_CAMPEXEC", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __USER_SET_CAMPEXEC(delegate* unmanaged[Stdcall]<nuint, void> cb);
        [DllImport(__DllName, EntryPoint = "campExec", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static extern bool campExec(byte* p_fldmain);
        /// <summary>
        /// The setter's entry name is camel case while its registration is
        /// __HOOK_SET_GFD_PLATFORM_HOOK; with ExactSpelling each string must match the native
        /// export byte for byte.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "setGfdPlatformHook", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern byte* setGfdPlatformHook(nuint ofs);
        /// <summary>
        /// The callback is accepted as a raw address, so the compiler enforces no signature and
        /// passing the wrong kind of function only shows up at run time.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_GFD_PLATFORM_HOOK", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal static extern void __HOOK_SET_GFD_PLATFORM_HOOK(nuint cb);
        /// <summary>
        /// setfldProcTable and its registration follow the same raw-nuint pattern as the platform
        /// hook.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "setfldProcTable", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern byte* setfldProcTable(nuint ofs);
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_FLD_PROC_TABLE", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal static extern void __HOOK_SET_FLD_PROC_TABLE(nuint cb);
        /// <summary>
        /// The panel map, date, mission, party panel, roadmap and panel tip updates each have a
        /// hook setter taking a (byte*, float) callback that returns ulong, a user setter and a
        /// callable export.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_FLDPANELMAPUPDATE", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_FLDPANELMAPUPDATE(delegate* unmanaged[Stdcall]<byte*, float, ulong> cb);
        [DllImport(__DllName, EntryPoint = "__USER_SET_FLDPANELMAPUPDATE", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __USER_SET_FLDPANELMAPUPDATE(delegate* unmanaged[Stdcall]<nuint, void> cb);
        /// <summary>
        /// The ulong result is passed back unmarshalled as 64 bits, and the float delta as 32 bits.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "fldPanelMapUpdate", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern ulong fldPanelMapUpdate(byte* p_this, float delta);
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_DATEDRAWUPDATE", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_DATEDRAWUPDATE(delegate* unmanaged[Stdcall]<byte*, float, ulong> cb);
        [DllImport(__DllName, EntryPoint = "__USER_SET_DATEDRAWUPDATE", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __USER_SET_DATEDRAWUPDATE(delegate* unmanaged[Stdcall]<nuint, void> cb);
        [DllImport(__DllName, EntryPoint = "dateDrawUpdate", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern ulong dateDrawUpdate(byte* p_this, float delta);
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_MISSIONDRAWUPDATE", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_MISSIONDRAWUPDATE(delegate* unmanaged[Stdcall]<byte*, float, ulong> cb);
        [DllImport(__DllName, EntryPoint = "__USER_SET_MISSIONDRAWUPDATE", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __USER_SET_MISSIONDRAWUPDATE(delegate* unmanaged[Stdcall]<nuint, void> cb);
        [DllImport(__DllName, EntryPoint = "missionDrawUpdate", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern ulong missionDrawUpdate(byte* p_this, float delta);
        /// <summary>
        /// Although it is named for battle, this group has the same shape as the surrounding field
        /// update hooks and is registered the same way.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_BTLPARTYPANELUPDATE", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_BTLPARTYPANELUPDATE(delegate* unmanaged[Stdcall]<byte*, float, ulong> cb);
        [DllImport(__DllName, EntryPoint = "__USER_SET_BTLPARTYPANELUPDATE", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __USER_SET_BTLPARTYPANELUPDATE(delegate* unmanaged[Stdcall]<nuint, void> cb);
        [DllImport(__DllName, EntryPoint = "btlPartyPanelUpdate", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern ulong btlPartyPanelUpdate(byte* p_this, float delta);
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_FLDROADMAPUPDATE", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_FLDROADMAPUPDATE(delegate* unmanaged[Stdcall]<byte*, float, ulong> cb);
        [DllImport(__DllName, EntryPoint = "__USER_SET_FLDROADMAPUPDATE", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __USER_SET_FLDROADMAPUPDATE(delegate* unmanaged[Stdcall]<nuint, void> cb);
        [DllImport(__DllName, EntryPoint = "fldRoadmapUpdate", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern ulong fldRoadmapUpdate(byte* p_this, float delta);
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_FLDPANELTIPUPDATE", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_FLDPANELTIPUPDATE(delegate* unmanaged[Stdcall]<byte*, float, ulong> cb);
        [DllImport(__DllName, EntryPoint = "__USER_SET_FLDPANELTIPUPDATE", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __USER_SET_FLDPANELTIPUPDATE(delegate* unmanaged[Stdcall]<nuint, void> cb);
        [DllImport(__DllName, EntryPoint = "fldPanelTipUpdate", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern ulong fldPanelTipUpdate(byte* p_this, float delta);
        /// <summary>
        /// Same setter shape as the others in the class: an nuint in, a byte pointer out.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "setGfdCameraSetFovy", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern byte* setGfdCameraSetFovy(nuint ofs);
        /// <summary>
        /// The hook callback must match gfdCameraSetFovy exactly, taking a camera pointer and a
        /// float and returning nothing; this group has no __USER_SET_ entry.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "__HOOK_SET_GFDCAMERASETFOVY", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void __HOOK_SET_GFDCAMERASETFOVY(delegate* unmanaged[Stdcall]<byte*, float, void> cb);
        /// <summary>
        /// Calling the export passes fovy as a 32-bit float; no range check on the value happens on
        /// this side.
        /// </summary>
        [DllImport(__DllName, EntryPoint = "gfdCameraSetFovy", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void gfdCameraSetFovy(byte* p_camera, float fovy);
    }
}
