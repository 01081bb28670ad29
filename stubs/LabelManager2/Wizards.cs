// Stand-in for the label-design host's automation API (LabelManager2): the members that the
// wizards of 010 (DorbeTor) call, added to the stand-in's document model. The host's dialogs,
// printers and label archive are not here: plain stand-ins keep what is set on them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace LabelManager2
{
    public partial interface IApplication
    {
        int MainWndHandle { get; }
        int ProgramCode { get; }
        Options Options { get; }
    }

    public partial class Application : IApplication
    {
        private readonly FormatSystem _formatSystem = new FormatSystem();
        private readonly LabelArchive _labelArchive = new LabelArchive();

        /// <summary>Window handle of the host's main window; there is none here.</summary>
        public int MainWndHandle { get; set; }
        public FormatSystem FormatSystem() { return _formatSystem; }
        public LabelArchive LabelArchive() { return _labelArchive; }

        /// <summary>
        /// The properties of a label file, or null when there is no such file: its title, author,
        /// subject, keywords and comments, then its file name, size and dates, and ninth its
        /// thumbnail (none in the stand-in's label files).
        /// </summary>
        public DocumentProperties GetDocumentProperties(string path)
        {
            FileInfo fi = new FileInfo(path);
            if (!fi.Exists)
                return null;
            DocumentProperties docProps = Document.Load(this, fi.FullName, true).DocumentProperties;
            DocumentProperties props = new DocumentProperties();
            foreach (string name in new[] { "Title", "Author", "Subject", "Keywords", "Comments" })
            {
                DocumentProperty p = docProps.Item(name);
                props.Set(name, p == null ? string.Empty : Convert.ToString(p.Value));
            }
            props.Set("FileName", fi.Name);
            props.Set("Size", fi.Length.ToString(CultureInfo.InvariantCulture));
            props.Set("Modified", fi.LastWriteTime.ToString(CultureInfo.InvariantCulture));
            props.Set("Thumbnail", string.Empty);
            return props;
        }
    }

    public partial class Options
    {
        public enumLanguage Language { get; set; } = enumLanguage.lpEnglish;
        public enumMeasureSystem MeasureSystem { get; set; }
        public bool AnimateUI { get; set; }
        public string DefaultTemplatesPath { get; set; } = string.Empty;
        public string DefaultDataPath { get; set; } = string.Empty;
        public string DefaultImagePath { get; set; } = string.Empty;
    }

    public partial class Strings
    {
        public string Item(int index) { return Item((short)index); }
        public string _Item(int index) { return Item((short)index); }
    }

    public partial class RecentFile
    {
        public string Path { get; set; }
    }

    /// <summary>The label archive: none here, so never available nor connected.</summary>
    public partial class LabelArchive
    {
        public bool Available { get; set; }
        public bool Connected { get; set; }
        public bool WorksOnlyWithLabelArchive { get; set; }
    }

    public partial class Dialog
    {
        public short Show() { return Show(IntPtr.Zero); }
        public short Show(int hWnd) { return Show(new IntPtr(hWnd)); }
    }

    /// <summary>The predefined stocks (label sheets), by type and name.</summary>
    public partial class FormatSystem
    {
        internal readonly List<LfmInfos> stocks = new List<LfmInfos>();

        public Strings TypesList()
        {
            List<string> types = new List<string>();
            foreach (LfmInfos l in stocks) if (!types.Contains(l.StockType)) types.Add(l.StockType);
            return new Strings(types);
        }

        public Strings NamesList(string type)
        {
            return new Strings(stocks.FindAll(l => l.StockType == type).ConvertAll(l => l.StockName));
        }

        public LfmInfos GetLFM(string type, string name)
        {
            return stocks.Find(l => l.StockType == type && l.StockName == name);
        }
    }

    public partial class LfmInfos
    {
        public string StockType { get; set; }
        public string StockName { get; set; }
        public int ColumnCount { get; set; } = 1;
        public int RowCount { get; set; } = 1;
        public int LabelWidth { get; set; }
        public int LabelHeight { get; set; }
        public int HorizontalGap { get; set; }
        public int VerticalGap { get; set; }
        public int MarginLeft { get; set; }
        public int MarginTop { get; set; }
        public int PageWidth { get; set; }
        public int PageHeight { get; set; }
        public int PaperType { get; set; }
        public bool AutoSize { get; set; }
        public bool AutomaticMargins { get; set; }
    }

    public partial class FontInfos
    {
        /// <summary>
        /// Ignores width and height and gives bold, italic and bold italic for every font, where
        /// the host reports the styles that the given font offers at that size.
        /// </summary>
        public enumFontStyle GetStylesAvailable(int width, int height)
        {
            return enumFontStyle.ptStyleBold | enumFontStyle.ptStyleItalic | enumFontStyle.ptStyleBoldItalic;
        }
        public bool BoldOnly { get; set; }
        public bool ItalicOnly { get; set; }
        /// <summary>Heights in hundredths of a millimetre; any height for a system font.</summary>
        public object HeightsAvailable { get; set; } = new uint[0];
    }

    public partial interface IFontDisp
    {
        string Name { get; set; }
        bool IsDevice { get; set; }
        decimal Size { get; set; }
        int WidthRatio { get; set; }
        bool Bold { get; set; }
        bool Italic { get; set; }
        bool Underline { get; set; }
    }

    /// <summary>
    /// The font of an object, kept in its "Name;Size;Style" setting (size in points), with the
    /// printer-font flag and width ratio beside it.
    /// </summary>
    public partial class ObjectFont : IFontDisp
    {
        private readonly DocObject _owner;
        private readonly string _key;

        internal ObjectFont(DocObject owner, string key)
        {
            _owner = owner;
            _key = key;
        }

        private string[] Parts
        {
            get
            {
                string[] parts = _owner.GetSetting(_key, "Arial;10;Regular").Split(';');
                return new[] { parts[0], parts.Length > 1 ? parts[1] : "10", parts.Length > 2 ? parts[2] : "Regular" };
            }
        }

        private void SetPart(int index, string value)
        {
            string[] parts = Parts;
            parts[index] = value;
            _owner.SetSetting(_key, string.Join(";", parts));
        }

        private bool HasStyle(FontStyle style)
        {
            return Parts[2].IndexOf(style.ToString(), StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private void SetStyle(FontStyle style, bool on)
        {
            FontStyle styles = FontStyle.Regular;
            foreach (FontStyle s in new[] { FontStyle.Bold, FontStyle.Italic, FontStyle.Underline })
                if (s == style ? on : HasStyle(s)) styles |= s;
            SetPart(2, styles.ToString().Replace(",", ""));
        }

        public string Name { get { return Parts[0]; } set { SetPart(0, value); } }
        public decimal Size
        {
            get { decimal d; return decimal.TryParse(Parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 10; }
            set { SetPart(1, value.ToString(CultureInfo.InvariantCulture)); }
        }
        public bool Bold { get { return HasStyle(FontStyle.Bold); } set { SetStyle(FontStyle.Bold, value); } }
        public bool Italic { get { return HasStyle(FontStyle.Italic); } set { SetStyle(FontStyle.Italic, value); } }
        public bool Underline { get { return HasStyle(FontStyle.Underline); } set { SetStyle(FontStyle.Underline, value); } }
        public bool IsDevice
        {
            get { return _owner.GetSetting(_key + "Device", "0") == "1"; }
            set { _owner.SetSetting(_key + "Device", value ? "1" : "0"); }
        }
        public int WidthRatio
        {
            get { return int.Parse(_owner.GetSetting(_key + "WidthRatio", "100"), CultureInfo.InvariantCulture); }
            set { _owner.SetSetting(_key + "WidthRatio", value.ToString(CultureInfo.InvariantCulture)); }
        }
    }


    public partial interface IDocument
    {
        Variables Variables { get; }
        Printer Printer { get; }
    }

    public partial class Document : IDocument
    {
        /// <summary>How the designer shows the document; the stand-in draws no view.</summary>
        public enumViewMode ViewMode { get; set; }

        /// <summary>One object alone on a new bitmap, at its size (see RenderPreview).</summary>
        internal static Bitmap RenderObject(DocObject o, int percent)
        {
            double scale = PixelsPerUnitAt100 * Math.Max(1, percent) / 100.0;
            var bitmap = new Bitmap(Math.Max(1, (int)Math.Ceiling(Math.Max(1, o.Width) * scale)),
                                    Math.Max(1, (int)Math.Ceiling(Math.Max(1, o.Height) * scale)));
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                g.TranslateTransform((float)(-o.Left * scale), (float)(-o.Top * scale));
                DrawObject(g, o, scale);
            }
            return bitmap;
        }
    }

    public partial class Format
    {
        public string StockName { get { return GetText("StockName"); } set { SetText("StockName", value); } }
        public string StockType { get { return GetText("StockType"); } set { SetText("StockType", value); } }
        public string PaperName { get { return GetText("PaperName"); } set { SetText("PaperName", value); } }
        public string SupportName { get { return GetText("SupportName"); } set { SetText("SupportName", value); } }
        public int PaperType { get { return GetInt("PaperType", (int)enumPaperType.ptUserDef); } set { SetInt("PaperType", value); } }
        public int Corner { get { return GetInt("Corner"); } set { SetInt("Corner", value); } }
        public bool AutoSize { get { return GetBool("AutoSize", true); } set { SetBool("AutoSize", value); } }
        public bool AutomaticMargins { get { return GetBool("AutomaticMargins"); } set { SetBool("AutomaticMargins", value); } }

        /// <summary>0 when the labels fit on the page, else -1 with the reason.</summary>
        public int Check(out string error)
        {
            error = string.Empty;
            if (LabelWidth <= 0 || LabelHeight <= 0)
                error = "The label size must be greater than zero.";
            else if (!AutoSize && (MarginLeft + ColumnCount * LabelWidth + (ColumnCount - 1) * HorizontalGap > PageWidth
                     || MarginTop + RowCount * LabelHeight + (RowCount - 1) * VerticalGap > PageHeight))
                error = "The labels do not fit on the page.";
            return error.Length == 0 ? 0 : -1;
        }

        /// <summary>Keeps the current geometry as the stock StockType/StockName of the application.</summary>
        public void SaveStock()
        {
            if (Owner == null || Owner.Application == null)
                return;
            List<LfmInfos> stocks = Owner.Application.FormatSystem().stocks;
            stocks.RemoveAll(l => l.StockType == StockType && l.StockName == StockName);
            stocks.Add(new LfmInfos
            {
                StockType = StockType, StockName = StockName, ColumnCount = ColumnCount, RowCount = RowCount,
                LabelWidth = LabelWidth, LabelHeight = LabelHeight, HorizontalGap = HorizontalGap,
                VerticalGap = VerticalGap, MarginLeft = MarginLeft, MarginTop = MarginTop, PageWidth = PageWidth,
                PageHeight = PageHeight, PaperType = PaperType, AutoSize = AutoSize, AutomaticMargins = AutomaticMargins
            });
        }
    }

    /// <summary>A document's printer; the stand-in prints nothing itself (see the spool files).</summary>
    public partial class Printer
    {
        public string ModelName { get; set; } = string.Empty;
        public bool Device { get; set; }
        public bool IsDevice() { return Device; }
        public object MarginLeft { get; set; } = 0;
        public object MarginTop { get; set; } = 0;
        public int XDPI { get; set; } = 300;
        public int YDPI { get; set; } = 300;
        /// <summary>Rows of [name, type, width, height].</summary>
        public object[,] PaperList { get; set; } = new object[0, 4];
        public object Papers() { return PaperList; }
        public Strings SupportList { get; set; } = new Strings(new string[0]);
        public Strings Supports() { return SupportList; }
        public Strings WindowsFontNames { get; set; } = new Strings(new[] { "Arial" });
        public Strings DeviceFontNames { get; set; } = new Strings(new string[0]);
        /// <summary>
        /// Gives back the name it is given, where the host's printer names the font it would print
        /// in its place.
        /// </summary>
        public string GetSubstituteFontName(string name) { return name; }
        /// <summary>
        /// Ignores the name and the device flag and gives new infos with neither flag set and an
        /// empty height list, where the host's printer describes the named font.
        /// </summary>
        public FontInfos GetFontInfos(string name, bool device) { return new FontInfos(); }
        /// <summary>The driver's capabilities: none reported.</summary>
        public int GetDriverCaps(int cls, int attr) { return 0; }

    }
}
