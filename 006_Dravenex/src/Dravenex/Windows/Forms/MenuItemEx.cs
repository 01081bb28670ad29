/*
 * Draws a menu item by hand: measuring reserves an icon column, the text, a gap and the right-hand
 * shortcut text, and drawing paints the background, a 16-pixel icon, then the text and shortcut in
 * one rectangle. Both passes use the system menu font and GetShortcutText, so the measured width
 * fits what is drawn.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dravenex.Windows.Forms
{
	/// <summary>
	/// Owner-drawn menu item with an icon left of its text and a shortcut text at its right.
	/// </summary>
	public class MenuItemEx : System.Windows.Forms.MenuItem
	{
		private const int IconWidth = 20;

		private Image icon;
		private string shortcutText = "";

		public MenuItemEx()
		{
			// Without owner drawing, Windows paints the item itself and never calls OnMeasureItem
			// or OnDrawItem.
			this.OwnerDraw = true;
		}

		public Image Icon
		{
			get	{	return icon;	}
			set	{	icon = value;	}
		}

		/// <summary>
		/// Text shown at the right; when empty, the Shortcut's name is shown if ShowShortcut is set.
		/// </summary>
		public string ShortcutText
		{
			get	{	return shortcutText;	}
			set	{	shortcutText = value;	}
		}

		private string GetShortcutText()
		{
			if(shortcutText != null && shortcutText.Length > 0)
				return shortcutText;

			if(this.ShowShortcut && this.Shortcut != System.Windows.Forms.Shortcut.None)
				return new KeysConverter().ConvertToString((Keys)this.Shortcut);

			return "";
		}

		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			base.OnMeasureItem(e);

			Font font = SystemInformation.MenuFont;

			SizeF sizeText = e.Graphics.MeasureString(this.Text, font);
			SizeF sizeShortcut = e.Graphics.MeasureString(GetShortcutText(), font);

			// Icon column, 4-pixel gap, text, 16-pixel gap, shortcut: text 60 wide and shortcut 40
			// wide give 20 + 4 + 60 + 16 + 40 = 140.
			e.ItemWidth = IconWidth + 4 + (int)sizeText.Width + 16 + (int)sizeShortcut.Width;
			// At least the icon column's height: text 13 high gives 17, so 20 is used.
			e.ItemHeight = Math.Max(IconWidth, (int)sizeText.Height + 4);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			base.OnDrawItem(e);

			Font font = SystemInformation.MenuFont;
			bool selected = (e.State & DrawItemState.Selected) != 0;

			Color colorBack = selected && this.Enabled ? SystemColors.Highlight : SystemColors.Menu;
			// A disabled item keeps the menu background even when selected, and only its text
			// turns gray.
			Color colorText = !this.Enabled ? SystemColors.GrayText : selected ? SystemColors.HighlightText : SystemColors.MenuText;

			using(SolidBrush brushBack = new SolidBrush(colorBack))
				e.Graphics.FillRectangle(brushBack, e.Bounds);

			if(icon != null)
			{
				Rectangle recIcon = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + (e.Bounds.Height - 16) / 2, 16, 16);

				if(this.Enabled)
					e.Graphics.DrawImage(icon, recIcon);
				else
					ControlPaint.DrawImageDisabled(e.Graphics, icon, recIcon.X, recIcon.Y, colorBack);
			}

			// Starts at Left + 24, after the icon column and gap, with width Width - 28, so it
			// ends 4 pixels short of the right edge and the right-aligned shortcut does not touch
			// the border.
			Rectangle recText = new Rectangle(e.Bounds.Left + IconWidth + 4, e.Bounds.Top, e.Bounds.Width - IconWidth - 8, e.Bounds.Height);

			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Center;
			// An ampersand in Text is drawn as an underlined mnemonic letter rather than shown.
			format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;

			using(SolidBrush brushText = new SolidBrush(colorText))
			{
				e.Graphics.DrawString(this.Text, font, brushText, recText, format);

				// Reuses the text rectangle; the 16-pixel gap from measuring keeps the
				// right-aligned shortcut clear of the text.
				format.Alignment = StringAlignment.Far;
				e.Graphics.DrawString(GetShortcutText(), font, brushText, recText, format);
			}
		}
	}
}
