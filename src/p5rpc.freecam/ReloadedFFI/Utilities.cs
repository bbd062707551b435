using System.Runtime.InteropServices;
namespace p5rpc.freecam.ReloadedFFI
{
    internal static class Utilities
    {
        const string __DllName = "p5r_freecam";
        [DllImport(__DllName, EntryPoint = "set_current_process", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal static extern void set_current_process();
        [DllImport(__DllName, EntryPoint = "set_reloaded_logger_write", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void set_reloaded_logger_write(delegate* unmanaged[Stdcall]<nint, nint, int, int, byte, void> cb);
        [DllImport(__DllName, EntryPoint = "set_reloaded_logger_write_line", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void set_reloaded_logger_write_line(delegate* unmanaged[Stdcall]<nint, nint, int, int, byte, void> cb);
        [DllImport(__DllName, EntryPoint = "set_get_directory_for_mod", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void set_get_directory_for_mod(delegate* unmanaged[Stdcall]<nint> cb);
        [DllImport(__DllName, EntryPoint = "set_get_config_directory", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void set_get_config_directory(delegate* unmanaged[Stdcall]<nint> cb);
        [DllImport(__DllName, EntryPoint = "set_free_csharp_string", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void set_free_csharp_string(delegate* unmanaged[Stdcall]<nint, void> cb);
        [DllImport(__DllName, EntryPoint = "set_find_pattern", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        internal unsafe static extern void set_find_pattern(delegate* unmanaged[Stdcall]<nint, nint, int, nint> cb);
    }
}
