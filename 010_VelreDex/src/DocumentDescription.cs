using System;
using LabelManager2;
using System.Runtime.InteropServices;
using System.Data;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

using Wpf = System.Windows;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using System.Runtime.CompilerServices;
using System.Reflection;
using System.Resources;
using System.IO;
using System.Drawing;
using Microsoft.Win32;
using System.Runtime.InteropServices.ComTypes;

using Dravenex.Numbers;
using Dravenex.Windows.Wizard;
using Dravenex.Windows.Controls;

using Dravenex.Windows;

using Dravenex.Windows.Data;
using Dravenex.Windows.Media;
using Message = System.Windows.Forms.MessageBox;
using System.Globalization;

namespace VelreDex
{
    public class DocumentDescription : WizardData, IDataValidation, IDisposable
    {
        public static readonly int MaxStockName = 40;

        public LabelArrayPreview.enumEditMasks DocumentLabelEditMask
        {
            get
            {
                return LabelArrayPreview.enumEditMasks.EditLabelWidth | LabelArrayPreview.enumEditMasks.EditLabelHeight | LabelArrayPreview.enumEditMasks.EditColumns | LabelArrayPreview.enumEditMasks.EditRows | LabelArrayPreview.enumEditMasks.EditGapHorizontal | LabelArrayPreview.enumEditMasks.EditGapVertical;
            }
            set
            {
            }
        }

        public LabelArrayPreview.enumEditMasks DocumentStockEditMask
        {
            get
            {
                return LabelArrayPreview.enumEditMasks.EditNone;
            }
            set
            {
            }
        }

        public LabelArrayPreview.enumEditMasks DocumentBackgroundEditMask
        {
            get
            {
                return LabelArrayPreview.enumEditMasks.EditNone;
            }
            set
            {
            }
        }

        /// <summary>
        /// Page width and height can be edited only under manual sizing, and the margins only under
        /// manual margins.
        /// </summary>
        public LabelArrayPreview.enumEditMasks DocumentPageEditMask
        {
            get
            {
                LabelArrayPreview.enumEditMasks dm = LabelArrayPreview.enumEditMasks.EditNone;
                if (!Page.AutomaticSizing)
                {
                    dm |= LabelArrayPreview.enumEditMasks.EditPageWidth | LabelArrayPreview.enumEditMasks.EditPageHeight;
                }
                if (!Page.AutomaticMargins)
                {
                    dm |= LabelArrayPreview.enumEditMasks.EditMarginLeft | LabelArrayPreview.enumEditMasks.EditMarginTop;
                }
                return dm;
            }
            set
            { }
        }

        /// <summary>
        /// The mask is computed on demand and has no change notification of its own. Call this
        /// after changing AutomaticSizing or AutomaticMargins.
        /// </summary>
        public void RefreshPageEditMask()
        {
            OnPropertyChanged("DocumentPageEditMask");
        }

        public LabelArrayPreview.enumEditMasks DocumentReviewEditMask
        {
            get
            {
                return LabelArrayPreview.enumEditMasks.EditNone;
            }
            set
            {
            }
        }

        private List<GenericItemData<string>> _createNewDocument;
        public List<GenericItemData<string>> CreateNewDocument
        {
            get
            {
                if (_createNewDocument == null) {
                    _createNewDocument = new List<GenericItemData<string>> { new GenericItemData<string>(Wizards.GetString("DOC_CreateNewLabelFormat"), Wizards.GetImage("CommandLinkArrow.png")) };
                }
                return _createNewDocument;
            }
        }

        static public ImageSource LabelIcon
        {
            get
            {
                if (_labelIcon == null)
                {
                    string location = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    location = System.IO.Path.GetDirectoryName(location);
                    // The icon file is looked for in the folder that contains the "\Wizards"
                    // directory. Index 0 would mean the path starts with that segment, and it is
                    // treated as not found, so the embedded image is used instead.
                    int subIndex = location.IndexOf(@"\Wizards");
                    if (subIndex > 0)
                    {
                        location = location.Substring(0, subIndex) + @"\Label.ico";
                        _labelIcon = new BitmapImage(new Uri(location, UriKind.Absolute));
                    }
                    if (_labelIcon == null)
                    {
                        _labelIcon = Wizards.GetImage("MnuItemRecentOpen.png");
                    }
                }
                return _labelIcon;
            }
        }

        static System.Windows.Media.ImageSource _labelIcon = null;

        public DocumentDescription(Wizard wizard)
            : base(wizard)
        {
            page = new Page(this);
            label = new Label(this);

            SetDescriptors(MeasureSystemInMillimeter);

            IsVisibleOpenFromFile = true;
            // The archive is not queried during preloading. When the application works only with
            // the label archive, opening from a file is hidden.
            if (!wizard.PreloadWizard)
            {
                LabelManager2.LabelArchive la = Wizard.Application.LabelArchive();
                if ((la != null) && (la.Available) && (la.WorksOnlyWithLabelArchive))
                    IsVisibleOpenFromFile = false;
            }
        }

        public CustomStockInfo SaveCustomStockInfo { get; set; }

        public bool IsVisibleOpenFromFile { get; set; }

        public bool IsOpenLabelEnabled
        {
            get
            {
                if (ProductInfos.HasUserRestriction(FlagsProducts.Flags._NO_FILE_OPEN))
                    return false;
                return true;
            }
        }
        public bool IsPrinterSelectionEnabled
        {
            get
            {
                if (ProductInfos.HasUserRestriction(FlagsProducts.Flags._NO_PRINT_SELECT_PRINTER))
                    return false;
                return true;
            }
        }
        public bool IsPrinterSetupEnabled
        {
            get
            {
                if (ProductInfos.HasUserRestriction(FlagsProducts.Flags._NO_PRINT_PRINTER_SETTINGS))
                    return false;
                return true;
            }
        }
        public bool IsPrinterAddDeleteEnabled
        {
            get
            {
                if (ProductInfos.HasUserRestriction(FlagsProducts.Flags._NO_PRINT_ADD_DEL_PRINTER))
                    return false;
                return true;
            }
        }

        #region Label template part

        private Label label;
        public Label Label
        {
            get
            {
                return label;
            }
        }

        #endregion
        #region PAGE TEMPLATE

        private Page page;
        public Page Page
        {
            get
            {
                return page;
            }
        }
      
        #endregion

        private string _docPreviewTooltip;
        public string DocPreviewTooltip
        {
            get { return _docPreviewTooltip; }
            set
            {
                if (_docPreviewTooltip != value)
                {
                    _docPreviewTooltip = value;
                    OnPropertyChanged("DocPreviewTooltip");
                }
            }
        }

        #region Printer definition

        private string _curNativePrinter = null;
        public string CurNativePrinter
        {
            get { return _curNativePrinter; }
            set
            {
                if (value != _curNativePrinter)
                {
                    _curNativePrinter = value;
                    OnPropertyChanged("CurNativePrinter");
                    // The switch runs only once a current printer is known and the new name
                    // differs from the one already applied. This also stops the update raised by
                    // SwitchToPrinter from causing a second switch.
                    if ((CurrentPrinter.Length > 0) && (_curNativePrinter.CompareTo(this.Printer.StringPrinterFullName) != 0))
                        this.SwitchToPrinter(_curNativePrinter);
                }
            }
        }

        private string _curWindowsPrinter = null;
        public string CurWindowsPrinter
        {
            get { return _curWindowsPrinter; }
            set
            {
                if (value != _curWindowsPrinter)
                {
                    _curWindowsPrinter = value;
                    OnPropertyChanged("CurWindowsPrinter");
                    if ((CurrentPrinter.Length > 0) && (_curWindowsPrinter.CompareTo(this.Printer.StringPrinterFullName) != 0))
                        this.SwitchToPrinter(_curWindowsPrinter);
                }
            }
        }

        public bool PropNativePrinterEnabled
        {
            get
            {
                return (AllNativePrinters.Count > 0) && IsPrinterSetupEnabled;
            }
        }

        public bool PropWindowsPrinterEnabled
        {
            get
            {
                return (AllWindowsPrinters.Count > 0) && IsPrinterSetupEnabled;
            }
        }


        Printer printer = new Printer();
        public Printer Printer
        {
            get
            {
                return printer;
            }
            set
            {
                if (printer != value)
                {
                    printer = value;
                    OnPropertyChanged("Printer");
                }
            }
        }
        #endregion
        #region Format definition

        private bool isStockFormatCustom;
        public bool IsStockFormatCustom
        {
            get
            {
                return isStockFormatCustom;
            }
            set
            {
                if (isStockFormatCustom != value)
                {
                    isStockFormatCustom = value;
                    OnPropertyChanged("IsStockFormatCustom");
                    OnPropertyChanged("OutputStockType");
                    OnPropertyChanged("OutputStockName");
                    OnPropertyChanged("IsCustomStock");
                    OnPropertyChanged("IsPredefinedStock");
                }
            }
        }

