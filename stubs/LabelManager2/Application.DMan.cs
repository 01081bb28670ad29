// Stand-in for the label-design host (LabelManager2): what the database manager (001) asks of
// the application: its window, product, options, dialogs, printers, recent files and licence.
// There is no host window and no printer driver: the dialogs close as cancelled, and each printer
// is a spool file (see Document.DMan.cs).
using System;
using System.Collections.Generic;
using System.IO;

namespace LabelManager2
{
    public partial class Application
    {
        private readonly Options _options = new Options();
        private readonly Dialogs _dialogs = new Dialogs();
        private readonly RecentFiles _recentFiles = new RecentFiles();
        private readonly ProductInfos _productInfos = new ProductInfos();
        private readonly List<string> _printers = new List<string> { "Label printer,SPOOL" };
        private string _defaultFilePath;
        private string _spoolFolder;

        /// <summary>Whether the host's own window is shown.</summary>
        public bool Visible { get; set; }

        /// <summary>The product's code (11 is the product without images).</summary>
        public int ProgramCode { get; set; } = 1;

        /// <summary>The version of the host's automation: 1000 and later use the product flags.</summary>
        public int SerializationVersion { get; set; } = 1000;

        public Options Options { get { return _options; } }

        public Dialogs Dialogs { get { return _dialogs; } }

        public RecentFiles RecentFiles { get { return _recentFiles; } }

        /// <summary>The licence of the product: not licensed, every feature restricted.</summary>
        public ProductInfos ProductInfos { get { return _productInfos; } }

        /// <summary>The installed printers, each "name,device".</summary>
        public PrinterSystem PrinterSystem()
        {
            return new PrinterSystem(_printers);
        }

        internal List<string> PrinterList { get { return _printers; } }

        /// <summary>The full name ("name,device") of the active document's printer.</summary>
        public string ActivePrinterName
        {
            get { return ActiveDocument != null ? ActiveDocument.Printer.FullName : _printers[0]; }
        }

        /// <summary>Folder where new labels are saved.</summary>
        public string DefaultFilePath
        {
            get { return _defaultFilePath ?? Environment.GetFolderPath(Environment.SpecialFolder.Personal); }
            set { _defaultFilePath = value; }
        }

        /// <summary>Folder of the printers' spool files (a temporary folder unless set).</summary>
        public string SpoolFolder
        {
            get { return _spoolFolder ?? Path.Combine(Path.GetTempPath(), "LabelHost"); }
            set { _spoolFolder = value; }
        }
    }

    public partial class Options
    {
        /// <summary>Whether merging opens the label's own database.</summary>
        public bool OpenMergeDatabase { get; set; }
    }

    public partial class Dialogs
    {
        public Dialog Item(enumDialogType type)
        {
            return new Dialog();
        }
    }

    /// <summary>A dialog of the host; with no host window it closes at once as cancelled.</summary>
    public partial class Dialog
    {
        public short Show(IntPtr hWnd)
        {
            return 2;
        }
    }

    public partial class RecentFiles
    {
        private readonly List<RecentFile> _items = new List<RecentFile>();

        public int Count { get { return _items.Count; } }

        /// <summary>The recent file by 1-based index; null when there is none.</summary>
        public RecentFile Item(int index)
        {
            return index >= 1 && index <= _items.Count ? _items[index - 1] : null;
        }

        /// <summary>A file opened or saved becomes the first recent file.</summary>
        internal void Add(string fullName)
        {
            _items.RemoveAll(f => Path.Combine(f.Path, f.Name) == fullName);
            _items.Insert(0, new RecentFile { Name = Path.GetFileName(fullName), Path = Path.GetDirectoryName(fullName) });
        }

        /// <summary>The most recent file of that name (without folder); null when there is none.</summary>
        internal RecentFile Find(string name)
        {
            return _items.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public partial class RecentFile
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// The licence of the product. Not licensed: every restriction is set. Only a test's own
    /// call of Licensed changes that.
    /// </summary>
    public partial class ProductInfos
    {
        public bool Licensed { get; set; }

        public bool HasRestriction(int flag)
        {
            return !Licensed;
        }

        public bool HasUserRestriction(int flag)
        {
            return !Licensed;
        }

        public int GetExtention()
        {
            return 0;
        }
    }

    public partial class PrinterSystem
    {
        private readonly List<string> _printers;

        internal PrinterSystem(List<string> printers)
        {
            _printers = printers;
        }

        public Strings Printers(enumKindOfPrinters kind)
        {
            return new Strings(_printers);
        }
    }

    /// <summary>A list of strings, by 1-based index.</summary>
    public partial class Strings
    {
        private readonly List<string> _items;

        internal Strings(IEnumerable<string> items)
        {
            _items = new List<string>(items);
        }

        public short Count { get { return (short)_items.Count; } }

        public string Item(short index)
        {
            return _items[index - 1];
        }
    }

    public enum enumKindOfPrinters
    {
        lppxAllPrinters = 0,
        lppInstalled = 1,
        kopDevice = 2,
        kopNATIVE = kopDevice,
        kopSystem = 3,
    }

    public enum enumDialogType
    {
        LppDialogPageSetup = 0,
        LppDialogPrintSetup = 1,
        LppDialogDriverSetup = 2,
        LppDialogPrintLastPage = 3,
        dtLOGIN_LA = 4,
        dtCHOOSE_LABEL = 5,
        dtSETUP_PRINTER = 6,
        dtADD_PRINTER = 7,

        // The dialogs the forms' plug-in (008) shows.
        dtPRINT_DIALOG = 10,
        dtSELECT_PRINTER_DIALOG = 11,
        dtSETUP_PRINTER_DIALOG = 12,
        dtSETUP_PAGE_DIALOG = 13,
        dtDOCUMENT_PROPERTY_DIALOG = 14,
        dtFORM_DIALOG = 15,
        dtOPTION_DIALOG = 16,
    }
}
