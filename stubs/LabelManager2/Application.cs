// Stand-in for the label-design host (LabelManager2): the host application with its open
// documents. There is no host program here; this object is what the host hands to its plug-ins.
using System;
using System.Collections.Generic;
using System.IO;

namespace LabelManager2
{
    /// <summary>
    /// The host application: its documents and the active one.
    /// </summary>
    public partial class Application
    {
        private Document _activeDocument;

        public Application()
        {
            Documents = new Documents(this);
        }

        public Documents Documents { get; private set; }

        /// <summary>The document last opened, added or activated; null when none is open.</summary>
        public Document ActiveDocument
        {
            get { return _activeDocument; }
            internal set { _activeDocument = value; }
        }

        /// <summary>Closes every document without saving.</summary>
        public void Quit()
        {
            Documents.CloseAll(false);
        }
    }

    /// <summary>
    /// The open documents of the application; Item takes a 1-based index or a document name (null
    /// when no document has it: its callers test for null).
    /// </summary>
    public partial class Documents
    {
        private readonly Application _application;
        private readonly List<Document> _list = new List<Document>();

        internal Documents(Application application)
        {
            _application = application;
        }

        /// <summary>File extension of label files, with its dot.</summary>
        public string DefaultExt { get { return ".lab"; } }

        public short Count { get { return (short)_list.Count; } }

        public Document Item(object index)
        {
            string name = index as string;
            Document doc = name != null
                ? _list.Find(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase)
                                  || string.Equals(d.FullName, name, StringComparison.OrdinalIgnoreCase))
                : (Convert.ToInt32(index) >= 1 && Convert.ToInt32(index) <= _list.Count ? _list[Convert.ToInt32(index) - 1] : null);
            return doc;
        }

        /// <summary>
        /// Opens a label file (or finds it already open) and makes it the active document; a name
        /// without a folder is looked for among the recent files. Null when no file is named or
        /// the file is not found.
        /// </summary>
        public Document Open(string fileName, bool readOnly)
        {
            if (string.IsNullOrEmpty(fileName))
                return null;
            RecentFile recent = _application.RecentFiles.Find(fileName);
            if (recent != null && Path.GetFileName(fileName) == fileName)
                fileName = Path.Combine(recent.Path, fileName);
            Document doc = _list.Find(d => string.Equals(d.FullName, Path.GetFullPath(fileName), StringComparison.OrdinalIgnoreCase));
            if (doc != null)
            {
                doc.Activate();
                return doc;
            }
            if (!File.Exists(fileName))
                return null;
            doc = Document.Load(_application, fileName, readOnly);
            _list.Add(doc);
            _application.RecentFiles.Add(doc.FullName);
            doc.Activate();
            return doc;
        }

        /// <summary>Adds a new empty document with the given name and makes it active.</summary>
        public Document Add(string name)
        {
            var doc = new Document(_application, string.IsNullOrEmpty(name) ? string.Empty : Path.GetFullPath(name));
            _list.Add(doc);
            doc.Activate();
            return doc;
        }

        public void CloseAll(bool save)
        {
            foreach (Document doc in _list.ToArray())
                doc.Close(save);
        }

        internal void Remove(Document doc)
        {
            _list.Remove(doc);
            if (_application.ActiveDocument == doc)
                _application.ActiveDocument = _list.Count > 0 ? _list[_list.Count - 1] : null;
        }
    }
}
