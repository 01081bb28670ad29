// Stand-in for the label-design host (LabelManager2): what the database manager (001) asks of a
// document: its variables as name/value rows, its printer, printing, and the objects it adds.
// Printing appends each printed label, with its variable values, to the printer's spool file
// (<Application.SpoolFolder>/<printer name>.spool), one line per label.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace LabelManager2
{
    public partial class Document
    {
        private Printer _printer;
        private SelectedDocObjects _selected;

        /// <summary>The printer the document prints on (at first the application's first one).</summary>
        public Printer Printer
        {
            get
            {
                if (_printer == null)
                    _printer = new Printer(_application != null ? _application.PrinterList[0] : "Label printer,SPOOL");
                return _printer;
            }
        }

        public SelectedDocObjects SelectedDocObjects
        {
            get { return _selected ?? (_selected = new SelectedDocObjects()); }
        }

        /// <summary>
        /// The names and values of the prompted (form) variables, or of all the others, as an
        /// n-by-2 array.
        /// </summary>
        public object ReadVariables(enumDataSource kind)
        {
            var found = new List<Variable>();
            foreach (Variable v in Variables)
                if ((v.DataSource == enumDataSource.lppxDataSourceForm) == (kind == enumDataSource.lppxPromptVariable))
                    found.Add(v);
            object[,] rows = new object[found.Count, 2];
            for (int i = 0; i < found.Count; i++)
            {
                rows[i, 0] = found[i].Name;
                rows[i, 1] = found[i].Value;
            }
            return rows;
        }

        /// <summary>Sets the variables named in the first column to the values of the second.</summary>
        public void WriteVariables(Array values)
        {
            for (int i = 0; i < values.GetLength(0); i++)
            {
                Variable v = Variables._Item(Convert.ToString(values.GetValue(i, 0)));
                if (v != null)
                    v.Value = Convert.ToString(values.GetValue(i, 1));
            }
        }

        /// <summary>
        /// Prints quantity × label copies × page copies labels; returns 1 when they are spooled.
        /// </summary>
        public int PrintLabel(int quantity, int labelCopies, int interCut, int pageCopies, int serial, string fileName)
        {
            int count = Math.Max(quantity, 0) * Math.Max(labelCopies, 1) * Math.Max(pageCopies, 1);
            var line = new StringBuilder(Name);
            foreach (Variable v in Variables)
                line.Append('\t').Append(v.Name).Append('=').Append(v.Value);
            string folder = _application != null ? _application.SpoolFolder : Path.GetTempPath();
            Directory.CreateDirectory(folder);
            using (var w = new StreamWriter(Path.Combine(folder, Printer.Name + ".spool"), true, Encoding.UTF8))
                for (int i = 0; i < count; i++)
                    w.WriteLine(line.ToString());
            return count > 0 ? 1 : 0;
        }

        /// <summary>Prints as PrintLabel does; the stand-in's labels have no database of their own.</summary>
        public int Merge(int quantity, int labelCopies, int interCut, int pageCopies, int serial, string fileName)
        {
            return PrintLabel(quantity, labelCopies, interCut, pageCopies, serial, fileName);
        }

        /// <summary>Ends the print job; the spool file is written label by label already.</summary>
        public void FormFeed()
        {
        }

        public int PrintDocument(int quantity)
        {
            return PrintLabel(quantity, 1, 1, 1, 0, "");
        }
    }

    /// <summary>A printer, by its full name "name,device" (a device "->x" is a network one).</summary>
    public partial class Printer
    {
        internal Printer(string fullName)
        {
            int i = fullName.LastIndexOf(',');
            Name = i < 0 ? fullName : fullName.Substring(0, i);
            FullName = fullName;
        }

        public string Name { get; private set; }

        public string FullName { get; private set; }

        public string _FullName { get { return FullName; } }

        public bool SwitchTo(string printerName, string device, bool network)
        {
            Name = printerName;
            FullName = printerName + "," + (network ? "->" : "") + device;
            return true;
        }
    }

    /// <summary>The objects selected in the document.</summary>
    public partial class SelectedDocObjects
    {
        private readonly List<object> _items = new List<object>();

        public void Add(object item)
        {
            if (!_items.Contains(item))
                _items.Add(item);
        }
    }

    public partial class Variables
    {
        /// <summary>The document's form variables (keyed in when the label prints).</summary>
        public FormVariables FormVariables { get { return new FormVariables(this); } }
    }

    public partial class FormVariables
    {
        private readonly Variables _variables;

        internal FormVariables(Variables variables)
        {
            _variables = variables;
        }

        /// <summary>Adds a form variable; null when the document has a variable of that name already.</summary>
        public Free Add(string name)
        {
            if (_variables._Item(name) != null)
                return null;
            return (Free)_variables.Add(enumDataSource.lppxDataSourceForm, name);
        }

        public Free Item(string name)
        {
            Variable v = _variables._Item(name);
            return v != null && v.DataSource == enumDataSource.lppxDataSourceForm ? (Free)v : null;
        }
    }

    public partial class Barcode
    {
        public enumSymbology Symbology
        {
            get
            {
                enumSymbology s;
                return Enum.TryParse(GetText("Symbology"), out s) ? s : enumSymbology.gd_EAN128;
            }
            set { SetText("Symbology", value.ToString()); }
        }
    }

    public partial class Image
    {
        public short Ratio { get { return (short)GetInt("Ratio"); } set { SetInt("Ratio", value); } }
    }

    public enum enumSymbology
    {
        gd_EAN128 = 0,
        enumSYMB_EAN128 = gd_EAN128,
        enumSYMB_CODE39 = 1,
        enumSYMB_CODE128 = 2,
        enumCode128 = enumSYMB_CODE128,
        enumSYMB_EAN13 = 3,
        enumSYMB_UPCA = 4,
        enumSYMB_CODABLOCKF = 5,
        enumSYMB_PDF417 = 6,
        enumSYMB_QRCODE = 7,
        enumSYMB_DATAMATRIX = 8,
    }
}
