/*
 * Provides an editor for a database's table structure: a structure grid (tableControl) above a
 * read-only data grid (databaseControl) in a panel that starts hidden, with buttons to add,
 * delete, apply and cancel. The current database and table come from the DBHandler given to the
 * constructor, and UpdateView copies that state into both grids and the button states.
 * TableChanged, subscribed in the constructor, settles pending structure edits whenever the
 * handler reports a table switch. Several methods cast ParentForm to formDManNet to reach its
 * cbTable combo, which LoadTableList rebuilds, so the control must sit on such a form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Dravenex.Windows.Forms;
using Dravenex.Database;
using Dravenex.Database.Forms;

namespace PribeVex
{
	/// <summary>
	/// Summary description for CtrlDatabaseStructure.
	/// </summary>
	public class CtrlDatabaseStructure : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.ImageList imgList;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelData;
        private System.Windows.Forms.Splitter splitterData;
        private System.Windows.Forms.Panel panelButton;
        private Dravenex.Database.Forms.DataBaseControl databaseControl;
        public Dravenex.Database.Forms.TableControl tableControl;
        private System.Windows.Forms.Button bnApply;
        private System.Windows.Forms.Button bnCancel;
        private System.Windows.Forms.Button bnDeleteTable;
        private System.Windows.Forms.Button bnAddTable;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button bnViewData;
        /// <summary>
        /// Shared source of the current database, table and table name; every handler and
        /// UpdateView reads it, and bnApply_Click also writes its Table.
        /// </summary>
        private DBHandler m_DBHandler;


        /// <summary>
        /// User control constructor.
        /// </summary>
        public CtrlDatabaseStructure(DBHandler DBHandler)
        {
            InitializeComponent();

            m_DBHandler = DBHandler;

            // The data grid only displays rows; structure changes go through tableControl instead.
            databaseControl.GridDbTable.ContextMenu = null;
            databaseControl.GridDbTable.ReadOnly = true;

            tableControl.columnGrid.BackColor = System.Drawing.Color.Gainsboro;
            tableControl.columnGrid.BackgroundColor = System.Drawing.SystemColors.AppWorkspace;

            databaseControl.GridDbTable.AlternatingBackColor = System.Drawing.Color.WhiteSmoke;
            databaseControl.GridDbTable.BackColor = System.Drawing.Color.Gainsboro;
            databaseControl.GridDbTable.BackgroundColor = System.Drawing.SystemColors.AppWorkspace;

            // Hidden until bnViewData_Click toggles it.
            panelData.Visible = false;

            // From here on the handler calls TableChanged on each table switch it raises, so
            // pending edits are settled before tableControl moves on.
            m_DBHandler.TableChanged += new EventTableChange(TableChanged);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
            {
                if (components != null)
				    components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CtrlDatabaseStructure));
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.panelData = new System.Windows.Forms.Panel();
            this.databaseControl = new Dravenex.Database.Forms.DataBaseControl();
            this.splitterData = new System.Windows.Forms.Splitter();
            this.panelButton = new System.Windows.Forms.Panel();
            this.bnViewData = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.bnApply = new System.Windows.Forms.Button();
            this.bnCancel = new System.Windows.Forms.Button();
            this.bnDeleteTable = new System.Windows.Forms.Button();
            this.bnAddTable = new System.Windows.Forms.Button();
            this.tableControl = new Dravenex.Database.Forms.TableControl();
            this.panelData.SuspendLayout();
            this.panelButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgList
            // 
            this.imgList.ImageSize = ((System.Drawing.Size)(resources.GetObject("imgList.ImageSize")));
            this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
            this.imgList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panelData
            // 
            this.panelData.AccessibleDescription = resources.GetString("panelData.AccessibleDescription");
            this.panelData.AccessibleName = resources.GetString("panelData.AccessibleName");
            this.panelData.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelData.Anchor")));
            this.panelData.AutoScroll = ((bool)(resources.GetObject("panelData.AutoScroll")));
            this.panelData.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelData.AutoScrollMargin")));
            this.panelData.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelData.AutoScrollMinSize")));
            this.panelData.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelData.BackgroundImage")));
            this.panelData.Controls.Add(this.databaseControl);
            this.panelData.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelData.Dock")));
            this.panelData.Enabled = ((bool)(resources.GetObject("panelData.Enabled")));
            this.panelData.Font = ((System.Drawing.Font)(resources.GetObject("panelData.Font")));
            this.panelData.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelData.ImeMode")));
            this.panelData.Location = ((System.Drawing.Point)(resources.GetObject("panelData.Location")));
            this.panelData.Name = "panelData";
            this.panelData.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelData.RightToLeft")));
            this.panelData.Size = ((System.Drawing.Size)(resources.GetObject("panelData.Size")));
            this.panelData.TabIndex = ((int)(resources.GetObject("panelData.TabIndex")));
            this.panelData.Text = resources.GetString("panelData.Text");
            this.panelData.Visible = ((bool)(resources.GetObject("panelData.Visible")));
            // 
            // databaseControl
            // 
            this.databaseControl.AccessibleDescription = resources.GetString("databaseControl.AccessibleDescription");
            this.databaseControl.AccessibleName = resources.GetString("databaseControl.AccessibleName");
            this.databaseControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("databaseControl.Anchor")));
            this.databaseControl.AutoScroll = ((bool)(resources.GetObject("databaseControl.AutoScroll")));
            this.databaseControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("databaseControl.AutoScrollMargin")));
            this.databaseControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("databaseControl.AutoScrollMinSize")));
            this.databaseControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("databaseControl.BackgroundImage")));
            this.databaseControl.DataBase = null;
            this.databaseControl.DataTable = null;
            this.databaseControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("databaseControl.Dock")));
            this.databaseControl.Enabled = ((bool)(resources.GetObject("databaseControl.Enabled")));
            this.databaseControl.Font = ((System.Drawing.Font)(resources.GetObject("databaseControl.Font")));
            this.databaseControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("databaseControl.ImeMode")));
            this.databaseControl.Location = ((System.Drawing.Point)(resources.GetObject("databaseControl.Location")));
            this.databaseControl.Name = "databaseControl";
            this.databaseControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("databaseControl.RightToLeft")));
            this.databaseControl.ShowBorders = true;
            this.databaseControl.ShowContextMenuChangesManagement = true;
            this.databaseControl.ShowDbSelectionControls = false;
            this.databaseControl.ShowHeaderBorders = true;
            this.databaseControl.ShowMargins = true;
            this.databaseControl.ShowTableLookupControls = false;
            this.databaseControl.Size = ((System.Drawing.Size)(resources.GetObject("databaseControl.Size")));
            this.databaseControl.TabIndex = ((int)(resources.GetObject("databaseControl.TabIndex")));
            this.databaseControl.Table = null;
            this.databaseControl.Visible = ((bool)(resources.GetObject("databaseControl.Visible")));
            // 
            // splitterData
            // 
            this.splitterData.AccessibleDescription = resources.GetString("splitterData.AccessibleDescription");
            this.splitterData.AccessibleName = resources.GetString("splitterData.AccessibleName");
            this.splitterData.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitterData.Anchor")));
            this.splitterData.BackColor = System.Drawing.SystemColors.Control;
            this.splitterData.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitterData.BackgroundImage")));
            this.splitterData.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitterData.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitterData.Dock")));
            this.splitterData.Enabled = ((bool)(resources.GetObject("splitterData.Enabled")));
            this.splitterData.Font = ((System.Drawing.Font)(resources.GetObject("splitterData.Font")));
            this.splitterData.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitterData.ImeMode")));
            this.splitterData.Location = ((System.Drawing.Point)(resources.GetObject("splitterData.Location")));
            this.splitterData.MinExtra = ((int)(resources.GetObject("splitterData.MinExtra")));
            this.splitterData.MinSize = ((int)(resources.GetObject("splitterData.MinSize")));
            this.splitterData.Name = "splitterData";
            this.splitterData.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitterData.RightToLeft")));
            this.splitterData.Size = ((System.Drawing.Size)(resources.GetObject("splitterData.Size")));
            this.splitterData.TabIndex = ((int)(resources.GetObject("splitterData.TabIndex")));
            this.splitterData.TabStop = false;
            this.splitterData.Visible = ((bool)(resources.GetObject("splitterData.Visible")));
            // 
            // panelButton
            // 
            this.panelButton.AccessibleDescription = resources.GetString("panelButton.AccessibleDescription");
            this.panelButton.AccessibleName = resources.GetString("panelButton.AccessibleName");
            this.panelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelButton.Anchor")));
            this.panelButton.AutoScroll = ((bool)(resources.GetObject("panelButton.AutoScroll")));
            this.panelButton.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelButton.AutoScrollMargin")));
            this.panelButton.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelButton.AutoScrollMinSize")));
            this.panelButton.BackColor = System.Drawing.SystemColors.Control;
            this.panelButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelButton.BackgroundImage")));
            this.panelButton.Controls.Add(this.bnViewData);
            this.panelButton.Controls.Add(this.groupBox1);
            this.panelButton.Controls.Add(this.bnApply);
            this.panelButton.Controls.Add(this.bnCancel);
            this.panelButton.Controls.Add(this.bnDeleteTable);
            this.panelButton.Controls.Add(this.bnAddTable);
            this.panelButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelButton.Dock")));
            this.panelButton.Enabled = ((bool)(resources.GetObject("panelButton.Enabled")));
            this.panelButton.Font = ((System.Drawing.Font)(resources.GetObject("panelButton.Font")));
            this.panelButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelButton.ImeMode")));
            this.panelButton.Location = ((System.Drawing.Point)(resources.GetObject("panelButton.Location")));
            this.panelButton.Name = "panelButton";
            this.panelButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelButton.RightToLeft")));
            this.panelButton.Size = ((System.Drawing.Size)(resources.GetObject("panelButton.Size")));
            this.panelButton.TabIndex = ((int)(resources.GetObject("panelButton.TabIndex")));
            this.panelButton.Text = resources.GetString("panelButton.Text");
            this.panelButton.Visible = ((bool)(resources.GetObject("panelButton.Visible")));
            // 
            // bnViewData
            // 
            this.bnViewData.AccessibleDescription = resources.GetString("bnViewData.AccessibleDescription");
            this.bnViewData.AccessibleName = resources.GetString("bnViewData.AccessibleName");
            this.bnViewData.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bnViewData.Anchor")));
            this.bnViewData.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnViewData.BackgroundImage")));
            this.bnViewData.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bnViewData.Dock")));
            this.bnViewData.Enabled = ((bool)(resources.GetObject("bnViewData.Enabled")));
            this.bnViewData.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnViewData.FlatStyle")));
            this.bnViewData.Font = ((System.Drawing.Font)(resources.GetObject("bnViewData.Font")));
            this.bnViewData.Image = ((System.Drawing.Image)(resources.GetObject("bnViewData.Image")));
            this.bnViewData.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnViewData.ImageAlign")));
            this.bnViewData.ImageIndex = ((int)(resources.GetObject("bnViewData.ImageIndex")));
            this.bnViewData.ImageList = this.imgList;
            this.bnViewData.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bnViewData.ImeMode")));
            this.bnViewData.Location = ((System.Drawing.Point)(resources.GetObject("bnViewData.Location")));
            this.bnViewData.Name = "bnViewData";
            this.bnViewData.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bnViewData.RightToLeft")));
            this.bnViewData.Size = ((System.Drawing.Size)(resources.GetObject("bnViewData.Size")));
            this.bnViewData.TabIndex = ((int)(resources.GetObject("bnViewData.TabIndex")));
            this.bnViewData.Text = resources.GetString("bnViewData.Text");
            this.bnViewData.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnViewData.TextAlign")));
            this.bnViewData.Visible = ((bool)(resources.GetObject("bnViewData.Visible")));
            this.bnViewData.Click += new System.EventHandler(this.bnViewData_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = resources.GetString("groupBox1.AccessibleDescription");
            this.groupBox1.AccessibleName = resources.GetString("groupBox1.AccessibleName");
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBox1.Anchor")));
            this.groupBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBox1.BackgroundImage")));
            this.groupBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBox1.Dock")));
            this.groupBox1.Enabled = ((bool)(resources.GetObject("groupBox1.Enabled")));
            this.groupBox1.Font = ((System.Drawing.Font)(resources.GetObject("groupBox1.Font")));
            this.groupBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBox1.ImeMode")));
            this.groupBox1.Location = ((System.Drawing.Point)(resources.GetObject("groupBox1.Location")));
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBox1.RightToLeft")));
            this.groupBox1.Size = ((System.Drawing.Size)(resources.GetObject("groupBox1.Size")));
            this.groupBox1.TabIndex = ((int)(resources.GetObject("groupBox1.TabIndex")));
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = resources.GetString("groupBox1.Text");
            this.groupBox1.Visible = ((bool)(resources.GetObject("groupBox1.Visible")));
            // 
            // bnApply
            // 
            this.bnApply.AccessibleDescription = resources.GetString("bnApply.AccessibleDescription");
            this.bnApply.AccessibleName = resources.GetString("bnApply.AccessibleName");
            this.bnApply.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bnApply.Anchor")));
            this.bnApply.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnApply.BackgroundImage")));
            this.bnApply.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bnApply.Dock")));
            this.bnApply.Enabled = ((bool)(resources.GetObject("bnApply.Enabled")));
            this.bnApply.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnApply.FlatStyle")));
            this.bnApply.Font = ((System.Drawing.Font)(resources.GetObject("bnApply.Font")));
            this.bnApply.Image = ((System.Drawing.Image)(resources.GetObject("bnApply.Image")));
            this.bnApply.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnApply.ImageAlign")));
            this.bnApply.ImageIndex = ((int)(resources.GetObject("bnApply.ImageIndex")));
            this.bnApply.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bnApply.ImeMode")));
            this.bnApply.Location = ((System.Drawing.Point)(resources.GetObject("bnApply.Location")));
            this.bnApply.Name = "bnApply";
            this.bnApply.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bnApply.RightToLeft")));
            this.bnApply.Size = ((System.Drawing.Size)(resources.GetObject("bnApply.Size")));
            this.bnApply.TabIndex = ((int)(resources.GetObject("bnApply.TabIndex")));
            this.bnApply.Text = resources.GetString("bnApply.Text");
            this.bnApply.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnApply.TextAlign")));
            this.bnApply.Visible = ((bool)(resources.GetObject("bnApply.Visible")));
            this.bnApply.Click += new System.EventHandler(this.bnApply_Click);
            // 
            // bnCancel
            // 
            this.bnCancel.AccessibleDescription = resources.GetString("bnCancel.AccessibleDescription");
            this.bnCancel.AccessibleName = resources.GetString("bnCancel.AccessibleName");
            this.bnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bnCancel.Anchor")));
            this.bnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnCancel.BackgroundImage")));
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
            this.bnCancel.Click += new System.EventHandler(this.bnCancel_Click);
            // 
            // bnDeleteTable
            // 
            this.bnDeleteTable.AccessibleDescription = resources.GetString("bnDeleteTable.AccessibleDescription");
            this.bnDeleteTable.AccessibleName = resources.GetString("bnDeleteTable.AccessibleName");
            this.bnDeleteTable.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bnDeleteTable.Anchor")));
            this.bnDeleteTable.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnDeleteTable.BackgroundImage")));
            this.bnDeleteTable.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bnDeleteTable.Dock")));
            this.bnDeleteTable.Enabled = ((bool)(resources.GetObject("bnDeleteTable.Enabled")));
            this.bnDeleteTable.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnDeleteTable.FlatStyle")));
            this.bnDeleteTable.Font = ((System.Drawing.Font)(resources.GetObject("bnDeleteTable.Font")));
            this.bnDeleteTable.Image = ((System.Drawing.Image)(resources.GetObject("bnDeleteTable.Image")));
            this.bnDeleteTable.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnDeleteTable.ImageAlign")));
            this.bnDeleteTable.ImageIndex = ((int)(resources.GetObject("bnDeleteTable.ImageIndex")));
            this.bnDeleteTable.ImageList = this.imgList;
            this.bnDeleteTable.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bnDeleteTable.ImeMode")));
            this.bnDeleteTable.Location = ((System.Drawing.Point)(resources.GetObject("bnDeleteTable.Location")));
            this.bnDeleteTable.Name = "bnDeleteTable";
            this.bnDeleteTable.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bnDeleteTable.RightToLeft")));
            this.bnDeleteTable.Size = ((System.Drawing.Size)(resources.GetObject("bnDeleteTable.Size")));
            this.bnDeleteTable.TabIndex = ((int)(resources.GetObject("bnDeleteTable.TabIndex")));
            this.bnDeleteTable.Text = resources.GetString("bnDeleteTable.Text");
            this.bnDeleteTable.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnDeleteTable.TextAlign")));
            this.bnDeleteTable.Visible = ((bool)(resources.GetObject("bnDeleteTable.Visible")));
            this.bnDeleteTable.Click += new System.EventHandler(this.bnDeleteTable_Click);
            // 
            // bnAddTable
            // 
            this.bnAddTable.AccessibleDescription = resources.GetString("bnAddTable.AccessibleDescription");
            this.bnAddTable.AccessibleName = resources.GetString("bnAddTable.AccessibleName");
            this.bnAddTable.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bnAddTable.Anchor")));
            this.bnAddTable.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnAddTable.BackgroundImage")));
            this.bnAddTable.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bnAddTable.Dock")));
            this.bnAddTable.Enabled = ((bool)(resources.GetObject("bnAddTable.Enabled")));
            this.bnAddTable.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnAddTable.FlatStyle")));
            this.bnAddTable.Font = ((System.Drawing.Font)(resources.GetObject("bnAddTable.Font")));
            this.bnAddTable.Image = ((System.Drawing.Image)(resources.GetObject("bnAddTable.Image")));
            this.bnAddTable.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnAddTable.ImageAlign")));
            this.bnAddTable.ImageIndex = ((int)(resources.GetObject("bnAddTable.ImageIndex")));
            this.bnAddTable.ImageList = this.imgList;
            this.bnAddTable.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bnAddTable.ImeMode")));
            this.bnAddTable.Location = ((System.Drawing.Point)(resources.GetObject("bnAddTable.Location")));
            this.bnAddTable.Name = "bnAddTable";
            this.bnAddTable.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bnAddTable.RightToLeft")));
            this.bnAddTable.Size = ((System.Drawing.Size)(resources.GetObject("bnAddTable.Size")));
            this.bnAddTable.TabIndex = ((int)(resources.GetObject("bnAddTable.TabIndex")));
            this.bnAddTable.Text = resources.GetString("bnAddTable.Text");
            this.bnAddTable.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnAddTable.TextAlign")));
            this.bnAddTable.Visible = ((bool)(resources.GetObject("bnAddTable.Visible")));
            this.bnAddTable.Click += new System.EventHandler(this.bnAddTable_Click);
            // 
            // tableControl
            // 
            this.tableControl.AccessibleDescription = resources.GetString("tableControl.AccessibleDescription");
            this.tableControl.AccessibleName = resources.GetString("tableControl.AccessibleName");
            this.tableControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tableControl.Anchor")));
            this.tableControl.AutoScroll = ((bool)(resources.GetObject("tableControl.AutoScroll")));
            this.tableControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tableControl.AutoScrollMargin")));
            this.tableControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tableControl.AutoScrollMinSize")));
            this.tableControl.BackColor = System.Drawing.SystemColors.Control;
            this.tableControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tableControl.BackgroundImage")));
            this.tableControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tableControl.Dock")));
            this.tableControl.Enabled = ((bool)(resources.GetObject("tableControl.Enabled")));
            this.tableControl.Font = ((System.Drawing.Font)(resources.GetObject("tableControl.Font")));
            this.tableControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tableControl.ImeMode")));
            this.tableControl.Location = ((System.Drawing.Point)(resources.GetObject("tableControl.Location")));
            this.tableControl.Name = "tableControl";
            this.tableControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tableControl.RightToLeft")));
            this.tableControl.Size = ((System.Drawing.Size)(resources.GetObject("tableControl.Size")));
            this.tableControl.TabIndex = ((int)(resources.GetObject("tableControl.TabIndex")));
            this.tableControl.Table = null;
            this.tableControl.Visible = ((bool)(resources.GetObject("tableControl.Visible")));
            // 
            // CtrlDatabaseStructure
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.tableControl);
            this.Controls.Add(this.panelButton);
            this.Controls.Add(this.splitterData);
            this.Controls.Add(this.panelData);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "CtrlDatabaseStructure";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.panelData.ResumeLayout(false);
            this.panelButton.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void TableChanged(object sender, System.EventArgs e)
        {
            // Edits not yet committed on the outgoing table are resolved here: Yes commits them,
            // No rolls them back.
            if (tableControl.IsModified)
            {
                ResMgr resMgr = new ResMgr("DaldaNix.Resource", GetType().Assembly);

                // Save table modification...
                DialogResult result = MessageBox.Show(this, resMgr.GetString("SaveTableStructureModification"),
                    resMgr.GetString("Title"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                    tableControl.Commit();
                else
                    tableControl.Rollback();
            }

            // Special processing in case of empty table has been cancelled
            if ((tableControl.Table != null) && (tableControl.Table.Fields.Count == 0))
            {
                // Get form
                if (ParentForm != null)
                {
                    // A table left with no fields is removed from the parent combo by exact name;
                    // FindStringExact gives -1 when the name is absent, and then nothing is
                    // removed.
                    ComboBox cbTable = ((formDManNet)ParentForm).cbTable;
                    int index = cbTable.FindStringExact(tableControl.Table.Name);
                    if ( index != -1 )
                        cbTable.Items.RemoveAt(index);
                }
            }
        }

		public void UpdateView()
		{
			databaseControl.DataBase = m_DBHandler.DataBase;
			databaseControl.Table = m_DBHandler.TableName;
			// Clears any query left over, so the data grid shows the table as a whole.
			databaseControl.Query = string.Empty;
			databaseControl.Refresh();

			tableControl.Table = m_DBHandler.Table;
			tableControl.Refresh();

            // Test whether ReadWriteOnly mode is active
            bool bViewOnly = true; // Disable by default
            // With no database loaded, bViewOnly stays true and the control hides itself;
            // otherwise the database's ReadWriteOnly value decides, and true hides it.
            if (m_DBHandler.DataBase != null)
                bViewOnly = m_DBHandler.DataBase.ReadWriteOnly;
            this.Visible = !bViewOnly;

            // Update buttons state
			if (m_DBHandler.Table != null)
			{
                // Apply and Cancel are enabled only when the view is editable and the table allows
                // altering; with no table their state is left as it was.
                bool bDisable = bViewOnly || ! m_DBHandler.Table.AlterAllowed;
				bnApply.Enabled = ! bDisable;
				bnCancel.Enabled = ! bDisable;
			}
		}

		#region Buttons perform

		
		private void bnAddTable_Click(object sender, System.EventArgs e)
		{
			// Display add dynamic table dialog box
			AddTable add = new AddTable();
			add.DataBase = m_DBHandler.DataBase;
			if (add.ShowDialog(this) == DialogResult.OK)
			{
				Table table = null;

				string NewTableName = add.TableName;
				// An empty name from the dialog creates nothing.
				if (NewTableName.Length > 0)
				{
					if (add.IsClone())
					{
						// Cloning copies the chosen table's structure under the new name;
						// otherwise a fresh table with no fields is built.
						Table tableClone = m_DBHandler.DataBase.Tables[add.GetCloneTable()];
						table = m_DBHandler.DataBase.Tables.Clone(tableClone, NewTableName);
					}
					else
						table = new Table(m_DBHandler.DataBase, NewTableName );

					// The new table is selected in the combo and loaded into tableControl so its
					// fields can be defined; if it is left with no fields, TableChanged later
					// drops its name from the combo.
					if (table != null)
					{
                        // Temporarily added table until End of alter sequence
						m_DBHandler.DataBase.Tables.AddNoAlter(table);

						// Refresh Table combo the new table seletected,
						LoadTableList(NewTableName);

						// Update new table structure
						tableControl.Table = table;
					}
				}
			}
		}

		private void bnDeleteTable_Click(object sender, System.EventArgs e)
		{
            // Get Combo table selected

            ComboBox cbTable = ((formDManNet)ParentForm).cbTable;
            if (cbTable.SelectedItem != null)
            {
                string TableName = cbTable.SelectedItem.ToString();

                // Delete Table en DB
                if (m_DBHandler.DataBase != null)
                {
                    // Ask confirmation
                    ResMgr resMgr = new ResMgr("DaldaNix.Resource", GetType().Assembly);

                    // The %table_name% placeholder in the resource text is replaced with the
                    // selected table's name.
                    string question = resMgr.GetString("DeleteTable").Replace("%table_name%", TableName);
                    DialogResult dr = MessageBox.Show(this, question, resMgr.GetString("Title"),
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                    if (dr == DialogResult.OK)
                    {
                        m_DBHandler.DataBase.Tables.Remove(TableName);

                        // An empty default name selects the first remaining table, or nothing when
                        // none remain.
                        LoadTableList("");
                    }
                }
            }
		}
		/// <summary>
		/// Rebuilds the parent combo from the database, selects the default name on an exact match
		/// or else the first entry, and returns the selected name, or "" when there is no database
		/// or it has no tables. For tables A, B, C: default "B" selects index 1 and returns "B";
		/// default "X" selects index 0 and returns "A".
		/// </summary>
		public string LoadTableList(string DefaultTableName)
		{
			ComboBox cbTables = ((formDManNet)ParentForm).cbTable;
			cbTables.Items.Clear();

			// Populate lable combo with database
			Dravenex.Database.DataBase dataBase = m_DBHandler.DataBase;
			if (dataBase != null)
			{
				int count = dataBase.Tables.Count;
				if (count > 0)
				{
					// Add each table name into combo
					foreach	(Table table	in	dataBase.Tables)
						cbTables.Items.Add(table.Name);

					// Set select default table or first one if default one is not found
					int nItem = cbTables.FindStringExact(DefaultTableName);
					if (nItem >= 0)
						cbTables.SelectedIndex = nItem; // DefaultTable
					else
						cbTables.SelectedIndex = 0; //first one
				}
			}

			string TableName = "";
			if (cbTables.SelectedItem != null)
				TableName = cbTables.SelectedItem.ToString();
			return TableName;
		}
		private void bnApply_Click(object sender, System.EventArgs e)
		{
			// Check if at least one column is defined
			if (tableControl.columnGrid.RowCount <= 2)
			{
                ResMgr resMgr = new ResMgr("DaldaNix.Resource", GetType().Assembly);
                string mess = resMgr.GetString("ErrOneFieldAtLeast");

                MessageBox.Show(this, mess, resMgr.GetString("Title"), 
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

            tableControl.Commit();
            
            // Update Select Table combo
			string TableName = m_DBHandler.TableName;
            // The database is refreshed after the commit so the combo is rebuilt from its current
            // table list; if the previous name is no longer there, LoadTableList falls back to the
            // first table and the handler switches to it.
            m_DBHandler.DataBase.Refresh();
                 
            TableName=LoadTableList(TableName);
			
            m_DBHandler.Table = m_DBHandler.DataBase.Tables[TableName];

			UpdateView();
		}

		private void bnCancel_Click(object sender, System.EventArgs e)
		{
			// Discards the uncommitted structure edits in tableControl.
			tableControl.Rollback();
		}
		#endregion

		private void bnViewData_Click(object sender, System.EventArgs e)
		{
			// Shows or hides the read-only data grid on each click.
			panelData.Visible = ! panelData.Visible;
		}
	}
}
