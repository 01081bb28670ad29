using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Dravenex.Windows.Forms;
using LabelManager2;

namespace PribeVex
{
	/// <summary>
	/// Wizard that creates or updates a label from the columns of a data table.
	/// </summary>
	public class LabelCreationWizard : System.Windows.Forms.UserControl, TabControlWizard
	{
		private System.Windows.Forms.TabControl tabControlLabelcreation;
		private System.Windows.Forms.TabPage tabPageChooseLabel;
		private System.Windows.Forms.RadioButton roNewLabel;
		private System.Windows.Forms.TabPage tabPageCreateFields;
		private System.Windows.Forms.RadioButton roExistingLabel;
		private System.Windows.Forms.ComboBox cbDocuments;
		private System.Windows.Forms.Button bnOpen;
		private Dravenex.Windows.Forms.TableGrid tableGridVariableField;
		private System.Windows.Forms.Label lblInfoVariable;
		private System.Windows.Forms.TabPage tabPageCreateObjects;
		private Dravenex.Windows.Forms.TableGrid tableGridCreateObjects;
		private System.Windows.Forms.Label lblInfoObject;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Lppx2Manager m_Lppx2Manager;

		private System.Windows.Forms.TextBox tbNewFileName;
		private System.Windows.Forms.TabPage tabPageSummary;
		private System.Windows.Forms.TextBox tbSummary;
		private LabelManager2.Application CsApp;
		private System.Windows.Forms.CheckBox ckShowDesigner;
		private System.Windows.Forms.Label label1;
		private System.Data.DataTable m_Table;

