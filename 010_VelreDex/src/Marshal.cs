using System;

namespace VelreDex
{
    /// <summary>
    /// Forwards to System.Runtime.InteropServices.Marshal; host objects are released only when
    /// they are COM objects, so the stand-in's managed objects pass through.
    /// </summary>
    internal static class Marshal
    {
        public static int ReleaseComObject(object o)
        {
            return System.Runtime.InteropServices.Marshal.IsComObject(o) ? System.Runtime.InteropServices.Marshal.ReleaseComObject(o) : 0;
        }

        public static bool IsComObject(object o)
        {
            return System.Runtime.InteropServices.Marshal.IsComObject(o);
        }

        public static object PtrToStructure(IntPtr ptr, Type t)
        {
            return System.Runtime.InteropServices.Marshal.PtrToStructure(ptr, t);
        }

        public static int SizeOf(Type t)
        {
            return System.Runtime.InteropServices.Marshal.SizeOf(t);
        }
    }
}
