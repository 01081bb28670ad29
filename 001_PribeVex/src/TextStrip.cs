/*
 * Paints a banner strip. The upper half is a vertical gradient from a lighter to a darker blue,
 * and the lower half is a solid, darker blue. The control's Text is drawn in 14-point Arial
 * WhiteSmoke, centred both ways over the whole client area.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace PribeVex
{
	/// <summary>
	/// Strip showing its text centered over a blue gradient background.
	/// </summary>
	public class TextStrip : UserControl
	{
		public TextStrip()
		{
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			Color topColor		= Color.FromArgb(70, 100, 160);
			Color bottomColor	= Color.FromArgb(20, 55, 110);
			
			// The base painting runs first, so the fills and text below are drawn over it.
			base.OnPaint (e);

			// Draw Background
			LinearGradientBrush b = new LinearGradientBrush(
				new Rectangle(0, 0, Width, Height / 2), topColor, bottomColor, 90, true);


			e.Graphics.FillRectangle(b, 0, 0, Width, Height / 2);

			Color color = Color.FromArgb(10, 45, 100);
			e.Graphics.FillRectangle(new SolidBrush(color), 0, Height / 2, Width, Height / 2);

			// Draw Text
			StringFormat stringFormat = StringFormat.GenericDefault;
			// Both alignments are centred, so a single line of text sits in the middle of the
			// strip.
			stringFormat.Alignment = StringAlignment.Center;
			stringFormat.LineAlignment = StringAlignment.Center;
			e.Graphics.DrawString(Text, new Font("Arial", 14), new SolidBrush(Color.WhiteSmoke), ClientRectangle, stringFormat);
		}
	}
}
