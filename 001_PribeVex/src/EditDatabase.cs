/*
 * A user control that shows the table chosen by a DBHandler in an editable grid and lets the user
 * commit or roll back edits. The constructor subscribes to the handler's TableChanged event. When
 * that event fires while edits are pending, the user is asked whether to save them. UpdateView
 * loads the handler's current database and table into the grid, and enables Apply and Cancel only
 * when the table can be edited.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dravenex.Windows.Forms;

namespace PribeVex
{
	/// <summary>
	/// UserControl editing the data of the current database table.
	/// </summary>
	public class EditDatabase : System.Windows.Forms.UserControl
	{
		#region "GENERATED_CODE"
		private System.Windows.Forms.Panel BottomPanel;
		private System.Windows.Forms.Button bnCancel;
		private System.Windows.Forms.Button bnApply;
		public Dravenex.Database.Forms.DataBaseControl dataBaseControl;
		private System.ComponentModel.Container components = null;
		#endregion
		/// <summary>
		/// Supplies the database, table name and table object, and raises TableChanged, which this
		/// control subscribes to in the constructor.
		/// </summary>
		private DBHandler m_DBHandler;


		/// <summary>
		/// Create the Db Edition UserControl
		/// </summary>
		/// <param name="DBHandler"></param>
		public EditDatabase(DBHandler DBHandler)
		{
			InitializeComponent();
			m_DBHandler = DBHandler;

			//-- set new colors
			dataBaseControl.GridDbTable.AlternatingBackColor = Color.WhiteSmoke;
			dataBaseControl.GridDbTable.BackColor = Color.Gainsboro;
			dataBaseControl.GridDbTable.BackgroundColor = System.Drawing.SystemColors.AppWorkspace;

			//-- Set DataBase Properties
			dataBaseControl.ShowContextMenuChangesManagement = false;
			dataBaseControl.Mode = Dravenex.Database.Forms.DataBaseControl.EnumMode.eDataEdition;
			dataBaseControl.RemoveFilterButtons();

			//-- Set Handlers
			m_DBHandler.TableChanged +=new EventTableChange(TableChanged);
		}

		#region "BASE GENERATED_CODE"
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditDatabase));
			this.BottomPanel = new System.Windows.Forms.Panel();
			this.bnCancel = new System.Windows.Forms.Button();
			this.bnApply = new System.Windows.Forms.Button();
			this.dataBaseControl = new Dravenex.Database.Forms.DataBaseControl();
			this.BottomPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// BottomPanel
			// 
			this.BottomPanel.AccessibleDescription = resources.GetString("BottomPanel.AccessibleDescription");
			this.BottomPanel.AccessibleName = resources.GetString("BottomPanel.AccessibleName");
			this.BottomPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("BottomPanel.Anchor")));
			this.BottomPanel.AutoScroll = ((bool)(resources.GetObject("BottomPanel.AutoScroll")));
			this.BottomPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("BottomPanel.AutoScrollMargin")));
			this.BottomPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("BottomPanel.AutoScrollMinSize")));
			this.BottomPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BottomPanel.BackgroundImage")));
			this.BottomPanel.Controls.Add(this.bnCancel);
			this.BottomPanel.Controls.Add(this.bnApply);
			this.BottomPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("BottomPanel.Dock")));
			this.BottomPanel.Enabled = ((bool)(resources.GetObject("BottomPanel.Enabled")));
			this.BottomPanel.Font = ((System.Drawing.Font)(resources.GetObject("BottomPanel.Font")));
			this.BottomPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("BottomPanel.ImeMode")));
			this.BottomPanel.Location = ((System.Drawing.Point)(resources.GetObject("BottomPanel.Location")));
			this.BottomPanel.Name = "BottomPanel";
			this.BottomPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("BottomPanel.RightToLeft")));
			this.BottomPanel.Size = ((System.Drawing.Size)(resources.GetObject("BottomPanel.Size")));
			this.BottomPanel.TabIndex = ((int)(resources.GetObject("BottomPanel.TabIndex")));
			this.BottomPanel.Text = resources.GetString("BottomPanel.Text");
			this.BottomPanel.Visible = ((bool)(resources.GetObject("BottomPanel.Visible")));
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
			// dataBaseControl
			// 
			this.dataBaseControl.AccessibleDescription = resources.GetString("dataBaseControl.AccessibleDescription");
			this.dataBaseControl.AccessibleName = resources.GetString("dataBaseControl.AccessibleName");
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
			this.dataBaseControl.IsModified = false;
			this.dataBaseControl.Location = ((System.Drawing.Point)(resources.GetObject("dataBaseControl.Location")));
			this.dataBaseControl.Mode = Dravenex.Database.Forms.DataBaseControl.EnumMode.eDataEdition;
			this.dataBaseControl.Name = "dataBaseControl";
			this.dataBaseControl.QueryControl = null;
			this.dataBaseControl.QueryDialogBounds = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.dataBaseControl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dataBaseControl.RightToLeft")));
			this.dataBaseControl.ShowBorders = true;
			this.dataBaseControl.ShowContextMenuChangesManagement = true;
			this.dataBaseControl.ShowDbSelectionControls = false;
			this.dataBaseControl.ShowGrid = false;
			this.dataBaseControl.ShowHeaderBorders = true;
			this.dataBaseControl.ShowMargins = true;
			this.dataBaseControl.ShowTableLookupControls = true;
			this.dataBaseControl.Size = ((System.Drawing.Size)(resources.GetObject("dataBaseControl.Size")));
			this.dataBaseControl.TabIndex = ((int)(resources.GetObject("dataBaseControl.TabIndex")));
			this.dataBaseControl.Table = null;
			this.dataBaseControl.Visible = ((bool)(resources.GetObject("dataBaseControl.Visible")));
			// 
			// EditDatabase
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.dataBaseControl);
			this.Controls.Add(this.BottomPanel);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "EditDatabase";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.BottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion


		/// <summary>
		/// Table Changed Handle
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TableChanged(object sender, EventArgs e)
		{
			//-- Data has been modified and not commited, commit ?
			if (IsDataModified())
			{
				// The prompt text and title are read from the named resource in this control's own
				// assembly.
				ResMgr resource = new ResMgr("DaldaNix.Resource", this.GetType().Assembly);

				DialogResult dlRet = MessageBox.Show(this, resource.GetString("SaveTableDataModification"), 
													  resource.GetString("Title"),
													  MessageBoxButtons.YesNo, 
													  MessageBoxIcon.Question);

				// Any answer other than Yes discards the edits, so pending changes never carry
				// over to the next table.
				if (dlRet == DialogResult.Yes)
					dataBaseControl.Commit();
				else
					dataBaseControl.Rollback();
			}
		}

		/// <summary>
		/// Called to Update All View
		/// </summary>
		public void UpdateView()
		{
			//-- Update View
			dataBaseControl.DataBase  = m_DBHandler.DataBase;
			dataBaseControl.Table = m_DBHandler.TableName;
			dataBaseControl.Query = String.Empty;
			dataBaseControl.Refresh();

			//-- Enable According to ReadOnly Property
			if (m_DBHandler.DataBase!= null)
				dataBaseControl.ReadOnly = m_DBHandler.DataBase.ReadOnly;

			//-- If NullTable or View, Grid is Readonly
			bool bReadONLY = false;
			// A missing table or a view forces the grid to read-only, overriding the database's
			// ReadOnly flag set just above.
			if (m_DBHandler.Table == null || m_DBHandler.Table.IsView)
			{
				dataBaseControl.ReadOnly = true;
				bReadONLY = true;
			}

			//-- if readOnly then disable'
			if (dataBaseControl.GridDbTable.ReadOnly)
				bReadONLY = true;

			// Both buttons follow bReadONLY, which is set by a missing table, a view, or the
			// grid's own ReadOnly flag; a view, for example, disables Apply and Cancel.
			bnApply.Enabled = !bReadONLY;
			bnCancel.Enabled = !bReadONLY;
		}//^UpdateView


		public bool IsDataModified()
		{
			// TableChanged relies on this flag to decide whether to prompt.
			return dataBaseControl.IsModified;
		}


		private void bnApply_Click(object sender, System.EventArgs e)
		{
			dataBaseControl.Commit();
		}

		private void bnCancel_Click(object sender, System.EventArgs e)
		{
			dataBaseControl.Rollback();
		}
	}//^Class
}//^NameSpace
