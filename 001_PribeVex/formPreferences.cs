/*
 * A dialog that edits a PreferencesSettings object. The constructor copies the three flags into
 * check boxes, and the font is held in m_Font, taken from Settings.Font.Clone(). bnOk_Click is the
 * only place where the flags and m_Font are written back to the settings. A Cancel close skips
 * that step. The settings passed in must have a non-null Font.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PribeVex
{
	/// <summary>
	/// Edits the preferences: the print option dialog, the view updates and the window font.
	/// OK copies the choices into the settings; Cancel leaves them as they were.
	/// </summary>
	public class formPreferences : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox ckUsePrintOption;
		private System.Windows.Forms.CheckBox ckUpdateViewWhenPrinting;
		private System.Windows.Forms.CheckBox ckUpdateViewWhenRecordChange;
		private System.Windows.Forms.Label lblFont;
		private System.Windows.Forms.Button bnFont;
		private System.Windows.Forms.Button bnOk;
		private System.Windows.Forms.Button bnCancel;
		private PreferencesSettings m_Settings;
		private FontSettings m_Font;

		public formPreferences(PreferencesSettings Settings)
		{
			InitializeComponent();
			m_Settings = Settings;
			m_Font = Settings.Font.Clone();
			ckUsePrintOption.Checked = Settings.UsePrintOption;
			ckUpdateViewWhenPrinting.Checked = Settings.UpdateViewWhenPrinting;
			ckUpdateViewWhenRecordChange.Checked = Settings.UpdateViewWhenRecordChange;
			lblFont.Text = m_Font.GetDisplayName();
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formPreferences));
			this.ckUsePrintOption = new System.Windows.Forms.CheckBox();
			this.ckUpdateViewWhenPrinting = new System.Windows.Forms.CheckBox();
			this.ckUpdateViewWhenRecordChange = new System.Windows.Forms.CheckBox();
			this.lblFont = new System.Windows.Forms.Label();
			this.bnFont = new System.Windows.Forms.Button();
			this.bnOk = new System.Windows.Forms.Button();
			this.bnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.ckUsePrintOption.Bounds = new Rectangle(12, 10, 330, 22);
			this.ckUsePrintOption.Name = "ckUsePrintOption";
			this.ckUsePrintOption.Text = resources.GetString("ckUsePrintOption.Text");
			this.ckUpdateViewWhenPrinting.Bounds = new Rectangle(12, 36, 330, 22);
			this.ckUpdateViewWhenPrinting.Name = "ckUpdateViewWhenPrinting";
			this.ckUpdateViewWhenPrinting.Text = resources.GetString("ckUpdateViewWhenPrinting.Text");
			this.ckUpdateViewWhenRecordChange.Bounds = new Rectangle(12, 62, 330, 22);
			this.ckUpdateViewWhenRecordChange.Name = "ckUpdateViewWhenRecordChange";
			this.ckUpdateViewWhenRecordChange.Text = resources.GetString("ckUpdateViewWhenRecordChange.Text");
			this.lblFont.Bounds = new Rectangle(12, 96, 240, 20);
			this.lblFont.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblFont.Name = "lblFont";
			this.bnFont.Bounds = new Rectangle(258, 94, 84, 23);
			this.bnFont.Name = "bnFont";
			this.bnFont.Text = resources.GetString("bnFont.Text");
			this.bnFont.Click += new System.EventHandler(this.bnFont_Click);
			this.bnOk.Bounds = new Rectangle(186, 132, 75, 23);
			this.bnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bnOk.Name = "bnOk";
			this.bnOk.Text = resources.GetString("bnOk.Text");
			this.bnOk.Click += new System.EventHandler(this.bnOk_Click);
			this.bnCancel.Bounds = new Rectangle(267, 132, 75, 23);
			this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bnCancel.Name = "bnCancel";
			this.bnCancel.Text = resources.GetString("bnCancel.Text");
			this.AcceptButton = this.bnOk;
			this.CancelButton = this.bnCancel;
			this.ClientSize = new System.Drawing.Size(354, 166);
			this.Controls.AddRange(new Control[] { this.ckUsePrintOption, this.ckUpdateViewWhenPrinting, this.ckUpdateViewWhenRecordChange, this.lblFont, this.bnFont, this.bnOk, this.bnCancel });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "formPreferences";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = resources.GetString("$this.Text");
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The font dialog starts from the current choice. When it is cancelled, neither m_Font nor
		/// the label changes.
		/// </summary>
		private void bnFont_Click(object sender, System.EventArgs e)
		{
			FontDialog dlg = new FontDialog();
			dlg.Font = m_Font.GetFont();
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				m_Font.SetFont(dlg.Font);
				lblFont.Text = m_Font.GetDisplayName();
			}
		}

		/// <summary>
		/// Runs on the OK click. The button's OK DialogResult then closes the dialog.
		/// </summary>
		private void bnOk_Click(object sender, System.EventArgs e)
		{
			m_Settings.UsePrintOption = ckUsePrintOption.Checked;
			m_Settings.UpdateViewWhenPrinting = ckUpdateViewWhenPrinting.Checked;
			m_Settings.UpdateViewWhenRecordChange = ckUpdateViewWhenRecordChange.Checked;
			m_Settings.Font = m_Font;
		}
	}
}
