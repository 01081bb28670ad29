/*
 * Describes one entry in the font list: its name, whether it is a Windows or printer font, the
 * icon shown beside it and an optional substitute name. Sorting puts printer fonts first and then
 * orders by name. The tooltip and the group name come from localized strings.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Dravenex;

namespace VelreDex
{
	public class FontFace : BindableObject, IComparable
	{
		public enum FontType
		{
			Windows = 0,
			Printer,
		}

		// constructors etc.

		public FontFace(string name, FontType type, ImageSource icon)
		{
			this._name = name;
			this._type = type;
			this._icon = icon;

			// Starting with the substitute equal to the name keeps HasSubstitute false until a
			// different substitute is assigned. A later Name change does not update it.
			SubstituteName = this.Name;
		}

		public bool HasSubstitute 
		{
			get
			{
				return Name != SubstituteName;
			}
		}

		public string SubstTooltip
		{
			get
			{
				if (!HasSubstitute)
					return null;

				return String.Format(Wizards.GetString("FONT_Subst_Tooltip"), Name, SubstituteName);
			}
		}

		public string SubstituteName { get; set; }

		private string _name;
		public string Name
		{
			get
			{ 
				return _name;
			}
			set
			{
				if (value != _name)
				{
					_name = value;
					OnPropertyChanged("Name");
				}
			}
		}
 
		private FontType _type;
		public FontType Type
		{
			get
			{
				return _type;
			}
			set
			{
				if (value != _type)
				{
					_type = value;			   
					OnPropertyChanged("Type");
				}
			}
		}

		private ImageSource _icon;
		public ImageSource Icon
		{
			get
			{
				return _icon;
			}
			set
			{
				if (value != _icon)
				{
					_icon = value;
					OnPropertyChanged("Icon");
				}
			}
		}

		public string TypeCollectionName
		{
			get
			{
				string result;

				switch (_type)
				{
					case FontType.Printer: result = Wizards.GetString("FONT_Description_PrinterFonts"); break;
					case FontType.Windows: result = Wizards.GetString("FONT_Description_WindowsFonts"); break;
					// Falls back to the enum name for values outside the two known kinds.
					default: result = _type.ToString(); break;
				}

				return result;
			}
		}

		public override string ToString()
		{
			return this.Name;
		}
		 
		#region IComparable Members

		public int CompareTo(object obj)
		{
			FontFace f = obj as FontFace;

			if (f != null)
			{
				// Fonts of one kind are ordered by a culture-sensitive name comparison. A printer
				// font sorts before any Windows font, and anything that is not a FontFace compares
				// as greater.
				if (f.Type == this.Type)
					return this.Name.CompareTo(f.Name);

				return (this.Type == FontType.Printer) ? -1 : 1;
			}

			return -1;
		}

		#endregion
	}
}
