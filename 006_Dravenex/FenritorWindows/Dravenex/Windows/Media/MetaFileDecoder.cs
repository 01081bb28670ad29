/*
 * Renders a WMF or EMF metafile into a frozen WPF BitmapSource. The constructor copies the whole
 * stream into a byte array and reads the natural size once. Each read of ImageSource opens a new
 * Metafile over those bytes and draws it on a white GDI+ bitmap. That bitmap is encoded as PNG and
 * decoded into a BitmapImage. Width and Height start at the natural size.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using Drawing = System.Drawing;
using DrawingImaging = System.Drawing.Imaging;

namespace Dravenex.Windows.Media
{
    /// <summary>
    /// Renders a Windows metafile (WMF/EMF) to a WPF bitmap of Width x Height pixels. Setting only one
    /// of the two sizes keeps the metafile's aspect ratio.
    /// </summary>
    public class MetaFileDecoder
    {
        private readonly byte[] _data;
        private readonly int _naturalWidth;
        private readonly int _naturalHeight;
        private int _width;
        private int _height;
        private bool _widthSet;
        private bool _heightSet;

        /// <summary>
        /// Reads the stream from its current position to the end and does not dispose it.
        /// </summary>
        public MetaFileDecoder(Stream stream)
        {
            using (MemoryStream copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                _data = copy.ToArray();
            }
            using (DrawingImaging.Metafile metafile = OpenMetafile())
            {
                _naturalWidth = _width = metafile.Width;
                _naturalHeight = _height = metafile.Height;
            }
        }

        public MetaFileDecoder(string fileName)
            : this(new MemoryStream(File.ReadAllBytes(fileName)))
        {
        }

        public int Width
        {
            get { return _width; }
            set
            {
                _width = value;
                _widthSet = true;
                // The other side is scaled only while Height is unset. For a natural size of 200 x
                // 100, setting Width to 50 gives Height = round(100 × 50 / 200) = 25. A natural
                // width of 0 leaves Height unchanged.
                if (!_heightSet && _naturalWidth > 0)
                    _height = (int)Math.Round((double)_naturalHeight * value / _naturalWidth);
            }
        }

        public int Height
        {
            get { return _height; }
            set
            {
                _height = value;
                _heightSet = true;
                if (!_widthSet && _naturalHeight > 0)
                    _width = (int)Math.Round((double)_naturalWidth * value / _naturalHeight);
            }
        }

        /// <summary>
        /// The metafile drawn on white at the current size.
        /// </summary>
        public BitmapSource ImageSource
        {
            get
            {
                // Sizes below 1 become 1, because a Bitmap needs positive dimensions.
                using (DrawingImaging.Metafile metafile = OpenMetafile())
                using (Drawing.Bitmap bitmap = new Drawing.Bitmap(Math.Max(1, _width), Math.Max(1, _height)))
                using (MemoryStream png = new MemoryStream())
                {
                    using (Drawing.Graphics graphics = Drawing.Graphics.FromImage(bitmap))
                    {
                        // Any area the metafile leaves undrawn comes out white.
                        graphics.Clear(Drawing.Color.White);
                        graphics.DrawImage(metafile, 0, 0, bitmap.Width, bitmap.Height);
                    }
                    bitmap.Save(png, DrawingImaging.ImageFormat.Png);
                    png.Position = 0;

                    BitmapImage image = new BitmapImage();
                    image.BeginInit();
                    // OnLoad decodes the PNG during EndInit, so the image no longer needs the
                    // stream that the using block disposes. Freeze makes the result usable from
                    // other threads.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = png;
                    image.EndInit();
                    image.Freeze();
                    return image;
                }
            }
        }

        /// <summary>
        /// Each call wraps the stored bytes in a new stream, so no Metafile shares a stream
        /// position with another.
        /// </summary>
        private DrawingImaging.Metafile OpenMetafile()
        {
            return new DrawingImaging.Metafile(new MemoryStream(_data));
        }
    }
}