        string stockType = string.Empty;
        public string LabelStockType
        {
            get
            {
                return stockType;
            }
            set
            {
                if (stockType != value)
                {
                    stockType = value;
                    // While a LION printer is read-only, or while a custom stock is being edited,
                    // picking a type does not reload the list of predefined names or change the
                    // layout. Otherwise the first name of the new type is selected, which in turn
                    // loads that stock.
                    if (!IsStockFormatCustom && !IsLionPrinterNoEdit)
                    {
                        Label.AllStockNames = FillStockNames(value);
                        if (Label.AllStockNames.Count > 0)
                            LabelStockName = Label.AllStockNames[0];
                    }
                    OnPropertyChanged("LabelStockType");
                }
            }
        }

        string stockName = string.Empty;
        public string LabelStockName
        {
            get
            {
                return stockName;
            }
            set
            {
                // Null is ignored, so the last stock name stays in place when a list binding
                // clears its selection.
                if ((stockName != value) && (value != null))
                {
                    stockName = value;
                    if (!IsStockFormatCustom && !IsLionPrinterNoEdit)
                    {
                        SelectStock(LabelStockType, value);
                    }
                    OnPropertyChanged("LabelStockName");
                }
            }
        }

        public string OutputStockType
        {
            get
            {
                if (!IsStockFormatCustom || IsLionPrinterNoEdit)
                    return LabelStockType;
                return Label.CustomStockType;
            }
        }

        public string OutputStockName
        {
            get
            {
                if (!IsStockFormatCustom || IsLionPrinterNoEdit)
                    return LabelStockName;
                return Label.CustomStockName;
            }
        }

        bool boolSaveStock;
        public bool SaveStock
        {
            get
            {
                return boolSaveStock;
            }
            set
            {
                if (boolSaveStock != value)
                {
                    boolSaveStock = value;
                    OnPropertyChanged("SaveStock");
                }
            }
        }

        string _pagePaperName = string.Empty;
        public string PagePaperName
        {
            get
            {
                return _pagePaperName;
            }
            set
            {
                if (value == null)
                    return;
                // An unknown name falls back to the first paper in the list. For predefined paper
                // the page size comes from the paper; a user-defined size keeps the current page
                // rectangle.
                if (_pagePaperName != value)
                {
                    bool bFound = false;
                    foreach (PaperInfo pi in Page.PaperNames)
                    {
                        if (value == pi.Name)
                        {
                            bFound = true;
                            Page.PaperType = pi.PaperType;
                            _pagePaperName = value;
                            OnPropertyChanged("PagePaperName");
                            if (Page.PaperType != (int)enumPaperType.ptUserDef)
                            {
                                Page.Rect = new Rectangle(0, 0, pi.Width, pi.Height);
                            }
                            break;
                        }
                    }
                    if (!bFound && Page.PaperNames.Count > 0)
                    {
                        _pagePaperName = Page.PaperNames[0].Name;
                        OnPropertyChanged("PagePaperName");
                        Page.PaperType = Page.PaperNames[0].PaperType;
                        if (Page.PaperType != (int)enumPaperType.ptUserDef)
                        {
                            Page.Rect = new Rectangle(0, 0, Page.PaperNames[0].Width, Page.PaperNames[0].Height);
                        }
                    }
                }
            }
        }

        #endregion

        #region Document selection

        ObservableCollection<GenericItemData<LabelListBoxItem>> _existingLabelsCollection = null;
        public ObservableCollection<GenericItemData<LabelListBoxItem>> ExistingLabelsCollection
        {
            get
            {
                if (_existingLabelsCollection == null)
                {
                    _existingLabelsCollection = new ObservableCollection<GenericItemData<LabelListBoxItem>>();
                    FillRecentFiles();
                }
                return _existingLabelsCollection;
            }
        }

        private ObservableCollection<GenericItemData<TemplateLabelItem>> _existingTemplateLabelCollection = null;
        public ObservableCollection<GenericItemData<TemplateLabelItem>> ExistingTemplateLabelCollection
        {
            get
            {
                if (_existingTemplateLabelCollection == null)
                {
                    LabelManager2.Application app = Wizard.Application;
                    if (app != null)
                    {
                        Options appOptions = app.Options;
                        if (appOptions != null)
                        {
                            try
                            {
                                string sDefaultTemplatesPath = appOptions.DefaultTemplatesPath;
                                DirectoryInfo diTemplates = new DirectoryInfo(sDefaultTemplatesPath);
                                if (diTemplates.Exists)
                                {
                                    _existingTemplateLabelCollection = new ObservableCollection<GenericItemData<TemplateLabelItem>>();
                                    string[] templateExtensions = { ".tpl" };
                                    // A missing templates folder, or an exception while reading
                                    // it, leaves the collection null. The lookup then runs again
                                    // on the next access.
                                    _existingTemplateLabelCollection.Add(FillTemplateLabelFiles(diTemplates, templateExtensions));
                                }
                            }
                            catch (Exception)
                            {
                            }
                            Marshal.ReleaseComObject(appOptions);
                        }
                    }
                }
                return _existingTemplateLabelCollection;
            }
        }

