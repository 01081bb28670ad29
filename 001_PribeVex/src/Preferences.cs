/*
 * Holds user preferences: three view and print switches plus a font kept as plain fields, which
 * can be built into a Font and filled back from one. A new PreferencesSettings turns every switch
 * on and sets an 8.25-point Microsoft Sans Serif font.
 */
using System.Windows.Forms;
using System.Drawing;

namespace PribeVex
{
	public class PreferencesSettings
	{
		#region Settings

		public bool UsePrintOption;
		public bool UpdateViewWhenPrinting;
		public bool UpdateViewWhenRecordChange;
		public FontSettings Font;

		#endregion Settings

		public PreferencesSettings()
		{
			ResetToDefault();
		}

		private void ResetToDefault()
		{
			UsePrintOption = true;
			UpdateViewWhenPrinting = true;
			UpdateViewWhenRecordChange = true;

			Font = new FontSettings();
			Font.Name = "Microsoft Sans Serif";
			Font.Size = 8.25f;
			Font.Unit = GraphicsUnit.Point;
		}
	}

	public class FontSettings
	{
		public string Name;
		public float Size;
		public GraphicsUnit Unit;
		public	bool Bold;
		public bool Italic;
		public bool Underline;
		public bool Strikeout;

		public	FontSettings()
		{
		}

		public	Font GetFont()
		{			
			FontStyle Options  = FontStyle.Regular;
			if (Bold)
				Options |= FontStyle.Bold;
			if (Italic)
				Options |= FontStyle.Italic;
			if (Underline)
				Options |= FontStyle.Underline;
			if (Strikeout)
				Options |= FontStyle.Strikeout;
			// Size of zero or less returns null instead of a Font, so callers must check; a bare
			// new FontSettings has Size 0.
			if (Size > 0)
				return new Font(Name, Size, Options, Unit, (byte)0, false);
			return (null);
		}

		public	void SetFont(Font Font)
		{
			// A null Font leaves every field unchanged.
			if (Font != null)
			{
				Name = Font.Name;
				Size = Font.Size;
				Unit = Font.Unit;
				Bold = Font.Bold;
				Italic = Font.Italic;
				Underline = Font.Underline;
				Strikeout = Font.Strikeout;
			}
		}

		/// <summary>
		/// Copies field by field, so a new field must be added here and in SetFont.
		/// </summary>
		public FontSettings Clone()
		{
			FontSettings MyClone = new FontSettings();
			MyClone.Name = Name;
			MyClone.Size = Size;
			MyClone.Unit = Unit;
			MyClone.Bold = Bold;
			MyClone.Italic = Italic;
			MyClone.Underline = Underline;
			MyClone.Strikeout = Strikeout;
			return (MyClone);
		}

		public string GetDisplayName()
		{
			return (Name + " " + Size + " " + Unit.ToString());
		}
	}
}
