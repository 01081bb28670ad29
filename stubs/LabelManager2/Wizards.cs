// Stand-in for the label-design host's automation API (LabelManager2): the members that the
// wizards of 010 (DorbeTor) call. Plain stand-ins that keep what is set on them; the label file,
// its reader, writer and printing belong to the one document model of this stand-in.
using System.Collections.Generic;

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
        public int MainWndHandle { get; set; }
        public int ProgramCode { get; set; }
        public Options Options { get; } = new Options();
        public Dialogs Dialogs { get; } = new Dialogs();
        public Documents Documents { get; } = new Documents();
        public RecentFiles RecentFiles { get; } = new RecentFiles();
        public string ActivePrinterName { get; set; } = "";
        public Document ActiveDocument { get; set; }
        public ProductInfos ProductInfos { get; set; } = new ProductInfos();
        private readonly FormatSystem _formatSystem = new FormatSystem();
        private readonly PrinterSystem _printerSystem = new PrinterSystem();
        private readonly LabelArchive _labelArchive = new LabelArchive();
        public FormatSystem FormatSystem() { return _formatSystem; }
        public PrinterSystem PrinterSystem() { return _printerSystem; }
        public LabelArchive LabelArchive() { return _labelArchive; }

        /// <summary>
        /// The properties of a label file (name, folder, size, dates, thumbnail), or null when the
        /// file does not exist. The ninth is the thumbnail; the stand-in has none.
        /// </summary>
        public DocumentProperties GetDocumentProperties(string path)
        {
            System.IO.FileInfo fi = new System.IO.FileInfo(path);
            if (!fi.Exists)
                return null;
            DocumentProperties props = new DocumentProperties();
            string[] names = { "Name", "Folder", "Size", "Created", "Modified", "Author", "Title", "Description", "Thumbnail" };
            object[] values = { fi.Name, fi.DirectoryName, fi.Length, fi.CreationTime, fi.LastWriteTime, "", System.IO.Path.GetFileNameWithoutExtension(fi.Name), "", null };
            for (int i = 0; i < names.Length; i++)
                props.items.Add(new DocumentProperty { Name = names[i], Value = values[i] });
            return props;
        }
    }

    public partial class Options
    {
        public enumLanguage Language { get; set; } = enumLanguage.lpEnglish;
        public enumMeasureSystem MeasureSystem { get; set; }
        public bool AnimateUI { get; set; }
        public string DefaultTemplatesPath { get; set; } = "";
        public string DefaultDataPath { get; set; } = "";
        public string DefaultImagePath { get; set; } = "";
    }

    /// <summary>A 1-based list of strings.</summary>
    public partial class Strings
    {
        internal readonly List<string> items = new List<string>();
        public Strings() { }
        public Strings(IEnumerable<string> values) { items.AddRange(values); }
        public int Count { get { return items.Count; } }
        public string Item(int index) { return items[index - 1]; }
        public string _Item(int index) { return Item(index); }
    }
}

namespace LabelManager2
{
    public partial class Documents
    {
        public string DefaultExt { get; set; } = "lab";
    }

    public partial class RecentFiles
    {
        internal readonly List<RecentFile> items = new List<RecentFile>();
        public int Count { get { return items.Count; } }
        public RecentFile Item(int index) { return items[index - 1]; }
    }

    public partial class RecentFile
    {
        public string Path { get; set; }
        public string Name { get; set; }
    }

    public partial class DocumentProperties
    {
        internal readonly List<DocumentProperty> items = new List<DocumentProperty>();
        public int Count { get { return items.Count; } }
        public DocumentProperty Item(object index)
        {
            if (index is string)
                return items.Find(p => p.Name == (string)index);
            return items[System.Convert.ToInt32(index) - 1];
        }
    }

    public partial class DocumentProperty
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public partial class LabelArchive
    {
        public bool Available { get; set; }
        public bool Connected { get; set; }
        public bool WorksOnlyWithLabelArchive { get; set; }
    }

