/*
 * A dialog that lets the user choose which records a batch print covers: all records, the
 * currently selected ones, or a typed selection. The constructor stores the print control and a
 * flag that picks the default radio button on load. OK passes the choice to the print control
 * through SetRecords. When the dialog then closes, the Closing handler keeps it open if a typed
 * selection was chosen but left empty.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Dravenex.Windows.Forms ;

namespace PribeVex
{
    public class formPrintOption : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button bnCancel;
		private System.Windows.Forms.Button bnOk;
		private System.Windows.Forms.RadioButton roAllRecords;
		private System.Windows.Forms.RadioButton roSelectedRecords;
		private System.Windows.Forms.RadioButton roSelection;
		private System.Windows.Forms.TextBox tbRecordSelection;
		private System.Windows.Forms.Label lblHelp;

		/// <summary>
		/// Set once in the constructor and read in formPrintOption_Load to preselect
		/// roSelectedRecords when true, otherwise roAllRecords.
		/// </summary>
		private bool SelectedRecords;
        public PictureBox pbAppIcon;

		private CtrlBatchPrint _BatchPrint;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public formPrintOption(CtrlBatchPrint oBatchPrint,bool SelectedRecords)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			BatchPrint  =oBatchPrint;
			this.SelectedRecords = SelectedRecords;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formPrintOption));
            this.bnCancel = new System.Windows.Forms.Button();
            this.bnOk = new System.Windows.Forms.Button();
            this.roAllRecords = new System.Windows.Forms.RadioButton();
            this.roSelectedRecords = new System.Windows.Forms.RadioButton();
            this.roSelection = new System.Windows.Forms.RadioButton();
            this.tbRecordSelection = new System.Windows.Forms.TextBox();
            this.lblHelp = new System.Windows.Forms.Label();
            this.pbAppIcon = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // bnCancel
            // 
            this.bnCancel.AccessibleDescription = resources.GetString("bnCancel.AccessibleDescription");
            this.bnCancel.AccessibleName = resources.GetString("bnCancel.AccessibleName");
            this.bnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bnCancel.Anchor")));
            this.bnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnCancel.BackgroundImage")));
            this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bnCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bnCancel.Dock")));
            this.bnCancel.Enabled = ((bool)(resources.GetObject("bnCancel.Enabled")));
            this.bnCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnCancel.FlatStyle")));
            this.bnCancel.Font = ((System.Drawing.Font)(resources.GetObject("bnCancel.Font")));
            this.bnCancel.Image = ((System.Drawing.Image)(resources.GetObject("bnCancel.Image")));
            this.bnCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnCancel.ImageAlign")));
            this.bnCancel.ImageIndex = ((int)(resources.GetObject("bnCancel.ImageIndex")));
            this.bnCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bnCancel.ImeMode")));
            this.bnCancel.Location = ((System.Drawing.Point)(resources.GetObject("bnCancel.Location")));
            this.bnCancel.Name = "bnCancel";
            this.bnCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bnCancel.RightToLeft")));
            this.bnCancel.Size = ((System.Drawing.Size)(resources.GetObject("bnCancel.Size")));
            this.bnCancel.TabIndex = ((int)(resources.GetObject("bnCancel.TabIndex")));
            this.bnCancel.Text = resources.GetString("bnCancel.Text");
            this.bnCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnCancel.TextAlign")));
            this.bnCancel.Visible = ((bool)(resources.GetObject("bnCancel.Visible")));
            // 
            // bnOk
            // 
            this.bnOk.AccessibleDescription = resources.GetString("bnOk.AccessibleDescription");
            this.bnOk.AccessibleName = resources.GetString("bnOk.AccessibleName");
            this.bnOk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bnOk.Anchor")));
            this.bnOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnOk.BackgroundImage")));
            this.bnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bnOk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bnOk.Dock")));
            this.bnOk.Enabled = ((bool)(resources.GetObject("bnOk.Enabled")));
            this.bnOk.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnOk.FlatStyle")));
            this.bnOk.Font = ((System.Drawing.Font)(resources.GetObject("bnOk.Font")));
            this.bnOk.Image = ((System.Drawing.Image)(resources.GetObject("bnOk.Image")));
            this.bnOk.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnOk.ImageAlign")));
            this.bnOk.ImageIndex = ((int)(resources.GetObject("bnOk.ImageIndex")));
            this.bnOk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bnOk.ImeMode")));
            this.bnOk.Location = ((System.Drawing.Point)(resources.GetObject("bnOk.Location")));
            this.bnOk.Name = "bnOk";
            this.bnOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bnOk.RightToLeft")));
            this.bnOk.Size = ((System.Drawing.Size)(resources.GetObject("bnOk.Size")));
            this.bnOk.TabIndex = ((int)(resources.GetObject("bnOk.TabIndex")));
            this.bnOk.Text = resources.GetString("bnOk.Text");
            this.bnOk.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnOk.TextAlign")));
            this.bnOk.Visible = ((bool)(resources.GetObject("bnOk.Visible")));
            this.bnOk.Click += new System.EventHandler(this.bnOk_Click);
            // 
            // roAllRecords
            // 
            this.roAllRecords.AccessibleDescription = resources.GetString("roAllRecords.AccessibleDescription");
            this.roAllRecords.AccessibleName = resources.GetString("roAllRecords.AccessibleName");
            this.roAllRecords.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("roAllRecords.Anchor")));
            this.roAllRecords.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("roAllRecords.Appearance")));
            this.roAllRecords.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("roAllRecords.BackgroundImage")));
            this.roAllRecords.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roAllRecords.CheckAlign")));
            this.roAllRecords.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("roAllRecords.Dock")));
            this.roAllRecords.Enabled = ((bool)(resources.GetObject("roAllRecords.Enabled")));
            this.roAllRecords.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("roAllRecords.FlatStyle")));
            this.roAllRecords.Font = ((System.Drawing.Font)(resources.GetObject("roAllRecords.Font")));
            this.roAllRecords.Image = ((System.Drawing.Image)(resources.GetObject("roAllRecords.Image")));
            this.roAllRecords.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roAllRecords.ImageAlign")));
            this.roAllRecords.ImageIndex = ((int)(resources.GetObject("roAllRecords.ImageIndex")));
            this.roAllRecords.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("roAllRecords.ImeMode")));
            this.roAllRecords.Location = ((System.Drawing.Point)(resources.GetObject("roAllRecords.Location")));
            this.roAllRecords.Name = "roAllRecords";
            this.roAllRecords.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("roAllRecords.RightToLeft")));
            this.roAllRecords.Size = ((System.Drawing.Size)(resources.GetObject("roAllRecords.Size")));
            this.roAllRecords.TabIndex = ((int)(resources.GetObject("roAllRecords.TabIndex")));
            this.roAllRecords.Text = resources.GetString("roAllRecords.Text");
            this.roAllRecords.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roAllRecords.TextAlign")));
            this.roAllRecords.Visible = ((bool)(resources.GetObject("roAllRecords.Visible")));
            this.roAllRecords.CheckedChanged += new System.EventHandler(this.roAllRecords_CheckedChanged);
            // 
            // roSelectedRecords
            // 
            this.roSelectedRecords.AccessibleDescription = resources.GetString("roSelectedRecords.AccessibleDescription");
            this.roSelectedRecords.AccessibleName = resources.GetString("roSelectedRecords.AccessibleName");
            this.roSelectedRecords.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("roSelectedRecords.Anchor")));
            this.roSelectedRecords.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("roSelectedRecords.Appearance")));
            this.roSelectedRecords.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("roSelectedRecords.BackgroundImage")));
            this.roSelectedRecords.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roSelectedRecords.CheckAlign")));
            this.roSelectedRecords.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("roSelectedRecords.Dock")));
            this.roSelectedRecords.Enabled = ((bool)(resources.GetObject("roSelectedRecords.Enabled")));
            this.roSelectedRecords.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("roSelectedRecords.FlatStyle")));
            this.roSelectedRecords.Font = ((System.Drawing.Font)(resources.GetObject("roSelectedRecords.Font")));
            this.roSelectedRecords.Image = ((System.Drawing.Image)(resources.GetObject("roSelectedRecords.Image")));
            this.roSelectedRecords.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roSelectedRecords.ImageAlign")));
            this.roSelectedRecords.ImageIndex = ((int)(resources.GetObject("roSelectedRecords.ImageIndex")));
            this.roSelectedRecords.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("roSelectedRecords.ImeMode")));
            this.roSelectedRecords.Location = ((System.Drawing.Point)(resources.GetObject("roSelectedRecords.Location")));
            this.roSelectedRecords.Name = "roSelectedRecords";
            this.roSelectedRecords.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("roSelectedRecords.RightToLeft")));
            this.roSelectedRecords.Size = ((System.Drawing.Size)(resources.GetObject("roSelectedRecords.Size")));
            this.roSelectedRecords.TabIndex = ((int)(resources.GetObject("roSelectedRecords.TabIndex")));
            this.roSelectedRecords.Text = resources.GetString("roSelectedRecords.Text");
            this.roSelectedRecords.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roSelectedRecords.TextAlign")));
            this.roSelectedRecords.Visible = ((bool)(resources.GetObject("roSelectedRecords.Visible")));
            this.roSelectedRecords.CheckedChanged += new System.EventHandler(this.roSelectedlRecords_CheckedChanged);
            // 
            // roSelection
            // 
            this.roSelection.AccessibleDescription = resources.GetString("roSelection.AccessibleDescription");
            this.roSelection.AccessibleName = resources.GetString("roSelection.AccessibleName");
            this.roSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("roSelection.Anchor")));
            this.roSelection.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("roSelection.Appearance")));
            this.roSelection.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("roSelection.BackgroundImage")));
            this.roSelection.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roSelection.CheckAlign")));
            this.roSelection.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("roSelection.Dock")));
            this.roSelection.Enabled = ((bool)(resources.GetObject("roSelection.Enabled")));
            this.roSelection.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("roSelection.FlatStyle")));
            this.roSelection.Font = ((System.Drawing.Font)(resources.GetObject("roSelection.Font")));
            this.roSelection.Image = ((System.Drawing.Image)(resources.GetObject("roSelection.Image")));
            this.roSelection.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roSelection.ImageAlign")));
            this.roSelection.ImageIndex = ((int)(resources.GetObject("roSelection.ImageIndex")));
            this.roSelection.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("roSelection.ImeMode")));
            this.roSelection.Location = ((System.Drawing.Point)(resources.GetObject("roSelection.Location")));
            this.roSelection.Name = "roSelection";
            this.roSelection.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("roSelection.RightToLeft")));
            this.roSelection.Size = ((System.Drawing.Size)(resources.GetObject("roSelection.Size")));
            this.roSelection.TabIndex = ((int)(resources.GetObject("roSelection.TabIndex")));
            this.roSelection.Text = resources.GetString("roSelection.Text");
            this.roSelection.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roSelection.TextAlign")));
            this.roSelection.Visible = ((bool)(resources.GetObject("roSelection.Visible")));
            this.roSelection.CheckedChanged += new System.EventHandler(this.roSelection_CheckedChanged);
            // 
            // tbRecordSelection
            // 
            this.tbRecordSelection.AccessibleDescription = resources.GetString("tbRecordSelection.AccessibleDescription");
            this.tbRecordSelection.AccessibleName = resources.GetString("tbRecordSelection.AccessibleName");
            this.tbRecordSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tbRecordSelection.Anchor")));
            this.tbRecordSelection.AutoSize = ((bool)(resources.GetObject("tbRecordSelection.AutoSize")));
            this.tbRecordSelection.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbRecordSelection.BackgroundImage")));
            this.tbRecordSelection.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tbRecordSelection.Dock")));
            this.tbRecordSelection.Enabled = ((bool)(resources.GetObject("tbRecordSelection.Enabled")));
            this.tbRecordSelection.Font = ((System.Drawing.Font)(resources.GetObject("tbRecordSelection.Font")));
            this.tbRecordSelection.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tbRecordSelection.ImeMode")));
            this.tbRecordSelection.Location = ((System.Drawing.Point)(resources.GetObject("tbRecordSelection.Location")));
            this.tbRecordSelection.MaxLength = ((int)(resources.GetObject("tbRecordSelection.MaxLength")));
            this.tbRecordSelection.Multiline = ((bool)(resources.GetObject("tbRecordSelection.Multiline")));
            this.tbRecordSelection.Name = "tbRecordSelection";
            this.tbRecordSelection.PasswordChar = ((char)(resources.GetObject("tbRecordSelection.PasswordChar")));
            this.tbRecordSelection.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tbRecordSelection.RightToLeft")));
            this.tbRecordSelection.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("tbRecordSelection.ScrollBars")));
            this.tbRecordSelection.Size = ((System.Drawing.Size)(resources.GetObject("tbRecordSelection.Size")));
            this.tbRecordSelection.TabIndex = ((int)(resources.GetObject("tbRecordSelection.TabIndex")));
            this.tbRecordSelection.Text = resources.GetString("tbRecordSelection.Text");
            this.tbRecordSelection.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("tbRecordSelection.TextAlign")));
            this.tbRecordSelection.Visible = ((bool)(resources.GetObject("tbRecordSelection.Visible")));
            this.tbRecordSelection.WordWrap = ((bool)(resources.GetObject("tbRecordSelection.WordWrap")));
            // 
            // lblHelp
            // 
            this.lblHelp.AccessibleDescription = resources.GetString("lblHelp.AccessibleDescription");
            this.lblHelp.AccessibleName = resources.GetString("lblHelp.AccessibleName");
            this.lblHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblHelp.Anchor")));
            this.lblHelp.AutoSize = ((bool)(resources.GetObject("lblHelp.AutoSize")));
            this.lblHelp.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblHelp.Dock")));
            this.lblHelp.Enabled = ((bool)(resources.GetObject("lblHelp.Enabled")));
            this.lblHelp.Font = ((System.Drawing.Font)(resources.GetObject("lblHelp.Font")));
            this.lblHelp.Image = ((System.Drawing.Image)(resources.GetObject("lblHelp.Image")));
            this.lblHelp.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblHelp.ImageAlign")));
            this.lblHelp.ImageIndex = ((int)(resources.GetObject("lblHelp.ImageIndex")));
            this.lblHelp.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblHelp.ImeMode")));
            this.lblHelp.Location = ((System.Drawing.Point)(resources.GetObject("lblHelp.Location")));
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblHelp.RightToLeft")));
            this.lblHelp.Size = ((System.Drawing.Size)(resources.GetObject("lblHelp.Size")));
            this.lblHelp.TabIndex = ((int)(resources.GetObject("lblHelp.TabIndex")));
            this.lblHelp.Text = resources.GetString("lblHelp.Text");
            this.lblHelp.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblHelp.TextAlign")));
            this.lblHelp.Visible = ((bool)(resources.GetObject("lblHelp.Visible")));
            this.lblHelp.Click += new System.EventHandler(this.lblHelp_Click);
            // 
            // pbAppIcon
            // 
            this.pbAppIcon.AccessibleDescription = resources.GetString("pbAppIcon.AccessibleDescription");
            this.pbAppIcon.AccessibleName = resources.GetString("pbAppIcon.AccessibleName");
            this.pbAppIcon.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pbAppIcon.Anchor")));
            this.pbAppIcon.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbAppIcon.BackgroundImage")));
            this.pbAppIcon.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pbAppIcon.Dock")));
            this.pbAppIcon.Enabled = ((bool)(resources.GetObject("pbAppIcon.Enabled")));
            this.pbAppIcon.Font = ((System.Drawing.Font)(resources.GetObject("pbAppIcon.Font")));
            this.pbAppIcon.Image = ((System.Drawing.Image)(resources.GetObject("pbAppIcon.Image")));
            this.pbAppIcon.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pbAppIcon.ImeMode")));
            this.pbAppIcon.Location = ((System.Drawing.Point)(resources.GetObject("pbAppIcon.Location")));
            this.pbAppIcon.Name = "pbAppIcon";
            this.pbAppIcon.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pbAppIcon.RightToLeft")));
            this.pbAppIcon.Size = ((System.Drawing.Size)(resources.GetObject("pbAppIcon.Size")));
            this.pbAppIcon.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pbAppIcon.SizeMode")));
            this.pbAppIcon.TabIndex = ((int)(resources.GetObject("pbAppIcon.TabIndex")));
            this.pbAppIcon.TabStop = false;
            this.pbAppIcon.Text = resources.GetString("pbAppIcon.Text");
            this.pbAppIcon.Visible = ((bool)(resources.GetObject("pbAppIcon.Visible")));
            // 
            // formPrintOption
            // 
            this.AcceptButton = this.bnOk;
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.pbAppIcon);
            this.Controls.Add(this.tbRecordSelection);
            this.Controls.Add(this.roAllRecords);
            this.Controls.Add(this.lblHelp);
            this.Controls.Add(this.roSelection);
            this.Controls.Add(this.roSelectedRecords);
            this.Controls.Add(this.bnCancel);
            this.Controls.Add(this.bnOk);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "formPrintOption";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.ShowInTaskbar = false;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Closing += new System.ComponentModel.CancelEventHandler(this.formPrintOption_Closing);
            this.Load += new System.EventHandler(this.formPrintOption_Load);
            this.ResumeLayout(false);

		}
		#endregion

		public CtrlBatchPrint BatchPrint
		{
			get {return _BatchPrint;}
			set {_BatchPrint = value;}
		}


		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			try
			{
				// Widens roSelection to its measured caption plus 20 pixels, then slides the text
				// box to start at that edge while its right edge stays put. For example, with a
				// caption 80 wide, a radio left of 10 and a box right of 300, the box gets left
				// 110 and width 190. Any exception is swallowed and the designer layout remains.
				Graphics oGraphics = Graphics.FromHwnd(this.Handle);

				roSelection.Width = (int)(oGraphics.MeasureString(roSelection.Text,roSelection.Font).Width+20);
				int right = tbRecordSelection.Right;
				tbRecordSelection.Left = roSelection.Left+roSelection.Width;
				tbRecordSelection.Width = right-tbRecordSelection.Left;
				
			}
			catch {}

		}
		private void formPrintOption_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only an OK close is checked; e.Cancel keeps the form open after the message.
			if (DialogResult == DialogResult.OK)
				if (roSelection.Checked && tbRecordSelection.Text == string.Empty)
				{
					ResMgr resMgr = new ResMgr("DaldaNix.Resource",this.GetType().Assembly);
					MessageBox.Show(this,resMgr.GetString("NoRecordSelected"),resMgr.GetString("Title"),MessageBoxButtons.OK,MessageBoxIcon.Hand);
					e.Cancel = true;
         
				}
		}

		private void bnOk_Click(object sender, System.EventArgs e)
		{
			// Only the first checked mode is applied, and if none is checked SetRecords is not
			// called. The two fixed modes pass an empty selection string.
			if (roAllRecords.Checked)
			{
				BatchPrint.SetRecords(CtrlBatchPrint.PrintMode.AllRecords,"");
			}
			else if (roSelectedRecords.Checked)
			{
				BatchPrint.SetRecords(CtrlBatchPrint.PrintMode.SelectedRecords,"");
			}
			else if (roSelection.Checked)
			{
				string sRecordSelection = tbRecordSelection.Text;
				// The typed text is passed as entered; this method does not parse or trim it.
				BatchPrint.SetRecords(CtrlBatchPrint.PrintMode.SelectionRecords,sRecordSelection);
			}
		}

		private void formPrintOption_Load(object sender, System.EventArgs e)
		{
			if (SelectedRecords)
			{
				this.roSelectedRecords.Checked = true;
			}
			else
			{
				roAllRecords.Checked = true;
			}
		}

		private void roAllRecords_CheckedChanged(object sender, System.EventArgs e)
		{
			if (roAllRecords.Checked)
			{
				tbRecordSelection.Enabled = false;
			}
		}

		private void roSelectedlRecords_CheckedChanged(object sender, System.EventArgs e)
		{
			if (roSelectedRecords.Checked)
			{
				tbRecordSelection.Enabled = false;
			}
		}

		/// <summary>
		/// The text box is enabled only while roSelection is checked; the other two handlers only
		/// ever disable it.
		/// </summary>
		private void roSelection_CheckedChanged(object sender, System.EventArgs e)
		{
			if (roSelection.Checked)
			{
				tbRecordSelection.Enabled = true;
			}
			else
			{
				tbRecordSelection.Enabled = false;
			}
		}

		private void lblHelp_Click(object sender, System.EventArgs e)
		{
		
		}

	}
}
