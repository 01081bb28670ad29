namespace Dravenex
{
	/// <summary>
	/// Windows constants and helpers shared by the Dravenex classes.
	/// </summary>
	public partial class Win32
	{
		/// <summary>
		/// Special folder numbers of the shell (CSIDL).
		/// </summary>
		public class ShellFolder
		{
			public const int CSIDL_DESKTOP = 0;
		}
	}
}
