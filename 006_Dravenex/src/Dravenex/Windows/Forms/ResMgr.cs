using System;
using System.Reflection;
using System.Resources;

namespace Dravenex.Windows.Forms
{
	/// <summary>
	/// Resource manager of a base name in an assembly; GetString reads texts for the current UI
	/// culture.
	/// </summary>
	public class ResMgr : ResourceManager
	{
		public ResMgr(string baseName, Assembly assembly) : base(baseName, assembly)
		{
		}
	}
}
