// Stand-in for the label-design host's automation API (LabelManager2): the settings of
// variables and label objects that the wizards of 010 (DorbeTor) read and write, kept in the
// stand-in's label file like the others.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace LabelManager2
{
    public partial class Variable
    {
        /// <summary>The value as printed: prefix, value, suffix.</summary>
        public string DisplayValue { get { return Prefix + Value + Suffix; } }
        public int AutoLength { get { return GetInt("AutoLength", 1); } set { SetInt("AutoLength", value); } }
        public int Length { get { return GetInt("Length", 255); } set { SetInt("Length", value); } }
        public string Prefix { get { return GetText("Prefix"); } set { SetText("Prefix", value); } }
        public string Suffix { get { return GetText("Suffix"); } set { SetText("Suffix", value); } }
        public string PadCharacter { get { return GetText("PadCharacter"); } set { SetText("PadCharacter", value); } }
        public int PadLength { get { return GetInt("PadLength"); } set { SetInt("PadLength", value); } }

        // Counting, for counters and for the free, form and formula variables that count.
        public short CounterUse { get { return (short)GetInt("CounterUse"); } set { SetInt("CounterUse", value); } }
        public int LabelCopies { get { return GetInt("LabelCopies", 1); } set { SetInt("LabelCopies", value); } }
        public enumCounterBase BaseType { get { return (enumCounterBase)GetInt("BaseType"); } set { SetInt("BaseType", (int)value); } }
        public string CustomSet { get { return GetText("CustomSet"); } set { SetText("CustomSet", value); } }
        public string Increment { get { return GetText("Increment", "+1"); } set { SetText("Increment", value); } }
        public string ResetToValue { get { return GetText("ResetToValue"); } set { SetText("ResetToValue", value); } }
        public string MaxValue { get { return GetText("MaxValue"); } set { SetText("MaxValue", value); } }
        public short ValuesInDecimalBase { get { return (short)GetInt("ValuesInDecimalBase"); } set { SetInt("ValuesInDecimalBase", value); } }

        /// <summary>The host's properties dialog of the variable: none here, answers Cancel (0).</summary>
        public int ShowDialog(int hWnd) { return 0; }
    }

    public partial class Free
    {
        public bool DisplayInForm { get { return GetBool("DisplayInForm"); } set { SetBool("DisplayInForm", value); } }
        public string FormPrompt { get { return GetText("FormPrompt"); } set { SetText("FormPrompt", value); } }
        public string InputMask { get { return GetText("InputMask"); } set { SetText("InputMask", value); } }
        public short InputMiniLength { get { return (short)GetInt("InputMiniLength"); } set { SetInt("InputMiniLength", value); } }
        /// <summary>The text file the value is read from; empty for a value kept in the document.</summary>
        public string FileName { get { return GetText("FileName"); } set { SetText("FileName", value); } }
    }

    public partial class DateTime
    {
        public string Format { get { return GetText("Format"); } set { SetText("Format", value); } }
        public int OffsetValue { get { return GetInt("OffsetValue"); } set { SetInt("OffsetValue", value); } }
        public string OffsetVariableName { get { return GetText("OffsetVariableName"); } set { SetText("OffsetVariableName", value); } }
        public short OffsetUnit { get { return (short)GetInt("OffsetUnit"); } set { SetInt("OffsetUnit", value); } }
        public int Device { get { return GetInt("Device"); } set { SetInt("Device", value); } }
        public enumDateType Type { get { return (enumDateType)GetInt("Type"); } set { SetInt("Type", (int)value); } }
    }

    public partial class Formula
    {
        public new enumThree CounterUse { get { return (enumThree)base.CounterUse; } set { base.CounterUse = (short)value; } }
        public new enumThree ValuesInDecimalBase { get { return (enumThree)base.ValuesInDecimalBase; } set { base.ValuesInDecimalBase = (short)value; } }

        /// <summary>True when the expression is not empty and its brackets and quotes balance.</summary>
        public bool Test()
        {
            int depth = 0;
            bool quoted = false;
            foreach (char c in Expression)
            {
                if (c == '"') quoted = !quoted;
                else if (!quoted && c == '(') depth++;
                else if (!quoted && c == ')' && --depth < 0) return false;
            }
            return Expression.Length > 0 && depth == 0 && !quoted;
        }
    }

    /// <summary>A variable read from a field of a database table (looked up by a key for a table lookup).</summary>
    public partial class Database : Variable
    {
        public string ConnectionName { get { return GetText("ConnectionName"); } set { SetText("ConnectionName", value); } }
        public string TableName { get { return GetText("TableName"); } set { SetText("TableName", value); } }
        public string FieldName { get { return GetText("FieldName"); } set { SetText("FieldName", value); } }
        public string KeyField { get { return GetText("KeyField"); } set { SetText("KeyField", value); } }
        public string KeyVariable { get { return GetText("KeyVariable"); } set { SetText("KeyVariable", value); } }
    }

    public partial class DocObject
    {
        internal string GetSetting(string key, string fallback) { return GetText(key, fallback); }
        internal void SetSetting(string key, string value) { SetText(key, value); }

        /// <summary>The value of a bound variable is read when it is shown: nothing to refresh.</summary>
        public void Refresh()
        {
        }

        /// <summary>The object alone as PNG bytes, at its size on a 96 dpi screen.</summary>
        public byte[] GetPreview(int colors, double percent)
        {
            // This stub ignores colors and percent and always renders at 100 %, in full colour;
            // the host's GetPreview applies both arguments to the preview it returns.
            using (Bitmap bitmap = Document.RenderObject(this, 100))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>A colour setting as a Windows colour value (0x00BBGGRR).</summary>
        protected int GetColor(string key, int fallback)
        {
            string text = GetText(key);
            return text.Length == 0 ? fallback : ColorTranslator.ToWin32(ColorTranslator.FromHtml(text));
        }

        protected void SetColor(string key, int value)
        {
            SetText(key, ColorTranslator.ToHtml(ColorTranslator.FromWin32(value)));
        }
    }

    public partial class Text
    {
        public int LineSpacing { get { return GetInt("LineSpacing"); } set { SetInt("LineSpacing", value); } }
        public int WordWrap { get { return GetInt("WordWrap"); } set { SetInt("WordWrap", value); } }
        public int FitToFrame { get { return GetInt("FitToFrame"); } set { SetInt("FitToFrame", value); } }
        public int BackColor { get { return GetColor("BackColor", 0xFFFFFF); } set { SetColor("BackColor", value); } }
        public int ForeColor { get { return GetColor("ForeColor", 0); } set { SetColor("ForeColor", value); } }
        public enumAlignment Alignment { get { return (enumAlignment)GetInt("Alignment"); } set { SetInt("Alignment", (int)value); } }
        public IFontDisp Font { get { return new ObjectFont(this, "Font"); } }
    }

    public partial class Barcode
    {
        public int Device { get { return GetInt("Device"); } set { SetInt("Device", value); } }
        public int NarrowBarWidthDot { get { return GetInt("NarrowBarWidthDot", 2); } set { SetInt("NarrowBarWidthDot", value); } }
        public int BarHeight { get { return GetInt("BarHeight", 1000); } set { SetInt("BarHeight", value); } }
        public int Option { get { return GetInt("Option"); } set { SetInt("Option", value); } }
        public short Ratio { get { return (short)GetInt("Ratio", 3); } set { SetInt("Ratio", value); } }
        public string HROutputMask { get { return GetText("HROutputMask"); } set { SetText("HROutputMask", value); } }
        public enumCheckMode CheckMode { get { return (enumCheckMode)GetInt("CheckMode"); } set { SetInt("CheckMode", (int)value); } }
        public int HRCheckCharacter { get { return GetInt("HRCheckCharacter"); } set { SetInt("HRCheckCharacter", value); } }
        public enumHRPosition HRPosition { get { return (enumHRPosition)GetInt("HRPosition", (int)enumHRPosition.lppHRBelow); } set { SetInt("HRPosition", (int)value); } }
        public enumAlignment HRAlignment { get { return (enumAlignment)GetInt("HRAlignment", (int)enumAlignment.lppAlignCenter); } set { SetInt("HRAlignment", (int)value); } }
        public bool HRDevice { get { return GetBool("HRDevice"); } set { SetBool("HRDevice", value); } }
        public IFontDisp HRFont { get { return new ObjectFont(this, "HRFont"); } }
        public Code2D Code2D { get { return new Code2D(this); } }

        /// <summary>The text object showing the human readable text apart, named "&lt;barcode&gt;_HR".</summary>
        public Text HRFreeTextObject
        {
            get
            {
                if (HRPosition != enumHRPosition.lppHRTextObject || Owner == null)
                    return null;
                Texts texts = Owner.DocObjects.Texts;
                foreach (Text t in texts)
                    if (t.Name == Name + "_HR") return t;
                Text text = texts.Add(Name + "_HR");
                text.VariableName = VariableName;
                text.Value = GetText("Value");
                return text;
            }
        }

        public BarcodeInfos BarcodeInfos { get { return new BarcodeInfos(Symbology); } }

        public int Is2D() { return BarcodeInfos.Category == enumBarcodeCategory._LINEAR ? 0 : 1; }
    }

    /// <summary>The settings of a two-dimensional symbol, kept with its barcode.</summary>
    public partial class Code2D
    {
        private const string OptionPrefix = "Option.";
        private readonly Barcode _barcode;

        internal Code2D(Barcode barcode)
        {
            _barcode = barcode;
        }

        public int ModuleXDot
        {
            get { return int.Parse(_barcode.GetSetting("ModuleXDot", "4"), CultureInfo.InvariantCulture); }
            set { _barcode.SetSetting("ModuleXDot", value.ToString(CultureInfo.InvariantCulture)); }
        }

        public int ModuleYDot
        {
            get { return int.Parse(_barcode.GetSetting("ModuleYDot", "4"), CultureInfo.InvariantCulture); }
            set { _barcode.SetSetting("ModuleYDot", value.ToString(CultureInfo.InvariantCulture)); }
        }

        /// <summary>Names of the options set on the symbol.</summary>
        public Strings OptionsAvailable
        {
            get
            {
                List<string> names = new List<string>();
                foreach (string key in _barcode.Properties.Keys)
                    if (key.StartsWith(OptionPrefix)) names.Add(key.Substring(OptionPrefix.Length));
                return new Strings(names);
            }
        }

        public object GetOption(string name)
        {
            string value = _barcode.GetSetting(OptionPrefix + name, null);
            return value;
        }

        public void SetOption(string name, object value)
        {
            _barcode.SetSetting(OptionPrefix + name, Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }

    public partial class Image
    {
        public short Brightness { get { return (short)GetInt("Brightness"); } set { SetInt("Brightness", value); } }
        public short Contrast { get { return (short)GetInt("Contrast"); } set { SetInt("Contrast", value); } }
        public int Negative { get { return GetInt("Negative"); } set { SetInt("Negative", value); } }
        public int HorzFlip { get { return GetInt("HorzFlip"); } set { SetInt("HorzFlip", value); } }
        public int VertFlip { get { return GetInt("VertFlip"); } set { SetInt("VertFlip", value); } }
        public int NumColors { get { return GetInt("NumColors"); } set { SetInt("NumColors", value); } }
        public int Method { get { return GetInt("Method"); } set { SetInt("Method", value); } }
        public string DefaultFormat { get { return GetText("DefaultFormat", "BMP"); } set { SetText("DefaultFormat", value); } }
        public string FolderName { get { return GetText("FolderName"); } set { SetText("FolderName", value); } }
        public int DefaultFolder { get { return GetInt("DefaultFolder"); } set { SetInt("DefaultFolder", value); } }
        public string FileName { get { return GetText("FileName"); } set { SetText("FileName", value); } }
        /// <summary>The fixed data of the image: its file.</summary>
        public string Data { get { return FileName; } set { FileName = value; } }

        /// <summary>A numbered setting of the image (524 gamma, 532 filter in the upper 16 bits).</summary>
        public object GetPropertyID(int id)
        {
            return new DocObjectProperty(this, "Property" + id.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Copies the image's file to path.</summary>
        public void WriteOriginalFile(string path)
        {
            string source = Path.Combine(FolderName, FileName);
            if (!string.Equals(Path.GetFullPath(source), Path.GetFullPath(path), StringComparison.OrdinalIgnoreCase))
                File.Copy(source, path, true);
        }
    }

    /// <summary>A numbered setting of an object; its value is a number.</summary>
    public partial class DocObjectProperty
    {
        private readonly DocObject _owner;
        private readonly string _key;

        internal DocObjectProperty(DocObject owner, string key)
        {
            _owner = owner;
            _key = key;
        }

        public object Value
        {
            get { return int.Parse(_owner.GetSetting(_key, "0"), CultureInfo.InvariantCulture); }
            set { _owner.SetSetting(_key, Convert.ToInt32(value).ToString(CultureInfo.InvariantCulture)); }
        }
    }

    /// <summary>
    /// What the host knows of a symbology: its category, data length and characters, and a check
    /// of data against them.
    /// </summary>
    public partial class BarcodeInfos
    {
        public BarcodeInfos(enumSymbology symbology)
        {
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

        public string Name { get; private set; }
        public enumBarcodeCategory Category { get; private set; } = enumBarcodeCategory._LINEAR;
        /// <summary>Allowed characters; null for any.</summary>
        public string Characters { get; private set; }
        public int MinLength { get; private set; } = 1;
        public int MaxLength { get; private set; } = 80;

        public enumBarcodeError IsValidData(string data)
        {
            data = data ?? string.Empty;
            if (data.Length < MinLength) return enumBarcodeError._bcerrDataShort;
            if (data.Length > MaxLength) return enumBarcodeError._bcerrDataLong;
            if (Characters != null)
                foreach (char c in data)
                    if (Characters.IndexOf(c) < 0) return enumBarcodeError._bcerrDataBad;
            return enumBarcodeError._bcerrNone;
        }
    }

    /// <summary>The host's label; named by the wizards' imports only.</summary>
    public partial class Label
    {
    }
}
