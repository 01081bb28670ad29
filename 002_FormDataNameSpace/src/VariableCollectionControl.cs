/*
 * Edits one VariableCollection through two grids: form variables, which the user can add, rename
 * and delete, and label variables, which the user can import from a document or delete. Either the
 * constructor or the Variables setter copies the label variables that are neither form nor
 * imported variables into CurrentLabelVariables. OnLoad then builds the grid columns and fills
 * both grids from Variables. Importing reaches the connection object only through reflection, by
 * looking up its methods by name. OK clears Variables and rebuilds it from the grid rows, taking
 * IsImported and Value from the copied label variables, while ControlResult and IsShowingDlg tell
 * the host how the control closed and whether a modal dialog is open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

using Dravenex.Windows.Forms;

namespace FormDataNameSpace
{
  /// <summary>
  /// Control used to edit the form variables and the label variables.
  /// </summary>
	public class VariableCollectionControl : System.Windows.Forms.UserControl
	{
		#region Data
		private System.Data.DataColumn dataColumnLabelVarName;
		private System.Data.DataTable dataTableLabelVariables;
		private System.Data.DataColumn dataColumnLabelVarDefValue;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.GroupBox groupBoxFormVariables;
		private System.Windows.Forms.Button buttonDeleteFormVar;
		private System.Windows.Forms.Button buttonAddFormVar;
		private Dravenex.Windows.Forms.TableGrid tableGridFormVariables;
		private System.Windows.Forms.GroupBox groupBoxLabelVariables;
		private System.Windows.Forms.Button buttonDeleteLabelVar;
		private System.Windows.Forms.Button buttonImportLabelVar;
		private Dravenex.Windows.Forms.TableGrid tableGridLabelVariables;
		object					formDocument;
		/// <summary>
		/// Its methods are looked up by name on typeConnection when importing, so typeConnection
		/// has to describe this object's type.
		/// </summary>
		object					connection;
		VariableCollection	variables;
		System.Type typeConnection;

		/// <summary>
		/// These are set in OnLoad to 0, 1 and 2, and both grids use them because both are built
		/// with the same column order.
		/// </summary>
		private int MarkCol;
		private int NameCol;
		private int DefValueCol;

		/// <summary>
		/// OnLoad resets this to Cancel, and only the OK button sets it to OK.
		/// </summary>
		DialogResult controlResult;
		/// <summary>
		/// This is true only while a file dialog or error message box opened by this control is
		/// showing.
		/// </summary>
		bool isShowingDlg;
		/// <summary>
		/// The form variable's name as it was when editing began; EndEditing puts it back if the
		/// edited name turns out to be a duplicate.
		/// </summary>
		string oldVarName;
		/// <summary>
		/// The form grid row that the editing handlers act on; while a row is being added it points
		/// at the new row instead of the selected row.
		/// </summary>
		int RowEdited=-1;
		bool IsAddingRow=false;

		ResourceManager	   resources;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion

		public VariableCollectionControl()
		{
		  // This call is required by the Windows.Forms Designer.
		  InitializeComponent();
		}

		/// <summary>
		/// Connect must not be null, because GetType is called on it. The label copy is made before
		/// the connection is stored, which is fine because InitCurrentLabelVariables does not use
		/// the connection.
		/// </summary>
		public VariableCollectionControl(VariableCollection Variables, object Connect):this()
		{
		  variables = Variables;
		  InitCurrentLabelVariables();
		  connection = Connect;
		  typeConnection = connection.GetType();
		}

		#region Properties
		[Browsable(false)]
		public object FormDocument
		{
		  get { return formDocument; }
		  set { formDocument = value; }
		}

		[Browsable(false)]
		public object Connection
		{
		  get { return connection; }
		  set
		  {
			// Setting null leaves typeConnection holding the previous type.
			connection = value;
			if (connection != null)
			  typeConnection = connection.GetType();
		  }
		}

		[Browsable(false)]
		public VariableCollection Variables
		{
			get { return variables; }
			set
			{
				// This only rebuilds the label copy; the grids are filled in OnLoad, so setting
				// this after loading does not refill them.
				variables = value;
				InitCurrentLabelVariables();
			}
		}

		/// <summary>
		/// Holds new Variable objects, not the caller's, so marking one as imported leaves
		/// Variables unchanged until OK rebuilds the collection. Entries are looked up by name in
		/// the import and OK handlers.
		/// </summary>
		VariableCollection CurrentLabelVariables;

		public void InitCurrentLabelVariables()
		{
			CurrentLabelVariables = new VariableCollection();
			if (variables != null)
			{
				Variable Var;
				foreach( Variable v in variables )
				{
					if (!v.IsFormVariable && !v.IsImported)
					{
						Var = new Variable();
						Var.IsFormVariable = false;
						Var.IsImported = false;
						Var.Name = v.Name;
						Var.DefaultValue = v.DefaultValue;
						Var.Value = v.Value;
						CurrentLabelVariables.Add(Var);
					}
				}
			}
		}

		#endregion

		#region Override functions
		/// <summary>
		/// OnLoad: call to intialyze Vars and Forms Grids
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
		  // Defaults are set before base.OnLoad raises Load, and the editing handlers are attached
		  // only after InitVariablesGrids has created the resources that duplicate-name messages
		  // need.
		  controlResult = System.Windows.Forms.DialogResult.Cancel;
		  isShowingDlg = false;
		  MarkCol = 0;
		  NameCol = 1;
		  DefValueCol = 2;

		  base.OnLoad (e);
		  InitVariablesGrids();
          tableGridFormVariables.BeginEditing += new System.EventHandler(this.tableGridFormVariables_BeginEditing);
          tableGridFormVariables.EndEditing += new System.EventHandler(this.tableGridFormVariables_EndEditing);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(VariableCollectionControl));
			this.dataTableLabelVariables = new System.Data.DataTable();
			this.dataColumnLabelVarName = new System.Data.DataColumn();
			this.dataColumnLabelVarDefValue = new System.Data.DataColumn();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.groupBoxFormVariables = new System.Windows.Forms.GroupBox();
			this.buttonDeleteFormVar = new System.Windows.Forms.Button();
			this.buttonAddFormVar = new System.Windows.Forms.Button();
			this.tableGridFormVariables = new Dravenex.Windows.Forms.TableGrid();
			this.groupBoxLabelVariables = new System.Windows.Forms.GroupBox();
			this.buttonDeleteLabelVar = new System.Windows.Forms.Button();
			this.buttonImportLabelVar = new System.Windows.Forms.Button();
			this.tableGridLabelVariables = new Dravenex.Windows.Forms.TableGrid();
			((System.ComponentModel.ISupportInitialize)(this.dataTableLabelVariables)).BeginInit();
			this.groupBoxFormVariables.SuspendLayout();
			this.groupBoxLabelVariables.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataTableLabelVariables
			// 
			this.dataTableLabelVariables.Columns.AddRange(new System.Data.DataColumn[] {
                                                                                         this.dataColumnLabelVarName,
                                                                                         this.dataColumnLabelVarDefValue});
			this.dataTableLabelVariables.TableName = "TableLabelVariables";
			// 
			// dataColumnLabelVarName
			// 
			this.dataColumnLabelVarName.ColumnName = "Name";
			// 
			// dataColumnLabelVarDefValue
			// 
			this.dataColumnLabelVarDefValue.ColumnName = "Default Value";
			// 
			// buttonCancel
			// 
			this.buttonCancel.AccessibleDescription = resources.GetString("buttonCancel.AccessibleDescription");
			this.buttonCancel.AccessibleName = resources.GetString("buttonCancel.AccessibleName");
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonCancel.Anchor")));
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
			// groupBoxFormVariables
			// 
			this.groupBoxFormVariables.AccessibleDescription = resources.GetString("groupBoxFormVariables.AccessibleDescription");
			this.groupBoxFormVariables.AccessibleName = resources.GetString("groupBoxFormVariables.AccessibleName");
			this.groupBoxFormVariables.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxFormVariables.Anchor")));
			this.groupBoxFormVariables.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxFormVariables.BackgroundImage")));
			this.groupBoxFormVariables.Controls.Add(this.buttonDeleteFormVar);
			this.groupBoxFormVariables.Controls.Add(this.buttonAddFormVar);
			this.groupBoxFormVariables.Controls.Add(this.tableGridFormVariables);
			this.groupBoxFormVariables.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxFormVariables.Dock")));
			this.groupBoxFormVariables.Enabled = ((bool)(resources.GetObject("groupBoxFormVariables.Enabled")));
			this.groupBoxFormVariables.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxFormVariables.Font")));
			this.groupBoxFormVariables.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxFormVariables.ImeMode")));
			this.groupBoxFormVariables.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxFormVariables.Location")));
			this.groupBoxFormVariables.Name = "groupBoxFormVariables";
			this.groupBoxFormVariables.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxFormVariables.RightToLeft")));
			this.groupBoxFormVariables.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxFormVariables.Size")));
			this.groupBoxFormVariables.TabIndex = ((int)(resources.GetObject("groupBoxFormVariables.TabIndex")));
			this.groupBoxFormVariables.TabStop = false;
			this.groupBoxFormVariables.Text = resources.GetString("groupBoxFormVariables.Text");
			this.groupBoxFormVariables.Visible = ((bool)(resources.GetObject("groupBoxFormVariables.Visible")));
			// 
			// buttonDeleteFormVar
			// 
			this.buttonDeleteFormVar.AccessibleDescription = resources.GetString("buttonDeleteFormVar.AccessibleDescription");
			this.buttonDeleteFormVar.AccessibleName = resources.GetString("buttonDeleteFormVar.AccessibleName");
			this.buttonDeleteFormVar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonDeleteFormVar.Anchor")));
			this.buttonDeleteFormVar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonDeleteFormVar.BackgroundImage")));
			this.buttonDeleteFormVar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonDeleteFormVar.Dock")));
			this.buttonDeleteFormVar.Enabled = ((bool)(resources.GetObject("buttonDeleteFormVar.Enabled")));
			this.buttonDeleteFormVar.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonDeleteFormVar.FlatStyle")));
			this.buttonDeleteFormVar.Font = ((System.Drawing.Font)(resources.GetObject("buttonDeleteFormVar.Font")));
			this.buttonDeleteFormVar.Image = ((System.Drawing.Image)(resources.GetObject("buttonDeleteFormVar.Image")));
			this.buttonDeleteFormVar.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonDeleteFormVar.ImageAlign")));
			this.buttonDeleteFormVar.ImageIndex = ((int)(resources.GetObject("buttonDeleteFormVar.ImageIndex")));
			this.buttonDeleteFormVar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonDeleteFormVar.ImeMode")));
			this.buttonDeleteFormVar.Location = ((System.Drawing.Point)(resources.GetObject("buttonDeleteFormVar.Location")));
			this.buttonDeleteFormVar.Name = "buttonDeleteFormVar";
			this.buttonDeleteFormVar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonDeleteFormVar.RightToLeft")));
			this.buttonDeleteFormVar.Size = ((System.Drawing.Size)(resources.GetObject("buttonDeleteFormVar.Size")));
			this.buttonDeleteFormVar.TabIndex = ((int)(resources.GetObject("buttonDeleteFormVar.TabIndex")));
			this.buttonDeleteFormVar.Text = resources.GetString("buttonDeleteFormVar.Text");
			this.buttonDeleteFormVar.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonDeleteFormVar.TextAlign")));
			this.buttonDeleteFormVar.Visible = ((bool)(resources.GetObject("buttonDeleteFormVar.Visible")));
			this.buttonDeleteFormVar.Click += new System.EventHandler(this.buttonDeleteFormVar_Click);
			// 
			// buttonAddFormVar
			// 
			this.buttonAddFormVar.AccessibleDescription = resources.GetString("buttonAddFormVar.AccessibleDescription");
			this.buttonAddFormVar.AccessibleName = resources.GetString("buttonAddFormVar.AccessibleName");
			this.buttonAddFormVar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonAddFormVar.Anchor")));
			this.buttonAddFormVar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonAddFormVar.BackgroundImage")));
			this.buttonAddFormVar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonAddFormVar.Dock")));
			this.buttonAddFormVar.Enabled = ((bool)(resources.GetObject("buttonAddFormVar.Enabled")));
			this.buttonAddFormVar.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonAddFormVar.FlatStyle")));
			this.buttonAddFormVar.Font = ((System.Drawing.Font)(resources.GetObject("buttonAddFormVar.Font")));
			this.buttonAddFormVar.Image = ((System.Drawing.Image)(resources.GetObject("buttonAddFormVar.Image")));
			this.buttonAddFormVar.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonAddFormVar.ImageAlign")));
			this.buttonAddFormVar.ImageIndex = ((int)(resources.GetObject("buttonAddFormVar.ImageIndex")));
			this.buttonAddFormVar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonAddFormVar.ImeMode")));
			this.buttonAddFormVar.Location = ((System.Drawing.Point)(resources.GetObject("buttonAddFormVar.Location")));
			this.buttonAddFormVar.Name = "buttonAddFormVar";
			this.buttonAddFormVar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonAddFormVar.RightToLeft")));
			this.buttonAddFormVar.Size = ((System.Drawing.Size)(resources.GetObject("buttonAddFormVar.Size")));
			this.buttonAddFormVar.TabIndex = ((int)(resources.GetObject("buttonAddFormVar.TabIndex")));
			this.buttonAddFormVar.Text = resources.GetString("buttonAddFormVar.Text");
			this.buttonAddFormVar.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonAddFormVar.TextAlign")));
			this.buttonAddFormVar.Visible = ((bool)(resources.GetObject("buttonAddFormVar.Visible")));
			this.buttonAddFormVar.Click += new System.EventHandler(this.buttonAddFormVar_Click);
			// 
			// tableGridFormVariables
			// 
			this.tableGridFormVariables.AccessibleDescription = resources.GetString("tableGridFormVariables.AccessibleDescription");
			this.tableGridFormVariables.AccessibleName = resources.GetString("tableGridFormVariables.AccessibleName");
			this.tableGridFormVariables.AlternateColor = System.Drawing.SystemColors.Window;
			this.tableGridFormVariables.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tableGridFormVariables.Anchor")));
			this.tableGridFormVariables.AutoScroll = ((bool)(resources.GetObject("tableGridFormVariables.AutoScroll")));
			this.tableGridFormVariables.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tableGridFormVariables.AutoScrollMargin")));
			this.tableGridFormVariables.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tableGridFormVariables.AutoScrollMinSize")));
			this.tableGridFormVariables.BackColor = System.Drawing.SystemColors.Window;
			this.tableGridFormVariables.BackgroundColor = System.Drawing.SystemColors.Window;
			this.tableGridFormVariables.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tableGridFormVariables.BackgroundImage")));
			this.tableGridFormVariables.BorderStyle = Dravenex.Windows.Forms.BorderStyle.Single;
			this.tableGridFormVariables.CaptionColor = System.Drawing.SystemColors.ControlLight;
			this.tableGridFormVariables.Col = 0;
			this.tableGridFormVariables.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tableGridFormVariables.Dock")));
			this.tableGridFormVariables.Enabled = ((bool)(resources.GetObject("tableGridFormVariables.Enabled")));
			this.tableGridFormVariables.Flat = false;
			this.tableGridFormVariables.Font = ((System.Drawing.Font)(resources.GetObject("tableGridFormVariables.Font")));
			this.tableGridFormVariables.GridColor = System.Drawing.SystemColors.ControlLight;
			this.tableGridFormVariables.HighLightColor = System.Drawing.SystemColors.Highlight;
			this.tableGridFormVariables.HighLightColorText = System.Drawing.SystemColors.ControlText;
			this.tableGridFormVariables.HorizontalGrid = true;
			this.tableGridFormVariables.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tableGridFormVariables.ImeMode")));
			this.tableGridFormVariables.IsEdited = false;
			this.tableGridFormVariables.Location = ((System.Drawing.Point)(resources.GetObject("tableGridFormVariables.Location")));
			this.tableGridFormVariables.Name = "tableGridFormVariables";
			this.tableGridFormVariables.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tableGridFormVariables.RightToLeft")));
			this.tableGridFormVariables.Row = 0;
			this.tableGridFormVariables.RowCount = 0;
			this.tableGridFormVariables.RowHeight = 17;
			this.tableGridFormVariables.RowSelection = true;
			this.tableGridFormVariables.Size = ((System.Drawing.Size)(resources.GetObject("tableGridFormVariables.Size")));
			this.tableGridFormVariables.TabIndex = ((int)(resources.GetObject("tableGridFormVariables.TabIndex")));
			this.tableGridFormVariables.UseCaption = true;
			this.tableGridFormVariables.UseHScrollBar = true;
			this.tableGridFormVariables.UseVScrollBar = true;
			this.tableGridFormVariables.VerticalGrid = true;
			this.tableGridFormVariables.Visible = ((bool)(resources.GetObject("tableGridFormVariables.Visible")));
			// 
			// groupBoxLabelVariables
			// 
			this.groupBoxLabelVariables.AccessibleDescription = resources.GetString("groupBoxLabelVariables.AccessibleDescription");
			this.groupBoxLabelVariables.AccessibleName = resources.GetString("groupBoxLabelVariables.AccessibleName");
			this.groupBoxLabelVariables.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxLabelVariables.Anchor")));
			this.groupBoxLabelVariables.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxLabelVariables.BackgroundImage")));
			this.groupBoxLabelVariables.Controls.Add(this.buttonDeleteLabelVar);
			this.groupBoxLabelVariables.Controls.Add(this.buttonImportLabelVar);
			this.groupBoxLabelVariables.Controls.Add(this.tableGridLabelVariables);
			this.groupBoxLabelVariables.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxLabelVariables.Dock")));
			this.groupBoxLabelVariables.Enabled = ((bool)(resources.GetObject("groupBoxLabelVariables.Enabled")));
			this.groupBoxLabelVariables.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxLabelVariables.Font")));
			this.groupBoxLabelVariables.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxLabelVariables.ImeMode")));
			this.groupBoxLabelVariables.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxLabelVariables.Location")));
			this.groupBoxLabelVariables.Name = "groupBoxLabelVariables";
			this.groupBoxLabelVariables.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxLabelVariables.RightToLeft")));
			this.groupBoxLabelVariables.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxLabelVariables.Size")));
			this.groupBoxLabelVariables.TabIndex = ((int)(resources.GetObject("groupBoxLabelVariables.TabIndex")));
			this.groupBoxLabelVariables.TabStop = false;
			this.groupBoxLabelVariables.Text = resources.GetString("groupBoxLabelVariables.Text");
			this.groupBoxLabelVariables.Visible = ((bool)(resources.GetObject("groupBoxLabelVariables.Visible")));
			// 
			// buttonDeleteLabelVar
			// 
			this.buttonDeleteLabelVar.AccessibleDescription = resources.GetString("buttonDeleteLabelVar.AccessibleDescription");
			this.buttonDeleteLabelVar.AccessibleName = resources.GetString("buttonDeleteLabelVar.AccessibleName");
			this.buttonDeleteLabelVar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonDeleteLabelVar.Anchor")));
			this.buttonDeleteLabelVar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonDeleteLabelVar.BackgroundImage")));
			this.buttonDeleteLabelVar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonDeleteLabelVar.Dock")));
			this.buttonDeleteLabelVar.Enabled = ((bool)(resources.GetObject("buttonDeleteLabelVar.Enabled")));
			this.buttonDeleteLabelVar.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonDeleteLabelVar.FlatStyle")));
			this.buttonDeleteLabelVar.Font = ((System.Drawing.Font)(resources.GetObject("buttonDeleteLabelVar.Font")));
			this.buttonDeleteLabelVar.Image = ((System.Drawing.Image)(resources.GetObject("buttonDeleteLabelVar.Image")));
			this.buttonDeleteLabelVar.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonDeleteLabelVar.ImageAlign")));
			this.buttonDeleteLabelVar.ImageIndex = ((int)(resources.GetObject("buttonDeleteLabelVar.ImageIndex")));
			this.buttonDeleteLabelVar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonDeleteLabelVar.ImeMode")));
			this.buttonDeleteLabelVar.Location = ((System.Drawing.Point)(resources.GetObject("buttonDeleteLabelVar.Location")));
			this.buttonDeleteLabelVar.Name = "buttonDeleteLabelVar";
			this.buttonDeleteLabelVar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonDeleteLabelVar.RightToLeft")));
			this.buttonDeleteLabelVar.Size = ((System.Drawing.Size)(resources.GetObject("buttonDeleteLabelVar.Size")));
			this.buttonDeleteLabelVar.TabIndex = ((int)(resources.GetObject("buttonDeleteLabelVar.TabIndex")));
			this.buttonDeleteLabelVar.Text = resources.GetString("buttonDeleteLabelVar.Text");
			this.buttonDeleteLabelVar.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonDeleteLabelVar.TextAlign")));
			this.buttonDeleteLabelVar.Visible = ((bool)(resources.GetObject("buttonDeleteLabelVar.Visible")));
			this.buttonDeleteLabelVar.Click += new System.EventHandler(this.buttonDeleteLabelVar_Click);
			// 
			// buttonImportLabelVar
			// 
			this.buttonImportLabelVar.AccessibleDescription = resources.GetString("buttonImportLabelVar.AccessibleDescription");
			this.buttonImportLabelVar.AccessibleName = resources.GetString("buttonImportLabelVar.AccessibleName");
			this.buttonImportLabelVar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonImportLabelVar.Anchor")));
			this.buttonImportLabelVar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonImportLabelVar.BackgroundImage")));
			this.buttonImportLabelVar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonImportLabelVar.Dock")));
			this.buttonImportLabelVar.Enabled = ((bool)(resources.GetObject("buttonImportLabelVar.Enabled")));
			this.buttonImportLabelVar.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonImportLabelVar.FlatStyle")));
			this.buttonImportLabelVar.Font = ((System.Drawing.Font)(resources.GetObject("buttonImportLabelVar.Font")));
			this.buttonImportLabelVar.Image = ((System.Drawing.Image)(resources.GetObject("buttonImportLabelVar.Image")));
			this.buttonImportLabelVar.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonImportLabelVar.ImageAlign")));
			this.buttonImportLabelVar.ImageIndex = ((int)(resources.GetObject("buttonImportLabelVar.ImageIndex")));
			this.buttonImportLabelVar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonImportLabelVar.ImeMode")));
			this.buttonImportLabelVar.Location = ((System.Drawing.Point)(resources.GetObject("buttonImportLabelVar.Location")));
			this.buttonImportLabelVar.Name = "buttonImportLabelVar";
			this.buttonImportLabelVar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonImportLabelVar.RightToLeft")));
			this.buttonImportLabelVar.Size = ((System.Drawing.Size)(resources.GetObject("buttonImportLabelVar.Size")));
			this.buttonImportLabelVar.TabIndex = ((int)(resources.GetObject("buttonImportLabelVar.TabIndex")));
			this.buttonImportLabelVar.Text = resources.GetString("buttonImportLabelVar.Text");
			this.buttonImportLabelVar.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonImportLabelVar.TextAlign")));
			this.buttonImportLabelVar.Visible = ((bool)(resources.GetObject("buttonImportLabelVar.Visible")));
			this.buttonImportLabelVar.Click += new System.EventHandler(this.buttonImportLabelVar_Click);
			// 
			// tableGridLabelVariables
			// 
			this.tableGridLabelVariables.AccessibleDescription = resources.GetString("tableGridLabelVariables.AccessibleDescription");
			this.tableGridLabelVariables.AccessibleName = resources.GetString("tableGridLabelVariables.AccessibleName");
			this.tableGridLabelVariables.AlternateColor = System.Drawing.SystemColors.Window;
			this.tableGridLabelVariables.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tableGridLabelVariables.Anchor")));
			this.tableGridLabelVariables.AutoScroll = ((bool)(resources.GetObject("tableGridLabelVariables.AutoScroll")));
			this.tableGridLabelVariables.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tableGridLabelVariables.AutoScrollMargin")));
			this.tableGridLabelVariables.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tableGridLabelVariables.AutoScrollMinSize")));
			this.tableGridLabelVariables.BackColor = System.Drawing.SystemColors.Window;
			this.tableGridLabelVariables.BackgroundColor = System.Drawing.SystemColors.Window;
			this.tableGridLabelVariables.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tableGridLabelVariables.BackgroundImage")));
			this.tableGridLabelVariables.BorderStyle = Dravenex.Windows.Forms.BorderStyle.Single;
			this.tableGridLabelVariables.CaptionColor = System.Drawing.SystemColors.ControlLight;
			this.tableGridLabelVariables.Col = 0;
			this.tableGridLabelVariables.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tableGridLabelVariables.Dock")));
			this.tableGridLabelVariables.Enabled = ((bool)(resources.GetObject("tableGridLabelVariables.Enabled")));
			this.tableGridLabelVariables.Flat = false;
			this.tableGridLabelVariables.Font = ((System.Drawing.Font)(resources.GetObject("tableGridLabelVariables.Font")));
			this.tableGridLabelVariables.GridColor = System.Drawing.SystemColors.ControlLight;
			this.tableGridLabelVariables.HighLightColor = System.Drawing.SystemColors.Highlight;
			this.tableGridLabelVariables.HighLightColorText = System.Drawing.SystemColors.ControlText;
			this.tableGridLabelVariables.HorizontalGrid = true;
			this.tableGridLabelVariables.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tableGridLabelVariables.ImeMode")));
			this.tableGridLabelVariables.IsEdited = false;
			this.tableGridLabelVariables.Location = ((System.Drawing.Point)(resources.GetObject("tableGridLabelVariables.Location")));
			this.tableGridLabelVariables.Name = "tableGridLabelVariables";
			this.tableGridLabelVariables.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tableGridLabelVariables.RightToLeft")));
			this.tableGridLabelVariables.Row = 0;
			this.tableGridLabelVariables.RowCount = 0;
			this.tableGridLabelVariables.RowHeight = 17;
			this.tableGridLabelVariables.RowSelection = true;
			this.tableGridLabelVariables.Size = ((System.Drawing.Size)(resources.GetObject("tableGridLabelVariables.Size")));
			this.tableGridLabelVariables.TabIndex = ((int)(resources.GetObject("tableGridLabelVariables.TabIndex")));
			this.tableGridLabelVariables.UseCaption = true;
			this.tableGridLabelVariables.UseHScrollBar = true;
			this.tableGridLabelVariables.UseVScrollBar = true;
			this.tableGridLabelVariables.VerticalGrid = true;
			this.tableGridLabelVariables.Visible = ((bool)(resources.GetObject("tableGridLabelVariables.Visible")));
			// 
			// VariableCollectionControl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxFormVariables);
			this.Controls.Add(this.groupBoxLabelVariables);
			this.Controls.Add(this.buttonCancel);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "VariableCollectionControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			((System.ComponentModel.ISupportInitialize)(this.dataTableLabelVariables)).EndInit();
			this.groupBoxFormVariables.ResumeLayout(false);
			this.groupBoxLabelVariables.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Control's properties

		public DialogResult ControlResult
		{
			get { return controlResult; }
			set { controlResult = value; }
		}

		public bool IsShowingDlg
		{
			get { return isShowingDlg; }
			set { isShowingDlg = value; }
		}

		#endregion

		#region Control's functions

		protected override void OnParentChanged(EventArgs e)
		{
			// Assigning the parent's font raises OnFontChanged, which restyles the group boxes.
			base.OnParentChanged (e);
			// Change All the Tools box Font when we are in Dialog mode
			if ( Parent != null )
				this.Font = this.Parent.Font;
		}
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged (e);
			// Change All the Tools box Font
			groupBoxFormVariables.Font = new Font(Font, FontStyle.Bold);
			foreach ( Control c in groupBoxFormVariables.Controls )
				c.Font = this.Font;

			groupBoxLabelVariables.Font = new Font(Font, FontStyle.Bold);
			foreach ( Control c in groupBoxLabelVariables.Controls )
				c.Font = this.Font;
		}

		private void InitVariablesGrids()
		{
			// If Variables is null, the grids get no columns and resources stays null.
			if ( Variables != null )
			{
				resources = new ResourceManager("FormDataNameSpace.UI.Resource",GetType().Assembly);

				// RowCount is cleared before the columns are replaced. Only the form grid uses
				// editor columns; the label grid uses plain GridElement columns.
				tableGridFormVariables.RowCount = 0;
				tableGridFormVariables.Columns.Clear();
				tableGridFormVariables.HighLightColor = Color.CornflowerBlue;
				MarkerGridElement MarkColumn = new MarkerGridElement(tableGridFormVariables);
				MarkColumn.Name = "Mark";
				MarkColumn.BackColor = SystemColors.Control;
				MarkColumn.Offset = new Size(2,0);
				tableGridFormVariables.Columns.Add(MarkColumn);

				EditorGridElement NameColumn = new EditorGridElement(tableGridFormVariables);
				NameColumn.Name = "Name";
				NameColumn.Offset = new Size(2,0);
				NameColumn.Caption = resources.GetString("Name");
				NameColumn.Offset = new Size(2,0);
				tableGridFormVariables.Columns.Add(NameColumn);

				tableGridFormVariables.RowSelection = true;
				EditorGridElement DefValueColumn = new EditorGridElement(tableGridFormVariables);
				DefValueColumn.Name = "DefaultValue";
				DefValueColumn.Offset = new Size(2,0);
				DefValueColumn.Caption = resources.GetString("DefaultValue");
				DefValueColumn.Offset = new Size(2,0);
				tableGridFormVariables.Columns.Add(DefValueColumn);

				tableGridLabelVariables.Columns.Clear();
				tableGridLabelVariables.HighLightColor = Color.CornflowerBlue;
				MarkerGridElement MarkColumn2 = new MarkerGridElement(tableGridLabelVariables);
				MarkColumn2.Name = "Mark";
				MarkColumn2.BackColor = SystemColors.Control;
				MarkColumn2.Offset = new Size(2,0);
				MarkColumn2.Width=20;
				tableGridLabelVariables.Columns.Add(MarkColumn2);

				GridElement NameColumn2 = new GridElement(tableGridLabelVariables);
				NameColumn2.Name = "Name";
				NameColumn2.Offset = new Size(2,0);
				NameColumn2.Width=50;
				NameColumn2.Caption = resources.GetString("Name");
				NameColumn2.Offset = new Size(2,0);
				tableGridLabelVariables.Columns.Add(NameColumn2);

				tableGridLabelVariables.RowSelection = true;
				GridElement DefValueColumn2 = new GridElement(tableGridLabelVariables);
				DefValueColumn2.Name = "DefaultValue";
				DefValueColumn2.Offset = new Size(2,0);
				DefValueColumn2.Width=50;
				DefValueColumn2.Caption = resources.GetString("DefaultValue");
				DefValueColumn2.Offset = new Size(2,0);
				tableGridLabelVariables.Columns.Add(DefValueColumn2);

				SetAutoGridsColumnsWidth();
				int FVar=0;
				int LVar=0;
				// Row 0 never holds data, so the first variable goes in row 1 and RowCount ends at
				// the count plus one. For example, form variables A and B fill rows 1 and 2
				// (RowCount 3), and label variable C fills row 1 of the label grid (RowCount 2).
				// An empty DefaultValue falls back to Value.
				foreach ( Variable v in Variables )
				{
					if ( v.IsFormVariable )
					{
						FVar++;
						tableGridFormVariables[NameCol, FVar] = v.Name;
						if (v.DefaultValue!=string.Empty)
							tableGridFormVariables[DefValueCol, FVar] = v.DefaultValue;
						else
							tableGridFormVariables[DefValueCol, FVar] = v.Value;
					}
					else
					{
						LVar++;
						tableGridLabelVariables[NameCol, LVar] = v.Name;
						if (v.DefaultValue!=string.Empty)
							tableGridLabelVariables[DefValueCol, LVar] = v.DefaultValue;
						else
							tableGridLabelVariables[DefValueCol, LVar] = v.Value;
					}
				}
				tableGridFormVariables.RowCount = FVar+1;
				tableGridLabelVariables.RowCount = LVar+1;
			}
		}

		private void SetAutoGridsColumnsWidth()
		{
			tableGridFormVariables.ColumnWidths[MarkCol] = 20;
			// The name and default value columns split the width left after the 20-pixel marker
			// column; for a width of 220 each gets (220-20)/2-1 = 99.
			tableGridFormVariables.ColumnWidths[NameCol] = (tableGridFormVariables.Width-(int)tableGridFormVariables.ColumnWidths[0])/2-1;
			tableGridFormVariables.ColumnWidths[DefValueCol] = (tableGridFormVariables.Width-(int)tableGridFormVariables.ColumnWidths[0])/2-1;
			tableGridLabelVariables.ColumnWidths[MarkCol] = 20;
			tableGridLabelVariables.ColumnWidths[NameCol] = (tableGridLabelVariables.Width-(int)tableGridLabelVariables.ColumnWidths[0])/2-1;
			tableGridLabelVariables.ColumnWidths[DefValueCol] = (tableGridLabelVariables.Width-(int)tableGridLabelVariables.ColumnWidths[0])/2-1;
		}

		#endregion

		#region Control's Handlers
		/// <summary>
		/// Add Variable for each click on the button "Add" when the GridForm have been Performed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonAddFormVar_Click(object sender, System.EventArgs e)
		{
			// A row is added only if the grid has no data rows or its last row already has a name,
			// so at most one blank row can be pending.
			if (tableGridFormVariables.RowCount==1 || tableGridFormVariables[NameCol, tableGridFormVariables.RowCount-1].ToString()!=string.Empty)
			{
				string strFormVarName;
				// The name is generated before RowCount grows, so the new empty row is not part of
				// the uniqueness scan.
				strFormVarName = CreateNewFormVariableName();
				tableGridFormVariables.RowCount++;
				tableGridFormVariables[NameCol, tableGridFormVariables.RowCount-1] = strFormVarName;
				tableGridFormVariables[DefValueCol, tableGridFormVariables.RowCount-1] = string.Empty;
				tableGridFormVariables.Row=tableGridFormVariables.RowCount-1;

				RowEdited = tableGridFormVariables.RowCount-1;
				// IsAddingRow stays true around OpenEditor so that a BeginEditing raised during
				// the call keeps RowEdited on the new row.
				IsAddingRow=true;
				tableGridFormVariables.OpenEditor(NameCol,tableGridFormVariables.RowCount-1);
				IsAddingRow=false;
			}
		}

		/// <summary>
		/// Import Variables from Label. These Variables can't be modified
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonImportLabelVar_Click(object sender, System.EventArgs e)
		{
		  OpenFileDialog openFileDialog   = new OpenFileDialog();
		  openFileDialog.InitialDirectory = SharedDatas.FormSettings.DefaultFolders["Label"].Path;

		  // The file filter is applied only if the connection's type has a GetDocumentFilter
		  // method.
		  MethodInfo aMethod = typeConnection.GetMethod("GetDocumentFilter");
		  if (aMethod != null)
			openFileDialog.Filter = aMethod.Invoke(Connection, null).ToString();

		  isShowingDlg = true;
		  if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
		  {
			string _strLabelFilename = openFileDialog.FileName;
			aMethod = typeConnection.GetMethod("OpenDocument");
			if (aMethod != null)
			{
			  // The id returned by OpenDocument is passed to CloseDocument afterwards, and
			  // GetDocumentVariables is called with the file name and false.
			  string strDocId = aMethod.Invoke(Connection, new object[]{_strLabelFilename} ).ToString();
			  MethodInfo getVarFromDoc = typeConnection.GetMethod("GetDocumentVariables");
			  if (getVarFromDoc != null)
			  {
				VariableCollection VarCol= (VariableCollection)getVarFromDoc.Invoke(Connection, new object[]{ _strLabelFilename, false } );
				if ( VarCol != null )
				{
				  for (int i=0; i<VarCol.Count; i++)
				  {
					string strVarName = VarCol[i].Name;
					// The imported variable's Value becomes the default value shown in the grid.
					string strVarDefValue = VarCol[i].Value;
					bool bAlreadyExist=false;
					// The name check here is an exact, case-sensitive match. A name already in the
					// grid keeps its row, and only its copied entry is marked as imported.
					for (int j=1; j<tableGridLabelVariables.RowCount; j++)
					{
					  if (tableGridLabelVariables[NameCol, j].ToString()==strVarName)
					  {
						bAlreadyExist=true;
						break;
					  }
					}
					if (!bAlreadyExist)
					{
					  tableGridLabelVariables.RowCount++;
					  tableGridLabelVariables[NameCol, tableGridLabelVariables.RowCount-1] = strVarName;
					  tableGridLabelVariables[DefValueCol, tableGridLabelVariables.RowCount-1] = strVarDefValue;
					}
					else
					{
					  if (CurrentLabelVariables[strVarName]!=null)
						CurrentLabelVariables[strVarName].IsImported = true;
					}
				  }
				}
			  }
			  MethodInfo closeMethod = typeConnection.GetMethod("CloseDocument");
			  if (closeMethod != null)
				closeMethod.Invoke(Connection, new object[]{strDocId } );
			}
		  }
		  isShowingDlg = false;
		  // This runs whether or not a file was chosen. Any form variable whose name clashes with
		  // another form row or with any label row is reported and renamed to a fresh VarForm
		  // name.
		  for (int j=1; j<tableGridFormVariables.RowCount; j++)
		  {
			string strVarName = tableGridFormVariables[NameCol, j].ToString();
			if (ExistFormVariableAlready(strVarName, true))
			  PerformUserChangeVarName(strVarName, j, null);
		  }
		}


		/// <summary>
		/// Delete Selected Variable in "Form Variables" GroupBox
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonDeleteFormVar_Click(object sender, System.EventArgs e)
		{
			// Row 0 is excluded; after the delete the selection moves up one row.
			if ( tableGridFormVariables.Row>0 && tableGridFormVariables.Row<tableGridFormVariables.RowCount )
			{
				tableGridFormVariables.DeleteRow(tableGridFormVariables.Row);
				tableGridFormVariables.Refresh();
				tableGridFormVariables.Row--;
			}
		}

		/// <summary>
		/// Delete Selected Variable in "Label Variables" GroupBox
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonDeleteLabelVar_Click(object sender, System.EventArgs e)
		{
			if ( tableGridLabelVariables.Row>0 && tableGridLabelVariables.Row<tableGridLabelVariables.RowCount )
			{
				tableGridLabelVariables.DeleteRow(tableGridLabelVariables.Row);
				tableGridLabelVariables.Refresh();
				tableGridLabelVariables.Row--;
			}
		}

		/// <summary>
		/// Close This DialogBox when clicked by user. Save the new Variable collection.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Form rows become form variables whose Value and DefaultValue both hold the grid
			// text.
			Variables.Clear();
			for ( int i=1; i<tableGridFormVariables.RowCount; i++ )
			{
				Variable Var = new Variable();
				Var.Name = tableGridFormVariables[NameCol, i].ToString();
				Var.IsFormVariable = true;
				Var.IsImported = false;
				Var.Value = Var.DefaultValue = tableGridFormVariables[DefValueCol, i].ToString();
				Variables.Add(Var);
			}
			for ( int i=1; i<tableGridLabelVariables.RowCount; i++ )
			{
				string strVarName = tableGridLabelVariables[NameCol, i].ToString();
				Variable Var = new Variable();
				Var.Name = strVarName;
				Var.IsFormVariable = false;
				// A label row found in the copy keeps its IsImported flag and Value and takes its
				// default from the grid. A row not found there is treated as imported, with Value
				// and DefaultValue both taken from the grid.
				if (CurrentLabelVariables[Var.Name]!=null)
				{
				  Var.IsImported = CurrentLabelVariables[Var.Name].IsImported;
				  Var.DefaultValue = tableGridLabelVariables[DefValueCol, i].ToString();
				  Var.Value = CurrentLabelVariables[Var.Name].Value;
				}
				else
				{
				  Var.IsImported = true;
				  Var.Value = Var.DefaultValue = tableGridLabelVariables[DefValueCol, i].ToString();
				}
				Variables.Add(Var);
			}

			controlResult = DialogResult.OK;
			// The host form is closed only when this control is its direct child; otherwise the
			// caller reads ControlResult.
			if (Parent is Form)
			  ((Form)Parent).Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			controlResult = DialogResult.Cancel;
			if (Parent is Form)
			  ((Form)Parent).Close();
		}

		private void tableGridFormVariables_BeginEditing(object sender, System.EventArgs e)
		{
			// When editing an existing row, the edited row is the selected row, and its name is
			// saved so a duplicate can be undone.
			if (!IsAddingRow)
				RowEdited=tableGridFormVariables.Row;
			if (tableGridFormVariables[NameCol, RowEdited]!=null)
				oldVarName = tableGridFormVariables[NameCol, RowEdited].ToString();
		}

		private void tableGridFormVariables_EndEditing(object sender, System.EventArgs e)
		{
			// An empty name is replaced with a generated one. A name that duplicates another row
			// is reported and the old name is put back.
			if (tableGridFormVariables[NameCol, RowEdited]!=null)
			{
				string strVarToEdit = tableGridFormVariables[NameCol, RowEdited].ToString();
				if (strVarToEdit==string.Empty)
					tableGridFormVariables[NameCol, RowEdited] = CreateNewFormVariableName();
				if (ExistFormVariableAlready(strVarToEdit, true))
					PerformUserChangeVarName(strVarToEdit, RowEdited, oldVarName);
			}
		}

		/// <summary>
		/// A non-null NewName is written back to the row; with null, a fresh VarForm name is
		/// generated instead.
		/// </summary>
		private void PerformUserChangeVarName(string VariableName, int Row, string NewName)
		{
			// The localized message is formatted with the duplicated name as argument 0, and
			// isShowingDlg stays true for as long as the box is open.
			string FormatedMessage = resources.GetString("VariableAlreadyExist");
			string Title = resources.GetString("DuplicatedVariableName");
			FormatedMessage = String.Format(FormatedMessage, VariableName);
			isShowingDlg = true;
			MessageBox.Show( FormatedMessage, Title, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1 );
			isShowingDlg = false;
			if (NewName!=null)
				tableGridFormVariables[NameCol, Row]=NewName;
			else
				tableGridFormVariables[NameCol, Row]=CreateNewFormVariableName();
		}

		private string CreateNewFormVariableName()
		{
			// The first unused name is returned: if VarForm0 and VarForm1 exist in either grid,
			// the result is VarForm2. Because the check ignores case, an existing "varform0" also
			// counts as taken.
			int suffix = 0;
			string NewVariableDefaultName = "VarForm"+suffix.ToString();
			while (ExistFormVariableAlready(NewVariableDefaultName, false))
			{
				suffix++;
				NewVariableDefaultName = "VarForm"+suffix.ToString();
			}
			return NewVariableDefaultName;
		}

		/// <summary>
		/// With Created true, the name being checked is already in a form row, so one match is that
		/// row itself and a second match is a duplicate. With Created false, a single match counts.
		/// Form names are compared ignoring case.
		/// </summary>
		private bool ExistFormVariableAlready(string FormVariableName, bool Created)
		{
			int	iExistForm=0;
			for ( int i=1; i<tableGridFormVariables.RowCount; i++ )
			{
				if ( tableGridFormVariables[NameCol, i]!=null && String.Compare(tableGridFormVariables[NameCol, i].ToString(), FormVariableName, true)==0 )
				{
					iExistForm++;
					if (iExistForm==1 && !Created)
						return true;
					if (iExistForm==2 && Created)// In form "Created" mean that we have verified the edited variable
						return true;
				}
			}
			// Any case-insensitive match in the label grid counts as a clash, whatever the value
			// of Created.
			for ( int i=1; i<tableGridLabelVariables.RowCount; i++ )
			{
				if ( String.Compare(tableGridLabelVariables[NameCol, i].ToString(), FormVariableName, true)==0 )
					return true;
			}

			return false;
		}
		#endregion
	}
}
