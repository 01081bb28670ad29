// Stand-in for the label-design host (LabelManager2): previews of a label document, plain
// renderings of its objects with System.Drawing (no real barcode symbols: a barcode is drawn as
// bars from its value, an image as its file when it can be read, else a crossed box).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace LabelManager2
{
    public partial class Document
    {
        /// <summary>Document units (hundredths of a millimetre) per inch.</summary>
        public const int UnitsPerInch = 2540;

        /// <summary>Screen pixels per document unit at 100 % (96 dpi).</summary>
        public const double PixelsPerUnitAt100 = 96.0 / UnitsPerInch;

        /// <summary>
        /// Preview of the label as PNG bytes, at <paramref name="percent"/> % of its size on a
        /// 96 dpi screen; <paramref name="border"/> draws the label's outline,
        /// <paramref name="objects"/> its objects.
        /// </summary>
        public object GetPreview(bool border, bool objects, int percent)
        {
            using (Bitmap bitmap = RenderPreview(border, objects, percent))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>Writes the preview to an image file (format from its extension: png, bmp, jpg, gif).</summary>
        public void CopyImageToFile(int colors, string extension, int rotation, short percent, string fileName)
        {
            // This stub ignores colors and rotation and always renders the label unrotated, in
            // full colour, with border and objects; the host's CopyImageToFile uses those
            // arguments for the colour count and the turn of the image it writes.
            using (Bitmap bitmap = RenderPreview(true, true, percent))
            {
                ImageFormat format = ImageFormat.Png;
                switch ((extension ?? string.Empty).TrimStart('.').ToLowerInvariant())
                {
                    case "bmp": format = ImageFormat.Bmp; break;
                    case "jpg": case "jpeg": format = ImageFormat.Jpeg; break;
                    case "gif": format = ImageFormat.Gif; break;
                }
                bitmap.Save(fileName, format);
            }
        }

        /// <summary>Renders the label on a new bitmap (see GetPreview).</summary>
        public Bitmap RenderPreview(bool border, bool objects, int percent)
        {
            double scale = PixelsPerUnitAt100 * Math.Max(1, percent) / 100.0;
            var bitmap = new Bitmap(Math.Max(1, (int)Math.Ceiling(Format.LabelWidth * scale)),
                                    Math.Max(1, (int)Math.Ceiling(Format.LabelHeight * scale)));
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                if (Background.Enabled && File.Exists(Background.FileName))
                    using (var back = System.Drawing.Image.FromFile(Background.FileName))
                        g.DrawImage(back, 0, 0, bitmap.Width, bitmap.Height);
                if (objects)
                    foreach (DocObject o in DocObjects)
                        if (o.Visible) DrawObject(g, o, scale);
                if (border)
                    g.DrawRectangle(Pens.Gray, 0, 0, bitmap.Width - 1, bitmap.Height - 1);
            }
            return bitmap;
        }

        private static void DrawObject(Graphics g, DocObject o, double scale)
        {
            var r = new RectangleF((float)(o.Left * scale), (float)(o.Top * scale),
                                   Math.Max(1f, (float)(o.Width * scale)), Math.Max(1f, (float)(o.Height * scale)));
            GraphicsState state = g.Save();
            if (o.Rotation != 0)
            {
                g.TranslateTransform(r.Left, r.Top);
                g.RotateTransform(-o.Rotation / 10f);
                g.TranslateTransform(-r.Left, -r.Top);
            }
            Color color = ParseColor(o.Properties.ContainsKey("ForeColor") ? o.Properties["ForeColor"] : null);
            using (var pen = new Pen(color, Math.Max(1f, (float)(UnitsPerInch / 100 * scale))))
            using (var brush = new SolidBrush(color))
            {
                switch (o.Kind)
                {
                    case "Line":
                        g.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
                        break;
                    case "Oblique":
                        g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top);
                        break;
                    case "Ellipse":
                        g.DrawEllipse(pen, r.X, r.Y, r.Width, r.Height);
                        break;
                    case "Polygon":
                        g.DrawPolygon(pen, new[] { new PointF(r.Left + r.Width / 2, r.Top), new PointF(r.Right, r.Bottom), new PointF(r.Left, r.Bottom) });
                        break;
                    case "Barcode":
                        DrawBars(g, brush, r, o.Value);
                        break;
                    case "Image":
                        string file = o.Properties.ContainsKey("FileName") ? o.Properties["FileName"] : string.Empty;
                        if (File.Exists(file))
                            using (var img = System.Drawing.Image.FromFile(file)) g.DrawImage(img, r);
                        else
                        {
                            g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
                            g.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
                            g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top);
                        }
                        break;
                    case "Rectangle":
                    case "RoundRectangle":
                    case "OLEObject":
                        g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
                        break;
                    default:
                        using (System.Drawing.Font font = CreateFont(o, scale))
                            g.DrawString(o.Value, font, brush, r);
                        break;
                }
            }
            g.Restore(state);
        }

        /// <summary>Bars from the value's bits: a plain picture of a barcode, not a symbol.</summary>
        private static void DrawBars(Graphics g, Brush brush, RectangleF r, string value)
        {
            string text = value ?? string.Empty;
            int modules = Math.Max(1, text.Length * 9 + 2);
            float w = r.Width / modules;
            float x = r.Left;
            g.FillRectangle(brush, x, r.Top, w, r.Height);
            x += 2 * w;
            foreach (char c in text)
            {
                for (int bit = 7; bit >= 0; bit--, x += w)
                    if (((c >> bit) & 1) != 0) g.FillRectangle(brush, x, r.Top, w, r.Height);
                x += w;
            }
        }

        /// <summary>Font from the "Name;Size;Style" setting (size in points).</summary>
        private static System.Drawing.Font CreateFont(DocObject o, double scale)
        {
            string[] parts = (o.Properties.ContainsKey("Font") ? o.Properties["Font"] : "Arial;10").Split(';');
            float size = 10f;
            if (parts.Length > 1) float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out size);
            FontStyle style = FontStyle.Regular;
            if (parts.Length > 2)
                try { style = (FontStyle)Enum.Parse(typeof(FontStyle), parts[2].Replace(' ', ','), true); } catch (ArgumentException) { }
            // One point is 1/72 inch.
            float pixels = Math.Max(1f, (float)(size * UnitsPerInch / 72 * scale));
            return new System.Drawing.Font(parts[0], pixels, style, GraphicsUnit.Pixel);
        }

        private static Color ParseColor(string text)
        {
            if (string.IsNullOrEmpty(text)) return Color.Black;
            Color c = Color.FromName(text);
            return c.IsKnownColor ? c : ColorTranslator.FromHtml(text);
        }
    }
}
