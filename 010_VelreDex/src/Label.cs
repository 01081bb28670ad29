/*
 * Holds the bindable state of one label: its size rectangle and size text, corner value, stock
 * name and type lists, and a background image with alignment, stretch and rotation. Setters raise
 * change notices, including notices for dependent properties such as ImageVertAlign or RectWidth,
 * so bound views refresh. Changing the image path or rotation reloads the bitmap through
 * ImageFromFile. Changing the width or height asks the owning DocumentDescription to rerun
 * AutomaticSize. Turning the background image on while the path is empty opens the owner's image
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows;
using Dravenex.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Runtime.InteropServices;
using Dravenex;
using Dravenex.Windows;

namespace VelreDex
{
	public class Label : BindableObject
	{
		/// <summary>
		/// The document that supplies measure conversion, the unit name name, automatic sizing,
		/// temp-file storage and the image dialog; it is set once in the constructor.
		/// </summary>
		private readonly DocumentDescription _owner;
		private bool useBackGroundImage;
		private int _backGroundRotation;
		private bool _backGroundLinked;
		private bool _backGroundPrinted;
		private bool _backGroundStretched;
		/// <summary>
		/// The starting stock name and type are localized strings looked up when the label is
		/// constructed.
		/// </summary>
		private string customStockName = Wizards.GetString("DOC_Stock_Name");
		private List<string> allStockNames = new List<string>();
		private string customStockType = Wizards.GetString("DOC_Stock_Type");
		private List<string> allStockTypes = new List<string>();
		private string stringBackGround = String.Empty;
		/// <summary>
		/// The width and height setters always rebuild this rectangle at origin 0,0, so only its
		/// size carries meaning for them.
		/// </summary>
		private Rectangle rect = new Rectangle(0, 0, 15, 15);
		private int corner = 3;
		private string labelSize = String.Empty;
		private GenericItemData<BackGroundAlignment>[] _allAlignments;
		private BackGroundAlignment _backGroundAlign = BackGroundAlignment.Centered;
		private BitmapSource _imageBackground;

		public Label(DocumentDescription owner)
		{
			_owner = owner;
		}
		public GenericItemData<BackGroundAlignment>[] AllAlignments
		{
			get
			{
				// Built on first read and then cached; the three entries pair localized captions
				// with LeftUp, Centered and RightBottom.
				if (_allAlignments == null)
					_allAlignments = new GenericItemData<BackGroundAlignment>[]{
					new GenericItemData<BackGroundAlignment>(Wizards.GetString("DOC_BackGroundAlignLeftUp"), BackGroundAlignment.LeftUp),
					new GenericItemData<BackGroundAlignment>(Wizards.GetString("DOC_BackGroundAlignCentered"), BackGroundAlignment.Centered),
					new GenericItemData<BackGroundAlignment>(Wizards.GetString("DOC_BackGroundAligRightBottom"), BackGroundAlignment.RightBottom),
				};
				return _allAlignments;
			}
		}

		public bool BackGroundLinked
		{
			get
			{
				return _backGroundLinked;
			}
			set
			{
				if (value != _backGroundLinked)
				{
					_backGroundLinked = value;
					OnPropertyChanged("BackGroundLinked");
				}
			}
		}

		public bool BackGroundPrinted
		{
			get
			{
				return _backGroundPrinted;
			}
			set
			{
				if (value != _backGroundPrinted)
				{
					_backGroundPrinted = value;
					OnPropertyChanged("BackGroundPrinted");
				}
			}
		}
		public bool BackGroundStretched
		{
			get
			{
				return _backGroundStretched;
			}
			set
			{
				if (value != _backGroundStretched)
				{
					_backGroundStretched = value;
					OnPropertyChanged("BackGroundStretched");
					// BackGroundStretch is derived from this flag, so its change is announced too:
					// true gives Stretch.Fill and false gives Stretch.Uniform.
					OnPropertyChanged("BackGroundStretch");
				}
			}
		}
		public Stretch BackGroundStretch
		{
			get
			{
				return (BackGroundStretched ? Stretch.Fill : Stretch.Uniform);
			}
		}
		public System.Windows.VerticalAlignment ImageVertAlign
		{
			get
			{
				// LeftUp maps to Top here and Left in ImageHorzAlign, and RightBottom maps to
				// Bottom and Right. Any other value, including Centered, maps to Center on both
				// axes.
				switch (BackGroundAlign)
				{
					case BackGroundAlignment.LeftUp:
						return VerticalAlignment.Top;

					case BackGroundAlignment.RightBottom:
						return VerticalAlignment.Bottom;

					case BackGroundAlignment.Centered:
					default:
						return VerticalAlignment.Center;
				}
			}
		}

		public System.Windows.HorizontalAlignment ImageHorzAlign
		{
			get
			{
				switch (BackGroundAlign)
				{
					case BackGroundAlignment.LeftUp:
						return HorizontalAlignment.Left;

					case BackGroundAlignment.RightBottom:
						return HorizontalAlignment.Right;

					case BackGroundAlignment.Centered:
					default:
						return HorizontalAlignment.Center;
				}
			}
		}

		public BackGroundAlignment BackGroundAlign
		{
			get
			{
				return _backGroundAlign;
			}
			set
			{
				if (value != _backGroundAlign)
				{
					_backGroundAlign = value;
					OnPropertyChanged("BackGroundAlign");
					OnPropertyChanged("ImageVertAlign");
					OnPropertyChanged("ImageHorzAlign");
				}
			}
		}

		public int BackGroundRotation
		{
			get
			{
				return _backGroundRotation;
			}
			set
			{
				if (value != _backGroundRotation)
				{
					_backGroundRotation = value;
					// The bitmap is rebuilt from the current path with the new angle before the
					// notice is raised. When the path is empty or the file is missing,
					// ImageFromFile returns null.
					ImageBackground = ImageFromFile(StringBackGround, BackGroundRotation);
					OnPropertyChanged("BackGroundRotation");
				}
			}
		}
		public DocumentDescription Owner
		{
			get
			{
				return _owner;
			}
		}

		public string LabelSize
		{
			get
			{
				return labelSize;
			}
			set
			{
				if (value != labelSize)
				{
					labelSize = value;
					OnPropertyChanged("LabelSize");
				}
			}
		}

		public string CustomStockName
		{
			get
			{
				return customStockName;
			}
			set
			{
				if (customStockName != value)
				{
					customStockName = value;
					OnPropertyChanged("CustomStockName");
				}
			}
		}

		public List<string> AllStockNames
		{
			get
			{
				return allStockNames;
			}
			set
			{
				if (allStockNames != value)
				{
					allStockNames = value;
					OnPropertyChanged("AllStockNames");
				}
			}
		}

		public string CustomStockType
		{
			get
			{
				return customStockType;
			}
			set
			{
				if (customStockType != value)
				{
					customStockType = value;
					OnPropertyChanged("CustomStockType");
				}
			}
		}

		public List<string> AllStockTypes
		{
			get
			{
				return allStockTypes;
			}
			set
			{
				if (allStockTypes != value)
				{
					allStockTypes = value;
					OnPropertyChanged("AllStockTypes");
				}
			}
		}


		public bool UseBackGroundImage
		{
			get
			{
				return useBackGroundImage;
			}
			set
			{
				if (value != useBackGroundImage)
				{
					useBackGroundImage = value;
					OnPropertyChanged("UseBackGroundImage");
					OnPropertyChanged("ImageBackground");
					// ImageBackground is announced before this check because its getter depends on
					// the flag. When the path is still empty, the owner's dialog runs first, and
					// StringBackGround is announced only after it returns.
					if (useBackGroundImage && StringBackGround.Length == 0)
					{
						Owner.RunBackgroundImageDialog();
					}
					OnPropertyChanged("StringBackGround");
				}
			}
		}

		/// <summary>
		/// Returns the background image rotated by angleRot, or null when the path is invalid, the
		/// file does not exist, or loading fails. WMF and EMF files are decoded with
		/// MetaFileDecoder at width 200, and other files load as BitmapImage. If that first attempt
		/// throws ExternalException, the file is opened through the ImageDescription IMG API
		/// instead, written to a temporary JPEG that is registered with the owner, and loaded from
		/// there. Any other exception from the first attempt is shown in a message box, and the
		/// method then returns null.
		/// </summary>
		private BitmapSource ImageFromFile(string filePath, int angleRot)
		{
			TransformedBitmap bmpTrans = null;
			System.IO.FileInfo fi = null;
			bool b = true;
			string extension = String.Empty;
			try
			{
				fi = new System.IO.FileInfo(filePath);
				if (!fi.Exists)
				{
					b = false;
				}
				else
				{
					// The extension is lowered so that ".WMF" and ".wmf" match the same branch.
					extension = fi.Extension.ToLower();
				}
			}
			catch
			{
				b = false;
			}
			if (b)
			{
				try
				{
					if (extension == ".wmf" || extension == ".emf")
					{
						MetaFileDecoder mfd = new MetaFileDecoder(stringBackGround);
						mfd.Width = 200;
						bmpTrans = new TransformedBitmap(mfd.ImageSource, new RotateTransform(angleRot));
					}
					else
					{
						bmpTrans = new TransformedBitmap(new BitmapImage(new Uri(stringBackGround)), new RotateTransform(angleRot));
					}
				}
				catch (ExternalException)
				{
					// Try to load the image via IMG API in case it is a special format.

					int aPointLocate = stringBackGround.LastIndexOf('.');	// Get the last '.', i.e. the extension's one
					// The format argument is the text after the last dot, so "scan.tif" gives
					// "tif". A zero handle leaves the result null.
					IntPtr imageHandle = ImageDescription.ImgOpenSolo(stringBackGround, stringBackGround.Substring(aPointLocate+1));

					if (imageHandle != IntPtr.Zero)
					{
						// Convert into a JPEG temporary file.
                        string tempPath = System.IO.Path.GetTempFileName() + ".jpg";
						ImageDescription.ImgXWriteImage(tempPath, "jpg", imageHandle, IntPtr.Zero, IntPtr.Zero, ImageDescription.IMGXOPT_OVERWRITE);
						// The handle is closed once the JPEG has been written, and the temporary
						// path is passed to the owner through StoreTempFileName.
						ImageDescription.ImgClose(imageHandle);
						Owner.StoreTempFileName(tempPath);
						// Use it in the transformation
						BitmapImage image = new BitmapImage();
						
						image.BeginInit();
						// OnLoad reads the whole temporary file during EndInit, so the bitmap does
						// not go back to the file afterwards.
						image.CacheOption = BitmapCacheOption.OnLoad;
						image.UriSource = new Uri(tempPath);
						image.EndInit();
						bmpTrans = new TransformedBitmap(image, new RotateTransform(angleRot));
					}
				}
				catch (Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message, fi.Name, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				}
			}

			return bmpTrans;
		}

		public string StringBackGround
		{
			get
			{
				return stringBackGround;
			}
			set
			{
				if (stringBackGround != value)
				{
					stringBackGround = value;
					// A new path reloads the bitmap with the current rotation before
					// StringBackGround is announced. The ImageBackground setter raises its own
					// notice only if the bitmap changed.
					ImageBackground = ImageFromFile(stringBackGround, BackGroundRotation);
					OnPropertyChanged("StringBackGround");
				}
			}
		}
		public BitmapSource ImageBackground
		{
			get
			{
				// While the background image is off, the getter returns null but keeps the loaded
				// bitmap, so turning the image back on shows it again without a reload.
				if (!useBackGroundImage)
				{
					return null;
				}
				return _imageBackground;
			}
			set
			{
				if (_imageBackground != value)
				{
					_imageBackground = value;
					OnPropertyChanged("ImageBackground");
				}
			}
		}
		public Rectangle Rect
		{
			get
			{
				return rect;
			}
			set
			{
				if (rect != value)
				{
					rect = value;
					OnPropertyChanged("Rect");
					OnPropertyChanged("RectWidth");
					OnPropertyChanged("RectHeight");
					// LabelSize is rebuilt as "<width> x <height> <unit>", with both numbers
					// converted by the owner's GetInMeasureSystem.
					LabelSize = Owner.GetInMeasureSystem(Rect.Width).ToString() + " x " + Owner.GetInMeasureSystem(Rect.Height).ToString() + " " + Owner.LengthUnitName;
				}
			}
		}
		public int RectWidth
		{
			get
			{
				return Rect.Width;
			}
			set
			{
				if (Rect.Width != value)
				{
					Rect = new Rectangle(0, 0, value, Rect.Height);
					OnPropertyChanged("RectWidth");
					// The Rect setter above has already announced RectWidth and refreshed
					// LabelSize. The owner then recomputes the automatic layout for the new label
					// size.
					Owner.AutomaticSize();
				}
			}
		}
		public int RectHeight
		{
			get
			{
				return Rect.Height;
			}
			set
			{
				if (Rect.Height != value)
				{
					Rect = new Rectangle(0, 0, Rect.Width, value);
					OnPropertyChanged("RectHeight");
					Owner.AutomaticSize();
				}
			}
		}
		public int Corner
		{
			get
			{
				return corner;
			}
			set
			{
				if (value != corner)
				{
					corner = value;
					OnPropertyChanged("Corner");
				}
			}
		}
	}
}
