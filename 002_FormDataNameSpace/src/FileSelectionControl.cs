/*
 * A WinForms user control that lets the user pick either a fixed file or folder path through a
 * file browser, or a variable from a list, and records the choice in a FileSelect. InitFileSelect
 * must be set before the control loads for the initial state to apply. The Load handler builds the
 * browser and the variable list, places them in the selection panel and seeds them from that
 * initial selection. Each selection change rebuilds FileSelection and starts a worker thread that
 * asks GetPreview for an image, which is marshalled back to the UI thread and scaled into the
 * preview box. OK or Cancel sets ControlResult, closes a parent Form if there is one, and sets
 * Closed so that late preview results are dropped.
 */
namespace FormDataNameSpace
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.ComponentModel;
	using System.IO;
	using System.Windows.Forms;
	using FormDataNameSpace ;

	public class FileSelectionControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private FileSelect					initFileSelect;
		/// <summary>
		/// Stays Cancel unless ProcessOk runs; ProcessCancel sets it back to Cancel.
		/// </summary>
		public DialogResult					ControlResult=DialogResult.Cancel;
		/// <summary>
		/// Created in the Load handler, not in InitializeComponent, so it is null until the control
		/// has loaded.
		/// </summary>
		private Dravenex.Windows.Forms.FileBrowser  FileBrowser;
		/// <summary>
		/// Also created in the Load handler; it is filled from the VariableCollection given to the
		/// constructor.
		/// </summary>
		private ListBoxExVariables			ListVariables;
		/// <summary>
		/// Result of the selection, rebuilt by UpdateSelection; it exists from the constructor on
		/// so that InitFileSelect can copy settings into it.
		/// </summary>
		public	FileSelect					FileSelection;
		/// <summary>
		/// Optional callback; it is invoked on the preview worker thread, not on the UI thread.
		/// </summary>
		public	PreviewHandler				GetPreview;
		/// <summary>
		/// True only while ProcessOk is showing its folder and copy message boxes.
		/// </summary>
		private bool						isShowingDlg;
		private System.Windows.Forms.Panel panelPreview;
		private System.Windows.Forms.Panel panelValidation;
		private System.Windows.Forms.PictureBox pictureBoxPreview;
		private System.Windows.Forms.Label labelPreview;
		/// <summary>
		/// Most recent preview worker; each selection change aborts a running one and replaces it.
		/// </summary>
		private System.Threading.Thread		ThreadPreview;
		private System.Windows.Forms.Panel panelView;
		private System.Windows.Forms.RadioButton radioButtonVariable;
		private System.Windows.Forms.RadioButton radioButtonFixed;
		private System.Windows.Forms.Panel panelSelection;
		private System.Windows.Forms.Panel panelValueType;

		public delegate Image PreviewHandler(string PathName);

		public bool	IsShowingDlg
		{
			get
			{
				return isShowingDlg;
			}
			set
			{
				isShowingDlg=value;
			}
						
		}
		/// <summary>
		/// Keeps the reference and copies only Mode, DefaultFolderName and FilterString into
		/// FileSelection; Value and IsVariable come later from UpdateSelection.
		/// </summary>
		public	FileSelect			InitFileSelect
		{
			set
			{
				initFileSelect=value;
				FileSelection.Mode				=	initFileSelect.Mode;
				FileSelection.DefaultFolderName	=	initFileSelect.DefaultFolderName; 
				FileSelection.FilterString		=	initFileSelect.FilterString; 
			}
		}
		public	bool	ShowTypeValue
		{
			set
			{
				this.panelValueType.Visible=value;
			}
		}
		public	bool	ShowPreview
		{
			set
			{
				this.panelPreview.Visible=value;
			}
		}
		private System.ComponentModel.Container components = null;
		private VariableCollection Variables;
		/// <summary>
		/// Set by ProcessOk and ProcessCancel; UpdatePreview and SetPreviewImage check it so a
		/// preview that finishes after closing is discarded.
		/// </summary>
		private	bool	Closed=false;
		public	FileSelectionControl(VariableCollection Variables)
		{
			// This call is required by the Windows.Forms Designer.
			isShowingDlg=false;
			this.Variables=Variables;
			// Created before InitializeComponent and before any InitFileSelect assignment, which
			// writes into it.
			FileSelection=new FileSelect();
			this.Leave+=new EventHandler(this.FileSelectionControl_Leave);
			InitializeComponent();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FileSelectionControl));
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.panelPreview = new System.Windows.Forms.Panel();
			this.pictureBoxPreview = new System.Windows.Forms.PictureBox();
			this.labelPreview = new System.Windows.Forms.Label();
			this.panelValidation = new System.Windows.Forms.Panel();
			this.panelView = new System.Windows.Forms.Panel();
			this.panelSelection = new System.Windows.Forms.Panel();
			this.panelValueType = new System.Windows.Forms.Panel();
			this.radioButtonVariable = new System.Windows.Forms.RadioButton();
			this.radioButtonFixed = new System.Windows.Forms.RadioButton();
			this.panelPreview.SuspendLayout();
			this.panelValidation.SuspendLayout();
			this.panelView.SuspendLayout();
			this.panelValueType.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			this.buttonCancel.AccessibleDescription = resources.GetString("buttonCancel.AccessibleDescription");
			this.buttonCancel.AccessibleName = resources.GetString("buttonCancel.AccessibleName");
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonCancel.Anchor")));
			this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
			this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
			this.buttonCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonCancel.Dock")));
			this.buttonCancel.Enabled = ((bool)(resources.GetObject("buttonCancel.Enabled")));
			this.buttonCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonCancel.FlatStyle")));
			this.buttonCancel.Font = ((System.Drawing.Font)(resources.GetObject("buttonCancel.Font")));
			this.buttonCancel.Image = ((System.Drawing.Image)(resources.GetObject("buttonCancel.Image")));
			this.buttonCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCancel.ImageAlign")));
			this.buttonCancel.ImageIndex = ((int)(resources.GetObject("buttonCancel.ImageIndex")));
			this.buttonCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonCancel.ImeMode")));
			this.buttonCancel.Location = ((System.Drawing.Point)(resources.GetObject("buttonCancel.Location")));
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonCancel.RightToLeft")));
			this.buttonCancel.Size = ((System.Drawing.Size)(resources.GetObject("buttonCancel.Size")));
			this.buttonCancel.TabIndex = ((int)(resources.GetObject("buttonCancel.TabIndex")));
			this.buttonCancel.Text = resources.GetString("buttonCancel.Text");
			this.buttonCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonCancel.TextAlign")));
			this.buttonCancel.Visible = ((bool)(resources.GetObject("buttonCancel.Visible")));
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.AccessibleDescription = resources.GetString("buttonOK.AccessibleDescription");
			this.buttonOK.AccessibleName = resources.GetString("buttonOK.AccessibleName");
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonOK.Anchor")));
			this.buttonOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonOK.BackgroundImage")));
			this.buttonOK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonOK.Dock")));
			this.buttonOK.Enabled = ((bool)(resources.GetObject("buttonOK.Enabled")));
			this.buttonOK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonOK.FlatStyle")));
			this.buttonOK.Font = ((System.Drawing.Font)(resources.GetObject("buttonOK.Font")));
			this.buttonOK.Image = ((System.Drawing.Image)(resources.GetObject("buttonOK.Image")));
			this.buttonOK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOK.ImageAlign")));
			this.buttonOK.ImageIndex = ((int)(resources.GetObject("buttonOK.ImageIndex")));
			this.buttonOK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonOK.ImeMode")));
			this.buttonOK.Location = ((System.Drawing.Point)(resources.GetObject("buttonOK.Location")));
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonOK.RightToLeft")));
			this.buttonOK.Size = ((System.Drawing.Size)(resources.GetObject("buttonOK.Size")));
			this.buttonOK.TabIndex = ((int)(resources.GetObject("buttonOK.TabIndex")));
			this.buttonOK.Text = resources.GetString("buttonOK.Text");
			this.buttonOK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOK.TextAlign")));
			this.buttonOK.Visible = ((bool)(resources.GetObject("buttonOK.Visible")));
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// panelPreview
			// 
			this.panelPreview.AccessibleDescription = resources.GetString("panelPreview.AccessibleDescription");
			this.panelPreview.AccessibleName = resources.GetString("panelPreview.AccessibleName");
			this.panelPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelPreview.Anchor")));
			this.panelPreview.AutoScroll = ((bool)(resources.GetObject("panelPreview.AutoScroll")));
			this.panelPreview.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelPreview.AutoScrollMargin")));
			this.panelPreview.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelPreview.AutoScrollMinSize")));
			this.panelPreview.BackColor = System.Drawing.SystemColors.Control;
			this.panelPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelPreview.BackgroundImage")));
			this.panelPreview.Controls.Add(this.pictureBoxPreview);
			this.panelPreview.Controls.Add(this.labelPreview);
			this.panelPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelPreview.Dock")));
			this.panelPreview.Enabled = ((bool)(resources.GetObject("panelPreview.Enabled")));
			this.panelPreview.Font = ((System.Drawing.Font)(resources.GetObject("panelPreview.Font")));
			this.panelPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelPreview.ImeMode")));
			this.panelPreview.Location = ((System.Drawing.Point)(resources.GetObject("panelPreview.Location")));
			this.panelPreview.Name = "panelPreview";
			this.panelPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelPreview.RightToLeft")));
			this.panelPreview.Size = ((System.Drawing.Size)(resources.GetObject("panelPreview.Size")));
			this.panelPreview.TabIndex = ((int)(resources.GetObject("panelPreview.TabIndex")));
			this.panelPreview.Text = resources.GetString("panelPreview.Text");
			this.panelPreview.Visible = ((bool)(resources.GetObject("panelPreview.Visible")));
			// 
			// pictureBoxPreview
			// 
			this.pictureBoxPreview.AccessibleDescription = resources.GetString("pictureBoxPreview.AccessibleDescription");
			this.pictureBoxPreview.AccessibleName = resources.GetString("pictureBoxPreview.AccessibleName");
			this.pictureBoxPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pictureBoxPreview.Anchor")));
			this.pictureBoxPreview.BackColor = System.Drawing.Color.White;
			this.pictureBoxPreview.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxPreview.BackgroundImage")));
			this.pictureBoxPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pictureBoxPreview.Dock")));
			this.pictureBoxPreview.Enabled = ((bool)(resources.GetObject("pictureBoxPreview.Enabled")));
			this.pictureBoxPreview.Font = ((System.Drawing.Font)(resources.GetObject("pictureBoxPreview.Font")));
			this.pictureBoxPreview.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxPreview.Image")));
			this.pictureBoxPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pictureBoxPreview.ImeMode")));
			this.pictureBoxPreview.Location = ((System.Drawing.Point)(resources.GetObject("pictureBoxPreview.Location")));
			this.pictureBoxPreview.Name = "pictureBoxPreview";
			this.pictureBoxPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pictureBoxPreview.RightToLeft")));
			this.pictureBoxPreview.Size = ((System.Drawing.Size)(resources.GetObject("pictureBoxPreview.Size")));
			this.pictureBoxPreview.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pictureBoxPreview.SizeMode")));
			this.pictureBoxPreview.TabIndex = ((int)(resources.GetObject("pictureBoxPreview.TabIndex")));
			this.pictureBoxPreview.TabStop = false;
			this.pictureBoxPreview.Text = resources.GetString("pictureBoxPreview.Text");
			this.pictureBoxPreview.Visible = ((bool)(resources.GetObject("pictureBoxPreview.Visible")));
			// 
			// labelPreview
			// 
			this.labelPreview.AccessibleDescription = resources.GetString("labelPreview.AccessibleDescription");
			this.labelPreview.AccessibleName = resources.GetString("labelPreview.AccessibleName");
			this.labelPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelPreview.Anchor")));
			this.labelPreview.AutoSize = ((bool)(resources.GetObject("labelPreview.AutoSize")));
			this.labelPreview.BackColor = System.Drawing.SystemColors.Control;
			this.labelPreview.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelPreview.Dock")));
			this.labelPreview.Enabled = ((bool)(resources.GetObject("labelPreview.Enabled")));
			this.labelPreview.Font = ((System.Drawing.Font)(resources.GetObject("labelPreview.Font")));
			this.labelPreview.Image = ((System.Drawing.Image)(resources.GetObject("labelPreview.Image")));
			this.labelPreview.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelPreview.ImageAlign")));
			this.labelPreview.ImageIndex = ((int)(resources.GetObject("labelPreview.ImageIndex")));
			this.labelPreview.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelPreview.ImeMode")));
			this.labelPreview.Location = ((System.Drawing.Point)(resources.GetObject("labelPreview.Location")));
			this.labelPreview.Name = "labelPreview";
			this.labelPreview.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelPreview.RightToLeft")));
			this.labelPreview.Size = ((System.Drawing.Size)(resources.GetObject("labelPreview.Size")));
			this.labelPreview.TabIndex = ((int)(resources.GetObject("labelPreview.TabIndex")));
			this.labelPreview.Text = resources.GetString("labelPreview.Text");
			this.labelPreview.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelPreview.TextAlign")));
			this.labelPreview.Visible = ((bool)(resources.GetObject("labelPreview.Visible")));
			// 
			// panelValidation
			// 
			this.panelValidation.AccessibleDescription = resources.GetString("panelValidation.AccessibleDescription");
			this.panelValidation.AccessibleName = resources.GetString("panelValidation.AccessibleName");
			this.panelValidation.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelValidation.Anchor")));
			this.panelValidation.AutoScroll = ((bool)(resources.GetObject("panelValidation.AutoScroll")));
			this.panelValidation.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelValidation.AutoScrollMargin")));
			this.panelValidation.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelValidation.AutoScrollMinSize")));
			this.panelValidation.BackColor = System.Drawing.SystemColors.Control;
			this.panelValidation.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelValidation.BackgroundImage")));
			this.panelValidation.Controls.Add(this.buttonOK);
			this.panelValidation.Controls.Add(this.buttonCancel);
			this.panelValidation.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelValidation.Dock")));
			this.panelValidation.Enabled = ((bool)(resources.GetObject("panelValidation.Enabled")));
			this.panelValidation.Font = ((System.Drawing.Font)(resources.GetObject("panelValidation.Font")));
			this.panelValidation.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelValidation.ImeMode")));
			this.panelValidation.Location = ((System.Drawing.Point)(resources.GetObject("panelValidation.Location")));
			this.panelValidation.Name = "panelValidation";
			this.panelValidation.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelValidation.RightToLeft")));
			this.panelValidation.Size = ((System.Drawing.Size)(resources.GetObject("panelValidation.Size")));
			this.panelValidation.TabIndex = ((int)(resources.GetObject("panelValidation.TabIndex")));
			this.panelValidation.Text = resources.GetString("panelValidation.Text");
			this.panelValidation.Visible = ((bool)(resources.GetObject("panelValidation.Visible")));
			// 
			// panelView
			// 
			this.panelView.AccessibleDescription = resources.GetString("panelView.AccessibleDescription");
			this.panelView.AccessibleName = resources.GetString("panelView.AccessibleName");
			this.panelView.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelView.Anchor")));
			this.panelView.AutoScroll = ((bool)(resources.GetObject("panelView.AutoScroll")));
			this.panelView.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelView.AutoScrollMargin")));
			this.panelView.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelView.AutoScrollMinSize")));
			this.panelView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelView.BackgroundImage")));
			this.panelView.Controls.Add(this.panelSelection);
			this.panelView.Controls.Add(this.panelValueType);
			this.panelView.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelView.Dock")));
			this.panelView.DockPadding.Bottom = 2;
			this.panelView.DockPadding.Left = 4;
			this.panelView.DockPadding.Right = 2;
			this.panelView.DockPadding.Top = 2;
			this.panelView.Enabled = ((bool)(resources.GetObject("panelView.Enabled")));
			this.panelView.Font = ((System.Drawing.Font)(resources.GetObject("panelView.Font")));
			this.panelView.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelView.ImeMode")));
			this.panelView.Location = ((System.Drawing.Point)(resources.GetObject("panelView.Location")));
			this.panelView.Name = "panelView";
			this.panelView.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelView.RightToLeft")));
			this.panelView.Size = ((System.Drawing.Size)(resources.GetObject("panelView.Size")));
			this.panelView.TabIndex = ((int)(resources.GetObject("panelView.TabIndex")));
			this.panelView.Text = resources.GetString("panelView.Text");
			this.panelView.Visible = ((bool)(resources.GetObject("panelView.Visible")));
			// 
			// panelSelection
			// 
			this.panelSelection.AccessibleDescription = resources.GetString("panelSelection.AccessibleDescription");
			this.panelSelection.AccessibleName = resources.GetString("panelSelection.AccessibleName");
			this.panelSelection.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelSelection.Anchor")));
			this.panelSelection.AutoScroll = ((bool)(resources.GetObject("panelSelection.AutoScroll")));
			this.panelSelection.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelSelection.AutoScrollMargin")));
			this.panelSelection.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelSelection.AutoScrollMinSize")));
			this.panelSelection.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelSelection.BackgroundImage")));
			this.panelSelection.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelSelection.Dock")));
			this.panelSelection.Enabled = ((bool)(resources.GetObject("panelSelection.Enabled")));
			this.panelSelection.Font = ((System.Drawing.Font)(resources.GetObject("panelSelection.Font")));
			this.panelSelection.ForeColor = System.Drawing.Color.Black;
			this.panelSelection.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelSelection.ImeMode")));
			this.panelSelection.Location = ((System.Drawing.Point)(resources.GetObject("panelSelection.Location")));
			this.panelSelection.Name = "panelSelection";
			this.panelSelection.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelSelection.RightToLeft")));
			this.panelSelection.Size = ((System.Drawing.Size)(resources.GetObject("panelSelection.Size")));
			this.panelSelection.TabIndex = ((int)(resources.GetObject("panelSelection.TabIndex")));
			this.panelSelection.Text = resources.GetString("panelSelection.Text");
			this.panelSelection.Visible = ((bool)(resources.GetObject("panelSelection.Visible")));
			// 
			// panelValueType
			// 
			this.panelValueType.AccessibleDescription = resources.GetString("panelValueType.AccessibleDescription");
			this.panelValueType.AccessibleName = resources.GetString("panelValueType.AccessibleName");
			this.panelValueType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelValueType.Anchor")));
			this.panelValueType.AutoScroll = ((bool)(resources.GetObject("panelValueType.AutoScroll")));
			this.panelValueType.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelValueType.AutoScrollMargin")));
			this.panelValueType.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelValueType.AutoScrollMinSize")));
			this.panelValueType.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelValueType.BackgroundImage")));
			this.panelValueType.Controls.Add(this.radioButtonVariable);
			this.panelValueType.Controls.Add(this.radioButtonFixed);
			this.panelValueType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelValueType.Dock")));
			this.panelValueType.Enabled = ((bool)(resources.GetObject("panelValueType.Enabled")));
			this.panelValueType.Font = ((System.Drawing.Font)(resources.GetObject("panelValueType.Font")));
			this.panelValueType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelValueType.ImeMode")));
			this.panelValueType.Location = ((System.Drawing.Point)(resources.GetObject("panelValueType.Location")));
			this.panelValueType.Name = "panelValueType";
			this.panelValueType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelValueType.RightToLeft")));
			this.panelValueType.Size = ((System.Drawing.Size)(resources.GetObject("panelValueType.Size")));
			this.panelValueType.TabIndex = ((int)(resources.GetObject("panelValueType.TabIndex")));
			this.panelValueType.Text = resources.GetString("panelValueType.Text");
			this.panelValueType.Visible = ((bool)(resources.GetObject("panelValueType.Visible")));
			// 
			// radioButtonVariable
			// 
			this.radioButtonVariable.AccessibleDescription = resources.GetString("radioButtonVariable.AccessibleDescription");
			this.radioButtonVariable.AccessibleName = resources.GetString("radioButtonVariable.AccessibleName");
			this.radioButtonVariable.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("radioButtonVariable.Anchor")));
			this.radioButtonVariable.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("radioButtonVariable.Appearance")));
			this.radioButtonVariable.BackColor = System.Drawing.SystemColors.Control;
			this.radioButtonVariable.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("radioButtonVariable.BackgroundImage")));
			this.radioButtonVariable.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioButtonVariable.CheckAlign")));
			this.radioButtonVariable.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("radioButtonVariable.Dock")));
			this.radioButtonVariable.Enabled = ((bool)(resources.GetObject("radioButtonVariable.Enabled")));
			this.radioButtonVariable.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("radioButtonVariable.FlatStyle")));
			this.radioButtonVariable.Font = ((System.Drawing.Font)(resources.GetObject("radioButtonVariable.Font")));
			this.radioButtonVariable.Image = ((System.Drawing.Image)(resources.GetObject("radioButtonVariable.Image")));
			this.radioButtonVariable.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioButtonVariable.ImageAlign")));
			this.radioButtonVariable.ImageIndex = ((int)(resources.GetObject("radioButtonVariable.ImageIndex")));
			this.radioButtonVariable.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("radioButtonVariable.ImeMode")));
			this.radioButtonVariable.Location = ((System.Drawing.Point)(resources.GetObject("radioButtonVariable.Location")));
			this.radioButtonVariable.Name = "radioButtonVariable";
			this.radioButtonVariable.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("radioButtonVariable.RightToLeft")));
			this.radioButtonVariable.Size = ((System.Drawing.Size)(resources.GetObject("radioButtonVariable.Size")));
			this.radioButtonVariable.TabIndex = ((int)(resources.GetObject("radioButtonVariable.TabIndex")));
			this.radioButtonVariable.Text = resources.GetString("radioButtonVariable.Text");
			this.radioButtonVariable.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioButtonVariable.TextAlign")));
			this.radioButtonVariable.Visible = ((bool)(resources.GetObject("radioButtonVariable.Visible")));
			this.radioButtonVariable.CheckedChanged += new System.EventHandler(this.radioButtonVariable_CheckedChanged);
			// 
			// radioButtonFixed
			// 
			this.radioButtonFixed.AccessibleDescription = resources.GetString("radioButtonFixed.AccessibleDescription");
			this.radioButtonFixed.AccessibleName = resources.GetString("radioButtonFixed.AccessibleName");
			this.radioButtonFixed.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("radioButtonFixed.Anchor")));
			this.radioButtonFixed.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("radioButtonFixed.Appearance")));
			this.radioButtonFixed.BackColor = System.Drawing.SystemColors.Control;
			this.radioButtonFixed.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("radioButtonFixed.BackgroundImage")));
			this.radioButtonFixed.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioButtonFixed.CheckAlign")));
			this.radioButtonFixed.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("radioButtonFixed.Dock")));
			this.radioButtonFixed.Enabled = ((bool)(resources.GetObject("radioButtonFixed.Enabled")));
			this.radioButtonFixed.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("radioButtonFixed.FlatStyle")));
			this.radioButtonFixed.Font = ((System.Drawing.Font)(resources.GetObject("radioButtonFixed.Font")));
			this.radioButtonFixed.Image = ((System.Drawing.Image)(resources.GetObject("radioButtonFixed.Image")));
			this.radioButtonFixed.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioButtonFixed.ImageAlign")));
			this.radioButtonFixed.ImageIndex = ((int)(resources.GetObject("radioButtonFixed.ImageIndex")));
			this.radioButtonFixed.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("radioButtonFixed.ImeMode")));
			this.radioButtonFixed.Location = ((System.Drawing.Point)(resources.GetObject("radioButtonFixed.Location")));
			this.radioButtonFixed.Name = "radioButtonFixed";
			this.radioButtonFixed.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("radioButtonFixed.RightToLeft")));
			this.radioButtonFixed.Size = ((System.Drawing.Size)(resources.GetObject("radioButtonFixed.Size")));
			this.radioButtonFixed.TabIndex = ((int)(resources.GetObject("radioButtonFixed.TabIndex")));
			this.radioButtonFixed.Text = resources.GetString("radioButtonFixed.Text");
			this.radioButtonFixed.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("radioButtonFixed.TextAlign")));
			this.radioButtonFixed.Visible = ((bool)(resources.GetObject("radioButtonFixed.Visible")));
			this.radioButtonFixed.CheckedChanged += new System.EventHandler(this.radioButtonFixed_CheckedChanged);
			// 
			// FileSelectionControl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.SystemColors.Control;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.panelView);
			this.Controls.Add(this.panelPreview);
			this.Controls.Add(this.panelValidation);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "FileSelectionControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.Load += new System.EventHandler(this.FileSelectionControl_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FileSelectionControl_KeyDown);
			this.panelPreview.ResumeLayout(false);
			this.panelValidation.ResumeLayout(false);
			this.panelView.ResumeLayout(false);
			this.panelValueType.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Both radio handlers act only for the button that became checked, so the handler of the
		/// button being unchecked does nothing; this one reapplies initFileSelect.Mode to the
		/// browser.
		/// </summary>
		private void radioButtonFixed_CheckedChanged(object sender, System.EventArgs e)
		{
			if(radioButtonFixed.Checked)
			{
				ListVariables.Visible=false;
				FileBrowser.Visible=true;
				FileBrowser.Mode=initFileSelect.Mode;
			}
		}

		private void radioButtonVariable_CheckedChanged(object sender, System.EventArgs e)
		{
			if(radioButtonVariable.Checked)
			{
				FileBrowser.Visible=false;
				ListVariables.Visible=true;
			}
		}

		private void FileSelectionControl_Load(object sender, System.EventArgs e)
		{
			// && binds tighter than ||, so this means Win32Windows, or NT with major version 4;
			// for example NT 5.1 takes the else branch.
			if(System.Environment.OSVersion.Platform==PlatformID.Win32Windows
				||System.Environment.OSVersion.Platform==PlatformID.Win32NT
				&& System.Environment.OSVersion.Version.Major==4)
				FileBrowser=new Dravenex.Windows.Forms.FileBrowser98NT();
			else
				FileBrowser=new Dravenex.Windows.Forms.FileBrowser();
			
			// A changed selection refreshes FileSelection and the preview, while a chosen file
			// goes straight to ProcessOk.
			FileBrowser.SelectedFileChanged+=new Dravenex.Windows.Forms.FileBrowser.FileEventHandler(this.FileBrowser_SelectedFileChanged);
			FileBrowser.SelectedFileChoosed+=new Dravenex.Windows.Forms.FileBrowser.FileEventHandler(this.FileBrowser_SelectedFileChoosed);
			FileBrowser.Visible=false;

			ListVariables=new ListBoxExVariables(Variables);
			ListVariables.BorderStyle=BorderStyle.FixedSingle;
			ListVariables.FitWidthToItems=false;
			ListVariables.FitHeightToItems=false;
			ListVariables.Visible=false;
			ListVariables.SelectedValueChanged+=new EventHandler(this.ListVariables_SelectedValueChanged);
			ListVariables.DoubleClick+=new EventHandler(this.ListVariables_DoubleClick);

			if(initFileSelect!=null)
			{
				FileBrowser.FilterString=initFileSelect.FilterString;
				// For a variable, the browser still opens on the default folder so a switch to the
				// fixed choice starts there.
				if(initFileSelect.IsVariable)
				{
					ListVariables.Select(initFileSelect.Value );
					FileBrowser.FolderPath=initFileSelect.DefaultFolderPath;
				}
				else
				{
					// In File mode the path is split after its last backslash: C:\Data\a.txt gives
					// folder C:\Data\ and file a.txt. Folder mode, or a path without a backslash,
					// uses the whole path as the folder.
					string	Path=initFileSelect.GetFullPathName(null);
					int		Index=0;
					if(Path!=null)
					{
						if(initFileSelect.Mode==FileSelect.enumMode.File && (Index=Path.LastIndexOf('\\'))!=-1)
						{
							string	PathName=Path.Substring(0,Index+1);
							FileBrowser.FolderPath=PathName;
							FileBrowser.FileSelectedName=Path.Substring(Index+1);
						}
						else
							FileBrowser.FolderPath=Path;
					}
					else
					{
						FileBrowser.FolderPath=initFileSelect.DefaultFolderPath;
					}
				}
			}
			// The browser is docked to fill the panel, while the list only gets the panel's size
			// at load time.
			this.panelSelection.Controls.Add(FileBrowser);
			FileBrowser.Location=new Point(0,0);
			FileBrowser.Size=this.panelSelection.Size;
			FileBrowser.Dock=DockStyle.Fill;

			this.panelSelection.Controls.Add(ListVariables);
			ListVariables.Location=new Point(0,0);
			ListVariables.Size=this.panelSelection.Size;

			// Setting Checked fires the CheckedChanged handlers, which make one of the two views
			// visible; without initFileSelect neither radio is checked and both views stay hidden.
			if(initFileSelect!=null)
			{
				radioButtonFixed.Checked=!initFileSelect.IsVariable;
				radioButtonVariable.Checked=initFileSelect.IsVariable;
				// &= can only hide the preview: it stays visible only if it already was and the
				// mode is File.
				this.panelPreview.Visible&=initFileSelect.Mode==FileSelect.enumMode.File;
			}
			if(!this.panelPreview.Visible)
				this.Width-=(this.panelPreview.Width-2);
		}

		/// <summary>
		/// UpdateSelection runs first so the worker reads the current FileSelection.Value; any
		/// exception from aborting the old worker is ignored.
		/// </summary>
		private void FileBrowser_SelectedFileChanged(string FileName)
		{
			UpdateSelection();
			try
			{
				if(ThreadPreview!=null && ThreadPreview.ThreadState==System.Threading.ThreadState.Running)
					ThreadPreview.Abort();
			}
			catch(Exception)
			{
			}
			ThreadPreview  = new System.Threading.Thread(new System.Threading.ThreadStart(UpdatePreview));
			ThreadPreview.Start();
		}

		/// <summary>
		/// A chosen file ends the selection, so the preview worker is stopped and none is
		/// restarted.
		/// </summary>
		private void FileBrowser_SelectedFileChoosed(string FileName)
		{
			try
			{
				if(ThreadPreview!=null && ThreadPreview.ThreadState==System.Threading.ThreadState.Running)
					ThreadPreview.Abort();
			}
			catch(Exception)
			{
			}
			ProcessOk();
		}

		private void ListVariables_SelectedValueChanged(object sender, System.EventArgs e)
		{
			UpdateSelection();
			// Preview is done in a reader thread
			try
			{
				if(ThreadPreview!=null && ThreadPreview.ThreadState==System.Threading.ThreadState.Running)
					ThreadPreview.Abort();
			}
			catch(Exception)
			{
			}
			ThreadPreview  = new System.Threading.Thread(new System.Threading.ThreadStart(UpdatePreview));
			ThreadPreview.Start();
		}
		/// <summary>
		/// Builds FileSelection from whichever radio is checked; with neither checked it takes the
		/// variable branch.
		/// </summary>
		private void UpdateSelection()
		{
			if(radioButtonFixed.Checked)
			{
				// It is a file or folder
				FileSelection.IsVariable=false;
				string		PathName=FileBrowser.FolderPath;
				// Ensures a trailing backslash: C:\Data becomes C:\Data\.
				if(PathName.Substring(PathName.Length-1,1)!="\\")
					PathName+="\\";
				if(FileSelection.Mode==FileSelect.enumMode.File)
				{
					// File mode stores folder plus file name, or null when no file is selected.
					if(FileBrowser.FileSelectedName!=null && FileBrowser.FileSelectedName!=string.Empty)
						FileSelection.Value=PathName+FileBrowser.FileSelectedName;
					else
						FileSelection.Value=null;
				}
				else if(FileSelection.Mode==FileSelect.enumMode.Folder)
				{
					if(FileBrowser.FolderPath!=null)
					{
						// Folder mode stores the folder plus any selected subfolder: C:\Data\ and
						// Sub give C:\Data\Sub\.
						FileSelection.Value=PathName;
						if(FileBrowser.FolderSelectedName!=null)
							FileSelection.Value+=FileBrowser.FolderSelectedName+"\\";
					}
					else
						FileSelection.Value=null;
				}
			}
			else
			{
				// It is a variable
				FileSelection.IsVariable=true;
				// The stored value is the list item's text, not a resolved path.
				if(ListVariables.SelectedItem!=null)
					FileSelection.Value=ListVariables.SelectedItem.ToString();
				else
					FileSelection.Value=null;
			}
		}

		/// <summary>
		/// Runs on the worker thread; a variable is resolved through GetFullPathName before it is
		/// passed to GetPreview, while a fixed value, which may be null, is passed as it is.
		/// </summary>
		private void UpdatePreview()
		{	
			if(GetPreview!=null && !Closed)
			{
				Image	image=null;
			
				if(!FileSelection.IsVariable)
					image=GetPreview.Invoke(FileSelection.Value);
				else
					image=GetPreview.Invoke(FileSelection.GetFullPathName(SharedDatas.FormDesigned));
			
				if(image!=null)
				{
					try
					{
						// Invoke runs SetPreviewImage on the UI thread; if that fails with
						// InvalidOperationException, the image is disposed here instead.
						this.Invoke(new SetPreviewImageHandler(SetPreviewImage),new object[]{image});
					}
					catch(InvalidOperationException)
					{
						image.Dispose();
					}
				}
			}
		}

		private delegate void SetPreviewImageHandler(Image image);

		/// <summary>
		/// Always disposes the image it is given; the picture box gets a new scaled bitmap from
		/// FixedSize.
		/// </summary>
		private void SetPreviewImage(Image image)
		{
			if(!Closed && !pictureBoxPreview.IsDisposed)
				pictureBoxPreview.Image=FixedSize(image,pictureBoxPreview.Width,pictureBoxPreview.Height,pictureBoxPreview.BackColor);
			image.Dispose();
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged (e);
			// The control takes its parent's font, which triggers OnFontChanged.
			if(this.Parent!=null)
				this.Font=this.Parent.Font;
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged (e);
			// Every font change gives the two radios and the preview label a new bold copy of the
			// control's font.
			this.radioButtonFixed.Font=new Font(this.Font,FontStyle.Bold);
			this.radioButtonVariable.Font=new Font(this.Font,FontStyle.Bold);
			this.labelPreview.Font=new Font(this.Font,FontStyle.Bold);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
		}


		/// <summary>
		/// Create a thumbnail and center it on a picture filled with the given background color
		/// </summary>
		public Image FixedSize(Image imgPhoto, int Width, int Height,Color BackGround)
		{
			if(imgPhoto!=null)
			{
				int sourceWidth = imgPhoto.Width;
				int sourceHeight = imgPhoto.Height;
				int sourceX = 0;
				int sourceY = 0;
				int destX = 0;
				int destY = 0;
 
				float nPercent = 0;
				float nPercentW = 0;
				float nPercentH = 0;
 
				nPercentW = ((float)Width / (float)sourceWidth);
				nPercentH = ((float)Height / (float)sourceHeight);
				// The smaller ratio is used so the whole image fits, and the other axis is
				// centred: 400x200 into 100x100 gives ratios 0.25 and 0.5, so nPercent is 0.25,
				// the drawn size is 100x50 and destY is (100-50)/2 = 25.
				if (nPercentH < nPercentW)
				{
					nPercent = nPercentH;
					destX = System.Convert.ToInt16((Width - (sourceWidth * nPercent)) / 2);
				}
				else
				{
					nPercent = nPercentW;
					destY = System.Convert.ToInt16((Height - (sourceHeight * nPercent)) / 2);
				}

				int destWidth = (int)(sourceWidth * nPercent);
				int destHeight = (int)(sourceHeight * nPercent);
 
				// The bitmap always has the full target size; the background colour fills the
				// margins.
				Bitmap bmPhoto = new Bitmap(Width, Height, 
					System.Drawing.Imaging.PixelFormat.Format24bppRgb);
				bmPhoto.SetResolution(imgPhoto.HorizontalResolution, 
					imgPhoto.VerticalResolution);
 
				Graphics grPhoto = Graphics.FromImage(bmPhoto);
				grPhoto.Clear(BackGround);
				grPhoto.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
 
				grPhoto.DrawImage(imgPhoto, 
					new Rectangle(destX, destY, destWidth, destHeight), 
					new Rectangle(sourceX, sourceY, sourceWidth, sourceHeight), 
					GraphicsUnit.Pixel);
				grPhoto.Dispose();
				// The caller owns the returned bitmap; null input returns null.
				return bmPhoto;
			}
			else
				return null;
		}


		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			ProcessOk();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			ProcessCancel();
		}

		/// <summary>
		/// In File mode, the browser folder and the default folder are compared in upper case with
		/// one trailing backslash removed: c:\data\sub\ against C:\Data gives C:\DATA\SUB and
		/// C:\DATA, a prefix match, so no prompt appears.
		/// </summary>
		private void ProcessOk()
		{
			UpdateSelection();
			if(FileSelection.Mode==FileSelect.enumMode.File)
			{
				string		selPath=this.FileBrowser.FolderPath.ToUpper();
				if(selPath.EndsWith(@"\"))
					selPath=selPath.Substring(0,selPath.Length-1);
				string		defPath=FileSelection.DefaultFolderPath.ToUpper();
				if(defPath.EndsWith(@"\"))
					defPath=defPath.Substring(0,defPath.Length-1);
					
				// A fixed file outside the default folder may be copied into it.
				if(!FileSelection.IsVariable && !selPath.StartsWith(defPath))
				{
					string	Message=SharedDatas.Resources.GetString("NotMatchDefaultFolder");
					string	Caption=SharedDatas.Resources.GetString("Directory");
					MessageBoxButtons	Buttons=MessageBoxButtons.YesNo;
					MessageBoxIcon		Icone=MessageBoxIcon.Question;
					MessageBoxDefaultButton DefaultButton=MessageBoxDefaultButton.Button1;
					isShowingDlg=true ;
					if(MessageBox.Show (this,Message,Caption,Buttons,Icone,DefaultButton)==DialogResult.Yes)
					{
						// The target is the default folder plus the selected file name; an
						// existing file there needs a second confirmation.
						string	defFilePath=FileSelection.DefaultFolderPath;
						if(!defFilePath.EndsWith(@"\"))
							defFilePath+=@"\";
						defFilePath+=this.FileBrowser.FileSelectedName;
						bool	Replace=true ;
						if (File.Exists (defFilePath)) 
						{
							Message=SharedDatas.Resources.GetString("DefaultDirectoryFileExistReplacement");
							Caption=SharedDatas.Resources.GetString("DefaultDirectoryFileExist");
							Replace=MessageBox.Show (this,Message,Caption,MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1)==DialogResult.Yes ;
						}
						if(Replace)
						{
							try
							{
								// The copy overwrites; only after it succeeds does Value point to
								// the copy, and after an error Value keeps the original path.
								File.Copy(FileSelection.Value,defFilePath,true);
								FileSelection.Value=defFilePath;
							}
							catch(Exception)
							{
								Message=SharedDatas.Resources.GetString("CanNotReplaceLockedFile");
								Caption=SharedDatas.Resources.GetString("LockedFile");
								MessageBox.Show (this,Message,Caption,MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
							}
						}
					}
					isShowingDlg=false ;
				}
			}
			// OK is set whether the copy was offered, declined or failed.
			ControlResult=DialogResult.OK;
			if(this.Parent is Form)
				((Form)this.Parent).Close();
			this.Closed=true;
		}
		/// <summary>
		/// FileSelection is left as the last UpdateSelection made it.
		/// </summary>
		private void ProcessCancel()
		{
			ControlResult=DialogResult.Cancel;
			if(this.Parent is Form)
				((Form)this.Parent).Close();
			this.Closed=true;
		}

		private void ListVariables_DoubleClick(object sender, System.EventArgs e)
		{
			ProcessOk();
		}

		private void FileSelectionControl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		
		}

		private void FileSelectionControl_Leave(object sender, System.EventArgs e)
		{
		
		}

		private void panelPreview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Fills the sender panel with a grey gradient at 45 degrees, laid out over the
			// control's whole client rectangle.
			LinearGradientBrush		br=new LinearGradientBrush(this.ClientRectangle,Color.FromArgb(128,128,128),Color.FromArgb(210,210,210),45,true);
			e.Graphics.FillRectangle(br,((Panel)sender).ClientRectangle);
		}

		private void labelPreview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
	
		}

		private void panelSelection_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			LinearGradientBrush		br=new LinearGradientBrush(this.ClientRectangle,Color.FromArgb(128,128,128),Color.FromArgb(210,210,210),45,true);
			e.Graphics.FillRectangle(br,((Panel)sender).ClientRectangle);
		}

	}
}
