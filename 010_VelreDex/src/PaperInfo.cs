/*
 * Describes one paper choice by name, numeric paper type, width and height. ToString returns the
 * name, so list controls can display it directly.
 */
namespace VelreDex
{
	public class PaperInfo
	{
		public string Name
		{
			get;
			set;
		}
		public int PaperType
		{
			get;
			set;
		}
		public int Width
		{
			get;
			set;
		}
		public int Height
		{
			get;
			set;
		}
		public PaperInfo(string name, int paperType, int width, int height)
		{
			Name = name;
			PaperType = paperType;
			Width = width;
			Height = height;
		}
		override public string ToString()
		{
			return Name;
		}
	}
}
