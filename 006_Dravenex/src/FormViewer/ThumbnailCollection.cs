using System;

namespace FormViewer
{
	/// <summary>
	/// A typed list of thumbnails, backed by CollectionBase.
	/// </summary>
	public class ThumbnailCollection : System.Collections.CollectionBase
	{
		public Thumbnail this [int index]
		{
			get
			{
				return (Thumbnail)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		public int Add(Thumbnail value)
		{
			return List.Add(value);
		}
	}
}
