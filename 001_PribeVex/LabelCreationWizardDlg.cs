/*
 * Wraps a LabelCreationWizard control in a resizable dialog, with a banner at the top and a button
 * bar at the bottom. The user can change pages only through the buttons: Tabs_Selecting cancels
 * every tab change unless MoveTo has raised bMoving. Every move ends in UpdateButtons, which asks
 * the wizard whether the current index is the first or the finish tab. Next and Finish first ask
 * the wizard to validate the current page. Finish then calls the wizard's Finish and closes the
 * dialog with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dravenex.Windows.Forms;

namespace PribeVex
{
	/// <summary>
	/// Hosts the label creation wizard: its tab pages are walked with Back and Next, each page
	/// is validated before leaving it, and Finish creates the label.
	/// </summary>
	public class LabelCreationWizardDlg : System.Windows.Forms.Form
	{
		private TabControlWizard m_Wizard;
		private TabControl m_Tabs;
		private System.Windows.Forms.PictureBox pbBanner;
		private System.Windows.Forms.Panel panelButtons;
		private System.Windows.Forms.Button bnBack;
		private System.Windows.Forms.Button bnNext;
		private System.Windows.Forms.Button bnFinish;
		private System.Windows.Forms.Button bnCancel;

		/// <summary>
		/// The wizard is created before InitializeComponent and added after it. BringToFront puts
		/// it first in the Controls order, so it is docked last and fills the space the banner and
		/// the button panel leave.
		/// </summary>
		public LabelCreationWizardDlg(System.Data.DataTable table, Lppx2Manager Lppx2Manager)
		{
			LabelCreationWizard wizard = new LabelCreationWizard(table, Lppx2Manager);
			m_Wizard = wizard;
			m_Tabs = wizard.GetTabControl();
			InitializeComponent();
			wizard.Dock = DockStyle.Fill;
			Controls.Add(wizard);
			wizard.BringToFront();
			m_Tabs.Selecting += new TabControlCancelEventHandler(this.Tabs_Selecting);
			UpdateButtons();
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LabelCreationWizardDlg));
			this.pbBanner = new System.Windows.Forms.PictureBox();
			this.panelButtons = new System.Windows.Forms.Panel();
			this.bnBack = new System.Windows.Forms.Button();
			this.bnNext = new System.Windows.Forms.Button();
			this.bnFinish = new System.Windows.Forms.Button();
			this.bnCancel = new System.Windows.Forms.Button();
			this.pbBanner.Dock = System.Windows.Forms.DockStyle.Top;
			this.pbBanner.Height = 48;
			this.pbBanner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbBanner.Image = (System.Drawing.Image)new System.Resources.ResourceManager("DaldaNix.Resource", GetType().Assembly).GetObject("NEWLABELWIZARD");
			this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelButtons.Height = 36;
			Button[] buttons = { this.bnBack, this.bnNext, this.bnFinish, this.bnCancel };
			string[] names = { "bnBack", "bnNext", "bnFinish", "bnCancel" };
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].Name = names[i];
				buttons[i].Text = resources.GetString(names[i] + ".Text");
				buttons[i].Size = new Size(75, 23);
				buttons[i].Top = 6;
				buttons[i].Anchor = AnchorStyles.Top | AnchorStyles.Right;
				this.panelButtons.Controls.Add(buttons[i]);
			}
			this.bnBack.Click += new System.EventHandler(this.bnBack_Click);
			this.bnNext.Click += new System.EventHandler(this.bnNext_Click);
			this.bnFinish.Click += new System.EventHandler(this.bnFinish_Click);
			this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelButton = this.bnCancel;
			this.Controls.Add(this.panelButtons);
			this.Controls.Add(this.pbBanner);
			this.ClientSize = new System.Drawing.Size(472, 350);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.MinimizeBox = false;
			this.Name = "LabelCreationWizardDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = resources.GetString("$this.Text");
			this.Layout += new LayoutEventHandler(this.LabelCreationWizardDlg_Layout);
		}

		/// <summary>
		/// Places the buttons from the panel's right edge, 81 pixels apart (75 wide plus a 6 pixel
		/// gap), with the last-added button on the right. For a 472-wide panel: Cancel at 387,
		/// Finish at 306, Next at 225, Back at 144.
		/// </summary>
		private void LabelCreationWizardDlg_Layout(object sender, LayoutEventArgs e)
		{
			int x = panelButtons.ClientSize.Width - 4;
			for (int i = panelButtons.Controls.Count - 1; i >= 0; i--)
			{
				x -= 81;
				panelButtons.Controls[i].Left = x;
			}
		}

		/// <summary>
		/// The pages change through the buttons only.
		/// </summary>
		private bool bMoving = false;
		private void Tabs_Selecting(object sender, TabControlCancelEventArgs e)
		{
			if (!bMoving)
				e.Cancel = true;
		}

		/// <summary>
		/// bMoving is raised only around the index change, so the Selecting handler lets this one
		/// change through.
		/// </summary>
		private void MoveTo(int index)
		{
			bMoving = true;
			m_Tabs.SelectedIndex = index;
			bMoving = false;
			// Focus goes into the page, whose Enter events fill it (the summary fills itself when
			// its text box is entered).
			m_Tabs.SelectedTab.SelectNextControl(null, true, true, true, false);
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			int index = m_Tabs.SelectedIndex;
			bnBack.Enabled = !m_Wizard.IsFirstTab(index);
			bnNext.Enabled = !m_Wizard.IsFinishTab(index);
			bnFinish.Enabled = m_Wizard.IsFinishTab(index);
		}

		private void bnBack_Click(object sender, System.EventArgs e)
		{
			MoveTo(m_Wizard.GetPreviousTab(m_Tabs.SelectedIndex));
		}

		private void bnNext_Click(object sender, System.EventArgs e)
		{
			// When the page is not valid, the dialog stays on it.
			if (m_Wizard.ValidateTabPage(m_Tabs.SelectedIndex))
				MoveTo(m_Wizard.GetNextTab(m_Tabs.SelectedIndex));
		}

		private void bnFinish_Click(object sender, System.EventArgs e)
		{
			if (!m_Wizard.ValidateTabPage(m_Tabs.SelectedIndex))
				return;
			m_Wizard.Finish();
			// Setting DialogResult closes the modal dialog. Cancel closes it through its own
			// DialogResult without running Finish.
			DialogResult = DialogResult.OK;
		}
	}
}
