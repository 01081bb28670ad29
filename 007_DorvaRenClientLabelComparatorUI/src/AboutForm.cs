/*
 * Shows a fixed-size dialog with the window title on one line and the running assembly's name and
 * version on the next. One OK button closes it. The label is added before the button so that
 * docking gives the button its bottom strip first, and the label then fills the rest.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DorvaRen.Client.LabelComparator.UI.Localization.LCFormStrings;

namespace DorvaRen.Client.LabelComparator.UI
{
    /// <summary>
    /// The about box: the program's name and version.
    /// </summary>
    public class AboutForm : Form
    {
        public AboutForm()
        {
            Text = LCFormStrings.tsbAbout_Text;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(320, 120);
            var label = new Label
            {
                Text = string.Format("{0}\n{1} {2}", LCFormStrings.LabelComparatorForm_Title,
                                     Assembly.GetExecutingAssembly().GetName().Name,
                                     Assembly.GetExecutingAssembly().GetName().Version),
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Fill
            };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(label);
            Controls.Add(ok);
            // The one button is both Accept and Cancel, so Enter, Esc and a click all close the
            // box with OK.
            AcceptButton = CancelButton = ok;
        }
    }
}
