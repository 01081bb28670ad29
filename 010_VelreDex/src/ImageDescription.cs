/*
 * Holds an image object's settings for the Image wizard and copies them both ways between itself
 * and the host Image object. Each setter raises a change notice only when the value differs.
 * DescriptionToTargetImage and TargetImageToDescription convert on the way: rotation is multiplied
 * or divided by ten, flags become 1 or 0, colour reduction goes through a code table, and gamma
 * and filter travel through property objects fetched by id. The static Img functions wrap
 * System.Drawing images in GCHandle pointers. ImgOpenSolo creates a handle, ImgXWriteImage saves
 * through it, and ImgClose disposes the image and frees the handle.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using LabelManager2;

namespace VelreDex
{
    /// <summary>
    /// View of an image object for the Image wizard: its file or variable, position, rotation
    /// (degrees here, tenths of a degree on the host object) and picture settings.
    /// </summary>
    public class ImageDescription : ObjectDescription
    {
        /// <summary>
        /// Stored in the upper 16 bits of the filter property by DescriptionToTargetImage.
        /// </summary>
        public enum ImageFilter
        {
            Normal = 0,
            Smooth = 1,
            Sharpen = 2,
            Edges = 3,
        }

        /// <summary>
        /// Cast directly to and from image.Ratio, so these numbers are the values the host object
        /// holds.
        /// </summary>
        public enum ImageStretchMode
        {
            Free = 0,
            KeepRatio = 1,
            Original = 2,
        }

        /// <summary>
        /// A member's position indexes ColorReductionMethods, so reordering or inserting members
        /// changes the host codes that get written.
        /// </summary>
        public enum ImageColorReduction
        {
            None,
            Bayer,
            Burkes,
            Floyd,
            Grayscale,
        }

        // Host codes of the colour reduction methods, in the order of ImageColorReduction.
        private static readonly int[] ColorReductionMethods = { 0, 1, 2, 4, 8 };

        private short _brightness;
        private short _contrast;
        /// <summary>
        /// Gamma starts at 10, the same value DefaultImageSettings restores.
        /// </summary>
        private int _gamma = 10;
        private ImageFilter _filter;
        private ImageColorReduction _colorReduction;
        /// <summary>
        /// KeepRatio is the initial stretch mode; DefaultImageSettings does not reset it.
        /// </summary>
        private ImageStretchMode _stretchMode = ImageStretchMode.KeepRatio;
        private int _numberColors;
        private int _rotation;
        private bool _mirrorX;
        private bool _mirrorY;
        private bool _negative;
        /// <summary>
        /// The extension used until the host image reports its own.
        /// </summary>
        private string _defaultFormat = "BMP";
        /// <summary>
        /// Replaced in the constructor by the application's default image path when there is an
        /// application.
        /// </summary>
        private string _defaultFolder = string.Empty;

        public ImageDescription(Wizard wizard)
            : base(wizard)
        {
            // Without an application the default folder stays empty, and the browse dialog then
            // opens at its own starting folder.
            LabelManager2.Application app = wizard.Application;
            if (app != null)
                _defaultFolder = app.Options.DefaultImagePath;
        }

        public short Brightness
        {
            get { return _brightness; }
            set { if (_brightness != value) { _brightness = value; OnPropertyChanged("Brightness"); } }
        }

        public short Contrast
        {
            get { return _contrast; }
            set { if (_contrast != value) { _contrast = value; OnPropertyChanged("Contrast"); } }
        }

        public int Gamma
        {
            get { return _gamma; }
            set { if (_gamma != value) { _gamma = value; OnPropertyChanged("Gamma"); } }
        }

        public ImageFilter Filter
        {
            get { return _filter; }
            set { if (_filter != value) { _filter = value; OnPropertyChanged("Filter"); } }
        }

        public ImageColorReduction ColorReduction
        {
            get { return _colorReduction; }
            set { if (_colorReduction != value) { _colorReduction = value; OnPropertyChanged("ColorReduction"); } }
        }

        public ImageStretchMode StretchMode
        {
            get { return _stretchMode; }
            set { if (_stretchMode != value) { _stretchMode = value; OnPropertyChanged("StretchMode"); } }
        }

        public int NumberColors
        {
            get { return _numberColors; }
            set { if (_numberColors != value) { _numberColors = value; OnPropertyChanged("NumberColors"); } }
        }

        public int Rotation
        {
            get { return _rotation; }
            set { if (_rotation != value) { _rotation = value; OnPropertyChanged("Rotation"); } }
        }

        public bool MirrorX
        {
            get { return _mirrorX; }
            set { if (_mirrorX != value) { _mirrorX = value; OnPropertyChanged("MirrorX"); } }
        }

        public bool MirrorY
        {
            get { return _mirrorY; }
            set { if (_mirrorY != value) { _mirrorY = value; OnPropertyChanged("MirrorY"); } }
        }

        public bool Negative
        {
            get { return _negative; }
            set { if (_negative != value) { _negative = value; OnPropertyChanged("Negative"); } }
        }

        /// <summary>
        /// Extension given to an image file named without one.
        /// </summary>
        public string DefaultFormat
        {
            get { return _defaultFormat; }
            // Unlike the other properties, this setter raises no change notice.
            set { _defaultFormat = value; }
        }

        /// <summary>
        /// Folder of an image file named without a path.
        /// </summary>
        public string DefaultFolder
        {
            get { return _defaultFolder; }
            set { _defaultFolder = value; }
        }

        /// <summary>
        /// Back to the picture settings of a new image.
        /// </summary>
        public void DefaultImageSettings()
        {
            // Each setter notifies only on a real change; stretch mode, rotation, position and
            // data are left as they are.
            Brightness = 0;
            Contrast = 0;
            Gamma = 10;
            Filter = ImageFilter.Normal;
            ColorReduction = ImageColorReduction.None;
            NumberColors = 0;
            Negative = false;
            MirrorX = false;
            MirrorY = false;
        }

        /// <summary>
        /// The image wizard makes no temporary files of its own: nothing to delete.
        /// </summary>
        public void DeleteAllTempFiles()
        {
        }

        /// <summary>
        /// Writes the description into the host image object.
        /// </summary>
        public void DescriptionToTargetImage(Image image)
        {
            // A null image is ignored.
            if (image == null)
                return;
            image.Left = Left;
            image.Top = Top;
            // Degrees become tenths, so 90 is written as 900.
            image.Rotation = Rotation * 10;
            // The enum value goes across unchanged, so KeepRatio is written as 1.
            image.Ratio = (short)StretchMode;
            image.Brightness = Brightness;
            image.Contrast = Contrast;
            // Booleans go across as 1 or 0.
            image.Negative = Negative ? 1 : 0;
            image.HorzFlip = MirrorX ? 1 : 0;
            image.VertFlip = MirrorY ? 1 : 0;
            image.NumColors = NumberColors;
            // The enum's position picks the code: Floyd, at position 3, writes 4.
            image.Method = ColorReductionMethods[(int)ColorReduction];
            image.DefaultFormat = DefaultFormat;
            // Gamma goes through a property object fetched by id; that COM wrapper is released as
            // soon as its value is set.
            DocObjectProperty prp = (DocObjectProperty)image.GetPropertyID(524);
            prp.Value = Gamma;
            Marshal.ReleaseComObject(prp);
            prp = (DocObjectProperty)image.GetPropertyID(532);
            // The filter sits in the high 16 bits, with IF_Normal's value ORed into the low bits;
            // Sharpen (2) contributes 2 << 16 = 131072.
            prp.Value = (int)Filter << 16 | (int)EnumImageFilter.IF_Normal;
            Marshal.ReleaseComObject(prp);
            // A variable source stores the variable name and refreshes the object. A fixed source
            // clears the variable name first, so the object does not stay bound to a variable.
            if (Data.DataSource == ObjectData.enumObjectDataSource.Variable)
            {
                image.VariableName = Data.Value;
                image.Refresh();
            }
            else
            {
                image.VariableName = string.Empty;
                image.Data = Data.Value;
            }
        }

        /// <summary>
        /// Reads the host image object into the description.
        /// </summary>
        public void TargetImageToDescription(Image image)
        {
            // A null image is ignored, leaving the description as it was.
            if (image == null)
                return;
            Left = image.Left;
            Top = image.Top;
            // Integer division truncates, so 905 tenths reads back as 90 degrees.
            Rotation = image.Rotation / 10;
            StretchMode = (ImageStretchMode)image.Ratio;
            Brightness = image.Brightness;
            Contrast = image.Contrast;
            Negative = image.Negative != 0;
            MirrorX = image.HorzFlip != 0;
            MirrorY = image.VertFlip != 0;
            NumberColors = image.NumColors;
            // A code that is not in the table gives -1, and the previous colour reduction is kept.
            int method = Array.IndexOf(ColorReductionMethods, image.Method);
            if (method >= 0)
                ColorReduction = (ImageColorReduction)method;
            // An empty format or folder on the host keeps the current defaults, such as BMP or the
            // application's image path.
            if (!string.IsNullOrEmpty(image.DefaultFormat))
                DefaultFormat = image.DefaultFormat;
            if (!string.IsNullOrEmpty(image.FolderName))
                DefaultFolder = image.FolderName;
            TargetDataToDescription(image.VariableName, image.Data);
        }

        #region Image files

        /// <summary>
        /// Bit in the flags of ImgXWriteImage that allows an existing file to be replaced.
        /// </summary>
        public const int IMGXOPT_OVERWRITE = 1;

        /// <summary>
        /// Opens an image file (its format named by fmt); IntPtr.Zero when it cannot be read. The
        /// handle is closed with ImgClose.
        /// </summary>
        public static IntPtr ImgOpenSolo(string file, string fmt)
        {
            // Any failure to load, such as a missing file or an unreadable format, gives
            // IntPtr.Zero instead of an exception.
            try
            {
                System.Drawing.Image img = System.Drawing.Image.FromFile(file);
                // The handle keeps the image alive and turns it into a pointer; it stays allocated
                // until ImgClose frees it.
                return GCHandle.ToIntPtr(GCHandle.Alloc(img));
            }
            catch (Exception)
            {
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Writes an opened image to file in the format fmt ("jpg", "png", "bmp", "gif");
        /// returns 0 on success.
        /// </summary>
        public static int ImgXWriteImage(string file, string fmt, IntPtr image, IntPtr palette, IntPtr options, int flags)
        {
            // A zero handle, or an existing file without the overwrite bit, returns -1 and writes
            // nothing.
            if (image == IntPtr.Zero || ((flags & IMGXOPT_OVERWRITE) == 0 && File.Exists(file)))
                return -1;
            System.Drawing.Image img = (System.Drawing.Image)GCHandle.FromIntPtr(image).Target;
            ImageFormat format;
            // Case is ignored and null counts as empty; any other name, including "jpg" and the
            // empty string, saves as JPEG.
            switch ((fmt ?? "").ToLowerInvariant())
            {
                case "png": format = ImageFormat.Png; break;
                case "bmp": format = ImageFormat.Bmp; break;
                case "gif": format = ImageFormat.Gif; break;
                default: format = ImageFormat.Jpeg; break;
            }
            // A failing save throws, so 0 is returned only after a successful write.
            img.Save(file, format);
            return 0;
        }

        public static void ImgClose(IntPtr image)
        {
            // Zero, as returned by a failed ImgOpenSolo, is ignored.
            if (image == IntPtr.Zero)
                return;
            // The image is disposed first and the handle freed after; the pointer must not be used
            // again.
            GCHandle handle = GCHandle.FromIntPtr(image);
            ((System.Drawing.Image)handle.Target).Dispose();
            handle.Free();
        }

        #endregion
    }
}
