/*
 * Holds the view model that a barcode wizard's pages bind to. It keeps the chosen symbology as an
 * index into a sorted list built from the host's symbology enum, along with the data, printer-dot
 * sizes, human readable text settings, and the position inherited from ObjectDescription.
 * TargetBarcodeToDescription copies a host Barcode into these properties and
 * DescriptionToTargetBarcode writes them back. Every setter raises a change notification only when
 * the value really changes. The data setters also keep Data.Value in step while the data source is
 * fixed. GetError validates fixed data against the chosen symbology's rules.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Media.Imaging;
using LabelManager2;

namespace VelreDex
{
    /// <summary>
    /// View of a barcode object for the Barcode wizard: the symbology chosen in the list of the
    /// host's symbologies, its data, sizes in printer dots, human readable text and position.
    /// </summary>
    public class BarcodeDescription : ObjectDescription, IDisposable
    {
        public enum BarcodeHumanType
        {
            None,
            Default,
            Custom,
        }

        /// <summary>
        /// The icon list and the category names are built lazily on first use and then shared by
        /// all instances.
        /// </summary>
        private static BitmapImage[] _bacodeListImages;
        private static string[] _allCategoryNames;

        private readonly ListDictionary _options = new ListDictionary();
        /// <summary>
        /// GetAllBarcodes replaces this list as a whole; CurIndex indexes into it.
        /// </summary>
        private List<BarcodeInfoNode> _allBarcodes = new List<BarcodeInfoNode>();
        private int _curIndex;
        /// <summary>
        /// These defaults apply until a host barcode is read: text below the bars, centred, with no
        /// check character.
        /// </summary>
        private BarcodeHumanType _humanType = BarcodeHumanType.Default;
        private enumHRPosition _human = enumHRPosition.lppHRBelow;
        private enumAlignment _humanAlignment = enumAlignment.lppAlignCenter;
        private bool _humanIncludeCheck;
        private FontDescription _humanFont;
        private string _barcodeValue = string.Empty;
        private string _barcode2DValue = string.Empty;
        private string _barcodeCompositeLinearValue = string.Empty;
        private string _barcodeComposite2DValue = string.Empty;
        private int _rotation;
        private int _narrowBarWidth;
        private int _moduleX;
        private int _moduleY;
        private int _barHeight;
        /// <summary>
        /// The ratio starts at 3 until a barcode is read.
        /// </summary>
        private short _ratio = 3;
        private bool _isPopupTipsVisible;
        private Uri _popupTipsSource;
        private LabelManager2.Printer _printer;
        /// <summary>
        /// This caches the BarcodeInfos property; it is cleared whenever CurIndex changes.
        /// </summary>
        private BarcodeInfos _barcodeInfos;

        public BarcodeDescription(Wizard wizard)
            : base(wizard)
        {
            _humanFont = new FontDescription(wizard);
            // With no document there is no printer, so the symbology list marks none of its
            // entries as a printer barcode.
            if (wizard.Document != null)
                _printer = wizard.Document.Printer;
        }

        #region Lists

        /// <summary>
        /// Icons of the symbology list: printer barcode, linear, two-dimensional.
        /// </summary>
        public static BitmapImage[] BacodeListImages
        {
            get
            {
                // The images load on the first access only; later calls return the same array.
                if (_bacodeListImages == null)
                    _bacodeListImages = new BitmapImage[]
                    {
                        Wizards.GetImage("IcoBarcodePrinter.png") as BitmapImage,
                        Wizards.GetImage("IcoBarcodeLinear.png") as BitmapImage,
                        Wizards.GetImage("IcoBarcode2D.png") as BitmapImage,
                    };
                return _bacodeListImages;
            }
        }

        /// <summary>
        /// Names of the symbology groups: other, linear, matrix, stacked.
        /// </summary>
        public static string[] AllCategoryNames
        {
            get
            {
                if (_allCategoryNames == null)
                    _allCategoryNames = new string[]
                    {
                        Wizards.GetString("BAR_CategoryOther"),
                        Wizards.GetString("BAR_CategoryLinear"),
                        Wizards.GetString("BAR_CategoryMatrix"),
                        Wizards.GetString("BAR_CategoryStacked"),
                    };
                return _allCategoryNames;
            }
        }

        public List<BarcodeInfoNode> AllBarcodes
        {
            get { return _allBarcodes; }
        }

        /// <summary>
        /// Lists the symbologies, grouped by category and sorted by name, and selects the one of
        /// the target barcode.
        /// </summary>
        public void GetAllBarcodes()
        {
            // The list is built in a local variable and assigned at the end, so bindings never see
            // a half-filled list.
            List<BarcodeInfoNode> all = new List<BarcodeInfoNode>();
            foreach (enumSymbology symbology in Enum.GetValues(typeof(enumSymbology)))
            {
                // Enum.GetValues returns an entry for every name, so two names with the same
                // number would otherwise add the same symbology twice.
                if (all.Exists(n => n.SymbologyID == (int)symbology))
                    continue;
                BarcodeInfos infos = new BarcodeInfos(symbology);
                all.Add(new BarcodeInfoNode()
                {
                    SymbologyID = (int)symbology,
                    BarcodeCategory = infos.Category,
                    SymbologyName = infos.Name,
                    Name = infos.Name,
                    IsPrinter = _printer != null && _printer.IsDevice(),
                });
            }
            all.Sort(new BarcodeInfoNodeComparer());
            _allBarcodes = all;

            Barcode target = ((BarcodeWizard)Wizard).TargetBarcode;
            // FindIndex gives -1 when the target's symbology is not in the list, and Math.Max
            // turns that into 0, the first entry; with no target the first entry is also chosen.
            CurIndex = Math.Max(0, target == null ? 0 : _allBarcodes.FindIndex(n => n.SymbologyID == (int)target.Symbology));
            OnPropertyChanged("AllBarcodes");
        }

        public int CurIndex
        {
            get { return _curIndex; }
            set
            {
                // Setting the same index does nothing, so the cached infos and the panels stay as
                // they are.
                if (_curIndex != value)
                {
                    _curIndex = value;
                    // The cache is dropped so that BarcodeInfos rebuilds for the new symbology on
                    // its next read; the panel flags depend on it, so they are notified too.
                    _barcodeInfos = null;
                    OnPropertyChanged("CurIndex");
                    OnPropertyChanged("BarcodeInfos");
                    OnPropertyChanged("IsLinearPanelVisible");
                    OnPropertyChanged("Is2DPanelVisible");
                    OnPropertyChanged("IsCompositePanelVisible");
                }
            }
        }

        protected BarcodeInfoNode CurrentBarcode
        {
            // Returns null rather than throwing when the index falls outside the list, as it does
            // before GetAllBarcodes has filled it.
            get { return _curIndex >= 0 && _curIndex < _allBarcodes.Count ? _allBarcodes[_curIndex] : null; }
        }

        /// <summary>
        /// The host's information on the chosen symbology.
        /// </summary>
        public BarcodeInfos BarcodeInfos
        {
            get
            {
                // This builds the infos on demand from the current node and reuses them until
                // CurIndex changes.
                if (_barcodeInfos == null && CurrentBarcode != null)
                    _barcodeInfos = new BarcodeInfos((enumSymbology)CurrentBarcode.SymbologyID);
                return _barcodeInfos;
            }
        }

        /// <summary>
        /// Sample data for a symbology: digits for the EAN/UPC family, text otherwise; a
        /// composite symbology gets "linear|2D".
        /// </summary>
        public static string GetDefaultBarcodeData(int symbologyID, int subItemNumber)
        {
            BarcodeInfos infos = new BarcodeInfos((enumSymbology)symbologyID);
            // Symbologies that accept only digits get the first MinLength digits of the sample;
            // for example, a minimum length of 12 gives "123456789012".
            if (infos.Characters == "0123456789")
                return "123456789012345678901234567890".Substring(0, infos.MinLength);
            return infos.Category == enumBarcodeCategory._LINEAR ? "1234ABCD" : "ABCDEFGHIJ1234567890";
        }

        #endregion

        #region Kind of symbology

        public bool IsLinearOrEANUPC
        {
            // With no symbology chosen this counts as linear, so the linear panel is what shows by
            // default.
            get { return BarcodeInfos == null || BarcodeInfos.Category == enumBarcodeCategory._LINEAR; }
        }

        public bool IsLinearPanelVisible
        {
            get { return IsLinearOrEANUPC; }
        }

        public bool Is2DPanelVisible
        {
            get { return !IsLinearOrEANUPC; }
        }

        /// <summary>
        /// No symbology of the host combines a linear and a 2D part.
        /// </summary>
        public bool IsCompositePanelVisible
        {
            get { return false; }
        }

        #endregion

        #region Data

        public string BarcodeValue
        {
            get { return _barcodeValue; }
            // Each of the four data setters also pushes the combined fixed value into Data, so
            // editing any field updates the object's data.
            set { if (_barcodeValue != value) { _barcodeValue = value; OnPropertyChanged("BarcodeValue"); UpdateFixedValue(); } }
        }

        public string Barcode2DValue
        {
            get { return _barcode2DValue; }
            set { if (_barcode2DValue != value) { _barcode2DValue = value; OnPropertyChanged("Barcode2DValue"); UpdateFixedValue(); } }
        }

        public string BarcodeCompositeLinearValue
        {
            get { return _barcodeCompositeLinearValue; }
            set { if (_barcodeCompositeLinearValue != value) { _barcodeCompositeLinearValue = value; OnPropertyChanged("BarcodeCompositeLinearValue"); UpdateFixedValue(); } }
        }

        public string BarcodeComposite2DValue
        {
            get { return _barcodeComposite2DValue; }
            set { if (_barcodeComposite2DValue != value) { _barcodeComposite2DValue = value; OnPropertyChanged("BarcodeComposite2DValue"); UpdateFixedValue(); } }
        }

        /// <summary>
        /// The fixed data of the chosen kind of symbology.
        /// </summary>
        public string FixedBarcodeValue
        {
            get
            {
                // A composite joins its two parts with a bar; for example "123" and "ABC" give
                // "123|ABC". IsCompositePanelVisible is always false, so the choice between linear
                // and 2D decides the value.
                if (IsCompositePanelVisible)
                    return BarcodeCompositeLinearValue + "|" + BarcodeComposite2DValue;
                return IsLinearOrEANUPC ? BarcodeValue : Barcode2DValue;
            }
        }

        private void UpdateFixedValue()
        {
            // In variable mode Data.Value holds the variable name, so it must not be overwritten
            // with barcode data.
            if (Data.DataSource == ObjectData.enumObjectDataSource.Fixed)
                Data.Value = FixedBarcodeValue;
        }

        /// <summary>
        /// Named options of the symbology ("Option1" for a linear one).
        /// </summary>
        public ListDictionary Options
        {
            get { return _options; }
        }

        #endregion

        #region Sizes and human readable text

        public LabelManager2.Printer Printer
        {
            get { return _printer; }
        }

        /// <summary>
        /// These are the default sizes; DescriptionToTargetBarcode falls back to them when an
        /// edited size is 0 or less.
        /// </summary>
        public int NarrowBarWidth_Def { get; set; }
        public int ModuleX_Def { get; set; }
        public int ModuleY_Def { get; set; }
        public int BarHeight_Def { get; set; }

        public int NarrowBarWidth
        {
            get { return _narrowBarWidth; }
            set { if (_narrowBarWidth != value) { _narrowBarWidth = value; OnPropertyChanged("NarrowBarWidth"); } }
        }

        public int ModuleX
        {
            get { return _moduleX; }
            set { if (_moduleX != value) { _moduleX = value; OnPropertyChanged("ModuleX"); } }
        }

        public int ModuleY
        {
            get { return _moduleY; }
            set { if (_moduleY != value) { _moduleY = value; OnPropertyChanged("ModuleY"); } }
        }

        public int BarHeight
        {
            get { return _barHeight; }
            set { if (_barHeight != value) { _barHeight = value; OnPropertyChanged("BarHeight"); } }
        }

        public short Ratio
        {
            get { return _ratio; }
            set { if (_ratio != value) { _ratio = value; OnPropertyChanged("Ratio"); } }
        }

        /// <summary>
        /// In tenths of a degree, as the host stores it.
        /// </summary>
        public int Rotation
        {
            get { return _rotation; }
            set { if (_rotation != value) { _rotation = value; OnPropertyChanged("Rotation"); } }
        }

        public BarcodeHumanType HumanType
        {
            get { return _humanType; }
            set { if (_humanType != value) { _humanType = value; OnPropertyChanged("HumanType"); } }
        }

        /// <summary>
        /// Where a custom human readable text goes.
        /// </summary>
        public enumHRPosition Human
        {
            get { return _human; }
            set { if (_human != value) { _human = value; OnPropertyChanged("Human"); } }
        }

        public enumAlignment HumanAlignment
        {
            get { return _humanAlignment; }
            set { if (_humanAlignment != value) { _humanAlignment = value; OnPropertyChanged("HumanAlignment"); } }
        }

        public bool HumanIncludeCheck
        {
            get { return _humanIncludeCheck; }
            set { if (_humanIncludeCheck != value) { _humanIncludeCheck = value; OnPropertyChanged("HumanIncludeCheck"); } }
        }

        public FontDescription HumanFont
        {
            get { return _humanFont; }
        }

        #endregion

        #region Barcode tips

        public bool IsPopupTipsVisible
        {
            get { return _isPopupTipsVisible; }
            set { if (_isPopupTipsVisible != value) { _isPopupTipsVisible = value; OnPropertyChanged("IsPopupTipsVisible"); } }
        }

        public Uri PopupTipsSource
        {
            get { return _popupTipsSource; }
        }

        /// <summary>
        /// The process whose windows may keep the tips open: this one, inside the host.
        /// </summary>
        public int CodeSoftProcessID
        {
            // Returns the ID of the process this code runs in.
            get { return System.Diagnostics.Process.GetCurrentProcess().Id; }
        }

        /// <summary>
        /// Shows the tips page of a symbology ("id:subitem"), from the BarcodeTips folder beside
        /// the assembly.
        /// </summary>
        public void RefreshPopupTips(string barcodeTipsID)
        {
            // The tips folder is found next to this assembly's file, not in the working directory.
            string folder = Path.Combine(Path.GetDirectoryName(typeof(BarcodeDescription).Assembly.Location), "BarcodeTips");
            // Colons are not allowed in file names, so "12:0" looks up "12_0.htm".
            _popupTipsSource = new Uri(Path.Combine(folder, barcodeTipsID.Replace(':', '_') + ".htm"));
            OnPropertyChanged("PopupTipsSource");
            // The source is announced before the popup opens, so the popup shows the new page.
            IsPopupTipsVisible = true;
        }

        #endregion

        #region Host barcode

        /// <summary>
        /// A new barcode takes the default sizes, then the description reads it.
        /// </summary>
        public void UpdateBarcodeDescription(Barcode barcode)
        {
            // The defaults are written into the barcode first so that TargetBarcodeToDescription
            // reads them back as the current sizes.
            barcode.NarrowBarWidthDot = NarrowBarWidth_Def;
            barcode.BarHeight = BarHeight_Def;
            barcode.Code2D.ModuleXDot = ModuleX_Def;
            barcode.Code2D.ModuleYDot = ModuleY_Def;
            TargetBarcodeToDescription(barcode);
        }

        /// <summary>
        /// Reads the host barcode into the description.
        /// </summary>
        public void TargetBarcodeToDescription(Barcode barcode)
        {
            int index = _allBarcodes.FindIndex(n => n.SymbologyID == (int)barcode.Symbology);
            // A symbology missing from the list leaves the current selection unchanged.
            if (index >= 0)
                CurIndex = index;
            Left = barcode.Left;
            Top = barcode.Top;
            Rotation = barcode.Rotation;
            NarrowBarWidth = barcode.NarrowBarWidthDot;
            BarHeight = barcode.BarHeight;
            Ratio = barcode.Ratio;
            Code2D code2D = barcode.Code2D;
            ModuleX = code2D.ModuleXDot;
            ModuleY = code2D.ModuleYDot;
            // The Code2D COM object is released as soon as its two values have been read.
            Marshal.ReleaseComObject(code2D);
            HumanIncludeCheck = barcode.HRCheckCharacter != 0;
            HumanAlignment = barcode.HRAlignment;
            // Hidden text maps to None, and text below the bars in a non-device font maps to
            // Default. Any other position, or a device font, maps to Custom, and only then is the
            // position itself kept in Human.
            if (barcode.HRPosition == enumHRPosition.lppHRNone)
                HumanType = BarcodeHumanType.None;
            else if (barcode.HRPosition == enumHRPosition.lppHRBelow && !barcode.HRDevice)
                HumanType = BarcodeHumanType.Default;
            else
            {
                HumanType = BarcodeHumanType.Custom;
                Human = barcode.HRPosition;
            }
            IFontDisp fnt = barcode.HRFont;
            if (fnt != null)
            {
                HumanFont.Name = fnt.Name;
                HumanFont.IsDevice = fnt.IsDevice;
                // The size is rounded to one decimal; for example 9.75 becomes 9.8.
                HumanFont.Height = (float)Math.Round(fnt.Size, 1);
                HumanFont.Bold = fnt.Bold;
                HumanFont.Italic = fnt.Italic;
                Marshal.ReleaseComObject(fnt);
            }
            // The data source is read first, because the branch below depends on whether the
            // barcode holds fixed data.
            TargetDataToDescription(barcode.VariableName, barcode.Value);
            if (Data.DataSource == ObjectData.enumObjectDataSource.Fixed)
            {
                // CurIndex has already been set from this barcode, so the value lands in the
                // linear or the 2D field according to its symbology.
                if (IsLinearOrEANUPC)
                    BarcodeValue = barcode.Value;
                else
                    Barcode2DValue = barcode.Value;
            }
        }

        /// <summary>
        /// Writes the description into the host barcode.
        /// </summary>
        public void DescriptionToTargetBarcode(Barcode barcode)
        {
            if (barcode == null)
                return;
            // The symbology is written first so that the Is2D check below uses the new symbology.
            if (CurrentBarcode != null)
                barcode.Symbology = (enumSymbology)CurrentBarcode.SymbologyID;
            barcode.Left = Left;
            barcode.Top = Top;
            barcode.Rotation = Rotation;
            // Only one of Value and VariableName is kept: variable mode clears the fixed value and
            // refreshes the barcode, and fixed mode clears the variable name.
            if (Data.DataSource == ObjectData.enumObjectDataSource.Variable)
            {
                barcode.Value = string.Empty;
                barcode.VariableName = Data.Value;
                barcode.Refresh();
            }
            else
            {
                barcode.VariableName = string.Empty;
                barcode.Value = FixedBarcodeValue;
            }

            if (barcode.Is2D() == 0)
            {
                // A size of 0 or less falls back to the default; for example a NarrowBarWidth of 0
                // with a default of 3 writes 3.
                barcode.NarrowBarWidthDot = NarrowBarWidth > 0 ? NarrowBarWidth : NarrowBarWidth_Def;
                barcode.BarHeight = BarHeight > 0 ? BarHeight : BarHeight_Def;
                barcode.Ratio = Ratio;
                barcode.HRCheckCharacter = HumanIncludeCheck ? 1 : 0;
                barcode.HRAlignment = HumanAlignment;
                // This reverses the mapping in TargetBarcodeToDescription: None hides the text,
                // Default places it below the bars, and Custom uses Human.
                barcode.HRPosition = HumanType == BarcodeHumanType.None ? enumHRPosition.lppHRNone
                    : HumanType == BarcodeHumanType.Default ? enumHRPosition.lppHRBelow : Human;
                barcode.HRDevice = HumanType == BarcodeHumanType.Custom && HumanFont.IsDevice;
                // A linear barcode takes only "Option1", converted to an integer; a 2D barcode
                // receives every option by name.
                if (Options.Contains("Option1"))
                    barcode.Option = Convert.ToInt32(Options["Option1"]);
            }
            else
            {
                Code2D code2D = barcode.Code2D;
                code2D.ModuleXDot = ModuleX > 0 ? ModuleX : ModuleX_Def;
                code2D.ModuleYDot = ModuleY > 0 ? ModuleY : ModuleY_Def;
                foreach (System.Collections.DictionaryEntry option in Options)
                    code2D.SetOption(option.Key.ToString(), option.Value);
                Marshal.ReleaseComObject(code2D);
            }

            // The font is written only for custom text that has a font name; otherwise the barcode
            // keeps its own font.
            if (HumanType == BarcodeHumanType.Custom && !string.IsNullOrEmpty(HumanFont.Name))
            {
                IFontDisp fnt = barcode.HRFont;
                fnt.Name = HumanFont.Name;
                fnt.IsDevice = HumanFont.IsDevice;
                fnt.Size = (decimal)HumanFont.Height;
                fnt.Bold = HumanFont.Bold;
                fnt.Italic = HumanFont.Italic;
                Marshal.ReleaseComObject(fnt);
            }
        }

        #endregion

        #region IDataValidation

        /// <summary>
        /// Fixed data is checked against the chosen symbology: too short, too long or a character
        /// it cannot take.
        /// </summary>
        public override string GetError(string columnName)
        {
            switch (columnName)
            {
                case "BarcodeValue":
                case "Barcode2DValue":
                case "BarcodeCompositeLinearValue":
                case "BarcodeComposite2DValue":
                    // Variable data, or no chosen symbology, gives no error. All four fields are
                    // checked against the same combined value, so an error shows on whichever one
                    // is asked about.
                    if (Data.DataSource != ObjectData.enumObjectDataSource.Fixed || BarcodeInfos == null)
                        return null;
                    switch (BarcodeInfos.IsValidData(FixedBarcodeValue))
                    {
                        case enumBarcodeError._bcerrDataShort: return Wizards.GetString("BAR_Error_DataShort");
                        case enumBarcodeError._bcerrDataLong: return Wizards.GetString("BAR_Error_DataLong");
                        case enumBarcodeError._bcerrDataBad: return Wizards.GetString("BAR_Error_DataBad");
                    }
                    return null;
            }
            // Every other column uses the base class's validation.
            return base.GetError(columnName);
        }

        #endregion

        public void Dispose()
        {
            // Disposing closes any open tips popup.
            IsPopupTipsVisible = false;
        }
    }
}
