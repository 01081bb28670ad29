/*
 * Asks for two labels, the first and the second, to compare. Each has a caption and a BrowseButton
 * laid out in a two-column table, with Cancel and OK in the last row. Each BrowseButton's
 * LabelSelected event re-evaluates whether OK may be used, so OK becomes enabled only once both
 * buttons hold a selected label. The caller reads the choices through SelectedFirstLabel and
 * SelectedSecondLabel after the dialog closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DorvaRen.Client.LabelComparator.Core.LabelAccessors;
using DorvaRen.Client.LabelComparator.UI.Localization.LCFormStrings;

namespace DorvaRen.Client.LabelComparator.UI
{
    /// <summary>
    /// Asks for the two labels to compare, each with a browse button.
    /// </summary>
    public class BrowseDialog : Form
    {
        private readonly BrowseButton _first = new BrowseButton { Dock = DockStyle.Fill };
        private readonly BrowseButton _second = new BrowseButton { Dock = DockStyle.Fill };
        /// <summary>
        /// Starts disabled; the LabelSelected handlers below turn it on.
        /// </summary>
        private readonly Button _ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Enabled = false };

        public BrowseDialog()
        {
            Text = LCFormStrings.LabelComparatorForm_Title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(560, 110);
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3 };
            // The first column has a fixed 110 pixels for the captions, and the browse buttons
            // take all the remaining width.
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // Three rows of 32 pixels use 96 of the 110-pixel client height.
            for (int i = 0; i < 3; i++) table.RowStyles.Add(new RowStyle(SizeType.Absolute, 32));
            table.Controls.Add(new Label { Text = Caption(LCFormStrings.gpbFirstLabel_Text), Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft }, 0, 0);
            table.Controls.Add(_first, 1, 0);
            table.Controls.Add(new Label { Text = Caption(LCFormStrings.gpbSecondLabel_Text), Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft }, 0, 1);
            table.Controls.Add(_second, 1, 1);
            var cancel = new Button { Text = LCFormStrings.cancelBtn_Text, DialogResult = DialogResult.Cancel };
            // Because the panel flows right to left, cancel, which is added first, sits at the
            // right edge and OK sits to its left.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(_ok);
            table.Controls.Add(buttons, 1, 2);
            Controls.Add(table);
            AcceptButton = _ok;
            CancelButton = cancel;
            foreach (BrowseButton button in new[] { _first, _second })
            {
                button.BrowseButtonText = LCFormStrings.browseBtn_Text;
                // The loading callbacks do nothing, so this dialog shows no progress while a label
                // loads.
                button.StartLoading = message => { };
                button.StopLoading = message => { };
                // Runs after either pick and checks both selections, so clearing one label
                // disables OK again.
                button.LabelSelected += (sender, e) => _ok.Enabled = SelectedFirstLabel != null && SelectedSecondLabel != null;
            }
        }

        public LabelAccessorBase SelectedFirstLabel { get { return _first.SelectedLabel; } }

        public LabelAccessorBase SelectedSecondLabel { get { return _second.SelectedLabel; } }

        private static string Caption(string text)
        {
            // Capitalises the first letter and appends a colon; for example "first label" becomes
            // "First label:".
            return text.Substring(0, 1).ToUpper() + text.Substring(1) + ":";
        }
    }
}