		public LabelCreationWizard(System.Data.DataTable table,Lppx2Manager Lppx2Manager)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			m_Table = table;
			m_Lppx2Manager = Lppx2Manager;
			// Enables the controls for the default new-label choice before the open documents are
			// listed.
			UpdateChooseLabelControls();
			LoadDocumentsList();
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LabelCreationWizard));
			this.tabControlLabelcreation = new System.Windows.Forms.TabControl();
			this.tabPageChooseLabel = new System.Windows.Forms.TabPage();
			this.label1 = new System.Windows.Forms.Label();
			this.tbNewFileName = new System.Windows.Forms.TextBox();
			this.cbDocuments = new System.Windows.Forms.ComboBox();
			this.bnOpen = new System.Windows.Forms.Button();
			this.roExistingLabel = new System.Windows.Forms.RadioButton();
			this.roNewLabel = new System.Windows.Forms.RadioButton();
			this.tabPageCreateFields = new System.Windows.Forms.TabPage();
			this.lblInfoVariable = new System.Windows.Forms.Label();
			this.tableGridVariableField = new TableGrid();
			this.tabPageCreateObjects = new System.Windows.Forms.TabPage();
			this.tableGridCreateObjects = new TableGrid();
			this.lblInfoObject = new System.Windows.Forms.Label();
			this.tabPageSummary = new System.Windows.Forms.TabPage();
			this.ckShowDesigner = new System.Windows.Forms.CheckBox();
			this.tbSummary = new System.Windows.Forms.TextBox();
			this.tabControlLabelcreation.SuspendLayout();
			this.tabPageChooseLabel.SuspendLayout();
			this.tabPageCreateFields.SuspendLayout();
			this.tabPageCreateObjects.SuspendLayout();
			this.tabPageSummary.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControlLabelcreation
			// 
			this.tabControlLabelcreation.AccessibleDescription = ((string)(resources.GetObject("tabControlLabelcreation.AccessibleDescription")));
			this.tabControlLabelcreation.AccessibleName = ((string)(resources.GetObject("tabControlLabelcreation.AccessibleName")));
			this.tabControlLabelcreation.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("tabControlLabelcreation.Alignment")));
			this.tabControlLabelcreation.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabControlLabelcreation.Anchor")));
			this.tabControlLabelcreation.Appearance = ((System.Windows.Forms.TabAppearance)(resources.GetObject("tabControlLabelcreation.Appearance")));
			this.tabControlLabelcreation.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabControlLabelcreation.BackgroundImage")));
			this.tabControlLabelcreation.Controls.Add(this.tabPageChooseLabel);
			this.tabControlLabelcreation.Controls.Add(this.tabPageCreateFields);
			this.tabControlLabelcreation.Controls.Add(this.tabPageCreateObjects);
			this.tabControlLabelcreation.Controls.Add(this.tabPageSummary);
			this.tabControlLabelcreation.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabControlLabelcreation.Dock")));
			this.tabControlLabelcreation.Enabled = ((bool)(resources.GetObject("tabControlLabelcreation.Enabled")));
			this.tabControlLabelcreation.Font = ((System.Drawing.Font)(resources.GetObject("tabControlLabelcreation.Font")));
			this.tabControlLabelcreation.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabControlLabelcreation.ImeMode")));
			this.tabControlLabelcreation.ItemSize = ((System.Drawing.Size)(resources.GetObject("tabControlLabelcreation.ItemSize")));
			this.tabControlLabelcreation.Location = ((System.Drawing.Point)(resources.GetObject("tabControlLabelcreation.Location")));
			this.tabControlLabelcreation.Name = "tabControlLabelcreation";
			this.tabControlLabelcreation.Padding = ((System.Drawing.Point)(resources.GetObject("tabControlLabelcreation.Padding")));
			this.tabControlLabelcreation.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabControlLabelcreation.RightToLeft")));
			this.tabControlLabelcreation.SelectedIndex = 0;
			this.tabControlLabelcreation.ShowToolTips = ((bool)(resources.GetObject("tabControlLabelcreation.ShowToolTips")));
			this.tabControlLabelcreation.Size = ((System.Drawing.Size)(resources.GetObject("tabControlLabelcreation.Size")));
			this.tabControlLabelcreation.TabIndex = ((int)(resources.GetObject("tabControlLabelcreation.TabIndex")));
			this.tabControlLabelcreation.Text = resources.GetString("tabControlLabelcreation.Text");
			this.tabControlLabelcreation.Visible = ((bool)(resources.GetObject("tabControlLabelcreation.Visible")));
			// 
			// tabPageChooseLabel
			// 
			this.tabPageChooseLabel.AccessibleDescription = ((string)(resources.GetObject("tabPageChooseLabel.AccessibleDescription")));
			this.tabPageChooseLabel.AccessibleName = ((string)(resources.GetObject("tabPageChooseLabel.AccessibleName")));
			this.tabPageChooseLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPageChooseLabel.Anchor")));
			this.tabPageChooseLabel.AutoScroll = ((bool)(resources.GetObject("tabPageChooseLabel.AutoScroll")));
			this.tabPageChooseLabel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPageChooseLabel.AutoScrollMargin")));
			this.tabPageChooseLabel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPageChooseLabel.AutoScrollMinSize")));
			this.tabPageChooseLabel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageChooseLabel.BackgroundImage")));
			this.tabPageChooseLabel.Controls.Add(this.label1);
			this.tabPageChooseLabel.Controls.Add(this.tbNewFileName);
			this.tabPageChooseLabel.Controls.Add(this.cbDocuments);
			this.tabPageChooseLabel.Controls.Add(this.bnOpen);
			this.tabPageChooseLabel.Controls.Add(this.roExistingLabel);
			this.tabPageChooseLabel.Controls.Add(this.roNewLabel);
			this.tabPageChooseLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPageChooseLabel.Dock")));
			this.tabPageChooseLabel.Enabled = ((bool)(resources.GetObject("tabPageChooseLabel.Enabled")));
			this.tabPageChooseLabel.Font = ((System.Drawing.Font)(resources.GetObject("tabPageChooseLabel.Font")));
			this.tabPageChooseLabel.ImageIndex = ((int)(resources.GetObject("tabPageChooseLabel.ImageIndex")));
			this.tabPageChooseLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPageChooseLabel.ImeMode")));
			this.tabPageChooseLabel.Location = ((System.Drawing.Point)(resources.GetObject("tabPageChooseLabel.Location")));
			this.tabPageChooseLabel.Name = "tabPageChooseLabel";
			this.tabPageChooseLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPageChooseLabel.RightToLeft")));
			this.tabPageChooseLabel.Size = ((System.Drawing.Size)(resources.GetObject("tabPageChooseLabel.Size")));
			this.tabPageChooseLabel.TabIndex = ((int)(resources.GetObject("tabPageChooseLabel.TabIndex")));
			this.tabPageChooseLabel.Text = resources.GetString("tabPageChooseLabel.Text");
			this.tabPageChooseLabel.ToolTipText = resources.GetString("tabPageChooseLabel.ToolTipText");
			this.tabPageChooseLabel.Visible = ((bool)(resources.GetObject("tabPageChooseLabel.Visible")));
			// 
			// label1
			// 
			this.label1.AccessibleDescription = ((string)(resources.GetObject("label1.AccessibleDescription")));
			this.label1.AccessibleName = ((string)(resources.GetObject("label1.AccessibleName")));
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
			this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
			this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
			this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
			this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
			this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
			this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
			this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
			this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
			this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
			this.label1.Name = "label1";
			this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
			this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
			this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
			this.label1.Text = resources.GetString("label1.Text");
			this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
			this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
			// 
			// tbNewFileName
			// 
			this.tbNewFileName.AccessibleDescription = ((string)(resources.GetObject("tbNewFileName.AccessibleDescription")));
			this.tbNewFileName.AccessibleName = ((string)(resources.GetObject("tbNewFileName.AccessibleName")));
			this.tbNewFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tbNewFileName.Anchor")));
			this.tbNewFileName.AutoSize = ((bool)(resources.GetObject("tbNewFileName.AutoSize")));
			this.tbNewFileName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbNewFileName.BackgroundImage")));
			this.tbNewFileName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tbNewFileName.Dock")));
			this.tbNewFileName.Enabled = ((bool)(resources.GetObject("tbNewFileName.Enabled")));
			this.tbNewFileName.Font = ((System.Drawing.Font)(resources.GetObject("tbNewFileName.Font")));
			this.tbNewFileName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tbNewFileName.ImeMode")));
			this.tbNewFileName.Location = ((System.Drawing.Point)(resources.GetObject("tbNewFileName.Location")));
			this.tbNewFileName.MaxLength = ((int)(resources.GetObject("tbNewFileName.MaxLength")));
			this.tbNewFileName.Multiline = ((bool)(resources.GetObject("tbNewFileName.Multiline")));
			this.tbNewFileName.Name = "tbNewFileName";
			this.tbNewFileName.PasswordChar = ((char)(resources.GetObject("tbNewFileName.PasswordChar")));
			this.tbNewFileName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tbNewFileName.RightToLeft")));
			this.tbNewFileName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("tbNewFileName.ScrollBars")));
			this.tbNewFileName.Size = ((System.Drawing.Size)(resources.GetObject("tbNewFileName.Size")));
			this.tbNewFileName.TabIndex = ((int)(resources.GetObject("tbNewFileName.TabIndex")));
			this.tbNewFileName.Text = resources.GetString("tbNewFileName.Text");
			this.tbNewFileName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("tbNewFileName.TextAlign")));
			this.tbNewFileName.Visible = ((bool)(resources.GetObject("tbNewFileName.Visible")));
			this.tbNewFileName.WordWrap = ((bool)(resources.GetObject("tbNewFileName.WordWrap")));
			// 
			// cbDocuments
			// 
			this.cbDocuments.AccessibleDescription = ((string)(resources.GetObject("cbDocuments.AccessibleDescription")));
			this.cbDocuments.AccessibleName = ((string)(resources.GetObject("cbDocuments.AccessibleName")));
			this.cbDocuments.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbDocuments.Anchor")));
			this.cbDocuments.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbDocuments.BackgroundImage")));
			this.cbDocuments.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbDocuments.Dock")));
			this.cbDocuments.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDocuments.Enabled = ((bool)(resources.GetObject("cbDocuments.Enabled")));
			this.cbDocuments.Font = ((System.Drawing.Font)(resources.GetObject("cbDocuments.Font")));
			this.cbDocuments.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbDocuments.ImeMode")));
			this.cbDocuments.IntegralHeight = ((bool)(resources.GetObject("cbDocuments.IntegralHeight")));
			this.cbDocuments.ItemHeight = ((int)(resources.GetObject("cbDocuments.ItemHeight")));
			this.cbDocuments.Location = ((System.Drawing.Point)(resources.GetObject("cbDocuments.Location")));
			this.cbDocuments.MaxDropDownItems = ((int)(resources.GetObject("cbDocuments.MaxDropDownItems")));
			this.cbDocuments.MaxLength = ((int)(resources.GetObject("cbDocuments.MaxLength")));
			this.cbDocuments.Name = "cbDocuments";
			this.cbDocuments.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbDocuments.RightToLeft")));
			this.cbDocuments.Size = ((System.Drawing.Size)(resources.GetObject("cbDocuments.Size")));
			this.cbDocuments.Sorted = true;
			this.cbDocuments.TabIndex = ((int)(resources.GetObject("cbDocuments.TabIndex")));
			this.cbDocuments.Text = resources.GetString("cbDocuments.Text");
			this.cbDocuments.Visible = ((bool)(resources.GetObject("cbDocuments.Visible")));
			// 
			// bnOpen
			// 
			this.bnOpen.AccessibleDescription = ((string)(resources.GetObject("bnOpen.AccessibleDescription")));
			this.bnOpen.AccessibleName = ((string)(resources.GetObject("bnOpen.AccessibleName")));
			this.bnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bnOpen.Anchor")));
			this.bnOpen.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnOpen.BackgroundImage")));
			this.bnOpen.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bnOpen.Dock")));
			this.bnOpen.Enabled = ((bool)(resources.GetObject("bnOpen.Enabled")));
			this.bnOpen.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnOpen.FlatStyle")));
			this.bnOpen.Font = ((System.Drawing.Font)(resources.GetObject("bnOpen.Font")));
			this.bnOpen.Image = ((System.Drawing.Image)(resources.GetObject("bnOpen.Image")));
			this.bnOpen.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnOpen.ImageAlign")));
			this.bnOpen.ImageIndex = ((int)(resources.GetObject("bnOpen.ImageIndex")));
			this.bnOpen.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bnOpen.ImeMode")));
			this.bnOpen.Location = ((System.Drawing.Point)(resources.GetObject("bnOpen.Location")));
			this.bnOpen.Name = "bnOpen";
			this.bnOpen.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bnOpen.RightToLeft")));
			this.bnOpen.Size = ((System.Drawing.Size)(resources.GetObject("bnOpen.Size")));
			this.bnOpen.TabIndex = ((int)(resources.GetObject("bnOpen.TabIndex")));
			this.bnOpen.Text = resources.GetString("bnOpen.Text");
			this.bnOpen.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnOpen.TextAlign")));
			this.bnOpen.Visible = ((bool)(resources.GetObject("bnOpen.Visible")));
			this.bnOpen.Click += new System.EventHandler(this.bnOpen_Click);
			// 
			// roExistingLabel
			// 
			this.roExistingLabel.AccessibleDescription = ((string)(resources.GetObject("roExistingLabel.AccessibleDescription")));
			this.roExistingLabel.AccessibleName = ((string)(resources.GetObject("roExistingLabel.AccessibleName")));
			this.roExistingLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("roExistingLabel.Anchor")));
			this.roExistingLabel.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("roExistingLabel.Appearance")));
			this.roExistingLabel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("roExistingLabel.BackgroundImage")));
			this.roExistingLabel.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roExistingLabel.CheckAlign")));
			this.roExistingLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("roExistingLabel.Dock")));
			this.roExistingLabel.Enabled = ((bool)(resources.GetObject("roExistingLabel.Enabled")));
			this.roExistingLabel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("roExistingLabel.FlatStyle")));
			this.roExistingLabel.Font = ((System.Drawing.Font)(resources.GetObject("roExistingLabel.Font")));
			this.roExistingLabel.Image = ((System.Drawing.Image)(resources.GetObject("roExistingLabel.Image")));
			this.roExistingLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roExistingLabel.ImageAlign")));
			this.roExistingLabel.ImageIndex = ((int)(resources.GetObject("roExistingLabel.ImageIndex")));
			this.roExistingLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("roExistingLabel.ImeMode")));
			this.roExistingLabel.Location = ((System.Drawing.Point)(resources.GetObject("roExistingLabel.Location")));
			this.roExistingLabel.Name = "roExistingLabel";
			this.roExistingLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("roExistingLabel.RightToLeft")));
			this.roExistingLabel.Size = ((System.Drawing.Size)(resources.GetObject("roExistingLabel.Size")));
			this.roExistingLabel.TabIndex = ((int)(resources.GetObject("roExistingLabel.TabIndex")));
			this.roExistingLabel.Text = resources.GetString("roExistingLabel.Text");
			this.roExistingLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roExistingLabel.TextAlign")));
			this.roExistingLabel.Visible = ((bool)(resources.GetObject("roExistingLabel.Visible")));
			this.roExistingLabel.CheckedChanged += new System.EventHandler(this.roExistingLabel_CheckedChanged);
			// 
			// roNewLabel
			// 
			this.roNewLabel.AccessibleDescription = ((string)(resources.GetObject("roNewLabel.AccessibleDescription")));
			this.roNewLabel.AccessibleName = ((string)(resources.GetObject("roNewLabel.AccessibleName")));
			this.roNewLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("roNewLabel.Anchor")));
			this.roNewLabel.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("roNewLabel.Appearance")));
			this.roNewLabel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("roNewLabel.BackgroundImage")));
			this.roNewLabel.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roNewLabel.CheckAlign")));
			this.roNewLabel.Checked = true;
			this.roNewLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("roNewLabel.Dock")));
			this.roNewLabel.Enabled = ((bool)(resources.GetObject("roNewLabel.Enabled")));
			this.roNewLabel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("roNewLabel.FlatStyle")));
			this.roNewLabel.Font = ((System.Drawing.Font)(resources.GetObject("roNewLabel.Font")));
			this.roNewLabel.Image = ((System.Drawing.Image)(resources.GetObject("roNewLabel.Image")));
			this.roNewLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roNewLabel.ImageAlign")));
			this.roNewLabel.ImageIndex = ((int)(resources.GetObject("roNewLabel.ImageIndex")));
			this.roNewLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("roNewLabel.ImeMode")));
			this.roNewLabel.Location = ((System.Drawing.Point)(resources.GetObject("roNewLabel.Location")));
			this.roNewLabel.Name = "roNewLabel";
			this.roNewLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("roNewLabel.RightToLeft")));
			this.roNewLabel.Size = ((System.Drawing.Size)(resources.GetObject("roNewLabel.Size")));
			this.roNewLabel.TabIndex = ((int)(resources.GetObject("roNewLabel.TabIndex")));
			this.roNewLabel.TabStop = true;
			this.roNewLabel.Text = resources.GetString("roNewLabel.Text");
			this.roNewLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("roNewLabel.TextAlign")));
			this.roNewLabel.Visible = ((bool)(resources.GetObject("roNewLabel.Visible")));
			// 
			// tabPageCreateFields
			// 
			this.tabPageCreateFields.AccessibleDescription = ((string)(resources.GetObject("tabPageCreateFields.AccessibleDescription")));
			this.tabPageCreateFields.AccessibleName = ((string)(resources.GetObject("tabPageCreateFields.AccessibleName")));
			this.tabPageCreateFields.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPageCreateFields.Anchor")));
			this.tabPageCreateFields.AutoScroll = ((bool)(resources.GetObject("tabPageCreateFields.AutoScroll")));
			this.tabPageCreateFields.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPageCreateFields.AutoScrollMargin")));
			this.tabPageCreateFields.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPageCreateFields.AutoScrollMinSize")));
			this.tabPageCreateFields.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageCreateFields.BackgroundImage")));
			this.tabPageCreateFields.Controls.Add(this.lblInfoVariable);
			this.tabPageCreateFields.Controls.Add(this.tableGridVariableField);
			this.tabPageCreateFields.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPageCreateFields.Dock")));
			this.tabPageCreateFields.Enabled = ((bool)(resources.GetObject("tabPageCreateFields.Enabled")));
			this.tabPageCreateFields.Font = ((System.Drawing.Font)(resources.GetObject("tabPageCreateFields.Font")));
			this.tabPageCreateFields.ImageIndex = ((int)(resources.GetObject("tabPageCreateFields.ImageIndex")));
			this.tabPageCreateFields.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPageCreateFields.ImeMode")));
			this.tabPageCreateFields.Location = ((System.Drawing.Point)(resources.GetObject("tabPageCreateFields.Location")));
			this.tabPageCreateFields.Name = "tabPageCreateFields";
			this.tabPageCreateFields.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPageCreateFields.RightToLeft")));
			this.tabPageCreateFields.Size = ((System.Drawing.Size)(resources.GetObject("tabPageCreateFields.Size")));
			this.tabPageCreateFields.TabIndex = ((int)(resources.GetObject("tabPageCreateFields.TabIndex")));
			this.tabPageCreateFields.Text = resources.GetString("tabPageCreateFields.Text");
			this.tabPageCreateFields.ToolTipText = resources.GetString("tabPageCreateFields.ToolTipText");
			this.tabPageCreateFields.Visible = ((bool)(resources.GetObject("tabPageCreateFields.Visible")));
			this.tabPageCreateFields.Enter += new System.EventHandler(this.tabPageCreateFields_Enter);
			// 
			// lblInfoVariable
			// 
			this.lblInfoVariable.AccessibleDescription = ((string)(resources.GetObject("lblInfoVariable.AccessibleDescription")));
			this.lblInfoVariable.AccessibleName = ((string)(resources.GetObject("lblInfoVariable.AccessibleName")));
			this.lblInfoVariable.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblInfoVariable.Anchor")));
			this.lblInfoVariable.AutoSize = ((bool)(resources.GetObject("lblInfoVariable.AutoSize")));
			this.lblInfoVariable.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblInfoVariable.Dock")));
			this.lblInfoVariable.Enabled = ((bool)(resources.GetObject("lblInfoVariable.Enabled")));
			this.lblInfoVariable.Font = ((System.Drawing.Font)(resources.GetObject("lblInfoVariable.Font")));
			this.lblInfoVariable.Image = ((System.Drawing.Image)(resources.GetObject("lblInfoVariable.Image")));
			this.lblInfoVariable.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblInfoVariable.ImageAlign")));
			this.lblInfoVariable.ImageIndex = ((int)(resources.GetObject("lblInfoVariable.ImageIndex")));
			this.lblInfoVariable.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblInfoVariable.ImeMode")));
			this.lblInfoVariable.Location = ((System.Drawing.Point)(resources.GetObject("lblInfoVariable.Location")));
			this.lblInfoVariable.Name = "lblInfoVariable";
			this.lblInfoVariable.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblInfoVariable.RightToLeft")));
			this.lblInfoVariable.Size = ((System.Drawing.Size)(resources.GetObject("lblInfoVariable.Size")));
			this.lblInfoVariable.TabIndex = ((int)(resources.GetObject("lblInfoVariable.TabIndex")));
			this.lblInfoVariable.Text = resources.GetString("lblInfoVariable.Text");
			this.lblInfoVariable.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblInfoVariable.TextAlign")));
			this.lblInfoVariable.Visible = ((bool)(resources.GetObject("lblInfoVariable.Visible")));
			// 
			// tableGridVariableField
			// 
			this.tableGridVariableField.AccessibleDescription = ((string)(resources.GetObject("tableGridVariableField.AccessibleDescription")));
			this.tableGridVariableField.AccessibleName = ((string)(resources.GetObject("tableGridVariableField.AccessibleName")));
			this.tableGridVariableField.AlternateColor = System.Drawing.SystemColors.Window;
			this.tableGridVariableField.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tableGridVariableField.Anchor")));
			this.tableGridVariableField.AutoScroll = ((bool)(resources.GetObject("tableGridVariableField.AutoScroll")));
			this.tableGridVariableField.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tableGridVariableField.AutoScrollMargin")));
			this.tableGridVariableField.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tableGridVariableField.AutoScrollMinSize")));
			this.tableGridVariableField.BackColor = System.Drawing.SystemColors.Window;
			this.tableGridVariableField.BackgroundColor = System.Drawing.SystemColors.Window;
			this.tableGridVariableField.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tableGridVariableField.BackgroundImage")));
			this.tableGridVariableField.BorderStyle = Dravenex.Windows.Forms.BorderStyle.None;
			this.tableGridVariableField.CaptionColor = System.Drawing.SystemColors.ControlLight;
			this.tableGridVariableField.Col = 0;
			this.tableGridVariableField.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tableGridVariableField.Dock")));
			this.tableGridVariableField.Enabled = ((bool)(resources.GetObject("tableGridVariableField.Enabled")));
			this.tableGridVariableField.Flat = false;
			this.tableGridVariableField.Font = ((System.Drawing.Font)(resources.GetObject("tableGridVariableField.Font")));
			this.tableGridVariableField.GridColor = System.Drawing.SystemColors.ActiveBorder;
			this.tableGridVariableField.HighLightColor = System.Drawing.SystemColors.Highlight;
			this.tableGridVariableField.HighLightColorText = System.Drawing.SystemColors.ControlText;
			this.tableGridVariableField.HorizontalGrid = true;
			this.tableGridVariableField.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tableGridVariableField.ImeMode")));
			this.tableGridVariableField.Location = ((System.Drawing.Point)(resources.GetObject("tableGridVariableField.Location")));
			this.tableGridVariableField.Name = "tableGridVariableField";
			this.tableGridVariableField.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tableGridVariableField.RightToLeft")));
			this.tableGridVariableField.Row = 0;
			this.tableGridVariableField.RowCount = 0;
			this.tableGridVariableField.RowHeight = 17;
			this.tableGridVariableField.RowSelection = false;
			this.tableGridVariableField.Size = ((System.Drawing.Size)(resources.GetObject("tableGridVariableField.Size")));
			this.tableGridVariableField.TabIndex = ((int)(resources.GetObject("tableGridVariableField.TabIndex")));
			this.tableGridVariableField.UseCaption = true;
			this.tableGridVariableField.UseHScrollBar = true;
			this.tableGridVariableField.UseVScrollBar = true;
			this.tableGridVariableField.VerticalGrid = true;
			this.tableGridVariableField.Visible = ((bool)(resources.GetObject("tableGridVariableField.Visible")));
			// 
			// tabPageCreateObjects
			// 
			this.tabPageCreateObjects.AccessibleDescription = ((string)(resources.GetObject("tabPageCreateObjects.AccessibleDescription")));
			this.tabPageCreateObjects.AccessibleName = ((string)(resources.GetObject("tabPageCreateObjects.AccessibleName")));
			this.tabPageCreateObjects.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPageCreateObjects.Anchor")));
			this.tabPageCreateObjects.AutoScroll = ((bool)(resources.GetObject("tabPageCreateObjects.AutoScroll")));
			this.tabPageCreateObjects.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPageCreateObjects.AutoScrollMargin")));
			this.tabPageCreateObjects.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPageCreateObjects.AutoScrollMinSize")));
			this.tabPageCreateObjects.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageCreateObjects.BackgroundImage")));
			this.tabPageCreateObjects.Controls.Add(this.tableGridCreateObjects);
			this.tabPageCreateObjects.Controls.Add(this.lblInfoObject);
			this.tabPageCreateObjects.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPageCreateObjects.Dock")));
			this.tabPageCreateObjects.Enabled = ((bool)(resources.GetObject("tabPageCreateObjects.Enabled")));
			this.tabPageCreateObjects.Font = ((System.Drawing.Font)(resources.GetObject("tabPageCreateObjects.Font")));
			this.tabPageCreateObjects.ImageIndex = ((int)(resources.GetObject("tabPageCreateObjects.ImageIndex")));
			this.tabPageCreateObjects.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPageCreateObjects.ImeMode")));
			this.tabPageCreateObjects.Location = ((System.Drawing.Point)(resources.GetObject("tabPageCreateObjects.Location")));
			this.tabPageCreateObjects.Name = "tabPageCreateObjects";
			this.tabPageCreateObjects.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPageCreateObjects.RightToLeft")));
			this.tabPageCreateObjects.Size = ((System.Drawing.Size)(resources.GetObject("tabPageCreateObjects.Size")));
			this.tabPageCreateObjects.TabIndex = ((int)(resources.GetObject("tabPageCreateObjects.TabIndex")));
			this.tabPageCreateObjects.Text = resources.GetString("tabPageCreateObjects.Text");
			this.tabPageCreateObjects.ToolTipText = resources.GetString("tabPageCreateObjects.ToolTipText");
			this.tabPageCreateObjects.Visible = ((bool)(resources.GetObject("tabPageCreateObjects.Visible")));
			this.tabPageCreateObjects.Enter += new System.EventHandler(this.tabPageCreateObjects_Enter);
			// 
			// tableGridCreateObjects
			// 
			this.tableGridCreateObjects.AccessibleDescription = ((string)(resources.GetObject("tableGridCreateObjects.AccessibleDescription")));
			this.tableGridCreateObjects.AccessibleName = ((string)(resources.GetObject("tableGridCreateObjects.AccessibleName")));
			this.tableGridCreateObjects.AlternateColor = System.Drawing.SystemColors.Window;
			this.tableGridCreateObjects.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tableGridCreateObjects.Anchor")));
			this.tableGridCreateObjects.AutoScroll = ((bool)(resources.GetObject("tableGridCreateObjects.AutoScroll")));
			this.tableGridCreateObjects.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tableGridCreateObjects.AutoScrollMargin")));
			this.tableGridCreateObjects.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tableGridCreateObjects.AutoScrollMinSize")));
			this.tableGridCreateObjects.BackColor = System.Drawing.SystemColors.Window;
			this.tableGridCreateObjects.BackgroundColor = System.Drawing.SystemColors.Window;
			this.tableGridCreateObjects.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tableGridCreateObjects.BackgroundImage")));
			this.tableGridCreateObjects.BorderStyle = Dravenex.Windows.Forms.BorderStyle.None;
			this.tableGridCreateObjects.CaptionColor = System.Drawing.SystemColors.ControlLight;
			this.tableGridCreateObjects.Col = 0;
			this.tableGridCreateObjects.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tableGridCreateObjects.Dock")));
			this.tableGridCreateObjects.Enabled = ((bool)(resources.GetObject("tableGridCreateObjects.Enabled")));
			this.tableGridCreateObjects.Flat = false;
			this.tableGridCreateObjects.Font = ((System.Drawing.Font)(resources.GetObject("tableGridCreateObjects.Font")));
			this.tableGridCreateObjects.GridColor = System.Drawing.SystemColors.ActiveBorder;
			this.tableGridCreateObjects.HighLightColor = System.Drawing.SystemColors.Highlight;
			this.tableGridCreateObjects.HighLightColorText = System.Drawing.SystemColors.ControlText;
			this.tableGridCreateObjects.HorizontalGrid = true;
			this.tableGridCreateObjects.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tableGridCreateObjects.ImeMode")));
			this.tableGridCreateObjects.Location = ((System.Drawing.Point)(resources.GetObject("tableGridCreateObjects.Location")));
			this.tableGridCreateObjects.Name = "tableGridCreateObjects";
			this.tableGridCreateObjects.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tableGridCreateObjects.RightToLeft")));
			this.tableGridCreateObjects.Row = 0;
			this.tableGridCreateObjects.RowCount = 0;
			this.tableGridCreateObjects.RowHeight = 17;
			this.tableGridCreateObjects.RowSelection = false;
			this.tableGridCreateObjects.Size = ((System.Drawing.Size)(resources.GetObject("tableGridCreateObjects.Size")));
			this.tableGridCreateObjects.TabIndex = ((int)(resources.GetObject("tableGridCreateObjects.TabIndex")));
			this.tableGridCreateObjects.UseCaption = true;
			this.tableGridCreateObjects.UseHScrollBar = true;
			this.tableGridCreateObjects.UseVScrollBar = true;
			this.tableGridCreateObjects.VerticalGrid = true;
			this.tableGridCreateObjects.Visible = ((bool)(resources.GetObject("tableGridCreateObjects.Visible")));
			// 
			// lblInfoObject
			// 
			this.lblInfoObject.AccessibleDescription = ((string)(resources.GetObject("lblInfoObject.AccessibleDescription")));
			this.lblInfoObject.AccessibleName = ((string)(resources.GetObject("lblInfoObject.AccessibleName")));
			this.lblInfoObject.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblInfoObject.Anchor")));
			this.lblInfoObject.AutoSize = ((bool)(resources.GetObject("lblInfoObject.AutoSize")));
			this.lblInfoObject.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblInfoObject.Dock")));
			this.lblInfoObject.Enabled = ((bool)(resources.GetObject("lblInfoObject.Enabled")));
			this.lblInfoObject.Font = ((System.Drawing.Font)(resources.GetObject("lblInfoObject.Font")));
			this.lblInfoObject.Image = ((System.Drawing.Image)(resources.GetObject("lblInfoObject.Image")));
			this.lblInfoObject.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblInfoObject.ImageAlign")));
			this.lblInfoObject.ImageIndex = ((int)(resources.GetObject("lblInfoObject.ImageIndex")));
			this.lblInfoObject.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblInfoObject.ImeMode")));
			this.lblInfoObject.Location = ((System.Drawing.Point)(resources.GetObject("lblInfoObject.Location")));
			this.lblInfoObject.Name = "lblInfoObject";
			this.lblInfoObject.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblInfoObject.RightToLeft")));
			this.lblInfoObject.Size = ((System.Drawing.Size)(resources.GetObject("lblInfoObject.Size")));
			this.lblInfoObject.TabIndex = ((int)(resources.GetObject("lblInfoObject.TabIndex")));
			this.lblInfoObject.Text = resources.GetString("lblInfoObject.Text");
			this.lblInfoObject.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblInfoObject.TextAlign")));
			this.lblInfoObject.Visible = ((bool)(resources.GetObject("lblInfoObject.Visible")));
			// 
			// tabPageSummary
			// 
			this.tabPageSummary.AccessibleDescription = ((string)(resources.GetObject("tabPageSummary.AccessibleDescription")));
			this.tabPageSummary.AccessibleName = ((string)(resources.GetObject("tabPageSummary.AccessibleName")));
			this.tabPageSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabPageSummary.Anchor")));
			this.tabPageSummary.AutoScroll = ((bool)(resources.GetObject("tabPageSummary.AutoScroll")));
			this.tabPageSummary.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabPageSummary.AutoScrollMargin")));
			this.tabPageSummary.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabPageSummary.AutoScrollMinSize")));
			this.tabPageSummary.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageSummary.BackgroundImage")));
			this.tabPageSummary.Controls.Add(this.ckShowDesigner);
			this.tabPageSummary.Controls.Add(this.tbSummary);
			this.tabPageSummary.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabPageSummary.Dock")));
			this.tabPageSummary.Enabled = ((bool)(resources.GetObject("tabPageSummary.Enabled")));
			this.tabPageSummary.Font = ((System.Drawing.Font)(resources.GetObject("tabPageSummary.Font")));
			this.tabPageSummary.ImageIndex = ((int)(resources.GetObject("tabPageSummary.ImageIndex")));
			this.tabPageSummary.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabPageSummary.ImeMode")));
			this.tabPageSummary.Location = ((System.Drawing.Point)(resources.GetObject("tabPageSummary.Location")));
			this.tabPageSummary.Name = "tabPageSummary";
			this.tabPageSummary.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabPageSummary.RightToLeft")));
			this.tabPageSummary.Size = ((System.Drawing.Size)(resources.GetObject("tabPageSummary.Size")));
			this.tabPageSummary.TabIndex = ((int)(resources.GetObject("tabPageSummary.TabIndex")));
			this.tabPageSummary.Text = resources.GetString("tabPageSummary.Text");
			this.tabPageSummary.ToolTipText = resources.GetString("tabPageSummary.ToolTipText");
			this.tabPageSummary.Visible = ((bool)(resources.GetObject("tabPageSummary.Visible")));
			// 
			// ckShowDesigner
			// 
			this.ckShowDesigner.AccessibleDescription = ((string)(resources.GetObject("ckShowDesigner.AccessibleDescription")));
			this.ckShowDesigner.AccessibleName = ((string)(resources.GetObject("ckShowDesigner.AccessibleName")));
			this.ckShowDesigner.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ckShowDesigner.Anchor")));
			this.ckShowDesigner.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("ckShowDesigner.Appearance")));
			this.ckShowDesigner.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ckShowDesigner.BackgroundImage")));
			this.ckShowDesigner.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckShowDesigner.CheckAlign")));
			this.ckShowDesigner.Checked = true;
			this.ckShowDesigner.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckShowDesigner.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ckShowDesigner.Dock")));
			this.ckShowDesigner.Enabled = ((bool)(resources.GetObject("ckShowDesigner.Enabled")));
			this.ckShowDesigner.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("ckShowDesigner.FlatStyle")));
			this.ckShowDesigner.Font = ((System.Drawing.Font)(resources.GetObject("ckShowDesigner.Font")));
			this.ckShowDesigner.Image = ((System.Drawing.Image)(resources.GetObject("ckShowDesigner.Image")));
			this.ckShowDesigner.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckShowDesigner.ImageAlign")));
			this.ckShowDesigner.ImageIndex = ((int)(resources.GetObject("ckShowDesigner.ImageIndex")));
			this.ckShowDesigner.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ckShowDesigner.ImeMode")));
			this.ckShowDesigner.Location = ((System.Drawing.Point)(resources.GetObject("ckShowDesigner.Location")));
			this.ckShowDesigner.Name = "ckShowDesigner";
			this.ckShowDesigner.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ckShowDesigner.RightToLeft")));
			this.ckShowDesigner.Size = ((System.Drawing.Size)(resources.GetObject("ckShowDesigner.Size")));
			this.ckShowDesigner.TabIndex = ((int)(resources.GetObject("ckShowDesigner.TabIndex")));
			this.ckShowDesigner.Text = resources.GetString("ckShowDesigner.Text");
			this.ckShowDesigner.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckShowDesigner.TextAlign")));
			this.ckShowDesigner.Visible = ((bool)(resources.GetObject("ckShowDesigner.Visible")));
			// 
			// tbSummary
			// 
			this.tbSummary.AccessibleDescription = ((string)(resources.GetObject("tbSummary.AccessibleDescription")));
			this.tbSummary.AccessibleName = ((string)(resources.GetObject("tbSummary.AccessibleName")));
			this.tbSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tbSummary.Anchor")));
			this.tbSummary.AutoSize = ((bool)(resources.GetObject("tbSummary.AutoSize")));
			this.tbSummary.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbSummary.BackgroundImage")));
			this.tbSummary.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tbSummary.Dock")));
			this.tbSummary.Enabled = ((bool)(resources.GetObject("tbSummary.Enabled")));
			this.tbSummary.Font = ((System.Drawing.Font)(resources.GetObject("tbSummary.Font")));
			this.tbSummary.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tbSummary.ImeMode")));
			this.tbSummary.Location = ((System.Drawing.Point)(resources.GetObject("tbSummary.Location")));
			this.tbSummary.MaxLength = ((int)(resources.GetObject("tbSummary.MaxLength")));
			this.tbSummary.Multiline = ((bool)(resources.GetObject("tbSummary.Multiline")));
			this.tbSummary.Name = "tbSummary";
			this.tbSummary.PasswordChar = ((char)(resources.GetObject("tbSummary.PasswordChar")));
			this.tbSummary.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tbSummary.RightToLeft")));
			this.tbSummary.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("tbSummary.ScrollBars")));
			this.tbSummary.Size = ((System.Drawing.Size)(resources.GetObject("tbSummary.Size")));
			this.tbSummary.TabIndex = ((int)(resources.GetObject("tbSummary.TabIndex")));
			this.tbSummary.Text = resources.GetString("tbSummary.Text");
			this.tbSummary.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("tbSummary.TextAlign")));
			this.tbSummary.Visible = ((bool)(resources.GetObject("tbSummary.Visible")));
			this.tbSummary.WordWrap = ((bool)(resources.GetObject("tbSummary.WordWrap")));
			this.tbSummary.Enter += new System.EventHandler(this.tbSummary_Enter);
			// 
			// LabelCreationWizard
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.tabControlLabelcreation);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "LabelCreationWizard";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.tabControlLabelcreation.ResumeLayout(false);
			this.tabPageChooseLabel.ResumeLayout(false);
			this.tabPageCreateFields.ResumeLayout(false);
			this.tabPageCreateObjects.ResumeLayout(false);
			this.tabPageSummary.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region member function
		public TabControl GetTabControl()
		{
			return tabControlLabelcreation;
		}


		/// <summary>
		/// Only the first two pages are checked; the objects and summary pages always pass.
		/// </summary>
		public bool ValidateTabPage(int index)
		{
			if(index == 0)
			{
				return ValidatetabPageChooseLabel ();
			}
			else if(index==1)
			{
				if(!ValidatetabPageCreateFields())
					return false;
				// The objects page, once built, lists the variables ticked here again, as they
				// may have changed since.
				if(tableGridCreateObjects.RowCount>0)
					FillObjectList();
				return true;
			}
			return true;
		}
		public int GetNextTab(int index)
		{
			index ++; 
			return index;
		}
		public int GetPreviousTab(int index)
		{
			index--;
			return index;
		}
		public bool IsFinishTab(int index)
		{
			// Page 3, the summary, is the last page.
			if(index==3)
				return true;
			return false;
		}
		public bool IsFirstTab(int index)
		{
			if(index==0)
				return true;
			return false;
		}

		public void Finish()
		{
			String DocPath="";
			LabelManager2.Document TheDoc=null;

			CsApp=m_Lppx2Manager.GetApplication();

			if(CsApp!=null)
			{
				//Creation du nouveau label
				if(roNewLabel.Checked)
				{
					DocPath=tbNewFileName.Text;
					try
					{
						TheDoc=CsApp.Documents.Add(DocPath);
					}
					catch (Exception e) 
					{
						// if file name is incorrect, take default
						DocPath="NewDoc";
						TheDoc=CsApp.Documents.Add(DocPath);
					}
				}
				else
				{
					// Holds the document name as listed in the combo box, and is later used to
					// build the save path.
					DocPath=(string)cbDocuments.SelectedItem;
					TheDoc=CsApp.Documents.Item(DocPath);
					if(TheDoc!=null)
					{
						TheDoc.Activate();
					}
				}
				if(TheDoc!=null)
				{
					string VarName="";
					string VarValue="";
					System.Data.DataRow TheLine=null;
					// Only the first data row supplies initial values; with no rows every variable
					// starts empty.
					if(m_Table.Rows.Count>0)
						TheLine=m_Table.Rows[0];
					for(int i=1;i<tableGridVariableField.RowCount;i++)
					{
						if((bool)tableGridVariableField[0,i])
						{
							VarName=(string)tableGridVariableField[1,i];
							LabelManager2.Free TheVar=TheDoc.Variables.FormVariables.Add(VarName);
							if(TheVar!=null)
							{
								// Alimente la variable avec la premiere valeur du Datatable
								if(TheLine!=null && TheLine[VarName]!=null)
									VarValue=TheLine[VarName].ToString();
								else
									VarValue="";
								TheVar.Value=VarValue;
								// Each COM wrapper is released right after use so the label
								// application does not keep references for the life of the wizard.
								Marshal.ReleaseComObject(TheVar);
							}
							else
							{
								Dravenex.Windows.Forms.ResMgr rmVar = new Dravenex.Windows.Forms.ResMgr("DaldaNix.Resource",this.GetType().Assembly);
								MessageBox.Show(this,rmVar.GetString("UnableToCreateVar")+VarName,rmVar.GetString("Title"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
							}
						}
					}
					// get width and height of document
					LabelManager2.Format TheDocFormat=TheDoc.Format;
					int TheHeight=TheDocFormat.LabelHeight;
					int TheWidth=TheDocFormat.LabelWidth;
					Marshal.ReleaseComObject(TheDocFormat);

					// calcul des heights des textes,barcode,image
					string TypeOfObject="";
					// Counts every row of the objects grid, checked or not, and is used as the
					// number of gaps in the layout.
					int NbObjectToInsert=tableGridCreateObjects.RowCount-1;
					int NbTexts=0;
					int NbBarCodes=0;
					int NbImages=0;
					Dravenex.Windows.Forms.ResMgr rmImport = new Dravenex.Windows.Forms.ResMgr("DaldaNix.Resource",this.GetType().Assembly);
					string Ltext =rmImport.GetString("Text");	
					string Lbar =rmImport.GetString("Barcode");
					string Limg =rmImport.GetString("Image");

					for(int i=1;i<tableGridCreateObjects.RowCount;i++)
					{
						if((bool)tableGridCreateObjects[0,i])
						{
							TypeOfObject=(string)tableGridCreateObjects[2,i];
							// Grid column 2 holds the localized type name, so types are matched
							// against the same resource strings used to fill the list.
							if(TypeOfObject==Ltext)
								NbTexts++;
							else if(TypeOfObject==Lbar)
								NbBarCodes++;
							else if(TypeOfObject==Limg)
								NbImages++;
						}
					}

					int HeigthInitText=500;
					int HeigthInitBar=1000;
					int HeigthInitImg=2000;
					int MinSpace=200;

					
					int TotalHeightNeeded=NbTexts*HeigthInitText+NbBarCodes*HeigthInitBar+NbImages*HeigthInitImg;
					
					// Heights are label units. If the default sizes plus one gap above, between
					// and below each object fit, the spare height is shared out as gaps; otherwise
					// everything shrinks until it fits. Example: height 3000, two texts and one
					// barcode in three grid rows need 2000 + 200*4 = 2800, so the gap becomes
					// (3000-2000)/3 = 333.
					if((TotalHeightNeeded+MinSpace*(NbObjectToInsert+1))>TheHeight)
					{
						// Each pass lowers the gap by 1, text by 1, barcode by 2 and image by 4,
						// keeping their 1:2:4 ratio, down to floors of 10, 20, 40 and 80. Example:
						// height 1500 with two texts and one barcode stops after 163 passes at
						// text 337, barcode 674, gap 37, total 1496. Once every value is at its
						// floor the loop ends even if the total is still taller than the label.
						while((TotalHeightNeeded+MinSpace*(NbObjectToInsert+1))>TheHeight &&
							(MinSpace>10 || HeigthInitText>20 || HeigthInitBar>40 || HeigthInitImg>80))
						{
							// diminue le min space jusqu'a 10 et les heights des elements jusqu'a leur minimum
							if(MinSpace>10)
							{
								MinSpace--;
							}
							if(HeigthInitText>20)
							{
								HeigthInitText--;
							}
							if(HeigthInitBar>40)
							{
								HeigthInitBar-=2;
							}
							if(HeigthInitImg>80)
							{
								HeigthInitImg-=4;
							}
							TotalHeightNeeded=NbTexts*HeigthInitText+NbBarCodes*HeigthInitBar+NbImages*HeigthInitImg;						
						}
					}
					else
					{
						MinSpace=(TheHeight-TotalHeightNeeded)/(NbObjectToInsert);
					}
					// The first object starts one gap below the top, and each object moves the
					// next down by its height plus the gap.
					int TopPos=MinSpace;
						
					//Insertion de champs dynamiques
					string ObjVarName="";
					for(int i=1;i<tableGridCreateObjects.RowCount;i++)
					{
						if((bool)tableGridCreateObjects[0,i])
						{
							ObjVarName=(string)tableGridCreateObjects[1,i];
							TypeOfObject=(string)tableGridCreateObjects[2,i];
							// Objects are made only for variables that exist in the document,
							// whether created above or already there.
							LabelManager2.Free TheVar=TheDoc.Variables.FormVariables.Item(ObjVarName);

							if(TheVar!=null)
							{
								LabelManager2.Text TheText=null;
								LabelManager2.Barcode TheBarcode=null;
								LabelManager2.Image TheImage=null;

								if(TypeOfObject==Ltext)
								{
									TheText=TheDoc.DocObjects.Texts.Add(ObjVarName);
									TheText.VariableName=ObjVarName;
									TheText.Height=HeigthInitText;
									TheText.Left=200;
									TheText.Top=TopPos;
									if(ckShowDesigner.Checked)
									{
										// ajoute ca enc ontenu selectionne
										TheDoc.SelectedDocObjects.Add(TheText);
									}
									TopPos+=HeigthInitText+MinSpace;
								}
								else if(TypeOfObject==Lbar)
								{
									TheBarcode=TheDoc.DocObjects.Barcodes.Add(ObjVarName);
									TheBarcode.VariableName=ObjVarName;
									TheBarcode.Symbology=enumSymbology.gd_EAN128;
									TheBarcode.Height=HeigthInitBar;
									TheBarcode.Left=200;
									TheBarcode.Top=TopPos;
									if(ckShowDesigner.Checked)
									{
										// ajoute ca enc ontenu selectionne
										TheDoc.SelectedDocObjects.Add(TheBarcode);
									}
									TopPos+=HeigthInitBar+MinSpace;
								}
								else if(TypeOfObject==Limg)
								{
									TheImage=TheDoc.DocObjects.Images.Add(ObjVarName);
									TheImage.VariableName=ObjVarName;
									TheImage.Height=HeigthInitImg;
									TheImage.Width=2000;
									TheImage.Ratio=2;
									TheImage.Left=200;
									TheImage.Top=TopPos;
									if(ckShowDesigner.Checked)
									{
										// ajoute ca enc ontenu selectionne
										TheDoc.SelectedDocObjects.Add(TheImage);
									}
									TopPos+=HeigthInitImg+MinSpace;
								}
								if(TheImage!=null)
									Marshal.ReleaseComObject(TheImage);
								if(TheBarcode!=null)
									Marshal.ReleaseComObject(TheBarcode);
								if(TheText!=null)
									Marshal.ReleaseComObject(TheText);
									
								Marshal.ReleaseComObject(TheVar);

							}
						}
					}
				}

				// Save as file (still can save it later if modifications
				LabelManager2.Documents Docs=CsApp.Documents;
				if(Docs!=null)
				{
					// A new label goes to DefaultFilePath, a backslash, DocPath, then DefaultExt; a
					// label that was open already is saved over its own file. A failed save is
					// ignored, so the wizard still ends with the document open.
					string FilePath = CsApp.DefaultFilePath;
					FilePath+="\\"+DocPath;
					FilePath+=Docs.DefaultExt;
					if(!roNewLabel.Checked && TheDoc!=null && TheDoc.FullName.Length>0)
						FilePath=TheDoc.FullName;
					try
					{
						TheDoc.SaveAs(FilePath);
					}
					catch(Exception e)
					{
					}
					Marshal.ReleaseComObject(Docs);
				}

				//Affiche le designer 
				if(TheDoc!=null && ckShowDesigner.Checked)
				{
					// The application is made visible only when the designer is requested, after
					// saving.
					CsApp.Visible=true;

					// Selectionne uniquement les objets du label qui sont aussi dans le wizard
					LabelManager2.DocObject TheObject=null;
					string ObjName="";
					// Selects by name, so an object that was already on the label under the same
					// name is selected as well.
					for(int i=1;i<tableGridCreateObjects.RowCount;i++)
					{
						if((bool)tableGridCreateObjects[0,i])
						{
							ObjName=(string)tableGridCreateObjects[1,i];
							TheObject=TheDoc.DocObjects.Item(ObjName);
							if(TheObject!=null)
							{
								TheDoc.SelectedDocObjects.Add(TheObject);
							}
						}
					}
					if(TheObject!=null)
						Marshal.ReleaseComObject(TheObject);
				}
			}

			//Cleaning
			if(TheDoc!=null)
				Marshal.ReleaseComObject(TheDoc);
		}
		
		#endregion

		#region methods
		void UpdateChooseLabelControls()
		{
			this.bnOpen.Enabled = roExistingLabel.Checked;
			this.cbDocuments.Enabled = roExistingLabel.Checked;
			this.tbNewFileName.Enabled = roNewLabel.Checked;
		}

		void LoadDocumentsList()
		{
			this.cbDocuments.Items.Clear();
			CsApp=m_Lppx2Manager.GetApplication();
			if(CsApp!=null)
			{
				LabelManager2.Documents LocalDocs = CsApp.Documents;

				// The document collection is indexed from 1.
				for ( short i=1; i<= LocalDocs.Count; i++ )
				{
					if(LocalDocs!=null)
					{
						LabelManager2.Document TheDoc = LocalDocs.Item(i);
						if(TheDoc!=null)
						{
							// Query the document name
							string DocName=TheDoc.Name;
							cbDocuments.Items.Add(DocName);
							Marshal.ReleaseComObject(TheDoc);
						}
					}
				}
				if(LocalDocs!=null)
					Marshal.ReleaseComObject(LocalDocs);
				// Preselects the active document, if any, in the freshly loaded list.
				RefreshActiveDocument();
			}
		}

		void RefreshActiveDocument()
		{
			CsApp=m_Lppx2Manager.GetApplication();
			if(CsApp!=null)
			{
				LabelManager2.Document TheDoc = CsApp.ActiveDocument;
				if(TheDoc!=null)
				{
					// Query the document name
					string DocName=TheDoc.Name;
					cbDocuments.SelectedItem=DocName;
					Marshal.ReleaseComObject(TheDoc);
				}
			}
		}

		private void bnOpen_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			CsApp=m_Lppx2Manager.GetApplication();
			openFileDialog1.Filter = "Label files (*.lab)|*.lab|All files (*.*)|*.*";

			if(CsApp!=null)
			{
				LabelManager2.Documents Docs=CsApp.Documents;
				if(Docs!=null)
				{
					string ext=Docs.DefaultExt;
					// DefaultExt may start with a dot, which the filter pattern must not repeat.
					if(ext[0]=='.')
						ext=ext.Substring(1);
					// Replaces the plain .lab filter once the application's own extension is
					// known.
					openFileDialog1.Filter = "Label files (*."+ext+")|*."+ext+"|All files (*.*)|*.*";
					Marshal.ReleaseComObject(Docs);
				}
			}
			openFileDialog1.FilterIndex = 1;
			openFileDialog1.RestoreDirectory = true;
		
			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				String FilePath = openFileDialog1.FileName;

				if(CsApp!=null && FilePath.Length>0)
				{
					LabelManager2.Documents Docs=CsApp.Documents;
					if(Docs!=null)
					{
						Docs.Open(FilePath,false);

						// refresh the combo box with opened documents
						LabelManager2.Document TheDoc = CsApp.ActiveDocument;
						if(TheDoc!=null)
						{
							TheDoc.Activate();
							// Rebuilds the list so the newly opened document appears and is
							// selected as the active one.
							LoadDocumentsList();
							Marshal.ReleaseComObject(TheDoc);
						}
						Marshal.ReleaseComObject(Docs);
					}
				}
			}
		}


		private void roExistingLabel_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateChooseLabelControls();	
		}

		private bool ValidatetabPageChooseLabel()
		{
			// si choix du new label
			if(roNewLabel.Checked)
			{
				tbNewFileName.Text=tbNewFileName.Text.Trim();
				// voir si ce nom est deja parmis les docs chargees
				int pos=cbDocuments.FindString(tbNewFileName.Text+".");
				if(pos!=-1)
				{
					// on bascule sur le choix d'un document existant
					roExistingLabel.Checked=true;
					// selectionne le bon document dans la liste
					cbDocuments.SelectedIndex=pos;
					return false;
				}
			}
			// si choix du new label
			if(roNewLabel.Checked)
			{
				// verifier le nom du doc
				if(tbNewFileName.Text.Length<1)
				{
					Dravenex.Windows.Forms.ResMgr rmImport = new Dravenex.Windows.Forms.ResMgr("DaldaNix.Resource",this.GetType().Assembly);
					MessageBox.Show(this,rmImport.GetString("NoDocumentName"),rmImport.GetString("Title"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
					return false;
				}
				// verifier la validite du nom du doc
				char[] invalidPath = Path.GetInvalidPathChars();
				if(tbNewFileName.Text.IndexOfAny(invalidPath)!=-1)
				{
					Dravenex.Windows.Forms.ResMgr rmImport = new Dravenex.Windows.Forms.ResMgr("DaldaNix.Resource",this.GetType().Assembly);
					MessageBox.Show(this,rmImport.GetString("InvalidFileName"),rmImport.GetString("Title"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
					return false;
				}
			}
			else if(roExistingLabel.Checked && cbDocuments.SelectedItem==null)
			{
				Dravenex.Windows.Forms.ResMgr rmImport = new Dravenex.Windows.Forms.ResMgr("DaldaNix.Resource",this.GetType().Assembly);
				MessageBox.Show(this,rmImport.GetString("NoActiveDoc"),rmImport.GetString("Title"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return false;
			}
			return true;

		}

		private void tabPageCreateFields_Enter(object sender, System.EventArgs e)
		{
			Dravenex.Windows.Forms.ResMgr rmImport = new Dravenex.Windows.Forms.ResMgr("DaldaNix.Resource",this.GetType().Assembly);
			// as so, already initialised, return
			if(tableGridVariableField.RowCount>0)
				return;

			tableGridVariableField.Columns.Clear();
			
			BoolGridElement evalTypeStatusColumn = new BoolGridElement(tableGridVariableField);
			evalTypeStatusColumn.Name = "null";
			evalTypeStatusColumn.Caption= rmImport.GetString("Create");
			evalTypeStatusColumn.Width = 50;
			evalTypeStatusColumn.ClickCaption =  true;
			tableGridVariableField.Columns.Add(evalTypeStatusColumn);

			GridElement evalpsColumn = new GridElement(tableGridVariableField);
			evalpsColumn.Name = "FieldName";
			evalpsColumn.Caption = rmImport.GetString("FieldName");
			evalpsColumn.Offset = new Size(2, 0);
			evalpsColumn.Width = 100;
			tableGridVariableField.Columns.Add(evalpsColumn);

			FillVariableList();
		}

		private void FillVariableList()
		{
			// convert the string collection into a string matrix
			if(m_Table!=null)
			{
				int i=1;
				int j = m_Table.Columns.Count;
				tableGridVariableField.Clear();
				
				for ( short ColIndex=0; ColIndex< j; ColIndex++ )
				{
					System.Data.DataColumn currentColumn = m_Table.Columns[ColIndex];
					if(currentColumn!=null)
					{
						// Printer and label-name columns, with or without a leading @, are
						// compared case-insensitively. BoolForPrint is matched exactly.
						if(currentColumn.ColumnName.ToUpper()!="PRINTERNAME" && currentColumn.ColumnName.ToUpper()!="@PRINTERNAME"&&
							currentColumn.ColumnName.ToUpper()!="LABNAME" && currentColumn.ColumnName.ToUpper()!="@LABNAME"&&
							currentColumn.ColumnName!="BoolForPrint")
						{
							// Row 0 is left out; data rows start at 1, column 0 is the check box
							// and column 1 is the column name.
							tableGridVariableField[0,i]=false;
							tableGridVariableField[1,i]=currentColumn.ColumnName;
							i++;
						}
					}
				}
				// One more than the number of data rows, which is why every loop over a grid runs
				// from 1 to RowCount - 1.
				tableGridVariableField.RowCount=i;
			}
		}

		private bool ValidatetabPageCreateFields()
		{
			// loop at list to see if some fields are selected
			int rowCount=tableGridVariableField.RowCount;
			// At least one checked variable is required before leaving the fields page.
			for(int i=1;i<rowCount;i++)
			{
				if((bool)tableGridVariableField[0,i])
					return true;
			}
			Dravenex.Windows.Forms.ResMgr rmImport = new Dravenex.Windows.Forms.ResMgr("DaldaNix.Resource",this.GetType().Assembly);
			MessageBox.Show(this,rmImport.GetString("SelectAtLeastAField"),rmImport.GetString("Title"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
			return false;
		}
	
		private void tabPageCreateObjects_Enter(object sender, System.EventArgs e)
		{
			Dravenex.Windows.Forms.ResMgr rmImport = new Dravenex.Windows.Forms.ResMgr("DaldaNix.Resource",this.GetType().Assembly);
			// as so, already initialised, return
			if(tableGridCreateObjects.RowCount>0)
				return;

			tableGridCreateObjects.Columns.Clear();
			
			BoolGridElement eval1 = new BoolGridElement(tableGridCreateObjects);
			eval1.Name = "null";
			eval1.Caption= rmImport.GetString("Create");
			eval1.Width = 50;
			eval1.ClickCaption =  true;
			tableGridCreateObjects.Columns.Add(eval1);

			GridElement eval2 = new GridElement(tableGridCreateObjects);
			eval2.Name = "FieldName";
			eval2.Caption = rmImport.GetString("FieldName");
			eval2.Offset = new Size(2, 0);
			eval2.Width = 100;
			tableGridCreateObjects.Columns.Add(eval2);

			ListGridElement evalpsColumn = new ListGridElement(tableGridCreateObjects);
			evalpsColumn.Name = "type";
			evalpsColumn.Caption = rmImport.GetString("Type");
			evalpsColumn.Offset = new Size(2, 0);
			evalpsColumn.Width = 200;
			evalpsColumn.List.Add(rmImport.GetString("Text"));
			evalpsColumn.List.Add(rmImport.GetString("Barcode"));

			CsApp=m_Lppx2Manager.GetApplication();
			if(CsApp!=null)
			{
				// Image is offered only when ProgramCode can be read and is not 11; if reading it
				// throws, the list keeps only Text and Barcode.
				int code=11;
				try
				{
					code=CsApp.ProgramCode;
					if(code!=11)
					{
						evalpsColumn.List.Add(rmImport.GetString("Image"));
					}
				}
				catch
				{
				}
			}
			tableGridCreateObjects.Columns.Add(evalpsColumn);
			FillObjectList();
		}
		private void FillObjectList()
		{
			int j=1;
			Dravenex.Windows.Forms.ResMgr rmImport = new Dravenex.Windows.Forms.ResMgr("DaldaNix.Resource",this.GetType().Assembly);

			tableGridCreateObjects.Clear();
			int NbVariables=tableGridVariableField.RowCount;
			// construit la tableau d'objets par defaut
			for(short i=1;i<NbVariables;i++)
			{
				if((bool)tableGridVariableField[0,i])
				{
					// Each checked variable becomes an unchecked row whose type defaults to Text.
					tableGridCreateObjects[0,j]=false;
					tableGridCreateObjects[1,j]=(string)tableGridVariableField[1,i];
					tableGridCreateObjects[2,j]=rmImport.GetString("Text");
					j++;
				}
			}
			tableGridCreateObjects.RowCount=j;
		}

		private void tbSummary_Enter(object sender, System.EventArgs e)
		{
			Dravenex.Windows.Forms.ResMgr rmImport = new Dravenex.Windows.Forms.ResMgr("DaldaNix.Resource",this.GetType().Assembly);			
			tbSummary.Text="";
			if(roNewLabel.Checked)
				tbSummary.Text+=rmImport.GetString("NewLabelCreated")+" "+tbNewFileName.Text;
			else
				tbSummary.Text+=rmImport.GetString("ModificationOnLabel")+" "+cbDocuments.SelectedItem.ToString();
			tbSummary.Text+="\r\n";
			tbSummary.Text+="\r\n";
			int nbObj=0;
			string strObj="";

			for(int i=1;i<tableGridVariableField.RowCount;i++)
			{
				if((bool)tableGridVariableField[0,i])
				{
					strObj+="\t";
					strObj+=(string)tableGridVariableField[1,i];
					strObj+="\r\n";
					nbObj++;
				}
			}
			tbSummary.Text+=rmImport.GetString("NbVarFieldsCreated");
			tbSummary.Text+=" ("+nbObj.ToString()+")";
			tbSummary.Text+="\r\n";
			tbSummary.Text+=strObj;
			tbSummary.Text+="\r\n";

			nbObj=0;
			strObj="";
			for(int i=1;i<tableGridCreateObjects.RowCount;i++)
			{
				if((bool)tableGridCreateObjects[0,i])
				{
					strObj+="\t";
					strObj+=(string)tableGridCreateObjects[2,i];
					strObj+=" : ";
					strObj+=(string)tableGridCreateObjects[1,i];
					strObj+="\r\n";
					nbObj++;
				}
			}
			// Variables are always listed, even when none of them get a label object.
			if(nbObj>0)
			{
				tbSummary.Text+=rmImport.GetString("NbObjectFieldsCreated");
				tbSummary.Text+=" ("+nbObj.ToString()+")";
				tbSummary.Text+="\r\n";
				tbSummary.Text+=strObj;
			}
			else
			{
				tbSummary.Text+=rmImport.GetString("NoObjectCreated");
				tbSummary.Text+="\r\n";

			}
			// remove selction
			tbSummary.SelectionLength = 0;

		}
		#endregion
	}
}
