using System;
using System.Drawing;

namespace FormViewer
{
	/// <summary>
	/// One file shown by the ThumbnailsView: its name, two description lines and a preview.
	/// </summary>
	public class Thumbnail
	{
		private string fileName;
		private string[] descriptions;
		private Image preview;

		public string FileName
		{
			get	{	return fileName;	}
			set	{	fileName = value;	}
		}

		/// <summary>
		/// Null, or at least two lines drawn at the bottom of the thumbnail.
		/// </summary>
		public string[] Descriptions
		{
			get	{	return descriptions;	}
			set	{	descriptions = value;	}
		}

		public Image Preview
		{
			get	{	return preview;	}
			set	{	preview = value;	}
		}
	}
}
