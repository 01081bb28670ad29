// Stand-in for the label-design host (LabelManager2): what the forms' plug-in (008) asks of the
// application and its documents beside the database manager's part (*.DMan.cs): the version,
// events, the licence's tool checks (refused), the document window, copies of the preview to the
// clipboard, and the pick list of form variables. In a label file a form variable
// ([Variable Form <Name>]) may hold PickListUse, ValueFromPickList and PickList (values separated
// by '|').
using System;
using System.Drawing;

namespace LabelManager2
{
    public partial class Application
    {
        /// <summary>Version of the host's automation.</summary>
        public string Version { get { return "8.0"; } }

        /// <summary>Whether the host raises its events (the stand-in has none to raise).</summary>
        public bool EnableEvents { get; set; }
    }

    /// <summary>The licence's tool checks: not licensed, no tool active unless a test licenses it.</summary>
    public partial class ProductInfos
    {
        /// <summary>2 when licensed, else 0 (not licensed).</summary>
        public int LicenseStatus { get { return Licensed ? 2 : 0; } }

        public int LicenseID { get { return 0; } }

        public int Version { get { return 0; } }

        public int Reference { get { return 0; } }

        public bool IsActiveTool(int toolId)
        {
            return Licensed;
        }
    }

    public enum enumWindowState
    {
        wsActiveWindow,
    }

    public partial class Document
    {
        public enumWindowState WindowState { get; set; }

        /// <summary>Copies the preview at 100 % with its outline to the clipboard.</summary>
        public void CopyToClipboard()
        {
            CopyToClipboardEx(true, 0, 0, 0, 100);
        }

        /// <summary>Copies the preview at <paramref name="percent"/> % to the clipboard.</summary>
        public void CopyToClipboardEx(bool border, int colors, int rotation, int dpi, short percent)
        {
            using (Bitmap bitmap = RenderPreview(border, true, percent))
                System.Windows.Forms.Clipboard.SetImage(bitmap);
        }
    }

    public partial class Free
    {
        /// <summary>Whether the variable offers its pick list.</summary>
        public bool PickListUse { get { return GetBool("PickListUse"); } set { SetBool("PickListUse", value); } }

        /// <summary>Whether only values of the pick list are allowed.</summary>
        public bool ValueFromPickList { get { return GetBool("ValueFromPickList"); } set { SetBool("ValueFromPickList", value); } }

        public object GetPickList()
        {
            string list = GetText("PickList");
            return new PickList(list.Length > 0 ? list.Split('|') : new string[0]);
        }
    }

    /// <summary>The values offered for a variable, by 1-based index.</summary>
    public partial class PickList
    {
        private readonly string[] _values;

        internal PickList(string[] values)
        {
            _values = values;
        }

        public int GetSize()
        {
            return _values.Length;
        }

        public string GetValue(short index)
        {
            return _values[index - 1];
        }
    }
}
