namespace Plug
{
	/// <summary>
	/// Forwards to System.Runtime.InteropServices.Marshal. The host's objects are released only
	/// when they are COM objects, so that a managed host object handed in (as under Mono) is kept.
	/// </summary>
	internal static class Marshal
	{
		public static int ReleaseComObject(object o)
		{
			if (o != null && System.Runtime.InteropServices.Marshal.IsComObject(o))
				return System.Runtime.InteropServices.Marshal.ReleaseComObject(o);
			return 0;
		}
	}
}
