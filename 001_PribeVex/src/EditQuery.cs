/*
 * A user control that edits one query and shows its results in a read-only grid below it, with
 * both kept in step with the shared DBHandler. UpdateView copies the database, table and query
 * string from the handler into the query editor and the grid. The validation button does the
 * reverse: it writes the edited query back into the handler and then reloads the grid. The add and
 * delete buttons cast ParentForm to formDManNet to save the current query, change the current
 * query and reload the query list, so the control must be hosted in that form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dravenex.Database;
using Dravenex.Database.Forms;
using System.Data;

namespace PribeVex
{
	public class EditQuery : System.Windows.Forms.UserControl {
		public	System.Windows.Forms.Panel			panelQueryValidation;
		private System.Windows.Forms.Button				buttonQueryValidation;
		private System.Windows.Forms.Button				bnDeleteQuery;
		private System.Windows.Forms.Button				bnAddQuery;

		private DBHandler								m_DBHandler;
		public	System.Windows.Forms.Panel				panelQuery;
		public	Dravenex.Database.Forms.SelectQueryControl	selectQueryControl;
		private Dravenex.Database.Forms.DataBaseControl	dataBaseControl;

		private System.Windows.Forms.Splitter splitterResultView;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public EditQuery(DBHandler DBHandler) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The query panel stays hidden until UpdateView finds a non-empty query name in the
			// handler.
			panelQuery.Visible = false;

			m_DBHandler = DBHandler;

			dataBaseControl.GridDbTable.AlternatingBackColor	= System.Drawing.Color.WhiteSmoke;
			dataBaseControl.GridDbTable.BackColor				= System.Drawing.Color.Gainsboro;
			dataBaseControl.GridDbTable.BackgroundColor			= System.Drawing.SystemColors.AppWorkspace;
			dataBaseControl.ShowDbSelectionControls				= false;
			dataBaseControl.ShowTableLookupControls				= false;
			// The database and table come from the handler, so the grid's own selection and lookup
			// controls are hidden and it only displays rows.
			dataBaseControl.ReadOnly							= true;

			// Any change to the query text refreshes the grid, which keeps the query it already
			// holds.
			selectQueryControl.QueryStringChanged += new SelectQueryControl.ChangeEventHandler(selectQueryControl_QueryStringChanged);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditQuery));
			this.panelQueryValidation = new System.Windows.Forms.Panel();
			this.bnDeleteQuery = new System.Windows.Forms.Button();
			this.bnAddQuery = new System.Windows.Forms.Button();
			this.buttonQueryValidation = new System.Windows.Forms.Button();
			this.panelQuery = new System.Windows.Forms.Panel();
			this.splitterResultView = new System.Windows.Forms.Splitter();
			this.selectQueryControl = new Dravenex.Database.Forms.SelectQueryControl();
			this.dataBaseControl = new Dravenex.Database.Forms.DataBaseControl();
			this.panelQueryValidation.SuspendLayout();
			this.panelQuery.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelQueryValidation
			// 
			this.panelQueryValidation.AccessibleDescription = resources.GetString("panelQueryValidation.AccessibleDescription");
			this.panelQueryValidation.AccessibleName = resources.GetString("panelQueryValidation.AccessibleName");
			this.panelQueryValidation.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelQueryValidation.Anchor")));
			this.panelQueryValidation.AutoScroll = ((bool)(resources.GetObject("panelQueryValidation.AutoScroll")));
			this.panelQueryValidation.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelQueryValidation.AutoScrollMargin")));
			this.panelQueryValidation.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelQueryValidation.AutoScrollMinSize")));
			this.panelQueryValidation.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelQueryValidation.BackgroundImage")));
			this.panelQueryValidation.Controls.Add(this.bnDeleteQuery);
			this.panelQueryValidation.Controls.Add(this.bnAddQuery);
			this.panelQueryValidation.Controls.Add(this.buttonQueryValidation);
			this.panelQueryValidation.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelQueryValidation.Dock")));
			this.panelQueryValidation.Enabled = ((bool)(resources.GetObject("panelQueryValidation.Enabled")));
			this.panelQueryValidation.Font = ((System.Drawing.Font)(resources.GetObject("panelQueryValidation.Font")));
			this.panelQueryValidation.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelQueryValidation.ImeMode")));
			this.panelQueryValidation.Location = ((System.Drawing.Point)(resources.GetObject("panelQueryValidation.Location")));
			this.panelQueryValidation.Name = "panelQueryValidation";
			this.panelQueryValidation.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelQueryValidation.RightToLeft")));
			this.panelQueryValidation.Size = ((System.Drawing.Size)(resources.GetObject("panelQueryValidation.Size")));
			this.panelQueryValidation.TabIndex = ((int)(resources.GetObject("panelQueryValidation.TabIndex")));
			this.panelQueryValidation.Text = resources.GetString("panelQueryValidation.Text");
			this.panelQueryValidation.Visible = ((bool)(resources.GetObject("panelQueryValidation.Visible")));
			// 
			// bnDeleteQuery
			// 
			this.bnDeleteQuery.AccessibleDescription = resources.GetString("bnDeleteQuery.AccessibleDescription");
			this.bnDeleteQuery.AccessibleName = resources.GetString("bnDeleteQuery.AccessibleName");
			this.bnDeleteQuery.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bnDeleteQuery.Anchor")));
			this.bnDeleteQuery.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnDeleteQuery.BackgroundImage")));
			this.bnDeleteQuery.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bnDeleteQuery.Dock")));
			this.bnDeleteQuery.Enabled = ((bool)(resources.GetObject("bnDeleteQuery.Enabled")));
			this.bnDeleteQuery.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnDeleteQuery.FlatStyle")));
			this.bnDeleteQuery.Font = ((System.Drawing.Font)(resources.GetObject("bnDeleteQuery.Font")));
			this.bnDeleteQuery.Image = ((System.Drawing.Image)(resources.GetObject("bnDeleteQuery.Image")));
			this.bnDeleteQuery.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnDeleteQuery.ImageAlign")));
			this.bnDeleteQuery.ImageIndex = ((int)(resources.GetObject("bnDeleteQuery.ImageIndex")));
			this.bnDeleteQuery.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bnDeleteQuery.ImeMode")));
			this.bnDeleteQuery.Location = ((System.Drawing.Point)(resources.GetObject("bnDeleteQuery.Location")));
			this.bnDeleteQuery.Name = "bnDeleteQuery";
			this.bnDeleteQuery.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bnDeleteQuery.RightToLeft")));
			this.bnDeleteQuery.Size = ((System.Drawing.Size)(resources.GetObject("bnDeleteQuery.Size")));
			this.bnDeleteQuery.TabIndex = ((int)(resources.GetObject("bnDeleteQuery.TabIndex")));
			this.bnDeleteQuery.Text = resources.GetString("bnDeleteQuery.Text");
			this.bnDeleteQuery.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnDeleteQuery.TextAlign")));
			this.bnDeleteQuery.Visible = ((bool)(resources.GetObject("bnDeleteQuery.Visible")));
			this.bnDeleteQuery.Click += new System.EventHandler(this.bnDeleteQuery_Click);
			// 
			// bnAddQuery
			// 
			this.bnAddQuery.AccessibleDescription = resources.GetString("bnAddQuery.AccessibleDescription");
			this.bnAddQuery.AccessibleName = resources.GetString("bnAddQuery.AccessibleName");
			this.bnAddQuery.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("bnAddQuery.Anchor")));
			this.bnAddQuery.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("bnAddQuery.BackgroundImage")));
			this.bnAddQuery.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("bnAddQuery.Dock")));
			this.bnAddQuery.Enabled = ((bool)(resources.GetObject("bnAddQuery.Enabled")));
			this.bnAddQuery.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnAddQuery.FlatStyle")));
			this.bnAddQuery.Font = ((System.Drawing.Font)(resources.GetObject("bnAddQuery.Font")));
			this.bnAddQuery.Image = ((System.Drawing.Image)(resources.GetObject("bnAddQuery.Image")));
			this.bnAddQuery.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnAddQuery.ImageAlign")));
			this.bnAddQuery.ImageIndex = ((int)(resources.GetObject("bnAddQuery.ImageIndex")));
			this.bnAddQuery.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("bnAddQuery.ImeMode")));
			this.bnAddQuery.Location = ((System.Drawing.Point)(resources.GetObject("bnAddQuery.Location")));
			this.bnAddQuery.Name = "bnAddQuery";
			this.bnAddQuery.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("bnAddQuery.RightToLeft")));
			this.bnAddQuery.Size = ((System.Drawing.Size)(resources.GetObject("bnAddQuery.Size")));
			this.bnAddQuery.TabIndex = ((int)(resources.GetObject("bnAddQuery.TabIndex")));
			this.bnAddQuery.Text = resources.GetString("bnAddQuery.Text");
			this.bnAddQuery.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("bnAddQuery.TextAlign")));
			this.bnAddQuery.Visible = ((bool)(resources.GetObject("bnAddQuery.Visible")));
			this.bnAddQuery.Click += new System.EventHandler(this.bnAddQuery_Click);
			// 
			// buttonQueryValidation
			// 
			this.buttonQueryValidation.AccessibleDescription = resources.GetString("buttonQueryValidation.AccessibleDescription");
			this.buttonQueryValidation.AccessibleName = resources.GetString("buttonQueryValidation.AccessibleName");
			this.buttonQueryValidation.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonQueryValidation.Anchor")));
			this.buttonQueryValidation.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonQueryValidation.BackgroundImage")));
			this.buttonQueryValidation.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonQueryValidation.Dock")));
			this.buttonQueryValidation.Enabled = ((bool)(resources.GetObject("buttonQueryValidation.Enabled")));
			this.buttonQueryValidation.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonQueryValidation.FlatStyle")));
			this.buttonQueryValidation.Font = ((System.Drawing.Font)(resources.GetObject("buttonQueryValidation.Font")));
			this.buttonQueryValidation.Image = ((System.Drawing.Image)(resources.GetObject("buttonQueryValidation.Image")));
			this.buttonQueryValidation.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonQueryValidation.ImageAlign")));
			this.buttonQueryValidation.ImageIndex = ((int)(resources.GetObject("buttonQueryValidation.ImageIndex")));
			this.buttonQueryValidation.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonQueryValidation.ImeMode")));
			this.buttonQueryValidation.Location = ((System.Drawing.Point)(resources.GetObject("buttonQueryValidation.Location")));
			this.buttonQueryValidation.Name = "buttonQueryValidation";
			this.buttonQueryValidation.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonQueryValidation.RightToLeft")));
			this.buttonQueryValidation.Size = ((System.Drawing.Size)(resources.GetObject("buttonQueryValidation.Size")));
			this.buttonQueryValidation.TabIndex = ((int)(resources.GetObject("buttonQueryValidation.TabIndex")));
			this.buttonQueryValidation.Text = resources.GetString("buttonQueryValidation.Text");
			this.buttonQueryValidation.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonQueryValidation.TextAlign")));
			this.buttonQueryValidation.Visible = ((bool)(resources.GetObject("buttonQueryValidation.Visible")));
			this.buttonQueryValidation.Click += new System.EventHandler(this.buttonQueryValidation_Click);
			// 
			// panelQuery
			// 
			this.panelQuery.AccessibleDescription = resources.GetString("panelQuery.AccessibleDescription");
			this.panelQuery.AccessibleName = resources.GetString("panelQuery.AccessibleName");
			this.panelQuery.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelQuery.Anchor")));
			this.panelQuery.AutoScroll = ((bool)(resources.GetObject("panelQuery.AutoScroll")));
			this.panelQuery.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelQuery.AutoScrollMargin")));
			this.panelQuery.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelQuery.AutoScrollMinSize")));
			this.panelQuery.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelQuery.BackgroundImage")));
			this.panelQuery.Controls.Add(this.splitterResultView);
			this.panelQuery.Controls.Add(this.selectQueryControl);
			this.panelQuery.Controls.Add(this.dataBaseControl);
			this.panelQuery.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelQuery.Dock")));
			this.panelQuery.Enabled = ((bool)(resources.GetObject("panelQuery.Enabled")));
			this.panelQuery.Font = ((System.Drawing.Font)(resources.GetObject("panelQuery.Font")));
			this.panelQuery.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelQuery.ImeMode")));
			this.panelQuery.Location = ((System.Drawing.Point)(resources.GetObject("panelQuery.Location")));
			this.panelQuery.Name = "panelQuery";
			this.panelQuery.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelQuery.RightToLeft")));
			this.panelQuery.Size = ((System.Drawing.Size)(resources.GetObject("panelQuery.Size")));
			this.panelQuery.TabIndex = ((int)(resources.GetObject("panelQuery.TabIndex")));
			this.panelQuery.Text = resources.GetString("panelQuery.Text");
			this.panelQuery.Visible = ((bool)(resources.GetObject("panelQuery.Visible")));
			// 
			// splitterResultView
			// 
			this.splitterResultView.AccessibleDescription = resources.GetString("splitterResultView.AccessibleDescription");
			this.splitterResultView.AccessibleName = resources.GetString("splitterResultView.AccessibleName");
			this.splitterResultView.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("splitterResultView.Anchor")));
			this.splitterResultView.BackColor = System.Drawing.Color.WhiteSmoke;
			this.splitterResultView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splitterResultView.BackgroundImage")));
			this.splitterResultView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.splitterResultView.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("splitterResultView.Dock")));
			this.splitterResultView.Enabled = ((bool)(resources.GetObject("splitterResultView.Enabled")));
			this.splitterResultView.Font = ((System.Drawing.Font)(resources.GetObject("splitterResultView.Font")));
			this.splitterResultView.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("splitterResultView.ImeMode")));
			this.splitterResultView.Location = ((System.Drawing.Point)(resources.GetObject("splitterResultView.Location")));
			this.splitterResultView.MinExtra = ((int)(resources.GetObject("splitterResultView.MinExtra")));
			this.splitterResultView.MinSize = ((int)(resources.GetObject("splitterResultView.MinSize")));
			this.splitterResultView.Name = "splitterResultView";
			this.splitterResultView.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("splitterResultView.RightToLeft")));
			this.splitterResultView.Size = ((System.Drawing.Size)(resources.GetObject("splitterResultView.Size")));
			this.splitterResultView.TabIndex = ((int)(resources.GetObject("splitterResultView.TabIndex")));
			this.splitterResultView.TabStop = false;
			this.splitterResultView.Visible = ((bool)(resources.GetObject("splitterResultView.Visible")));
			// 
			// selectQueryControl
			// 
			this.selectQueryControl.AccessibleDescription = resources.GetString("selectQueryControl.AccessibleDescription");
			this.selectQueryControl.AccessibleName = resources.GetString("selectQueryControl.AccessibleName");
			this.selectQueryControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("selectQueryControl.Anchor")));
			this.selectQueryControl.AutoScroll = ((bool)(resources.GetObject("selectQueryControl.AutoScroll")));
			this.selectQueryControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("selectQueryControl.AutoScrollMargin")));
			this.selectQueryControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("selectQueryControl.AutoScrollMinSize")));
			this.selectQueryControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("selectQueryControl.BackgroundImage")));
			this.selectQueryControl.DataSource = null;
			this.selectQueryControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("selectQueryControl.Dock")));
			this.selectQueryControl.Enabled = ((bool)(resources.GetObject("selectQueryControl.Enabled")));
			this.selectQueryControl.Font = ((System.Drawing.Font)(resources.GetObject("selectQueryControl.Font")));
			this.selectQueryControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("selectQueryControl.ImeMode")));
			this.selectQueryControl.Location = ((System.Drawing.Point)(resources.GetObject("selectQueryControl.Location")));
			this.selectQueryControl.Name = "selectQueryControl";
			this.selectQueryControl.QueryString = null;
			this.selectQueryControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("selectQueryControl.RightToLeft")));
			this.selectQueryControl.Size = ((System.Drawing.Size)(resources.GetObject("selectQueryControl.Size")));
			this.selectQueryControl.TabIndex = ((int)(resources.GetObject("selectQueryControl.TabIndex")));
			this.selectQueryControl.Visible = ((bool)(resources.GetObject("selectQueryControl.Visible")));
			// 
			// dataBaseControl
			// 
			this.dataBaseControl.AccessibleDescription = resources.GetString("dataBaseControl.AccessibleDescription");
			this.dataBaseControl.AccessibleName = resources.GetString("dataBaseControl.AccessibleName");
			this.dataBaseControl.AllowDeleteTableRow = true;
			this.dataBaseControl.AllowEditTable = true;
			this.dataBaseControl.AllowNewTableRow = true;
			this.dataBaseControl.AlternateColor = System.Drawing.Color.Empty;
			this.dataBaseControl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dataBaseControl.Anchor")));
			this.dataBaseControl.AutoScroll = ((bool)(resources.GetObject("dataBaseControl.AutoScroll")));
			this.dataBaseControl.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("dataBaseControl.AutoScrollMargin")));
			this.dataBaseControl.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("dataBaseControl.AutoScrollMinSize")));
			this.dataBaseControl.BackgroundColor = System.Drawing.Color.Empty;
			this.dataBaseControl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dataBaseControl.BackgroundImage")));
			this.dataBaseControl.DataBase = null;
			this.dataBaseControl.DataTable = null;
			this.dataBaseControl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dataBaseControl.Dock")));
			this.dataBaseControl.Enabled = ((bool)(resources.GetObject("dataBaseControl.Enabled")));
			this.dataBaseControl.Font = ((System.Drawing.Font)(resources.GetObject("dataBaseControl.Font")));
			this.dataBaseControl.GridColor = System.Drawing.Color.Empty;
			this.dataBaseControl.HighLightColor = System.Drawing.Color.Empty;
			this.dataBaseControl.HighLightColorText = System.Drawing.Color.Empty;
			this.dataBaseControl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dataBaseControl.ImeMode")));
			this.dataBaseControl.IsEditing = false;
			this.dataBaseControl.IsModified = false;
			this.dataBaseControl.Location = ((System.Drawing.Point)(resources.GetObject("dataBaseControl.Location")));
			this.dataBaseControl.Mode = Dravenex.Database.Forms.DataBaseControl.EnumMode.Label;
			this.dataBaseControl.Name = "dataBaseControl";
			this.dataBaseControl.Query = null;
			this.dataBaseControl.QueryControl = null;
			this.dataBaseControl.QueryDialogBounds = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.dataBaseControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dataBaseControl.RightToLeft")));
			this.dataBaseControl.ShowBorders = true;
			this.dataBaseControl.ShowContextMenuChangesManagement = false;
			this.dataBaseControl.ShowDbSelectionControls = true;
			this.dataBaseControl.ShowFilterButtons = false;
			this.dataBaseControl.ShowGrid = false;
			this.dataBaseControl.ShowHeaderBorders = true;
			this.dataBaseControl.ShowMargins = true;
			this.dataBaseControl.ShowTableLookupControls = true;
			this.dataBaseControl.Size = ((System.Drawing.Size)(resources.GetObject("dataBaseControl.Size")));
			this.dataBaseControl.TabIndex = ((int)(resources.GetObject("dataBaseControl.TabIndex")));
			this.dataBaseControl.Table = null;
			this.dataBaseControl.Visible = ((bool)(resources.GetObject("dataBaseControl.Visible")));
			// 
			// EditQuery
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.panelQuery);
			this.Controls.Add(this.panelQueryValidation);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "EditQuery";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.panelQueryValidation.ResumeLayout(false);
			this.panelQuery.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			// This runs after base.OnLoad, so both heights read in PlaceSplitterByDefault are
			// those set by the resource layout.
			PlaceSplitterByDefault();
		}

		/// <summary>
		/// Placing the splitter so that query control remains visible, and so that any
		/// result may be read by the user
		/// </summary>
		private void PlaceSplitterByDefault() {
			// Integer halves and thirds are compared: with Height 400 and a query control 900
			// high, 200 < 300, so the split goes to 300; with Height 800 it goes to 400.
			if(this.Height / 2 < selectQueryControl.Height / 3)
				splitterResultView.SplitPosition = selectQueryControl.Height / 3;
			else
				splitterResultView.SplitPosition = this.Height / 2;
		}

		/// <summary>
		/// Does nothing unless both a database and a table are set. The panel is hidden for an
		/// empty query name and shown for any other name.
		/// </summary>
		public void UpdateView() {  
			// Fill the controls with data
			if(m_DBHandler.DataBase != null && m_DBHandler.Table != null) {

				// Hide the query panel when no query is selected
				if(m_DBHandler.QueryName == string.Empty) panelQuery.Visible = false;

				selectQueryControl.DataSource	= m_DBHandler.Table;
				dataBaseControl.DataBase		= m_DBHandler.DataBase;
				dataBaseControl.Table			= m_DBHandler.Table.Name;
				// The query string is read once, so the editor and the grid receive the same text.
				string q = m_DBHandler.QueryString;
				selectQueryControl.QueryString	= q;
				if(m_DBHandler.QueryName != string.Empty) panelQuery.Visible = true;
				dataBaseControl.Query			= q;
				// ClearDataSet is set before Refresh so the grid reloads its rows.
				dataBaseControl.ClearDataSet	= true;

				dataBaseControl.Refresh();
			}		
		}

		/// <summary>
		/// The current query is saved before the dialog opens. On OK, the handler's QueryName
		/// becomes the form's current query, the query list is reloaded and the view is refreshed.
		/// </summary>
		private void bnAddQuery_Click(object sender, System.EventArgs e) {
			
			//Save previous Query 
			((formDManNet)ParentForm).SaveQuery();

			Form frmQuery = new AddQuery(m_DBHandler);
			
			DialogResult result = frmQuery.ShowDialog(this);

			if(result == DialogResult.OK) {

				//Select new query in UI
				((formDManNet)ParentForm).CurrentQuery = m_DBHandler.QueryName;

				//Update query list
				((formDManNet)ParentForm).LoadQueryList();

				// Update selected data and table name
				UpdateView();
			}
		}

		private void bnDeleteQuery_Click(object sender, System.EventArgs e) {
			ComboBox queryCombo = ((formDManNet)ParentForm).cbQuery;
			// Index 0 and no selection (-1) are both skipped, so the first list entry can never be
			// deleted.
			if(queryCombo.SelectedIndex > 0) {
				// Name of query to remove
				string queryName = queryCombo.SelectedItem.ToString();

				if(m_DBHandler != null) {
					// Make sure the user wants to delete it
					Dravenex.Windows.Forms.ResMgr resMgr = new Dravenex.Windows.Forms.ResMgr("DaldaNix.Resource", this.GetType().Assembly);
					string message = resMgr.GetString("DeleteQuery") + queryName;

					DialogResult confirmation = MessageBox.Show(this, 
																message, 
																resMgr.GetString("Title"),
																MessageBoxButtons.OKCancel, 
																MessageBoxIcon.Question);

					//The deletion has been accepted, delete the selected query
					if(confirmation == DialogResult.OK) {
						// The query is removed by database, table and name, then the list is
						// reloaded. The view itself is not refreshed here.
						m_DBHandler.DeleteQuery(m_DBHandler.DataBase.Name, m_DBHandler.TableName, queryName);

						// Update queries list
						((formDManNet)ParentForm).LoadQueryList();
					}
				}
			}
		}

		private void buttonQueryValidation_Click(object sender, System.EventArgs e) {
			// The editor is brought up to date first, so the QueryString read below is the final
			// text stored in both the handler and the grid.
			selectQueryControl.UpdateQueryResult();
			// The query run becomes the table's filter, which the grid and the other views share.
			m_DBHandler.QueryString = selectQueryControl.QueryString;
			dataBaseControl.Query = selectQueryControl.QueryString;
			dataBaseControl.ClearDataSet = true;
			dataBaseControl.Refresh();
		}

		private void selectQueryControl_QueryStringChanged() {
			dataBaseControl.Refresh();
		}
	}
}
