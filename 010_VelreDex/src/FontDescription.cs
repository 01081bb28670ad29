/*
 * Holds the font chosen in a wizard: the face, whether it is a printer or Windows font, the height
 * in points, a width percentage and the bold, italic and underline flags, all with change
 * notifications for binding. The constructor loads the font list from the owner document's
 * printer. After that, setting Name or IsDevice looks up a matching FontFace and assigns
 * CurrentFont. Each CurrentFont change makes the object call UpdateFontCapabilities, which asks
 * the printer for the face's styles and heights and then enables, clears or forces the style flags
 * to match. GetError reports problems to the page validation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Dravenex;
using Dravenex.Windows;
using Dravenex.Windows.Data;
using Dravenex.Numbers;
using LabelManager2;
using System.Globalization;

namespace VelreDex
{
	public class FontDescription : BindableObject, IDataValidation
	{
		/// <summary>
		/// Order matters: fonts must be collected before any lookup can find a face, and the
		/// capability handler is attached last, so nothing set during construction queries the
		/// printer. With Name still null, the first Summary holds only the rounded height 0 and the
		/// points suffix.
		/// </summary>
		public FontDescription(Wizard owner)
		{
			Owner = owner;

			CollectFonts();
			InitFontWidthDesciptor();
			UpdateSummary();

			this.PropertyChanged += new PropertyChangedEventHandler(Font_PropertyChanged);
		}

		public Wizard Owner { get; private set; }

		private string _name;
		public string Name
		{
			get
			{
				return _name;
			}

			set
			{
				// A name with no matching face of the current kind makes CurrentFont null but
				// keeps the new name, because the CurrentFont setter copies back only from a
				// non-null face. No notification is raised for Name itself.
				if (_name != value)
				{
					_name = value;
					CurrentFont = GetFontFace(_name, IsDevice);
				}
			}
		}

		private bool _isDevice;
		public bool IsDevice
		{
			get
			{
				return _isDevice;
			}

			set
			{
				// Switching the kind reruns the lookup with the same name, so a name found only
				// among Windows fonts gives a null CurrentFont once IsDevice becomes true.
				if (_isDevice != value)
				{
					_isDevice = value;
					CurrentFont = GetFontFace(Name, _isDevice);
				}
			}
		}

		private FontFace _currentFont;
		public FontFace CurrentFont
		{
			get
			{
				return _currentFont;
			}
			set
			{
				if (_currentFont != value)
				{
					_currentFont = value;
					if (_currentFont != null)
					{
						// Writes the backing fields instead of calling the Name and IsDevice
						// setters, so both follow the chosen face without running GetFontFace
						// again; a null face leaves both unchanged.
						_name = _currentFont.Name;
						_isDevice = (_currentFont.Type == FontFace.FontType.Printer);
					}

					// This notification is what reaches Font_PropertyChanged and so
					// UpdateFontCapabilities.
					OnPropertyChanged("CurrentFont");
					UpdateSummary();
				}
			}
		}

		private float _height;
		public float Height
		{
			get
			{
				return _height;
			}
			set
			{
				if (_height != value)
				{
					_height = value;
					OnPropertyChanged("Height");
					// Only Height and font changes rebuild Summary; Width and style changes do
					// not.
					UpdateSummary();
				}
			}
		}

		private int _width;
		public int Width
		{
			get
			{
				return _width;
			}
			set
			{
				if (_width != value)
				{
					_width = value;
					OnPropertyChanged("Width");
				}
			}
		}

		private bool _bold;
		public bool Bold
		{
			get
			{
				return _bold;
			}

			set
			{
				if (value != _bold)
				{
					_bold = value;
					OnPropertyChanged("Bold");
					// Bold and Italic both feed IsStyleVisible and the numeric FontStyle, so those
					// dependents are notified too.
					OnPropertyChanged("IsStyleVisible");
					OnPropertyChanged("FontStyle");
				}
			}
		}

		public bool ActionBold { get; set; }

		private bool _italic;
		public bool Italic
		{
			get
			{
				return _italic;
			}

			set
			{
				if (value != _italic)
				{
					_italic = value;
					OnPropertyChanged("Italic");
					OnPropertyChanged("IsStyleVisible");
					OnPropertyChanged("FontStyle");
				}
			}
		}

		public bool ActionItalic { get; set; }

		private bool _underline;
		public bool Underline
		{
			get
			{
				return _underline;
			}

			set
			{
				if (value != _underline)
				{
					_underline = value;
					OnPropertyChanged("Underline");
					OnPropertyChanged("IsStyleVisible");
				}
			}
		}

		public bool IsStyleVisible
		{
			get
			{
				return Bold || Italic || Underline;
			}
		}

		/// <summary>
		/// Encodes the flags as a number: bold adds 1 and italic adds 2, so bold italic is 3 and
		/// plain is 0.
		/// </summary>
		public int FontStyle
		{
			get
			{
				if (Bold && Italic)
					return 3;
				else if (Bold)
					return 1;
				else if (Italic)
					return 2;

				return 0;
			}

			set
			{
				// Any value other than 1, 2 or 3, negatives included, clears both flags; Underline
				// is never touched here.
				switch (value)
				{
					case 3:
						Bold = true;
						Italic = true;
						break;
					case 1:
						Bold = true;
						Italic = false;
						break;
					case 2:
						Bold = false;
						Italic = true;
						break;
					default:
						Bold = false;
						Italic = false;
						break;
				}

			}
		}

		private bool _isPrinter;
		public bool IsPrinter
		{
			get
			{
				return _isPrinter;
			}

			set
			{
				if (_isPrinter != value)
				{
					_isPrinter = value;
					OnPropertyChanged("IsPrinter");

					// Only a TextWizard owner has alignments; its list is rebuilt for the new
					// printer state, and an alignment missing from it (FindItemByCode below zero)
					// falls back to the enum's default value.
					TextWizard tw = Owner as TextWizard;
					if (tw != null)
					{
						tw.TextDescription.AllAlignments = tw.TextDescription.CreateAllAlignments();
						if (GenericItemData<enumAlignment>.FindItemByCode(tw.TextDescription.AllAlignments, tw.TextDescription.Align) < 0)
							tw.TextDescription.Align = default(enumAlignment);
					}
				}
			}
		}

		private string _summary;
		public string Summary
		{
			get
			{
				return _summary;
			}
			set
			{
				if (_summary != value)
				{
					_summary = value;
					OnPropertyChanged("Summary");
				}
			}
		}

		private bool _isBoldEnabled;
		public bool IsBoldEnabled
		{
			get
			{
				return _isBoldEnabled;
			}
			set
			{
				if (value != _isBoldEnabled)
				{
					_isBoldEnabled = value;
					OnPropertyChanged("IsBoldEnabled");
					OnPropertyChanged("IsBoldItalicEnabled");

					// Disabling bold also clears Bold; enabling it leaves Bold as it was. The
					// italic and underline setters below behave the same way.
					if (!_isBoldEnabled)
						this.Bold = false;
				}
			}
		}

		private bool _isItalicEnabled;
		public bool IsItalicEnabled
		{
			get
			{
				return _isItalicEnabled;
			}
			set
			{
				if (value != _isItalicEnabled)
				{
					_isItalicEnabled = value;
					OnPropertyChanged("IsItalicEnabled");
					OnPropertyChanged("IsBoldItalicEnabled");

					if (!_isItalicEnabled)
						this.Italic = false;
				}
			}
		}

		public bool IsBoldItalicEnabled
		{
			get
			{
				return this.IsBoldEnabled && this.IsItalicEnabled;
			}
		}

		private bool _isUnderlineEnabled;
		public bool IsUnderlineEnabled
		{
			get
			{
				return _isUnderlineEnabled;
			}
			set
			{
				if (value != _isUnderlineEnabled)
				{
					_isUnderlineEnabled = value;
					OnPropertyChanged("IsUnderlineEnabled");

					if (!_isUnderlineEnabled)
						this.Underline = false;
				}
			}
		}

		private List<FontFace> _allFonts;
		public List<FontFace> AllFonts
		{
			get
			{
				return _allFonts;
			}
			set
			{
				if (value != _allFonts)
				{
					_allFonts = value;
					OnPropertyChanged("AllFonts");
				}
			}
		}

		private float[] _heights;
		public float[] Heights
		{
			get
			{
				return _heights;
			}
			set
			{
				if (value != _heights)
				{
					_heights = value;
					OnPropertyChanged("Heights");

					// this is a bit dangerous because can alter value of current font height
					OnPropertyChanged("Height");
				}
			}
		}

		/// <summary>
		/// Configured by InitFontWidthDesciptor; its Minimum and Maximum are also the bounds
		/// GetError checks.
		/// </summary>
		private Int32NumericValueDescriptor _fontWidthDesc = new Int32NumericValueDescriptor();
		public Int32NumericValueDescriptor FontWidthDescriptor
		{
			get
			{
				return _fontWidthDesc;
			}
		}

		public static float[] AllTrueTypeFontHeights
		{
			get
			{
				return _allTrueTypeFontHeights;
			}
		}

		// set bold and italic fields and raise property change event
		// used when creating TextWizard (font from style)

		public void SetBoldItalic(bool bold, bool italic)
		{
			// Writes the fields directly, so both flags change before any notification goes out,
			// and notifications are raised even when the values did not change.
			_bold = bold;
			_italic = italic;

			OnPropertyChanged("Bold");
			OnPropertyChanged("Italic");
			OnPropertyChanged("IsStyleVisible");
			OnPropertyChanged("FontStyle");
		}

		// heights from fontInfo are integers in hundredths of a millimetre
		public void ReloadHeights(System.Array heightsAvail)
		{
			List<float> list = new List<float>();
			float best = float.MaxValue;
			int currIndex = -1;

			for (int i = 0; i < heightsAvail.Length; i++)
			{
				// Each entry must be a boxed uint, or the cast throws. It is converted to points
				// at 72 points per 25.4 mm and rounded to one decimal: 1270 gives 36.0, and 1000
				// gives 28.346, so 28.3.
				uint value = (uint)heightsAvail.GetValue(i);
				float h = (float)value * 72 / 2540;
				float h1 = (float)(Math.Round(h, 1));
				list.Add(h1);

				// Tracks the entry nearest the current Height; the strict comparison keeps the
				// earlier one on ties, so with Height 11 and sizes 10 and 12, 10 wins.
				if (Math.Abs(h1 - this.Height) < best)
				{
					best = Math.Abs(h1 - this.Height);
					currIndex = i;
				}
			}

			// Heights is published before Height snaps to the nearest size; an empty array leaves
			// Height as it was.
			Heights = list.ToArray();
			if (currIndex >= 0)
				this.Height = Heights[currIndex];
		}

		/// <summary>
		/// Standard point sizes, offered for every Windows font and for printer fonts that report
		/// no height list.
		/// </summary>
		private static float[] _allTrueTypeFontHeights = new float[] { 4, 5, 6, 7, 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };

		private void Font_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The object listens to its own notifications, so every path that changes CurrentFont,
			// including Name and IsDevice, refreshes the capabilities.
			if (e.PropertyName == "CurrentFont")
			{
				UpdateFontCapabilities();
			}
		}

		private void CollectFonts()
		{
			BitmapImage printerIcon = Wizards.GetImage("IcoFontPrinter.png") as BitmapImage;
			BitmapImage ttFontIcon = Wizards.GetImage("IcoFontTrueType.png") as BitmapImage;

			List<FontFace> allFonts = new List<FontFace>();

			LabelManager2.Printer printer = null;
			Strings windowsFonts = null;
			Strings printerFonts = null;

			try
			{
				printer = Owner.Document.Printer;
				windowsFonts = printer.WindowsFontNames;
				printerFonts = printer.DeviceFontNames;

				// The printer's string collections are indexed from 1, so the loops run from 1 to
				// Count inclusive.
				for (int i = 1; i <= windowsFonts.Count; i++)
				{
					string name = windowsFonts._Item(i);
					FontFace font = new FontFace(name, FontFace.FontType.Windows, ttFontIcon);

					// substitute name
					if (printer.IsDevice())
						font.SubstituteName = printer.GetSubstituteFontName(font.Name);

					// A substitute name is set only on a device printer; otherwise SubstituteName
					// stays equal to Name.
					allFonts.Add(font);
				}

				for (int i = 1; i <= printerFonts.Count; i++)
				{
					string name = printerFonts._Item(i);
					allFonts.Add(new FontFace(name, FontFace.FontType.Printer, printerIcon));
				}

				// FontFace.CompareTo puts every printer font before every Windows font and orders
				// by name within each kind.
				allFonts.Sort();

				AllFonts = allFonts;
			}
			finally
			{
				// The objects are released whether or not the enumeration throws; an exception
				// still escapes to the constructor.
				if (printer != null)
					Marshal.ReleaseComObject(printer);

				if (windowsFonts != null)
					Marshal.ReleaseComObject(windowsFonts);

				if (printerFonts != null)
					Marshal.ReleaseComObject(printerFonts);
			}
		}

		public void UpdateFontCapabilities()
		{
			FontFace curFace = this.CurrentFont;
			// With no current face nothing changes, so the flags and Heights keep the values of
			// the previous face.
			if (curFace != null)
			{
				this.IsPrinter = (curFace.Type == FontFace.FontType.Printer);

				if (this.IsPrinter)
				{
					LabelManager2.Printer printer = null;
					LabelManager2.FontInfos fontInfos = null;

					try
					{
						printer = Owner.Document.Printer;
						fontInfos = printer.GetFontInfos(curFace.Name, (curFace.Type == FontFace.FontType.Printer));

						// The printer takes height in hundredths of a millimetre: 10 points gives
						// 10*2540/72 = 352.7, truncated to 352. Width is passed as its percentage.
						int intHeight = (int)(Height * 2540 / 72);
						LabelManager2.enumFontStyle fontStyle = fontInfos.GetStylesAvailable((Int32)Width, intHeight);

						// A style counts as available when its own flag or the combined
						// bold-italic flag is set in the returned mask; the next check can then
						// override both results.
						IsBoldEnabled = ((int)fontStyle & (int)LabelManager2.enumFontStyle.ptStyleBold) != 0 ||
										((int)fontStyle & (int)LabelManager2.enumFontStyle.ptStyleBoldItalic) != 0;

						IsItalicEnabled = ((int)fontStyle & (int)LabelManager2.enumFontStyle.ptStyleItalic) != 0 ||
											((int)fontStyle & (int)LabelManager2.enumFontStyle.ptStyleBoldItalic) != 0;

						// special treatment of underline
						// underline is disabled for all printer fonts

						if (((int)fontStyle & (int)LabelManager2.enumFontStyle.ptStyleBoldItalic) != 0 &&
								 fontInfos.BoldOnly && fontInfos.ItalicOnly)
						{
							IsBoldEnabled = false;
							IsItalicEnabled = false;
						}

						// Always false in this branch, because the face is a printer font.
						// Underline is then cleared explicitly, since the setter clears it only
						// when the enabled state changes.
						IsUnderlineEnabled = !(curFace.Type == FontFace.FontType.Printer);
						Underline = false;

						// workaround for "emboldened"
						// although IsBoldEnabled is overwriten

						if (fontInfos.BoldOnly)
							this.Bold = true;

						if (fontInfos.ItalicOnly)
							this.Italic = true;

						// Runs after the forcing above, so a bold-only face keeps Bold true even
						// if IsBoldEnabled was just cleared; only a style that is disabled and not
						// forced is turned off.
						if (!IsBoldEnabled && !fontInfos.BoldOnly)
							this.Bold = false;

						if (!IsItalicEnabled && !fontInfos.ItalicOnly)
							this.Italic = false;

						// A HeightsAvailable value that is not an array falls back to the standard
						// size list.
						System.Array heights = fontInfos.HeightsAvailable as System.Array;
						if (heights != null)
							ReloadHeights(heights);
						else
							Heights = AllTrueTypeFontHeights;
					}
					finally
					{
						if (printer != null) Marshal.ReleaseComObject(printer);
						if (fontInfos != null) Marshal.ReleaseComObject(fontInfos);
					}
				}
				else
				{
					// Windows fonts offer every style and the standard size list.
					IsBoldEnabled = true;
					IsItalicEnabled = true;
					IsUnderlineEnabled = true;

					Heights = AllTrueTypeFontHeights;
				}
			}
		}

		private FontFace GetFontFace(string name, bool isDevice)
		{
			FontFace face = null;

			// Returns the first face whose name matches exactly (case-sensitive) and whose kind
			// matches isDevice. Returns null when nothing matches or no fonts are loaded.
			if (_allFonts != null)
			{
				for (int i = 0; i < _allFonts.Count; ++i)
				{
					FontFace f = _allFonts[i];
					if (f.Name == name && isDevice == (f.Type == FontFace.FontType.Printer))
					{
						face = f;
						break;
					}
				}
			}

			return face;
		}

		#region IDataValidation Members

		public string GetError(string columnName)
		{
			StringBuilder sb = new StringBuilder();

			// A null or empty columnName runs every rule; otherwise only the rule for that binding
			// path runs. The name rule answers to "CurrentFont", not "Name". Messages are joined
			// by line breaks and trimmed, and null means valid.
			bool bAll = (string.IsNullOrEmpty(columnName));
			if (bAll || columnName == "CurrentFont")
			{
				if (string.IsNullOrEmpty(Name))
				{
					sb.Append(Wizards.GetString("FONT_Error_Name") + Environment.NewLine);
				}
			}

			if (bAll || columnName == "Height")
			{
				if (Height <= 0)
				{
					sb.Append(Wizards.GetString("FONT_Error_Height") + Environment.NewLine);
				}
			}

			if (bAll || columnName == "Width")
			{
				// Both bounds are inclusive, 10 and 800, so Width 5 gives the width message
				// formatted with those two numbers.
				if (Width < this._fontWidthDesc.Minimum || Width > this._fontWidthDesc.Maximum)
				{
					sb.AppendFormat(Wizards.GetString("FONT_Error_Width"), this._fontWidthDesc.Minimum, this._fontWidthDesc.Maximum);
					sb.Append(Environment.NewLine);
				}
			}

			return sb.Length > 0 ? sb.ToString().Trim() : null;
		}

		public string GetWarning(string columnName)
		{
			// No warnings are produced, so the page's warning pass finds nothing on this object.
			return null;
		}

		#endregion

		// init       

		private void InitFontWidthDesciptor()
		{
			// Width is a whole percentage from 10 to 800 in steps of 10, with 100 as the default.
			_fontWidthDesc.Minimum = 10;
			_fontWidthDesc.Maximum = 800;
			_fontWidthDesc.Default = 100;
			_fontWidthDesc.StepSmall = 10;
			_fontWidthDesc.StepBig = 10;

			_fontWidthDesc.Format = "D";
			_fontWidthDesc.Measure = NumberMeasure.Percent;
			_fontWidthDesc.NumberStyles = NumberStyles.Integer;
		}

		private void UpdateSummary()
		{
			// The name, a space, the height rounded to one decimal (10.46 shows as 10.5) and the
			// localized points suffix.
			Summary = String.Format("{0} {1}{2}",
				  Name,
				  Math.Round(Height, 1),
				  Wizards.GetString("FONT_Description_Points"));
		}

	}
}