        public bool LabelArchiveIsPresent
        {
            get
            {
                try
                {
                    LabelManager2.Application app = Wizard.Application;
                    LabelManager2.LabelArchive la = app.LabelArchive();
                    // The archive counts as present only when it is available and the label store
                    // restriction is not active. Any COM failure is reported as not present.
                    bool b = (la != null) && (la.Available) && (!ProductInfos.HasRestriction(FlagsProducts.Flags._NO_TOOL_LABEL_STORE_DESKTOP));
                    if (la != null)
                    {
                        Marshal.ReleaseComObject(la);
                    }
                    return b;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
        private LabelListBoxItem _selectedDocument;
        public LabelListBoxItem SelectedDocument
        {
            get
            {
                return _selectedDocument;
            }
            set
            {
                if (_selectedDocument != value)
                {
                    bool bSetPreview = false;
                    _selectedDocument = value;
                    FullPathDocument = String.Empty;
                    if (_selectedDocument != null)
                    {
                        LabelInfo info;
                        if (!String.IsNullOrEmpty(_selectedDocument.Path) &&
                            GetImageAndTooltipForPreview(_selectedDocument.Path, out info, true))
                        {
                            DocPreviewTooltip = info.Info;
                            PreviewImage = info.Image;
                            bSetPreview = true;
                        }
                        FullPathDocument = _selectedDocument.Path;
                    }

                    if (!bSetPreview)
                    {
                        DocPreviewTooltip = null;
                        PreviewImage = null;
                    }
                    OnPropertyChanged("SelectedDocument");
                    DocPreviewVisible = (_selectedDocument != null) && !String.IsNullOrEmpty(_selectedDocument.Path);
                }
            }
        }

        private System.Windows.Media.Imaging.BitmapSource _previewImage;
        public System.Windows.Media.Imaging.BitmapSource PreviewImage
        {
            get
            {
                return _previewImage;
            }
            set
            {
                if (_previewImage != value)
                {
                    _previewImage = value;
                    OnPropertyChanged("PreviewImage");
                }
            }
        }		
       
		public string FullPathDocument {get; set;}
        private bool _docSelectClicked;
        public bool DocSelectClicked
        {
            get
            {
                return _docSelectClicked;
            }
            set
            {
                if (_docSelectClicked != value)
                {
                    _docSelectClicked = value;
                    OnPropertyChanged("DocSelectClicked");
                    OnPropertyChanged("SelectedDocument");
                }
            }
        }

        bool _docPreviewVisible;
        public bool DocPreviewVisible
        {
            get
            {
                return _docPreviewVisible;
            }
            set
            {
                if (_docPreviewVisible != value)
                {
                    _docPreviewVisible = value;
                    OnPropertyChanged("DocPreviewVisible");
                }
            }
        }            

        DocumentWizardAction _wizardAction;
        public DocumentWizardAction WizardAction
        {
            get { return _wizardAction; }
            set { _wizardAction = value; }
        }

        #endregion
        #region Services

        public DocumentWizard Wizard
        {
            get
            {
                return (DocumentWizard)base.Wizard;
            }
        }
        private readonly string LA_ROOT_VIRTUAL_DISK_TOKEN = @"@:\";

        #endregion
        #region Dependant properties

        public bool IsCustomStock
        {
            get
            {
                return IsStockFormatCustom;
            }
            set
            {
            }
        }

        public bool IsPredefinedStock
        {
            get
            {
                return !IsStockFormatCustom;
            }
            set
            {
            }
        }

        private bool _isLionPrinterNoEdit = true;
        public bool IsLionPrinterNoEdit
        {
            get
            {
                return _isLionPrinterNoEdit;
            }
            set
            {
                if (_isLionPrinterNoEdit != value)
                {
                    // Next is disabled exactly while the printer is in the read-only LION state.
                    Wizard.Window.IsNextEnabled = !value;
                    _isLionPrinterNoEdit = value;
                }
            }
        }

        private Int32NumericValueDescriptor _pageWidthDescriptor;
        private Int32NumericValueDescriptor _pageHeightDescriptor;
        private Int32NumericValueDescriptor _labelWidthDescriptor;
        private Int32NumericValueDescriptor _labelHeightDescriptor;
        private Int32NumericValueDescriptor _labelCornerDescriptor;
        private Int32NumericValueDescriptor _marginLeftDescriptor;
        private Int32NumericValueDescriptor _marginTopDescriptor;
        private Int32NumericValueDescriptor _columnsDescriptor;
        private Int32NumericValueDescriptor _rowsDescriptor;
        private Int32NumericValueDescriptor _gapHorizontalDescriptor;
        private Int32NumericValueDescriptor _gapVerticalDescriptor;

        public Int32NumericValueDescriptor PageWidthDescriptor
        {
            get
            {
                return _pageWidthDescriptor;
            }
            set
            {
                if (value != _pageWidthDescriptor)
                {
                    _pageWidthDescriptor = value;
                    OnPropertyChanged("PageWidthDescriptor");
                }
            }
        }
        public Int32NumericValueDescriptor PageHeightDescriptor
        {
            get
            {
                return _pageHeightDescriptor;
            }
            set
            {
                if (value != _pageHeightDescriptor)
                {
                    _pageHeightDescriptor = value;
                    OnPropertyChanged("PageHeightDescriptor");
                }
            }
        }


        public Int32NumericValueDescriptor LabelWidthDescriptor
        {
            get
            {
                return _labelWidthDescriptor;
            }
            set
            {
                if (value != _labelWidthDescriptor)
                {
                    _labelWidthDescriptor = value;
                    OnPropertyChanged("LabelWidthDescriptor");
                }
            }
        }

        public Int32NumericValueDescriptor LabelHeightDescriptor
        {
            get
            {
                return _labelHeightDescriptor;
            }
            set
            {
                if (value != _labelHeightDescriptor)
                {
                    _labelHeightDescriptor = value;
                    OnPropertyChanged("LabelHeightDescriptor");
                }
            }
        }

        public Int32NumericValueDescriptor LabelCornerDescriptor
        {
            get
            {
                return _labelCornerDescriptor;
            }
            set
            {
                if (value != _labelCornerDescriptor)
                {
                    _labelCornerDescriptor = value;
                    OnPropertyChanged("LabelCornerDescriptor");
                }
            }
        }

        public Int32NumericValueDescriptor MarginLeftDescriptor
        {
            get
            {
                return _marginLeftDescriptor;
            }
            set
            {
                if (value != _marginLeftDescriptor)
                {
                    _marginLeftDescriptor = value;
                    OnPropertyChanged("MarginLeftDescriptor");
                }
            }
        }
        public Int32NumericValueDescriptor MarginTopDescriptor
        {
            get
            {
                return _marginTopDescriptor;
            }
            set
            {
                if (value != _marginTopDescriptor)
                {
                    _marginTopDescriptor = value;
                    OnPropertyChanged("MarginTopDescriptor");
                }
            }
        }

        public Int32NumericValueDescriptor ColumnsDescriptor
        {
            get
            {
                return _columnsDescriptor;
            }
            set
            {
                if (value != _columnsDescriptor)
                {
                    _columnsDescriptor = value;
                    OnPropertyChanged("ColumnsDescriptor");
                }
            }
        }

        public Int32NumericValueDescriptor RowsDescriptor
        {
            get
            {
                return _rowsDescriptor;
            }
            set
            {
                if (value != _rowsDescriptor)
                {
                    _rowsDescriptor = value;
                    OnPropertyChanged("RowsDescriptor");
                }
            }
        }


        public Int32NumericValueDescriptor GapHorizontalDescriptor
        {
            get
            {
                return _gapHorizontalDescriptor;
            }
            set
            {
                if (value != _gapHorizontalDescriptor)
                {
                    _gapHorizontalDescriptor = value;
                    OnPropertyChanged("GapHorizontalDescriptor");
                }
            }
        }
        public Int32NumericValueDescriptor GapVerticalDescriptor
        {
            get
            {
                return _gapVerticalDescriptor;
            }
            set
            {
                if (value != _gapVerticalDescriptor)
                {
                    _gapVerticalDescriptor = value;
                    OnPropertyChanged("GapVerticalDescriptor");
                }
            }
        }

        /// <summary>
        /// Length descriptors store integers scaled by FactorStorage, 0.01 mm or 0.001 inch. The
        /// display format and step sizes follow that scale, so StepSmall 100 is shown as 1 mm or
        /// 0.1 inch.
        /// </summary>
        protected Int32NumericValueDescriptor CreateLengthDescriptor(int def, int min, int max, bool bMetric)
        {
            Int32NumericValueDescriptor descriptor = new Int32NumericValueDescriptor
            {
                Minimum = min,
                Maximum = max,
                Default = def,
                StepSmall = 100,
                StepBig = 1000,
                Format = bMetric ? "F2" : "F3",
                FormatProvider = null,
                NumberStyles = System.Globalization.NumberStyles.Float,
                Measure = NumberMeasure.Length,
                UnitStorage = bMetric ? LengthUnit.Millimeter : LengthUnit.Inch,
                FactorStorage = bMetric ? 0.01 : 0.001,
                UnitDisplay = bMetric ? LengthUnit.Millimeter : LengthUnit.Inch,
                FactorDisplay = 1,
                StepSmallDisplay = bMetric ? 1 : 0.1,
                StepBigDisplay = bMetric ? 10 : 1
            };
            return descriptor;
        }

        protected Int32NumericValueDescriptor CreateNumberDescriptor(int def, int min, int max)
        {
            var descriptor = new Int32NumericValueDescriptor
            {
                Minimum = min,
                Maximum = max,
                Default = def,
                StepSmall = 1,
                StepBig = 5,
                Format = "D",
                FormatProvider = null,
                NumberStyles = System.Globalization.NumberStyles.Integer
            };
            return descriptor;
        }

        #endregion

        #region Wizard interface

        public void UpdateDocumentDescriptionWithLabelDoc(LabelManager2.Document LabelDoc)
        {
            if (LabelDoc != null)
            {
                Format format = LabelDoc.Format;
                if (format != null)
                {
                    LabelManager2.Printer printer = LabelDoc.Printer;
                    if (printer != null)
                    {
                        Printer.IsDevice = printer.IsDevice();
                        // Device printers always use portrait orientation.
                        if (Printer.IsDevice)
                            Page.Portrait = true;
                        UpdateDocumentDescriptionWithFormat(format);
                        UpdateDocumentDescriptionWithPrinter(printer, format.AutomaticMargins);
                        Marshal.ReleaseComObject(printer);
                    }
                    Marshal.ReleaseComObject(format);
                }
            }
        }


        public void UpdateDocumentDescriptionWithPrinter(LabelManager2.Printer Printer, bool boolAutomaticMargin)
        {
            if ((Printer != null) && (Printer.Name != string.Empty))
            {
                this.Printer.StringPrinterFullName = Printer.FullName;
                this.Printer.IsDevice = Printer.IsDevice();
                if (this.Printer.IsDevice)
                    Page.Portrait = true;
                Page.AutomaticMargins = boolAutomaticMargin;
                Page.MarginPrinter = new System.Windows.Forms.Padding(GetInCodesoftSystem(Convert.ToDecimal(Printer.MarginLeft)), 
                    GetInCodesoftSystem(Convert.ToDecimal(Printer.MarginTop)), 0, 0);
                if (Page.AutomaticMargins)
                {
                    Page.Margin = Page.MarginPrinter;
                }

                this.Printer.Papers = (Array)Printer.Papers();
                int lSize = this.Printer.Papers.GetLength(0);
                List<PaperInfo> list = new List<PaperInfo>(lSize);
                for (int i = 0; i < lSize; ++i)
                {
                    list.Add(new PaperInfo((string)this.Printer.Papers.GetValue(i, (int)enumPaperColumns.pcNAME),
                        (int)this.Printer.Papers.GetValue(i, (int)enumPaperColumns.pcTYPE),
                        this.GetInCodesoftSystem((decimal)(float)this.Printer.Papers.GetValue(i, (int)enumPaperColumns.pcWIDTH)),
                        this.GetInCodesoftSystem((decimal)(float)this.Printer.Papers.GetValue(i, (int)enumPaperColumns.pcHEIGHT))));
                }
                // The current paper is kept when the new printer also offers it. Otherwise the
                // first paper is selected.
                string curPaper = this.PagePaperName;
                Page.PaperNames = list;
                bool boolPaperExist = false;
                foreach (PaperInfo info in Page.PaperNames)
                {
                    if (info.Name == curPaper)
                    {
                        this.PagePaperName = info.Name;
                        boolPaperExist = true;
                        break;
                    }
                }
                if (!boolPaperExist && Page.PaperNames.Count > 0)
                    PagePaperName = Page.PaperNames[0].Name;

                {
                    Strings supports = Printer.Supports();
                    {
                        string[] supportNames = new string[supports.Count];
                        {
                            for (int i = 0; i < supports.Count; i++)
                            {
                                // The Strings collection is indexed from 1, while the array filled
                                // here is indexed from 0.
                                supportNames[i] = supports.Item(i + 1);
                            }
                            this.Printer.Supports = supportNames;
                            {
                                bool bSupportFound = false;
                                foreach (string sSupport in supportNames)
                                {
                                    if (Page.SupportName != null && Page.SupportName == sSupport)
                                    {
                                        bSupportFound = true;
                                        break;
                                    }
                                }
                                // No set if support exists
                                if (!bSupportFound && this.Printer.Supports.GetLength(0) > 0)
                                {
                                    Page.SupportName = this.Printer.Supports[0];
                                }

                                Marshal.ReleaseComObject(supports);
                            }
                        }
                    }
                }
            }
        }

        public void UpdateDocumentDescriptionWithFormat(Format Format)
        {
            if (Format != null)
            {
                // The type is assigned before the name: setting the type can reload the name list
                // and select its first entry, which the format's name then replaces.
                LabelStockType = Format.StockType;
                LabelStockName = Format.StockName;
                Page.PaperType = Format.PaperType;
                PagePaperName = Format.PaperName;
                Page.Rect = new System.Drawing.Rectangle(0, 0, Format.PageWidth, Format.PageHeight);
                // Device printers take the support, automatic sizing and margins from the format.
                // Other printers take the orientation from the format and always use manual sizing
                // with explicit margins.
                if (Printer.IsDevice)
                {
                    if (Format.SupportName.Length > 0)
                    {
                        Page.SupportName = Format.SupportName;
                    }
                    Page.AutomaticSizing = Format.AutoSize;
                    Page.AutomaticMargins = Format.AutomaticMargins;
                    if (!Page.AutomaticMargins)
                        Page.Margin = new System.Windows.Forms.Padding(Format.MarginLeft, Format.MarginTop, 0, 0);
                }
                else
                {
                    Page.Portrait = Format.Portrait;
                    Page.AutomaticSizing = false;
                    Page.AutomaticMargins = false;
                    Page.Margin = new System.Windows.Forms.Padding(Format.MarginLeft, Format.MarginTop, 0, 0);
                }
                Label.Rect = new System.Drawing.Rectangle(0, 0, Format.LabelWidth, Format.LabelHeight);
                Page.Cols = Format.ColumnCount;
                Page.Rows = Format.RowCount;
                Page.HorizontalGap = Format.HorizontalGap;
                Page.VerticalGap = Format.VerticalGap;
                Label.Corner = Format.Corner;
            }
        }

        public void UpdateLabelDocWithDocumentDefinition(LabelManager2.Document LabelDoc, bool bSaveStock)
        {
            if (LabelDoc != null)
            {
                LabelManager2.Printer printer = LabelDoc.Printer;
                if (printer != null)
                {
                    int nSep = Printer.StringPrinterFullName.IndexOf(",");
                    if (nSep != -1)
                    {
                        bool bOnNet = false;
                        string ComputerName = Printer.StringPrinterFullName.Substring(0, nSep);
                        // A full printer name has the form "computer,printer" or
                        // "computer,->printer", where "->" marks a network printer. Example:
                        // "PC1,->Zebra" switches to computer "PC1", printer "Zebra" and sets the
                        // network flag. Substring(nSep+1, 2) throws if fewer than two characters
                        // follow the comma.
                        if (Printer.StringPrinterFullName.Substring(nSep+1, 2).CompareTo("->") == 0)
                        {
                            bOnNet = true;
                        }
                        string printName = Printer.StringPrinterFullName.Substring(bOnNet ? nSep + 3 : nSep + 1);
                        printer.SwitchTo(ComputerName, printName, bOnNet);
                    }
                    Format format = LabelDoc.Format;
                    // For a LION printer kept read-only, the stock in the document's format takes
                    // precedence over anything chosen in the wizard.
                    if (IsLionPrinterNoEdit && (format != null))
                    {
                        LabelStockType = format.StockType;
                        LabelStockName = format.StockName;
                        SelectStock(LabelStockType, LabelStockName);
                    }

                    // A stock is written only when both its type and its name are set. Otherwise
                    // both are cleared, so the format never gets half a stock reference.
                    if (LabelStockName != string.Empty && LabelStockType != string.Empty)
                    {
                        format.StockName = OutputStockName;
                        format.StockType = OutputStockType;
                    }
                    else
                    {
                        format.StockName = "";
                        format.StockType = "";
                    }
                    format.AutoSize = this.Page.AutomaticSizing;
                    format.PaperName = this.PagePaperName;
                    format.PaperType = Page.PaperType;

                    format.PageWidth = Page.Rect.Width;
                    format.PageHeight = Page.Rect.Height;
                    format.MarginLeft = this.Page.Margin.Left;
                    format.MarginTop = this.Page.Margin.Top;
                    format.Portrait = Page.Portrait;
                    format.SupportName = this.Page.SupportName != null ? this.Page.SupportName : string.Empty;
                    format.AutomaticMargins = Page.AutomaticMargins;
                    format.Portrait = Page.Portrait;

                    format.LabelWidth = Label.Rect.Width;
                    format.LabelHeight = Label.Rect.Height;
                    format.ColumnCount = Page.Cols;
                    format.RowCount = Page.Rows;
                    format.HorizontalGap = Page.HorizontalGap;
                    format.VerticalGap = Page.VerticalGap;

                    if (Label.UseBackGroundImage && Label.ImageBackground != null)
                    {
                        try
                        {
                            // The background object is reached through late-bound reflection
                            // calls. Any failure, such as a missing member, is swallowed, and the
                            // rest of the format is still written.
                            Object oBackground = LabelDoc.GetType().InvokeMember("Background",
                                   BindingFlags.GetProperty, null, LabelDoc, null);
                            if (oBackground != null)
                            {
                                oBackground.GetType().InvokeMember("Enabled", 
                                    BindingFlags.SetProperty, null, oBackground, new Object[] { true });
                                oBackground.GetType().InvokeMember("Linked", 
                                    BindingFlags.SetProperty, null, oBackground, new Object[] { Label.BackGroundLinked });
                                oBackground.GetType().InvokeMember("Printed",
                                    BindingFlags.SetProperty, null, oBackground, new Object[] { Label.BackGroundPrinted });
                                oBackground.GetType().InvokeMember("Stretched",
                                    BindingFlags.SetProperty, null, oBackground, new Object[] { Label.BackGroundStretched });
                                // The wizard's rotation in degrees is converted to tenths of a
                                // degree with the direction reversed. 90 becomes 2700 and 270
                                // becomes 900; 180 and anything else map to 1800 and 0.
                                switch (Label.BackGroundRotation)
                                {
                                    case 90:
                                        oBackground.GetType().InvokeMember("Rotation",
                                            BindingFlags.SetProperty, null, oBackground, new Object[] { 2700 });
                                        break;
                                    case 270:
                                        oBackground.GetType().InvokeMember("Rotation",
                                            BindingFlags.SetProperty, null, oBackground, new Object[] { 900 });
                                        break;
                                    case 180:
                                        oBackground.GetType().InvokeMember("Rotation",
                                            BindingFlags.SetProperty, null, oBackground, new Object[] { 1800 });
                                        break;

                                    default:
                                        oBackground.GetType().InvokeMember("Rotation",
                                            BindingFlags.SetProperty, null, oBackground, new Object[] { 0 });
                                        break;
                                }
                                oBackground.GetType().InvokeMember("Alignment",
                                    BindingFlags.SetProperty, null, oBackground, new Object[] { (int)Label.BackGroundAlign });
                                oBackground.GetType().InvokeMember("FileName",
                                    BindingFlags.SetProperty, null, oBackground, new Object[] { Label.StringBackGround });
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    format.Corner = Label.Corner;
                    if (bSaveStock)
                        format.SaveStock();

                    Marshal.ReleaseComObject(printer);
                    Marshal.ReleaseComObject(format);
                }
            }
        }

        public decimal GetInMeasureSystem(int intValue)
        {
            decimal rc;
            if (!MeasureSystemInMillimeter)
            {
                // Stored lengths are integers in thousandths of an inch or hundredths of a
                // millimetre. Example: 2540 is returned as 2.54 inch, or as 25.40 mm when the
                // system is metric.
                rc = intValue / new decimal(1000);
            }
            else
            {
                rc = intValue / new decimal(100);
            }
            return rc;
        }

        public void AutomaticSize()
        {
            if (Page.AutomaticSizing)
            {
                // Page size is the margins plus the cells plus the gaps between them. Example:
                // margins 0, 3 columns of 5000 and a gap of 200 give a width of 0 + 15000 + 400 +
                // 0 = 15400. With zero columns the gap term goes negative.
                Page.Rect = new System.Drawing.Rectangle(0, 0,
                    Page.Margin.Left + (Page.Cols * Label.Rect.Width) + ((Page.Cols - 1) * Page.HorizontalGap) + Page.Margin.Right,
                    Page.Margin.Top + (Page.Rows * Label.Rect.Height) + ((Page.Rows - 1) * Page.VerticalGap) + Page.Margin.Bottom);
            }
        }

        public int GetInCodesoftSystem(decimal decimalValue)
        {
            int rc;
            if (MeasureSystemInMillimeter)
            {
                // This is the inverse of GetInMeasureSystem. The cast truncates, so 12.345 mm
                // becomes 1234, not 1235.
                rc = (int)(decimalValue * new decimal(100));
            }
            else
            {
                rc = (int)(decimalValue * new decimal(1000));
            }
            return rc;
        }

        public int CheckFormat(LabelManager2.Document LabelDoc, ref string stringError)
        {
            this.UpdateLabelDocWithDocumentDefinition(LabelDoc, false);
            int rc = CheckFormat(LabelDoc.Format, ref stringError);
            return rc;
        }
        /// <summary>
        /// This overload writes the wizard values into the document before checking, and returns
        /// the error text without showing a message box.
        /// </summary>
        public string CheckFormat(LabelManager2.Document LabelDoc)
        {
            this.UpdateLabelDocWithDocumentDefinition(LabelDoc, false);
            string result = CheckFormat(LabelDoc.Format);
            return result;
        }

        /// <summary>
        /// Shows a message box when the check returns a non-zero code. That code is returned
        /// unchanged.
        /// </summary>
        public int CheckFormat(Format Format, ref string stringError)
        {
            int rc = Format.Check(out stringError);
            if (rc != 0)
                Message.Show(stringError, Wizards.GetString("DOC_ALL_FORMAT_ERROR"), System.Windows.Forms.MessageBoxButtons.OK);
            return rc;
        }
        public string CheckFormat(Format Format)
        {
            string stringError;
            Format.Check(out stringError);
            return stringError;
        }

        public bool CheckStock()
        {
            bool bRC;

            // Only a type without a name is reported. An empty type passes.
            if (this.LabelStockType.CompareTo(string.Empty) != 0)
            {
                if (LabelStockName.CompareTo(string.Empty) == 0)
                {
                    Message.Show(Wizards.GetString("DOC_RW_Err_Msg_Stockname"),
                        Wizards.GetString("DOC_RW_Err_Caption_Stockname"), System.Windows.Forms.MessageBoxButtons.OK);
                    bRC = false;
                }
                else
                {
                    bRC = true;
                }
            }
            else
            {
                bRC = true;
            }
            return bRC;
        }

        public void CheckLionPrinter()
        {
            if (Wizard.Document != null && (Wizard.Document.Printer != null))
            {
                CheckLionPrinter(Wizard.Document.Printer.ModelName);
            }
        }

        public void CheckLionPrinter(string modelName)
        {
            if ((modelName.CompareTo("LION_200") == 0) || (modelName.CompareTo("LION_300") == 0) || (modelName.CompareTo("LION_600") == 0))
            {
                System.Windows.Forms.DialogResult result = Message.Show(Wizards.GetString("DOC_PR_LionPrinter"), Wizards.GetString("DOC_PR_CAPTION_LionPrinter"),
                    System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning);
                // Answering No keeps the LION printer read-only, and the setter then disables the
                // Next button. Answering Yes allows editing.
                IsLionPrinterNoEdit = (result == System.Windows.Forms.DialogResult.No);
                if (Wizard.Document.Format != null)
                {
                    LabelStockType = Wizard.Document.Format.StockType;
                    LabelStockName = Wizard.Document.Format.StockName;
                    SelectStock(LabelStockType, LabelStockName);
                }
            }
            else
            {
                IsLionPrinterNoEdit = false;
            }
        }
        #endregion
        #region Technical services

        List<string> _allTempFiles = new List<String>();
        public void StoreTempFileName(String filename)
        {
            _allTempFiles.Add(filename);
        }
        public void ReturnToCustomStock()
        {
            if (SaveCustomStockInfo != null)
            {
                Page.Portrait = SaveCustomStockInfo.Portrait;
                Page.RectWidth = SaveCustomStockInfo.PageWidth;
                Page.RectHeight = SaveCustomStockInfo.PageHeight;

                Label.RectWidth = SaveCustomStockInfo.LabelWidth;
                Label.RectHeight = SaveCustomStockInfo.LabelHeight;

                Label.Corner = SaveCustomStockInfo.Corner;

                Page.Cols = SaveCustomStockInfo.Cols;
                Page.Rows = SaveCustomStockInfo.Rows;

                Page.HorizontalGap = SaveCustomStockInfo.HorzGap;
                Page.VerticalGap = SaveCustomStockInfo.VertGap;
                Page.LeftMargin = SaveCustomStockInfo.LeftMargin;
                Page.TopMargin = SaveCustomStockInfo.TopMargin;

                Page.PaperType = SaveCustomStockInfo.PaperType;
                Page.AutomaticSizing = SaveCustomStockInfo.PageAutoSize;
                Page.AutomaticMargins = SaveCustomStockInfo.PrinterMargin;
            }
        }
        public void RunBackgroundImageDialog()
        {
            OpenFileDialog dlgOpen = new OpenFileDialog();
            dlgOpen.RestoreDirectory = true;
            dlgOpen.Filter = Wizards.GetString("DOC_LL_BackGroundFile");
            if (Label.StringBackGround.Length != 0)
                dlgOpen.FileName = Label.StringBackGround;
            if (dlgOpen.ShowDialog() == true)
            {
                Label.StringBackGround = dlgOpen.FileName;
                if (Label.ImageBackground != null)
                    Label.UseBackGroundImage = true;
            }
        }

        public bool GetImageAndTooltipForPreview(string selectedDocument, out LabelInfo lblInfo, bool bConnectToLas)
        {
            // Preview results are cached by path and kept until FinalizeLabelInfos. A failed
            // lookup is not cached, so it is tried again next time.
            if (_LabelInfos.ContainsKey(selectedDocument))
            {
                lblInfo = _LabelInfos[selectedDocument];
                return true;
            }
            if (!GetPreviewImageAndTooltip(selectedDocument, out lblInfo, bConnectToLas))
                return false;

            _LabelInfos.Add(selectedDocument, lblInfo);

            return true;
        }

        public void FinalizeLabelInfos()
        {
            foreach (KeyValuePair<string, LabelInfo> lblInfo in _LabelInfos)
            {
                // Images are frozen before the cache is cleared, so references that are still
                // bound stay usable and cannot be changed afterwards.
                lblInfo.Value.Image?.Freeze();
            }
            _LabelInfos.Clear();
        }

        private Dictionary<string, LabelInfo> _LabelInfos = new Dictionary<string, LabelInfo>();

        protected bool GetPreviewImageAndTooltip(string selectedDocument, out LabelInfo lblInfo, bool bConnectToLas)
        {
            lblInfo = null;
            String sLabelPath = selectedDocument;

            LabelManager2.Application app = Wizard.Application;
            if (app == null)
                return false;
            if (sLabelPath.StartsWith(LA_ROOT_VIRTUAL_DISK_TOKEN))
            {
                LabelArchive la = app.LabelArchive();
                if (la == null)
                    return false;
                // Connecting can only be offered when bConnectToLas is set. If the login dialog is
                // skipped, cancelled or fails, the second Connected check makes the preview fail
                // instead of opening the document.
                if (!la.Connected)
                {
                    if (bConnectToLas)
                    {
                        Dialogs dialogs = app.Dialogs;
                        Dialog connectLA = dialogs.Item(enumDialogType.dtLOGIN_LA);
                        connectLA.Show();
                        Marshal.ReleaseComObject(connectLA);
                        Marshal.ReleaseComObject(dialogs);
                    }
                }
                if (!la.Connected)
                    return false;
                // Archive paths begin with the three-character virtual disk token "@:\". It is
                // stripped so the application receives the path inside the archive.
                sLabelPath = sLabelPath.Substring(3);
            }
            DocumentProperties DocProps = app.GetDocumentProperties(sLabelPath);
            if (DocProps == null)
                return false;
            // Property index 9 is read as the thumbnail whose value is decoded into the preview
            // image. The other properties are listed in the tooltip, where GetPreviewToolTip skips
            // the one named "Thumbnail".
            DocumentProperty prop = DocProps.Item(9);
            lblInfo = new LabelInfo(GetPreviewToolTip(DocProps), GetPreviewImage(prop.Value));
            Marshal.ReleaseComObject(DocProps);
            DocProps = null;
            return true;
        }

        public void GetPreviewImageAndTooltip(string selectedDocument)
        {
            bool bError = true;
            if (!String.IsNullOrEmpty(selectedDocument))
            {
                FileInfo fi = new FileInfo(selectedDocument);
                if (fi.Exists)
                {
                    LabelInfo info = null;
                    DocPreviewVisible = true;
                    if (GetImageAndTooltipForPreview(selectedDocument, out info, true))
                    {
                        DocPreviewTooltip = info.Info;
                        PreviewImage = info.Image;
                        // Freezing makes the bitmap read-only so the preview binding can share it.
                        // Because the image comes from the cache, the cached entry is frozen as
                        // well.
                        PreviewImage?.Freeze();
                        bError = false;
                    }
                }
            }
            if (bError)
            {
                PreviewImage = null;
                DocPreviewTooltip = null;
                DocPreviewVisible = false;
            }
        }

        BitmapSource GetPreviewImage(Object oThumbnail)
        {
            Byte[] arrThumbnail = oThumbnail as Byte[];
            int nPictHeaderSize = Marshal.SizeOf(typeof(STRUCTMFPICTHEADER));
            if (arrThumbnail != null && arrThumbnail.Length > nPictHeaderSize)
            {
                byte[] arrs = null;

                // The thumbnail property holds a fixed-size picture header followed by the
                // metafile bytes. The guard above requires at least one byte past the header, so
                // this length is always positive.
                int nMetafileLength = arrThumbnail.Length - nPictHeaderSize;
                //Copy Header in pHeader
                byte[] pHeader = new byte[nPictHeaderSize];
                Array.Copy(arrThumbnail, 0, pHeader, 0, nPictHeaderSize);
                // The header buffer is pinned so PtrToStructure can read it through a stable
                // address. The handle is freed as soon as the structure has been copied out.
                System.Runtime.InteropServices.GCHandle pinnedPacket = System.Runtime.InteropServices.GCHandle.Alloc(pHeader, System.Runtime.InteropServices.GCHandleType.Pinned);
                STRUCTMFPICTHEADER structHeader = (STRUCTMFPICTHEADER)Marshal.PtrToStructure(pinnedPacket.AddrOfPinnedObject(), typeof(STRUCTMFPICTHEADER));
                pinnedPacket.Free();

                // recuperation de la metafile
                arrs = new byte[nMetafileLength];
                Array.Copy(arrThumbnail, nPictHeaderSize, arrs, 0, nMetafileLength);

                try
                {
                    System.IO.MemoryStream memstr = new System.IO.MemoryStream(arrs);
                    System.Drawing.Imaging.Metafile metafile = new System.Drawing.Imaging.Metafile(memstr);

                    int nHeight = metafile.Height;
                    int nWidth = metafile.Width;

                    // The metafile is opened only to read its natural size and is disposed at
                    // once. The decoder then reads its own stream over the same bytes.
                    metafile.Dispose();
                    var dm = new MetaFileDecoder(new System.IO.MemoryStream(arrs))
                    {
                        Height = nHeight,
                        Width = nWidth,
                    };

                    // Halve both sides together until neither exceeds 350 pixels, so the aspect
                    // ratio is kept. Example: a 1200x800 metafile becomes 600x400, then 300x200.
                    while (dm.Height > 350 || dm.Width > 350)
                    {
                        dm.Height /= 2;
                        dm.Width /= 2;
                    }
                    return dm.ImageSource;
                }
                catch (Exception)
                {
                    ;
                }
            }
            return null;
        }

        String GetPreviewToolTip(DocumentProperties docProps)
        {
            StringBuilder strBuilder = new StringBuilder();

            // build preview
            for (int i = 1; i <= docProps.Count; ++i)
            {
                DocumentProperty prop = docProps.Item(i);
                if (prop != null && prop.Name != "Thumbnail")
                {
                    String propValue = prop.Value != null ? prop.Value.ToString() : String.Empty;
                    strBuilder.Append(String.Format("{0}={1}", prop.Name, propValue) + Environment.NewLine);
                }
            }

            string info = strBuilder.ToString();
            if (String.IsNullOrEmpty(info))
                return null;
            return info;
        }

        public void SetDescriptors(bool bMetric)
        {
            // Bounds are in stored units. In metric, 10000 is 100 mm, 100 is 1 mm and 1000000 is
            // 10 m. GetError validates entered values against these same descriptors.
            PageWidthDescriptor = CreateLengthDescriptor(10000, 100, 1000000, bMetric);
            PageHeightDescriptor = CreateLengthDescriptor(10000, 100, 1000000, bMetric);
            LabelWidthDescriptor = CreateLengthDescriptor(10000, 100, 1000000, bMetric);
            LabelHeightDescriptor = CreateLengthDescriptor(10000, 100, 1000000, bMetric);
            LabelCornerDescriptor = CreateLengthDescriptor(200, 0, 1000000, bMetric);
            MarginLeftDescriptor = CreateLengthDescriptor(0, 0, 1000000, bMetric);
            MarginTopDescriptor = CreateLengthDescriptor(0, 0, 1000000, bMetric);
            ColumnsDescriptor = CreateNumberDescriptor(1, 1, 50);
            RowsDescriptor = CreateNumberDescriptor(1, 1, 50);
            GapHorizontalDescriptor = CreateLengthDescriptor(0, 0, 1000000, bMetric);
            GapVerticalDescriptor = CreateLengthDescriptor(0, 0, 1000000, bMetric);
        }

        private void FillRecentFiles()
        {
            LabelManager2.Application app = Wizard.Application;
            if (app != null)
            {
                RecentFiles recentFiles = app.RecentFiles;
                for (int i = 0; i < recentFiles.Count; i++)
                {
                    RecentFile rf = recentFiles.Item(i + 1);
                    if (rf != null)
                    {
                        String sPath = rf.Path + "\\" + rf.Name;
                        String sName = rf.Name;
                        Marshal.ReleaseComObject(rf);
                        // Local recent files that no longer exist, or whose path is invalid, are
                        // skipped. Archive entries are skipped only when the label store
                        // restriction is active.
                        if (!sPath.StartsWith(LA_ROOT_VIRTUAL_DISK_TOKEN))
                        {
                            try
                            {
                                FileInfo fi = new FileInfo(sPath);
                                if (!fi.Exists)
                                    continue;
                            }
                            catch (Exception)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (ProductInfos.HasRestriction(FlagsProducts.Flags._NO_TOOL_LABEL_STORE_DESKTOP))
                                continue;
                        }
                        _existingLabelsCollection.Add(new GenericItemData<LabelListBoxItem>(sName, new LabelListBoxItem(sPath, this), LabelIcon));
                    }
                }
                Marshal.ReleaseComObject(recentFiles);
            }
        }

        private GenericItemData<TemplateLabelItem> FillTemplateLabelFiles(DirectoryInfo iDirectory, string[] templateExtensions)
        {
            // Builds a tree in which every directory becomes a node, even when it contains no
            // templates. The extension test is not case sensitive.
            bool hasChild = iDirectory.GetDirectories().Length > 0;
            GenericItemData<TemplateLabelItem> directoryItem = new GenericItemData<TemplateLabelItem>(iDirectory.Name, new TemplateLabelItem(iDirectory.FullName, true, hasChild, this));
            foreach (DirectoryInfo directory in iDirectory.GetDirectories())
            {
                GenericItemData<TemplateLabelItem> labelItem = FillTemplateLabelFiles(directory, templateExtensions);
                directoryItem.Code.Items.Add(labelItem);
            }
            foreach (FileInfo file in iDirectory.GetFiles())
            {
                if (Array.IndexOf(templateExtensions, file.Extension.ToLower()) >= 0)
                {
                    directoryItem.Code.Items.Add(new GenericItemData<TemplateLabelItem>(file.Name,
                        new TemplateLabelItem(file.FullName, this)));
                }
            }
            return directoryItem;
        }

        public void ProcessSelectedDocument(string selDocument)
        {
            // "#:" and "##:" are sentinel entries for browsing a file and browsing the archive.
            // Any other value is opened as a label path.
            if (selDocument == "#:")
            {
                SelectLabelFromAFile();
            }
            else
            {
                if (selDocument == "##:")
                {
                    OpenALabelFromLA();
                }
                else
                {
                    OpenALabel(selDocument);
                }
            }
        }

        private void SelectLabelFromAFile()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            if (Wizard.Application != null)
                dlg.Filter = String.Format("Label files (*{0})|*{0}", Wizard.Application.Documents.DefaultExt);
            else
                dlg.Filter = Wizards.GetString("DOC_LabelExtension");
            dlg.Filter += @"|" + Wizards.GetString("DOC_AllFilesExtension");
            if (dlg.ShowDialog() == true)
            {
                OpenALabel(dlg.FileName);
            }
        }

        private void OpenALabelFromLA()
        {
            LabelManager2.Application app = Wizard.Application;
            LabelManager2.LabelArchive la = app.LabelArchive();
            if (la != null)
            {
                // si n'est pas connecte, se connecter... 
                LabelManager2.Dialogs dialogs = app.Dialogs;
                if (!la.Connected)
                {
                    LabelManager2.Dialog connectLA = dialogs.Item(LabelManager2.enumDialogType.dtLOGIN_LA);
                    connectLA.Show();
                    Marshal.ReleaseComObject(connectLA);
                    if (!la.Connected)
                    {
                        Marshal.ReleaseComObject(dialogs);
                        return;
                    }
                }
                LabelManager2.Dialog dlg = dialogs.Item(LabelManager2.enumDialogType.dtCHOOSE_LABEL);
                Int16 nRet = dlg.Show();
                Marshal.ReleaseComObject(dlg);
                Marshal.ReleaseComObject(dialogs);
                // After a label is chosen in the archive, the wizard is closed with Cancel rather
                // than Finish.
                if (nRet == (Int16)enumReturns.returnOK && Dravenex.Windows.Wizard.WizardWindow.CancelCommand != null &&
                    Dravenex.Windows.Wizard.WizardWindow.CancelCommand.CanExecute(null, this.Wizard.Window.Window))
                {
                    Dravenex.Windows.Wizard.WizardWindow.CancelCommand.Execute(null, this.Wizard.Window.Window);
                }
            }
        }

        private void OpenALabel(string labelPath)
        {
            if (!labelPath.StartsWith(LA_ROOT_VIRTUAL_DISK_TOKEN))
            {
                FileInfo fi = new FileInfo(labelPath);
                if (!fi.Exists)
                {
                    FullPathDocument = String.Empty;
                    // FullPathDocument is cleared before the throw, so a later Finish does not use
                    // the path that was rejected.
                    throw new FileNotFoundException("The file does not exists in the location you specified");
                }
            }
            FullPathDocument = labelPath;
            if (Dravenex.Windows.Wizard.WizardWindow.FinishCommand != null)
            {
                Dravenex.Windows.Wizard.WizardWindow.FinishCommand.Execute(null, null);
            }
        }

        public void SetupPrinter()
        {
            LabelManager2.Dialogs dialogs = Wizard.Application.Dialogs;
            if (dialogs != null)
            {
                LabelManager2.Dialog setupPrinter = dialogs.Item(enumDialogType.dtSETUP_PRINTER);
                if (setupPrinter != null)
                {
                    double curLeft = Wizard.Window.Window.Left;
                    // The wizard window is moved off screen to the left while the modal printer
                    // dialog is shown, then put back at its saved position.
                    Wizard.Window.Window.Left = -Wizard.Window.Window.ActualWidth;
                    setupPrinter.Show(Wizard.Application.MainWndHandle);
                    Wizard.Window.Window.Left = curLeft;
                    Marshal.ReleaseComObject(setupPrinter);
                }
                Marshal.ReleaseComObject(dialogs);
            }
        }

        public void AddPrinter()
        {
            LabelManager2.Dialogs dialogs = Wizard.Application.Dialogs;
            if (dialogs != null)
            {
                LabelManager2.Dialog addPrinter = dialogs.Item(enumDialogType.dtADD_PRINTER);
                if (addPrinter != null)
                {
                    double curLeft = Wizard.Window.Window.Left;
                    Wizard.Window.Window.Left = -Wizard.Window.Window.ActualWidth;
                    if (addPrinter.Show(Wizard.Application.MainWndHandle) == (short)enumReturns.returnOK)
                    {
                        List<string> l = new List<string>();

                        PrinterSystem ps = Wizard.Application.PrinterSystem();
                        if (ps != null)
                        {
                            Strings strings = ps.Printers(enumKindOfPrinters.kopNATIVE);
                            if (strings != null)
                            {
                                for (int i = 0; i < strings.Count; i++)
                                {
                                    l.Add(strings.Item(i + 1));
                                }
                                l.Sort();
                                AllNativePrinters = l;
                                // When only one native printer exists after adding, it is selected
                                // automatically.
                                if (AllNativePrinters.Count == 1)
                                {
                                    CurNativePrinter = AllNativePrinters[0];
                                }
                                Marshal.ReleaseComObject(strings);
                            }
                            Marshal.ReleaseComObject(ps);
                        }
                    }
                    Wizard.Window.Window.Left = curLeft;
                    Marshal.ReleaseComObject(addPrinter);
                }
                Marshal.ReleaseComObject(dialogs);
            }
        }

        public void SwitchToPrinter(string newPrinterName)
        {
            LabelManager2.Printer printer = Wizard.Document.Printer;
            if (printer != null)
            {
                Format modifiedFormat = Wizard.Document.Format;
                if (modifiedFormat != null)
                {
                    if (newPrinterName.CompareTo(printer.FullName) != 0)
                    {
                        bool isOnNetwork = false;
                        // Uses the same name format as UpdateLabelDocWithDocumentDefinition.
                        // IndexOf returns -1 when there is no comma, and Substring then throws.
                        string computerName = newPrinterName.Substring(0, newPrinterName.IndexOf(","));
                        string printName = newPrinterName.Substring(computerName.Length + 1);
                        if (printName.StartsWith("->"))
                        {
                            isOnNetwork = true;
                            printName = printName.Substring(2);
                        }

                        if (printer.SwitchTo(computerName, printName, isOnNetwork))
                        {
                            UpdateDocumentDescriptionWithPrinter(printer, this.Page.AutomaticMargins);
                            CheckLionPrinter();
                        }
                    }
                    Marshal.ReleaseComObject(modifiedFormat);
                }
                Marshal.ReleaseComObject(printer);
            }
        }

        public void SelectStock(string StockType, string StockName)
        {
            LabelManager2.FormatSystem formatSystem = Wizard.Application.FormatSystem();
            if (formatSystem != null)
            {
                // The stock is looked up through the backing fields stockType and stockName, not
                // through the StockType and StockName parameters. The two agree only when the
                // caller passes the current property values.
                LabelManager2.LfmInfos lfmInfos = formatSystem.GetLFM(stockType, stockName);
                if (lfmInfos != null)
                {
                    this.Page.Cols = lfmInfos.ColumnCount;
                    this.Page.Rows = lfmInfos.RowCount;
                    this.Label.Rect = new System.Drawing.Rectangle(0, 0,
                        this.ConvertToCurrentUnit(lfmInfos.LabelWidth), this.ConvertToCurrentUnit(lfmInfos.LabelHeight));
                    this.Page.HorizontalGap = this.ConvertToCurrentUnit(lfmInfos.HorizontalGap);
                    this.Page.VerticalGap = this.ConvertToCurrentUnit(lfmInfos.VerticalGap);
                    this.Page.LeftMargin = this.ConvertToCurrentUnit(lfmInfos.MarginLeft);
                    this.Page.TopMargin = this.ConvertToCurrentUnit(lfmInfos.MarginTop);
                    if (this.Printer.IsDevice)
                    {
                        this.Page.Rect = new System.Drawing.Rectangle(0, 0,
                            this.ConvertToCurrentUnit(lfmInfos.PageWidth), this.ConvertToCurrentUnit(lfmInfos.PageHeight));
                    }
                    else
                    {
                        // For a printer that is not a device, the paper is matched by paper type.
                        // The page size is taken from the stock only when the matching paper is
                        // user defined; otherwise PagePaperName has already set the size from the
                        // paper.
                        foreach (PaperInfo info in Page.PaperNames)
                        {
                            if (info.PaperType == lfmInfos.PaperType)
                            {
                                this.PagePaperName = info.Name;
                                break;
                            }
                        }
                        if (this.Page.PaperType == (int)enumPaperType.ptUserDef)
                        {
                            this.Page.Rect = new System.Drawing.Rectangle(0, 0,
                                   this.ConvertToCurrentUnit(lfmInfos.PageWidth), this.ConvertToCurrentUnit(lfmInfos.PageHeight));
                        }
                    }
                    this.Page.AutomaticSizing = lfmInfos.AutoSize;
                    this.Page.AutomaticMargins = lfmInfos.AutomaticMargins;
                    // Loading a predefined stock resets the save request, so an unchanged
                    // catalogue stock is not saved again.
                    this.SaveStock = false;
                    Marshal.ReleaseComObject(lfmInfos);
                }
                Marshal.ReleaseComObject(formatSystem);
            }
        }

        public List<string> FillStockNames(string StockType)
        {
            LabelManager2.FormatSystem formatSystem = Wizard.Application.FormatSystem();
            List<string> l = new List<string>();
            if (formatSystem != null)
            {
                Strings strings = formatSystem.NamesList(StockType);
                if (strings != null)
                {
                    for (int i = 0; i < strings.Count; ++i)
                        l.Add(strings.Item(i + 1));
                    Marshal.ReleaseComObject(strings);
                }
                Marshal.ReleaseComObject(formatSystem);
            }
            return l;
        }
        public void InvertWidthAndHeight()
        {
            Rectangle rectPage = new Rectangle(0, 0, Page.Rect.Height, Page.Rect.Width);
            Page.Rect = rectPage;
        }

        public bool IsAddPrinterEnabled
        {
            get
            {
                if (ProductInfos.HasUserRestriction(FlagsProducts.Flags._NO_PRINT_ADD_DEL_PRINTER))
                    return false;
                if (ProductInfos.HasRestriction(FlagsProducts.Flags._NO_THT_PRINTER_LIMITED))
                    return true;
                // Without the unlimited-printer flag, the number of native printers is capped by
                // the product extension value, and at least one is always allowed.
                return (AllNativePrinters.Count < Math.Max(ProductInfos.GetExtention(), 1));
            }
        }
        private List<String> allNativePrinters = null;
        public List<string> AllNativePrinters
        {
            get
            {
                return allNativePrinters;
            }
            set
            {
                if (allNativePrinters != value)
                {
                    allNativePrinters = value;
                    OnPropertyChanged("AllNativePrinters");
                    OnPropertyChanged("PropNativePrinterEnabled");
                    OnPropertyChanged("IsAddPrinterEnabled");
                }
            }
        }

        private List<String> allWindowsPrinters = null;
        public List<string> AllWindowsPrinters
        {
            get
            {
                return allWindowsPrinters;
            }
            set
            {
                if (allWindowsPrinters != value)
                {
                    allWindowsPrinters = value;
                    OnPropertyChanged("AllWindowsPrinters");
                    OnPropertyChanged("PropWindowsPrinterEnabled");
                }
            }
        }

        string currentPrinter = string.Empty;
        public string CurrentPrinter
        {
            get
            {
                return currentPrinter;
            }
            set
            {
                if (currentPrinter != value)
                {
                    currentPrinter = value;
                    OnPropertyChanged("CurrentPrinter");
                }
            }
        }
        #region IDataValidation Members

        /// <summary>
        /// An empty or null column name validates every field. The messages are joined with line
        /// breaks, and null is returned when everything is valid.
        /// </summary>
        public string GetError(string columnName)
        {
            StringBuilder strBuilder = new StringBuilder();
            bool noid = string.IsNullOrEmpty(columnName);
            if (noid || columnName == "Label.StringBackGround")
            {
                if (Label.UseBackGroundImage)
                {
                    if (Label.StringBackGround.Length == 0)
                    {
                        strBuilder.Append(Wizards.GetString("DB_MsgSelectFile") + Environment.NewLine);
                    }
                    else
                    {
                        try
                        {
                            FileInfo f = new FileInfo(Label.StringBackGround);
                            if (!f.Exists)
                                strBuilder.Append(Wizards.GetString("DB_MsgFileNotFound") + Environment.NewLine);
                        }
                        catch (Exception)
                        {
                            strBuilder.Append(Wizards.GetString("DB_MsgFileNameNotValid") + Environment.NewLine);
                        }
                    }
                }
            }
            if (noid || columnName == "Label.CustomStockType")
            {
                if (IsStockFormatCustom)
                {
                    if (Label.CustomStockType.Length == 0)
                    {
                        strBuilder.Append(Wizards.GetString("DOC_EnterStockType") + Environment.NewLine);
                    }
                }
            }
            if (noid || columnName == "Label.CustomStockName")
            {
                if (IsStockFormatCustom)
                {
                    if (Label.CustomStockName.Length == 0)
                    {
                        strBuilder.Append(Wizards.GetString("DOC_EnterStockName") + Environment.NewLine);
                    }
                }
            }
            if (noid || columnName == "Label.RectWidth")
            {
                if (Label.RectWidth < LabelWidthDescriptor.Minimum || Label.RectWidth > LabelWidthDescriptor.Maximum)
                {
                    strBuilder.Append(Wizards.GetString("DOC_LabelRectWidthAllowedRange") + Environment.NewLine);
                }
            }
            if (noid || columnName == "Label.RectHeight")
            {
                if (Label.RectHeight < LabelHeightDescriptor.Minimum || Label.RectHeight > LabelHeightDescriptor.Maximum)
                {
                    strBuilder.Append(Wizards.GetString("DOC_LabelRectHeightAllowedRange") + Environment.NewLine);
                }
            }
            if (noid || columnName == "Page.Cols")
            {
                if (Page.Cols < ColumnsDescriptor.Minimum || Page.Cols > ColumnsDescriptor.Maximum)
                {
                    strBuilder.Append(Wizards.GetString("DOC_PageColsAllowedRange") + Environment.NewLine);
                }
            }
            if (noid || columnName == "Page.Rows")
            {
                if (Page.Rows < RowsDescriptor.Minimum || Page.Rows > RowsDescriptor.Maximum)
                {
                    strBuilder.Append(Wizards.GetString("DOC_PageRowsAllowedRange") + Environment.NewLine);
                }
            }
            if (noid || columnName == "Page.HorizontalGap")
            {
                if (Page.HorizontalGap < GapHorizontalDescriptor.Minimum || Page.HorizontalGap > GapHorizontalDescriptor.Maximum)
                {
                    strBuilder.Append(Wizards.GetString("DOC_PageHorizontalGapAllowedRange") + Environment.NewLine);
                }
            }
            if (noid || columnName == "Page.VerticalGap")
            {
                if (Page.VerticalGap < GapVerticalDescriptor.Minimum || Page.VerticalGap > GapVerticalDescriptor.Maximum)
                {
                    strBuilder.Append(Wizards.GetString("DOC_PageVerticalGapAllowedRange") + Environment.NewLine);
                }
            }
            if (noid || columnName == "Page.RectWidth")
            {
                if (Page.RectWidth < PageWidthDescriptor.Minimum || Page.RectWidth > PageWidthDescriptor.Maximum)
                {
                    strBuilder.Append(Wizards.GetString("DOC_PageRectWidthAllowedRange") + Environment.NewLine);
                }
            }
            if (noid || columnName == "Page.RectHeight")
            {
                if (Page.RectHeight < PageHeightDescriptor.Minimum || Page.RectHeight > PageHeightDescriptor.Maximum)
                {
                    strBuilder.Append(Wizards.GetString("DOC_PageRectHeightAllowedRange") + Environment.NewLine);
                }
            }

            if (noid || columnName == "Page.LeftMargin")
            {
                if (Page.LeftMargin < MarginLeftDescriptor.Minimum || Page.LeftMargin > MarginLeftDescriptor.Maximum)
                {
                    strBuilder.Append(Wizards.GetString("DOC_PageLeftMarginAllowedRange") + Environment.NewLine);
                }
            }
            if (noid || columnName == "Page.TopMargin")
            {
                if (Page.TopMargin < MarginTopDescriptor.Minimum || Page.TopMargin > MarginTopDescriptor.Maximum)
                {
                    strBuilder.Append(Wizards.GetString("DOC_PageTopMarginAllowedRange") + Environment.NewLine);
                }
            }
            if (strBuilder.Length > 0)
            {
                return strBuilder.ToString().Trim();
            }
            return null;
        }

        public string GetWarning(string columnName)
        {
            return null;
        }

        #endregion
        #endregion
        protected void ClearExistingLabelsCollection()
        {
            if (_existingLabelsCollection != null)
                _existingLabelsCollection.Clear();
        }

        protected void ClearTemplateLabelsCollection(ObservableCollection<GenericItemData<TemplateLabelItem>> collection)
        {
            if (collection != null)
            {
                foreach (GenericItemData<TemplateLabelItem> item in collection)
                {
                    if (item.Code.IsItemDirectory)
                    {
                        if (item.Code.Items != null)
                            ClearTemplateLabelsCollection(item.Code.Items);
                    }
                }
                collection.Clear();
            }
        }
        /// <summary>
        /// Temporary files are deleted only if they still exist. A delete that fails is not caught,
        /// so its exception propagates.
        /// </summary>
        public void Dispose()
        {
            ClearExistingLabelsCollection();
            ClearTemplateLabelsCollection(_existingTemplateLabelCollection);
            foreach (String filename in _allTempFiles)
            {
                if (File.Exists(filename))
                    File.Delete(filename);
            }
        }
    }
}
