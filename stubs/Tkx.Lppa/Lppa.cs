// Stand-in for the label-design host's .NET wrapper (Tkx.Lppa): the application, its options,
// dialogs and documents, over the host stand-in's document model (stubs/LabelManager2). The label
// archive is not here: LabelArchive.Connected is false.
using System;
using System.Windows.Forms;

namespace Tkx.Lppa
{
    /// <summary>User-interface languages of the host.</summary>
    public enum Language
    {
        kArabic, kCroatian, kDanish, kDutch, kEnglish, kEstonian, kFinnish, kFrench, kGerman, kHebrew,
        kHungarian, kItalian, kJapanese, kKorean, kLatvian, kLithuanian, kNorwegian, kPolish, kPortuguese,
        kBrazil, kRussian, kChineseSimple, kSlovenian, kSpanish, kSwedish, kChineseTraditional, kTurkish
    }

    /// <summary>Attributes of a host dialog.</summary>
    [Flags]
    public enum DialogAttributes
    {
        DialogAttrLabelArchive = 1
    }

    /// <summary>
    /// The host application, wrapping the host stand-in's application object.
    /// </summary>
    public class Application
    {
        /// <summary>Index of the host's file-open dialog in <see cref="Dialogs"/>.</summary>
        public const int FileOpenDialog = 9;

        public Application() : this(new LabelManager2.Application())
        {
        }

        public Application(LabelManager2.Application host)
        {
            Host = host;
            Options = new Options();
            Documents = new Documents(this);
            Dialogs = new Dialogs(this);
        }

        /// <summary>The wrapped host application.</summary>
        public LabelManager2.Application Host { get; private set; }

        public Options Options { get; private set; }

        public Documents Documents { get; private set; }

        public Dialogs Dialogs { get; private set; }

        public Document ActiveDocument
        {
            get { return Host.ActiveDocument == null ? null : new Document(Host.ActiveDocument); }
        }

        /// <summary>Code of the host's last error; 0 when there was none.</summary>
        public int GetLastError()
        {
            return 0;
        }

        /// <summary>Closes every document of the host.</summary>
        public void Quit()
        {
            Host.Quit();
        }
    }

    /// <summary>Options of the host application.</summary>
    public class Options
    {
        public Language Language { get; set; } = Language.kEnglish;
        public bool LoadPrinter { get; set; }
        public bool DoNotDisplayWarning { get; set; }
        public bool OpenReadOnly { get; set; }
    }

    /// <summary>The host's open documents.</summary>
    public class Documents
    {
        private readonly Application _application;

        internal Documents(Application application)
        {
            _application = application;
        }

        public Document Open(string fileName, bool readOnly)
        {
            return new Document(_application.Host.Documents.Open(fileName, readOnly));
        }
    }

    /// <summary>A label document of the host.</summary>
    public class Document
    {
        public Document(LabelManager2.Document document)
        {
            Native = document;
        }

        /// <summary>The host stand-in's document.</summary>
        public LabelManager2.Document Native { get; private set; }

        public string FullName { get { return Native.FullName; } }
        public LabelManager2.Format Format { get { return Native.Format; } }
        public LabelManager2.DocumentProperties DocumentProperties { get { return Native.DocumentProperties; } }
        public LabelManager2.Background Background { get { return Native.Background; } }
        public LabelManager2.Variables Variables { get { return Native.Variables; } }
        public LabelManager2.DocObjects DocObjects { get { return Native.DocObjects; } }
        public LabelManager2.RFTag RFTag { get { return Native.RFTag; } }

        /// <summary>Preview as PNG bytes (see LabelManager2.Document.GetPreview).</summary>
        public byte[] GetPreview(bool border, bool objects, int percent)
        {
            return (byte[])Native.GetPreview(border, objects, percent);
        }

        public void Close(bool save)
        {
            Native.Close(save);
        }
    }

    /// <summary>The host's dialogs by index; only the file-open dialog (9) is here.</summary>
    public class Dialogs
    {
        private readonly Application _application;

        internal Dialogs(Application application)
        {
            _application = application;
        }

        public Dialog this[int index]
        {
            get { return index == Application.FileOpenDialog ? new Dialog(_application) : null; }
        }
    }

    /// <summary>
    /// The host's file-open dialog: the chosen label file becomes the active document.
    /// </summary>
    public class Dialog
    {
        private readonly Application _application;

        internal Dialog(Application application)
        {
            _application = application;
        }

        public DialogAttributes Attributes { get; set; }

        public DialogResult Show()
        {
            using (var dialog = new OpenFileDialog { Filter = "Labels (*.lab)|*.lab|*.*|*.*" })
            {
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                    _application.Host.Documents.Open(dialog.FileName, _application.Options.OpenReadOnly);
                return result;
            }
        }
    }

    /// <summary>The label archive client; the archive is not here, so it is never connected.</summary>
    public class LabelArchive
    {
        public bool Connected { get { return false; } }
    }
}