    /// <summary>The host's dialogs: there are none here, each one shows nothing and answers Cancel.</summary>
    public partial class Dialogs
    {
        public Dialog Item(enumDialogType type) { return new Dialog(type); }
    }

    public partial class Dialog
    {
        public Dialog(enumDialogType type) { Type = type; }
        public enumDialogType Type { get; private set; }
        public short Show(int hWnd = 0) { return (short)enumReturns.returnCancel; }
    }

    public partial class FormatSystem
    {
        internal readonly List<LfmInfos> stocks = new List<LfmInfos>();
        public Strings TypesList()
        {
            Strings s = new Strings();
            foreach (LfmInfos l in stocks) if (!s.items.Contains(l.StockType)) s.items.Add(l.StockType);
            return s;
        }
        public Strings NamesList(string type)
        {
            Strings s = new Strings();
            foreach (LfmInfos l in stocks) if (l.StockType == type) s.items.Add(l.StockName);
            return s;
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

    public partial class PrinterSystem
    {
        internal readonly Dictionary<enumKindOfPrinters, List<string>> printers = new Dictionary<enumKindOfPrinters, List<string>>();
        public Strings Printers(enumKindOfPrinters kind)
        {
            List<string> l;
            return printers.TryGetValue(kind, out l) ? new Strings(l) : new Strings();
        }
    }

    /// <summary>The host's licence: not licensed here, so every restriction is set.</summary>
    public partial class ProductInfos
    {
        public bool HasRestriction(int flag) { return true; }
        public bool HasUserRestriction(int flag) { return true; }
        public int GetExtention() { return 0; }
    }

    public partial class FontInfos
    {
        public enumFontStyle StylesAvailable { get; set; } = enumFontStyle.ptStyleBold | enumFontStyle.ptStyleItalic | enumFontStyle.ptStyleBoldItalic;
        public enumFontStyle GetStylesAvailable(int width, int height) { return StylesAvailable; }
        public bool BoldOnly { get; set; }
        public bool ItalicOnly { get; set; }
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

    public partial class Font : IFontDisp
    {
        public string Name { get; set; } = "Arial";
        public bool IsDevice { get; set; }
        public decimal Size { get; set; } = 10;
        public int WidthRatio { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
    }

    public partial class DocObjectProperty
    {
        public object Value { get; set; }
    }
}

namespace LabelManager2
{
    public partial interface IDocument
    {
        Variables Variables { get; }
        Printer Printer { get; }
    }

    public partial class Document : IDocument
    {
        public Format Format { get; } = new Format();
        public Printer Printer { get; } = new Printer();
        public DocObjects DocObjects { get; } = new DocObjects();
        public Variables Variables { get; } = new Variables();
        public enumViewMode ViewMode { get; set; }
        public Background Background { get; } = new Background();
    }

    public partial class Background
    {
        public bool Enabled { get; set; }
        public bool Linked { get; set; }
        public bool Printed { get; set; }
        public bool Stretched { get; set; }
        public int Rotation { get; set; }
        public int Alignment { get; set; }
        public string FileName { get; set; }
    }

    /// <summary>Page and label geometry, in hundredths of millimetres.</summary>
    public partial class Format
    {
        public string StockName { get; set; } = "";
        public string StockType { get; set; } = "";
        public string PaperName { get; set; } = "";
        public string SupportName { get; set; } = "";
        public int PaperType { get; set; } = (int)enumPaperType.ptUserDef;
        public int PageWidth { get; set; } = 10000;
        public int PageHeight { get; set; } = 5000;
        public int MarginLeft { get; set; }
        public int MarginTop { get; set; }
        public int LabelWidth { get; set; } = 10000;
        public int LabelHeight { get; set; } = 5000;
        public int ColumnCount { get; set; } = 1;
        public int RowCount { get; set; } = 1;
        public int HorizontalGap { get; set; }
        public int VerticalGap { get; set; }
        public int Corner { get; set; }
        public bool AutoSize { get; set; } = true;
        public bool AutomaticMargins { get; set; }
        public bool Portrait { get; set; } = true;

        /// <summary>0 when the labels fit on the page, else -1 with the reason.</summary>
        public int Check(out string error)
        {
            error = "";
            if (LabelWidth <= 0 || LabelHeight <= 0)
                error = "The label size must be greater than zero.";
            else if (!AutoSize && (MarginLeft + ColumnCount * LabelWidth + (ColumnCount - 1) * HorizontalGap > PageWidth
                     || MarginTop + RowCount * LabelHeight + (RowCount - 1) * VerticalGap > PageHeight))
                error = "The labels do not fit on the page.";
            return error.Length == 0 ? 0 : -1;
        }

        /// <summary>Keeps the current geometry as the stock StockType/StockName.</summary>
        public void SaveStock()
        {
            if (SavedStocks != null)
            {
                SavedStocks.stocks.RemoveAll(l => l.StockType == StockType && l.StockName == StockName);
                SavedStocks.stocks.Add(new LfmInfos
                {
                    StockType = StockType, StockName = StockName, ColumnCount = ColumnCount, RowCount = RowCount,
                    LabelWidth = LabelWidth, LabelHeight = LabelHeight, HorizontalGap = HorizontalGap,
                    VerticalGap = VerticalGap, MarginLeft = MarginLeft, MarginTop = MarginTop, PageWidth = PageWidth,
                    PageHeight = PageHeight, PaperType = PaperType, AutoSize = AutoSize, AutomaticMargins = AutomaticMargins
                });
            }
        }

        /// <summary>Where SaveStock keeps stocks: the application's format system.</summary>
        public FormatSystem SavedStocks { get; set; }
    }

    public partial class Printer
    {
        public string Name { get; set; } = "";
        public string FullName { get; set; } = "";
        public string ModelName { get; set; } = "";
        public bool Device { get; set; }
        public bool IsDevice() { return Device; }
        public object MarginLeft { get; set; } = 0;
        public object MarginTop { get; set; } = 0;
        public int XDPI { get; set; } = 300;
        public int YDPI { get; set; } = 300;
        /// <summary>Rows of [name, type, width, height].</summary>
        public object[,] PaperList { get; set; } = new object[0, 4];
        public object Papers() { return PaperList; }
        public Strings SupportList { get; set; } = new Strings();
        public Strings Supports() { return SupportList; }
        public Strings WindowsFontNames { get; set; } = new Strings();
        public Strings DeviceFontNames { get; set; } = new Strings();
        public string GetSubstituteFontName(string name) { return name; }
        public FontInfos GetFontInfos(string name, bool device) { return new FontInfos(); }
        public int GetDriverCaps(int cls, int attr) { return 0; }

        /// <summary>Makes the named printer the document's printer.</summary>
        public bool SwitchTo(string computer, string printer, bool onNetwork)
        {
            Name = printer;
            FullName = printer + "," + computer;
            return true;
        }
    }
}

namespace LabelManager2
{
    public partial class Variables
    {
        internal readonly List<Variable> items = new List<Variable>();
        public int Count { get { return items.Count; } }

        /// <summary>By 1-based index or by name; null for an unknown name.</summary>
        public Variable Item(object index)
        {
            if (index is string)
                return items.Find(v => string.Equals(v.Name, (string)index, System.StringComparison.OrdinalIgnoreCase));
            return items[System.Convert.ToInt32(index) - 1];
        }

        public Variable _Item(object index) { return Item(index); }

        /// <summary>Adds a variable of the given kind.</summary>
        public Variable Add(enumDataSource source, string name)
        {
            Variable v;
            switch (source)
            {
                case enumDataSource.lppxDataSourceFormula: v = new Formula(); break;
                case enumDataSource.lppxDataSourceDate: v = new DateTime(); break;
                case enumDataSource.lppxDataSourceCounter: v = new Counter(); break;
                case enumDataSource.lppxDataSourceFree:
                case enumDataSource.lppxDataSourceForm: v = new Free(); break;
                case enumDataSource.lppxDataSourceDatabase:
                case enumDataSource.lppxDataSourceTableLookup: v = new Database(); break;
                default: v = new Variable(); break;
            }
            v.Name = name;
            v.DataSource = source;
            items.Add(v);
            return v;
        }

        public void Remove(object index)
        {
            Variable v = Item(index);
            if (v != null) items.Remove(v);
        }
    }

    public partial class Variable
    {
        public string Name { get; set; } = "";
        public string Value { get; set; } = "";
        public virtual string DisplayValue { get { return Prefix + Value + Suffix; } }
        public enumDataSource DataSource { get; set; }
        public int AutoLength { get; set; } = 1;
        public int Length { get; set; } = 255;
        public string Prefix { get; set; } = "";
        public string Suffix { get; set; } = "";
        public string PadCharacter { get; set; } = "";
        public int PadLength { get; set; }
        /// <summary>The host's properties dialog: none here, answers Cancel (0).</summary>
        public int ShowDialog(int hWnd) { return 0; }
    }

    public partial class Counter : Variable
    {
        public short CounterUse { get; set; }
        public int LabelCopies { get; set; } = 1;
        public enumCounterBase BaseType { get; set; } = enumCounterBase.cntBase10;
        public string CustomSet { get; set; } = "";
        public string Increment { get; set; } = "+1";
        public string ResetToValue { get; set; } = "";
        public string MaxValue { get; set; } = "";
        public short ValuesInDecimalBase { get; set; }
    }

    public partial class Free : Counter
    {
        public bool DisplayInForm { get; set; }
        public string FormPrompt { get; set; } = "";
        public string InputMask { get; set; } = "";
        public short InputMiniLength { get; set; }
        /// <summary>The text file the value is read from; empty for a value kept in the document.</summary>
        public string FileName { get; set; } = "";
    }

    public partial class DateTime : Variable
    {
        public string Format { get; set; } = "";
        public int OffsetValue { get; set; }
        public string OffsetVariableName { get; set; } = "";
        public short OffsetUnit { get; set; }
        public int Device { get; set; }
        public enumDateType Type { get; set; }
    }

    public partial class Formula : Variable
    {
        public string Expression { get; set; } = "";
        public enumThree CounterUse { get; set; }
        public enumThree ValuesInDecimalBase { get; set; }
        public int LabelCopies { get; set; } = 1;
        public enumCounterBase BaseType { get; set; } = enumCounterBase.cntBase10;
        public string CustomSet { get; set; } = "";
        public string Increment { get; set; } = "+1";
        public string ResetToValue { get; set; } = "";
        public string MaxValue { get; set; } = "";
        /// <summary>True when the expression is not empty and its brackets and quotes balance.</summary>
        public bool Test()
        {
            int depth = 0; bool quoted = false;
            foreach (char c in Expression ?? "")
            {
                if (c == '"') quoted = !quoted;
                else if (!quoted && c == '(') depth++;
                else if (!quoted && c == ')' && --depth < 0) return false;
            }
            return !string.IsNullOrEmpty(Expression) && depth == 0 && !quoted;
        }
    }

    /// <summary>A variable read from a field of a database table (looked up by a key for a table lookup).</summary>
    public partial class Database : Variable
    {
        public string ConnectionName { get; set; } = "";
        public string TableName { get; set; } = "";
        public string FieldName { get; set; } = "";
        public string KeyField { get; set; } = "";
        public string KeyVariable { get; set; } = "";
    }

    public partial class DocObjects
    {
        public Barcodes Barcodes { get; } = new Barcodes();
        public Texts Texts { get; } = new Texts();
        public Images Images { get; } = new Images();
        public DocObjectList OLEObjects { get; } = new DocObjectList();
        public DocObjectList Shapes { get; } = new DocObjectList();
    }

    /// <summary>An object placed on the label.</summary>
    public partial class DocObject
    {
        public string Name { get; set; } = "";
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Rotation { get; set; }
        public bool Visible { get; set; } = true;
        public string Value { get; set; } = "";
        public string VariableName { get; set; } = "";
        public void Refresh() { }

        /// <summary>A plain rendering of the object (PNG bytes): its value, under bars for a barcode.</summary>
        public byte[] GetPreview(int zoom, double size)
        {
            using (var bmp = new System.Drawing.Bitmap(System.Math.Max(1, (int)size), System.Math.Max(1, (int)size / 2)))
            using (var g = System.Drawing.Graphics.FromImage(bmp))
            using (var ms = new System.IO.MemoryStream())
            {
                string value = Value ?? "";
                int textTop = 4;
                g.Clear(System.Drawing.Color.White);
                if (this is Barcode)
                {
                    textTop = bmp.Height * 2 / 3 + 4;
                    for (int i = 0; i < value.Length; i++)
                        g.FillRectangle(System.Drawing.Brushes.Black, 4 + i * 6, 4, 1 + value[i] % 3, bmp.Height * 2 / 3);
                }
                g.DrawString(value, System.Drawing.SystemFonts.DefaultFont, System.Drawing.Brushes.Black, 4, textTop);
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                return ms.ToArray();
            }
        }
    }

    public partial class DocObjectList
    {
        internal readonly List<DocObject> items = new List<DocObject>();
        public int Count { get { return items.Count; } }
        public DocObject Item(object index)
        {
            if (index is string)
                return items.Find(o => o.Name == (string)index);
            return items[System.Convert.ToInt32(index) - 1];
        }
        public void Remove(object index)
        {
            DocObject o = Item(index);
            if (o != null) items.Remove(o);
        }
        protected T AddObject<T>(T o, string name) where T : DocObject
        {
            o.Name = name;
            items.Add(o);
            return o;
        }
    }

    public partial class Barcodes : DocObjectList
    {
        public new Barcode Item(object index) { return (Barcode)base.Item(index); }
        public Barcode Add(string name) { return AddObject(new Barcode(), name); }
    }

    public partial class Texts : DocObjectList
    {
        public new Text Item(object index) { return (Text)base.Item(index); }
        public Text Add(string name) { return AddObject(new Text(), name); }
    }

    public partial class Images : DocObjectList
    {
        public new Image Item(object index) { return (Image)base.Item(index); }
        public Image Add(string name) { return AddObject(new Image(), name); }
    }

    public partial class Text : DocObject
    {
        public int LineSpacing { get; set; }
        public int WordWrap { get; set; }
        public int FitToFrame { get; set; }
        public int BackColor { get; set; } = 0xFFFFFF;
        public int ForeColor { get; set; }
        public enumAlignment Alignment { get; set; }
        public IFontDisp Font { get; set; } = new Font();
    }

    public partial class Barcode : DocObject
    {
        public enumSymbology Symbology { get; set; } = enumSymbology.enumSYMB_CODE128;
        public int Device { get; set; }
        public int NarrowBarWidthDot { get; set; } = 2;
        public int BarHeight { get; set; } = 1000;
        public int Option { get; set; }
        public short Ratio { get; set; } = 3;
        public string HROutputMask { get; set; } = "";
        public enumCheckMode CheckMode { get; set; }
        public int HRCheckCharacter { get; set; }
        public enumHRPosition HRPosition { get; set; }
        public enumAlignment HRAlignment { get; set; }
        public bool HRDevice { get; set; }
        public IFontDisp HRFont { get; set; } = new Font();
        public Text HRFreeTextObject { get; set; }
        public Code2D Code2D { get; } = new Code2D();
        public int Is2D()
        {
            return BarcodeInfos.Category == enumBarcodeCategory._LINEAR ? 0 : 1;
        }
    }

    public partial class Code2D
    {
        public int ModuleXDot { get; set; } = 4;
        public int ModuleYDot { get; set; } = 4;
        internal readonly Dictionary<string, object> options = new Dictionary<string, object>();
        public Strings OptionsAvailable { get { return new Strings(options.Keys); } }
        public object GetOption(string name) { object o; return options.TryGetValue(name, out o) ? o : null; }
        public void SetOption(string name, object value) { options[name] = value; }
    }

    public partial class Image : DocObject
    {
        public short Brightness { get; set; }
        public short Contrast { get; set; }
        public int Negative { get; set; }
        public int HorzFlip { get; set; }
        public int VertFlip { get; set; }
        public short Ratio { get; set; }
        public int NumColors { get; set; }
        public int Method { get; set; }
        public string DefaultFormat { get; set; } = "";
        public string FolderName { get; set; } = "";
        public string FileName { get; set; } = "";
        public string Data { get; set; } = "";
        public int DefaultFolder { get; set; }
        internal readonly Dictionary<int, DocObjectProperty> properties = new Dictionary<int, DocObjectProperty>();
        public object GetPropertyID(int id)
        {
            DocObjectProperty p;
            if (!properties.TryGetValue(id, out p))
                properties[id] = p = new DocObjectProperty { Value = 0 };
            return p;
        }
        /// <summary>Copies the image's file to path.</summary>
        public void WriteOriginalFile(string path)
        {
            System.IO.File.Copy(System.IO.Path.Combine(FolderName ?? "", FileName ?? ""), path, true);
        }
    }
}

namespace LabelManager2
{
    /// <summary>The host's label; named by the wizards' imports only.</summary>
    public partial class Label
    {
    }
}

namespace LabelManager2
{
    /// <summary>
    /// What the host knows of a symbology: its category, data length and characters, and a check
    /// of data against them.
    /// </summary>
    public partial class BarcodeInfos
    {
        public BarcodeInfos(enumSymbology symbology)
        {
            Symbology = symbology;
            Name = symbology.ToString().Replace("enumSYMB_", "").Replace('_', ' ');
            switch (symbology)
            {
                case enumSymbology.enumSYMB_CODE39: Characters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ -.$/+%"; MaxLength = 43; break;
                case enumSymbology.enumSYMB_EAN13: Characters = "0123456789"; MinLength = 12; MaxLength = 13; break;
                case enumSymbology.enumSYMB_UPCA: Characters = "0123456789"; MinLength = 11; MaxLength = 12; break;
                case enumSymbology.enumSYMB_PDF417:
                case enumSymbology.enumSYMB_CODABLOCKF: Category = enumBarcodeCategory._STACKED; MaxLength = 1000; break;
                case enumSymbology.enumSYMB_QRCODE:
                case enumSymbology.enumSYMB_DATAMATRIX: Category = enumBarcodeCategory._MATRIX; MaxLength = 2000; break;
            }
        }

        public enumSymbology Symbology { get; private set; }
        public string Name { get; private set; }
        public enumBarcodeCategory Category { get; private set; } = enumBarcodeCategory._LINEAR;
        /// <summary>Allowed characters; null for any.</summary>
        public string Characters { get; private set; }
        public int MinLength { get; private set; } = 1;
        public int MaxLength { get; private set; } = 80;

        public enumBarcodeError IsValidData(string data)
        {
            data = data ?? "";
            if (data.Length < MinLength) return enumBarcodeError._bcerrDataShort;
            if (data.Length > MaxLength) return enumBarcodeError._bcerrDataLong;
            if (Characters != null)
                foreach (char c in data)
                    if (Characters.IndexOf(c) < 0) return enumBarcodeError._bcerrDataBad;
            return enumBarcodeError._bcerrNone;
        }
    }

    public partial class Barcode
    {
        public BarcodeInfos BarcodeInfos { get { return new BarcodeInfos(Symbology); } }
    }
}
