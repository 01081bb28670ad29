/*
 * Holds the bindable page layout of a label sheet: paper type and paper list, page rectangle and
 * size text, rows and columns, margins, gaps, orientation, and the automatic sizing and margin
 * flags. Most setters announce the property and derived flags such as IsWHEnabled or
 * VertGapsEnabled. They then ask the owning DocumentDescription to rerun AutomaticSize or
 * RefreshPageEditMask. PaperType accepts only a value listed in PaperNames, and otherwise falls
 * back to the first entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Dravenex;
using System.Windows.Forms;


namespace VelreDex
{
	public class Page : BindableObject
	{
		/// <summary>
		/// The owner supplies the row and column maximums, measure conversion, AutomaticSize and
		/// RefreshPageEditMask.
		/// </summary>
		private readonly DocumentDescription _owner;
		private int paperType;
		private bool automaticSizing;
		private List<PaperInfo> paperNames = new List<PaperInfo>();
		private string supportName = String.Empty;
		private bool automaticMargins = true;
		private int rows = 5;
		private int cols = 5;
		private Rectangle rect = new Rectangle(0, 0, 100, 100);
		/// <summary>
		/// The Padding order is left, top, right, bottom. The margin setters use only Left and Top
		/// and rebuild the padding with right and bottom set to 0.
		/// </summary>
		private Padding margin = new Padding(5, 5, 0, 0);
		/// <summary>
		/// These printer margins are copied into Margin when AutomaticMargins is switched on; the
		/// setter for this property raises no notice.
		/// </summary>
		private Padding marginPrinter = new Padding(5, 5, 0, 0);
		private int verticalGap = 15;
		private int horizontalGap = 15;
		private bool portrait = true;
		private string pageSize = String.Empty;

		public Page(DocumentDescription owner)
		{
			_owner = owner;
		}

		public DocumentDescription Owner
		{
			get
			{
				return _owner;
			}
		}
		public string PageSize
		{
			get
			{
				return pageSize;
			}
			set
			{
				if (value != pageSize)
				{
					pageSize = value;
					OnPropertyChanged("PageSize");
				}
			}
		}
		public List<PaperInfo> PaperNames
		{
			get
			{
				return paperNames;
			}
			set
			{
				if (paperNames != value)
				{
					paperNames = value;
					OnPropertyChanged("PaperNames");
				}
			}
		}

		public int PaperType
		{
			get
			{
				return paperType;
			}
			set
			{
				if (paperType != value)
				{
					// A value is accepted only if PaperNames lists it. For example, with entries 9
					// and 256, setting 9 stores 9 and turns AutomaticSizing off, while setting 5
					// falls through to the fallback below.
					foreach (PaperInfo item in PaperNames)
					{
						if (value == item.PaperType)
						{
							paperType = value;
							OnPropertyChanged("PaperType");
							OnPropertyChanged("IsWHEnabled");
							OnPropertyChanged("IsAutoEnabled");
							// Automatic sizing stays allowed only for paper type 256, which
							// matches IsAutoEnabled.
							if (paperType != 256)
							{
								AutomaticSizing = false;
							}
							return;
						}
					}
					// If PaperNames is empty, an unlisted value is ignored and paperType keeps its
					// old value.
					if (PaperNames.Count > 0)
					{
						// Initialize at the first available paper name that supports the selected printer
						paperType = PaperNames[0].PaperType;
						OnPropertyChanged("PaperType");
						OnPropertyChanged("IsWHEnabled");
						OnPropertyChanged("IsAutoEnabled");
						if (paperType != 256)
						{
							AutomaticSizing = false;
						}
					}
				}
			}
		}

		public string SupportName
		{
			get
			{
				return supportName;
			}
			set
			{
				if (supportName != value)
				{
					supportName = value;
					OnPropertyChanged("SupportName");
				}
			}
		}

		public bool AutomaticMargins
		{
			get
			{
				return automaticMargins;
			}
			set
			{
				if (automaticMargins != value)
				{
					automaticMargins = value;
					OnPropertyChanged("AutomaticMargins");
					if (automaticMargins)
					{
						// Update Margin to fit the printer margins
						LeftMargin = MarginPrinter.Left;
						TopMargin = MarginPrinter.Top;
					}
					// The mask refresh runs whether the flag was turned on or off, and it runs
					// after any margin copy, so the owner sees the final margins.
					Owner.RefreshPageEditMask();
				}
			}
		}
		/// <summary>
		/// Gaps only exist between rows, so with a single row the vertical gap is disabled.
		/// </summary>
		public bool VertGapsEnabled
		{
			get
			{
				return Rows > 1;
			}
		}

		public bool HorzGapsEnabled
		{
			get
			{
				return Cols > 1;
			}
		}

		public int Rows
		{
			get
			{
				return rows;
			}
			set
			{
				if (rows != value)
				{
					// Values above the owner's RowsDescriptor.Maximum are clamped: with a maximum
					// of 20, setting 30 stores 20. The notices still fire even when the clamped
					// value equals the stored one, and there is no lower bound here.
					rows = Math.Min(value, Owner.RowsDescriptor.Maximum);
					OnPropertyChanged("Rows");
					OnPropertyChanged("VertGapsEnabled");
					Owner.AutomaticSize();
				}
			}
		}

		public int Cols
		{
			get
			{
				return cols;
			}
			set
			{
				if (cols != value)
				{
					// Columns are clamped the same way, against ColumnsDescriptor.Maximum.
					cols = Math.Min(value, Owner.ColumnsDescriptor.Maximum);
					OnPropertyChanged("Cols");
					OnPropertyChanged("HorzGapsEnabled");
					Owner.AutomaticSize();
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
					// The PageSize text follows every rectangle change, in the form "<width> x
					// <height> <unit>", converted by the owner.
					PageSize = Owner.GetInMeasureSystem(Rect.Width).ToString() + " x " + Owner.GetInMeasureSystem(Rect.Height).ToString() + " " + Owner.LengthUnitName;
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
					// Unlike the label's width and height setters, the page's width and height
					// setters do not call AutomaticSize.
					Rect = new Rectangle(0, 0, value, Rect.Height);
					OnPropertyChanged("RectWidth");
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
				}
			}
		}

		public Padding Margin
		{
			get
			{
				return margin;
			}
			set
			{
				if (margin != value)
				{
					margin = value;
					OnPropertyChanged("Margin");
					OnPropertyChanged("TopMargin");
					OnPropertyChanged("LeftMargin");
					Owner.AutomaticSize();
				}
			}
		}
		public int TopMargin
		{
			get
			{
				return Margin.Top;
			}
			set
			{
				if (Margin.Top != value)
				{
					// Assigning Margin already raises its notices and calls AutomaticSize, so
					// AutomaticSize runs again on the line after next. The right and bottom values
					// are reset to 0.
					Margin = new Padding(Margin.Left, value, 0, 0);
					OnPropertyChanged("TopMargin");
					Owner.AutomaticSize();
				}
			}
		}

		public int LeftMargin
		{
			get
			{
				return Margin.Left;
			}
			set
			{
				if (Margin.Left != value)
				{
					Margin = new Padding(value, Margin.Top, 0, 0);
					OnPropertyChanged("LeftMargin");
					Owner.AutomaticSize();
				}
			}
		}

		public Padding MarginPrinter
		{
			get
			{
				return marginPrinter;
			}
			set
			{
				marginPrinter = value;
			}
		}
		public int VerticalGap
		{
			get
			{
				return verticalGap;
			}
			set
			{
				if (verticalGap != value)
				{
					verticalGap = value;
					OnPropertyChanged("VerticalGap");
					Owner.AutomaticSize();
				}
			}
		}

		public int HorizontalGap
		{
			get
			{
				return horizontalGap;
			}
			set
			{
				if (horizontalGap != value)
				{
					horizontalGap = value;
					OnPropertyChanged("HorizontalGap");
					Owner.AutomaticSize();
				}
			}
		}

		public bool Portrait
		{
			get
			{
				return portrait;
			}
			set
			{
				if (value != portrait)
				{
					portrait = value;
					OnPropertyChanged("Portrait");
				}
			}
		}
		public bool IsWHEnabled
		{
			get
			{
				// Width and height can be edited only for paper type 256 while automatic sizing is
				// off.
				return PaperType == 256 && !AutomaticSizing;
			}

		}
		public bool IsAutoEnabled
		{
			get
			{
				return PaperType == 256;
			}

		}
		public bool AutomaticSizing
		{
			get
			{
				return automaticSizing;
			}
			set
			{
				if (automaticSizing != value)
				{
					automaticSizing = value;
					OnPropertyChanged("AutomaticSizing");
					OnPropertyChanged("IsWHEnabled");
					// The edit mask is refreshed before AutomaticSize recomputes the layout.
					Owner.RefreshPageEditMask();
					Owner.AutomaticSize();
				}
			}
		}
	}
}
