/*
 * Immutable pair of an info text, which list items use as their tooltip, and a preview image; both
 * are set once in the constructor.
 */
using System.Windows.Media.Imaging;

namespace VelreDex
{
	public class LabelInfo
	{
		private string _info;
		private BitmapSource _image;

		public LabelInfo(string info, BitmapSource image)
		{
			_info = info;
			_image = image;
		}
		public string Info
		{
			get
			{
				return _info;
			}
		}
		public BitmapSource Image
		{
			get
			{
				return _image;
			}
		}
	}
}
