// Stand-in for the label-design host (LabelManager2): a label document, its page format,
// document properties and background. Documents open and save the stand-in's label files
// (LabelFile.cs).
using System;
using System.Collections.Generic;
using System.IO;

namespace LabelManager2
{
    /// <summary>
    /// A label document: page format, document properties, background, variables, objects and
    /// RF tag, read from and saved to a label file.
    /// </summary>
    public partial class Document
    {
        private readonly Application _application;

        internal Document(Application application, string fullName)
        {
            _application = application;
            FullName = fullName ?? string.Empty;
            Format = new Format { Owner = this };
            DocumentProperties = new DocumentProperties { Owner = this };
            Background = new Background { Owner = this };
            Variables = new Variables(this);
            DocObjects = new DocObjects(this);
            RFTag = new RFTag(this);
        }

        /// <summary>Reads a label file into a new document.</summary>
        internal static Document Load(Application application, string path, bool readOnly)
        {
            var doc = new Document(application, Path.GetFullPath(path));
            LabelFile.Read(doc, doc.FullName);
            doc.ReadOnly = readOnly;
            doc.IsModified = false;
            return doc;
        }

        public Application Application { get { return _application; } }

        /// <summary>Full path of the label file (empty for a new document never saved).</summary>
        public string FullName { get; private set; }

        /// <summary>File name of the document.</summary>
        public string Name { get { return Path.GetFileName(FullName); } }

        public bool ReadOnly { get; private set; }

        public bool IsModified { get; set; }

        public Format Format { get; private set; }

        public DocumentProperties DocumentProperties { get; private set; }

        public Background Background { get; private set; }

        public Variables Variables { get; private set; }

        public DocObjects DocObjects { get; private set; }

        public RFTag RFTag { get; private set; }

        /// <summary>Makes this document the application's active document.</summary>
        public void Activate()
        {
            if (_application != null) _application.ActiveDocument = this;
        }

        public void Save()
        {
            if (ReadOnly || FullName.Length == 0)
                throw new InvalidOperationException("The document is read-only or has no file name: " + FullName);
            LabelFile.Write(this, FullName);
            IsModified = false;
        }

        public void SaveAs(string fileName)
        {
            LabelFile.Write(this, fileName);
            FullName = Path.GetFullPath(fileName);
            ReadOnly = false;
            IsModified = false;
            if (_application != null) _application.RecentFiles.Add(FullName);
        }

        /// <summary>Closes the document, saving it first when asked to.</summary>
        public void Close(bool save = false)
        {
            if (save && IsModified) Save();
            if (_application != null) _application.Documents.Remove(this);
        }
    }

    /// <summary>
    /// Page format of a document; sizes in hundredths of a millimetre.
    /// </summary>
    public partial class Format : LabelItem
    {
        public int LabelWidth { get { return GetInt("LabelWidth", 5000); } set { SetInt("LabelWidth", value); } }
        public int LabelHeight { get { return GetInt("LabelHeight", 3000); } set { SetInt("LabelHeight", value); } }
        public int PageWidth { get { return GetInt("PageWidth", LabelWidth); } set { SetInt("PageWidth", value); } }
        public int PageHeight { get { return GetInt("PageHeight", LabelHeight); } set { SetInt("PageHeight", value); } }
        public int MarginLeft { get { return GetInt("MarginLeft"); } set { SetInt("MarginLeft", value); } }
        public int MarginTop { get { return GetInt("MarginTop"); } set { SetInt("MarginTop", value); } }
        public int RowCount { get { return GetInt("RowCount", 1); } set { SetInt("RowCount", value); } }
        public int ColumnCount { get { return GetInt("ColumnCount", 1); } set { SetInt("ColumnCount", value); } }
        public int HorizontalGap { get { return GetInt("HorizontalGap"); } set { SetInt("HorizontalGap", value); } }
        public int VerticalGap { get { return GetInt("VerticalGap"); } set { SetInt("VerticalGap", value); } }
        public bool Portrait { get { return GetBool("Portrait", true); } set { SetBool("Portrait", value); } }
    }

    /// <summary>
    /// The document's properties (title, author, ...), by name.
    /// </summary>
    public partial class DocumentProperties : LabelItem
    {
        public int Count { get { return Properties.Count; } }

        /// <summary>A property by 1-based index or by name; null when absent.</summary>
        public DocumentProperty Item(object index)
        {
            string name = index as string;
            if (name == null)
            {
                int i = Convert.ToInt32(index) - 1;
                if (i < 0 || i >= Properties.Count) return null;
                name = new List<string>(Properties.Keys)[i];
            }
            return Properties.ContainsKey(name) ? new DocumentProperty(this, name) : null;
        }

        internal void Set(string name, string value)
        {
            SetText(name, value);
        }
    }

    /// <summary>One document property.</summary>
    public partial class DocumentProperty
    {
        private readonly DocumentProperties _owner;

        internal DocumentProperty(DocumentProperties owner, string name)
        {
            _owner = owner;
            Name = name;
        }

        public string Name { get; private set; }

        public object Value
        {
            get { return _owner.Properties[Name]; }
            set { _owner.Set(Name, Convert.ToString(value)); }
        }
    }

    /// <summary>
    /// The document's background (an image file under the objects).
    /// </summary>
    public partial class Background : LabelItem
    {
        public bool Enabled { get { return GetBool("Enabled"); } set { SetBool("Enabled", value); } }
        public string FileName { get { return GetText("FileName"); } set { SetText("FileName", value); } }
        public bool Linked { get { return GetBool("Linked"); } set { SetBool("Linked", value); } }
        public bool Printed { get { return GetBool("Printed"); } set { SetBool("Printed", value); } }
        public bool Stretched { get { return GetBool("Stretched"); } set { SetBool("Stretched", value); } }
        /// <summary>Rotation in tenths of a degree.</summary>
        public int Rotation { get { return GetInt("Rotation"); } set { SetInt("Rotation", value); } }
        public int Alignment { get { return GetInt("Alignment"); } set { SetInt("Alignment", value); } }
    }
}
