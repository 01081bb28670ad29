/*
 * A form that collects a name for a new table and, optionally, an existing table of the same
 * database to clone. The caller sets DataBase before the form loads, because Load fills the clone
 * combo from DataBase.Tables and then syncs the checkbox and combo state. When the form closes
 * with OK, the Closing handler rejects an empty name or one equal to an existing table name and
 * keeps the form open. The caller then reads TableName, IsClone and GetCloneTable.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Dravenex.Database;
using Dravenex.Control;
using Dravenex.Windows.Forms;

namespace PribeVex
{
	/// <summary>
	/// Summary description for AddTable.
	/// </summary>
	public class AddTable : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button bnCancel;
		private System.Windows.Forms.Button bnOk;
		private System.Windows.Forms.ComboBox cbCloneTable;
		private System.Windows.Forms.CheckBox ckClone;
		private System.Windows.Forms.TextBox tbTableName;
		private System.Windows.Forms.Label lblTableName;
		/// <summary>
		/// The same reference the DataBase property reads and writes; while it is null the combo
		/// stays empty and no duplicate-name check runs.
		/// </summary>
		public Dravenex.Database.DataBase m_DataBase;

		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.ComponentModel.Container components = null;

		public AddTable()
		{
			//
			// Required for Windows Form Designer support
			//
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AddTable));
			this.bnCancel = new System.Windows.Forms.Button();
			this.bnOk = new System.Windows.Forms.Button();
			this.cbCloneTable = new System.Windows.Forms.ComboBox();
			this.ckClone = new System.Windows.Forms.CheckBox();
			this.tbTableName = new System.Windows.Forms.TextBox();
			this.lblTableName = new System.Windows.Forms.Label();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider();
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
			this.errorProvider1.SetError(this.bnCancel, resources.GetString("bnCancel.Error"));
			this.bnCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnCancel.FlatStyle")));
			this.bnCancel.Font = ((System.Drawing.Font)(resources.GetObject("bnCancel.Font")));
			this.errorProvider1.SetIconAlignment(this.bnCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("bnCancel.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.bnCancel, ((int)(resources.GetObject("bnCancel.IconPadding"))));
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
			this.errorProvider1.SetError(this.bnOk, resources.GetString("bnOk.Error"));
			this.bnOk.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("bnOk.FlatStyle")));
			this.bnOk.Font = ((System.Drawing.Font)(resources.GetObject("bnOk.Font")));
			this.errorProvider1.SetIconAlignment(this.bnOk, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("bnOk.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.bnOk, ((int)(resources.GetObject("bnOk.IconPadding"))));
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
			// 
			// cbCloneTable
			// 
			this.cbCloneTable.AccessibleDescription = resources.GetString("cbCloneTable.AccessibleDescription");
			this.cbCloneTable.AccessibleName = resources.GetString("cbCloneTable.AccessibleName");
			this.cbCloneTable.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbCloneTable.Anchor")));
			this.cbCloneTable.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbCloneTable.BackgroundImage")));
			this.cbCloneTable.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbCloneTable.Dock")));
			this.cbCloneTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCloneTable.Enabled = ((bool)(resources.GetObject("cbCloneTable.Enabled")));
			this.errorProvider1.SetError(this.cbCloneTable, resources.GetString("cbCloneTable.Error"));
			this.cbCloneTable.Font = ((System.Drawing.Font)(resources.GetObject("cbCloneTable.Font")));
			this.errorProvider1.SetIconAlignment(this.cbCloneTable, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("cbCloneTable.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.cbCloneTable, ((int)(resources.GetObject("cbCloneTable.IconPadding"))));
			this.cbCloneTable.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbCloneTable.ImeMode")));
			this.cbCloneTable.IntegralHeight = ((bool)(resources.GetObject("cbCloneTable.IntegralHeight")));
			this.cbCloneTable.ItemHeight = ((int)(resources.GetObject("cbCloneTable.ItemHeight")));
			this.cbCloneTable.Location = ((System.Drawing.Point)(resources.GetObject("cbCloneTable.Location")));
			this.cbCloneTable.MaxDropDownItems = ((int)(resources.GetObject("cbCloneTable.MaxDropDownItems")));
			this.cbCloneTable.MaxLength = ((int)(resources.GetObject("cbCloneTable.MaxLength")));
			this.cbCloneTable.Name = "cbCloneTable";
			this.cbCloneTable.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbCloneTable.RightToLeft")));
			this.cbCloneTable.Size = ((System.Drawing.Size)(resources.GetObject("cbCloneTable.Size")));
			this.cbCloneTable.TabIndex = ((int)(resources.GetObject("cbCloneTable.TabIndex")));
			this.cbCloneTable.Text = resources.GetString("cbCloneTable.Text");
			this.cbCloneTable.Visible = ((bool)(resources.GetObject("cbCloneTable.Visible")));
			// 
			// ckClone
			// 
			this.ckClone.AccessibleDescription = resources.GetString("ckClone.AccessibleDescription");
			this.ckClone.AccessibleName = resources.GetString("ckClone.AccessibleName");
			this.ckClone.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ckClone.Anchor")));
			this.ckClone.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("ckClone.Appearance")));
			this.ckClone.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ckClone.BackgroundImage")));
			this.ckClone.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckClone.CheckAlign")));
			this.ckClone.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ckClone.Dock")));
			this.ckClone.Enabled = ((bool)(resources.GetObject("ckClone.Enabled")));
			this.errorProvider1.SetError(this.ckClone, resources.GetString("ckClone.Error"));
			this.ckClone.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("ckClone.FlatStyle")));
			this.ckClone.Font = ((System.Drawing.Font)(resources.GetObject("ckClone.Font")));
			this.errorProvider1.SetIconAlignment(this.ckClone, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ckClone.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.ckClone, ((int)(resources.GetObject("ckClone.IconPadding"))));
			this.ckClone.Image = ((System.Drawing.Image)(resources.GetObject("ckClone.Image")));
			this.ckClone.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckClone.ImageAlign")));
			this.ckClone.ImageIndex = ((int)(resources.GetObject("ckClone.ImageIndex")));
			this.ckClone.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ckClone.ImeMode")));
			this.ckClone.Location = ((System.Drawing.Point)(resources.GetObject("ckClone.Location")));
			this.ckClone.Name = "ckClone";
			this.ckClone.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ckClone.RightToLeft")));
			this.ckClone.Size = ((System.Drawing.Size)(resources.GetObject("ckClone.Size")));
			this.ckClone.TabIndex = ((int)(resources.GetObject("ckClone.TabIndex")));
			this.ckClone.Text = resources.GetString("ckClone.Text");
			this.ckClone.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ckClone.TextAlign")));
			this.ckClone.Visible = ((bool)(resources.GetObject("ckClone.Visible")));
			this.ckClone.CheckedChanged += new System.EventHandler(this.ckClone_CheckedChanged);
			// 
			// tbTableName
			// 
			this.tbTableName.AccessibleDescription = resources.GetString("tbTableName.AccessibleDescription");
			this.tbTableName.AccessibleName = resources.GetString("tbTableName.AccessibleName");
			this.tbTableName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tbTableName.Anchor")));
			this.tbTableName.AutoSize = ((bool)(resources.GetObject("tbTableName.AutoSize")));
			this.tbTableName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbTableName.BackgroundImage")));
			this.tbTableName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tbTableName.Dock")));
			this.tbTableName.Enabled = ((bool)(resources.GetObject("tbTableName.Enabled")));
			this.errorProvider1.SetError(this.tbTableName, resources.GetString("tbTableName.Error"));
			this.tbTableName.Font = ((System.Drawing.Font)(resources.GetObject("tbTableName.Font")));
			this.errorProvider1.SetIconAlignment(this.tbTableName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tbTableName.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.tbTableName, ((int)(resources.GetObject("tbTableName.IconPadding"))));
			this.tbTableName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tbTableName.ImeMode")));
			this.tbTableName.Location = ((System.Drawing.Point)(resources.GetObject("tbTableName.Location")));
			this.tbTableName.MaxLength = ((int)(resources.GetObject("tbTableName.MaxLength")));
			this.tbTableName.Multiline = ((bool)(resources.GetObject("tbTableName.Multiline")));
			this.tbTableName.Name = "tbTableName";
			this.tbTableName.PasswordChar = ((char)(resources.GetObject("tbTableName.PasswordChar")));
			this.tbTableName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tbTableName.RightToLeft")));
			this.tbTableName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("tbTableName.ScrollBars")));
			this.tbTableName.Size = ((System.Drawing.Size)(resources.GetObject("tbTableName.Size")));
			this.tbTableName.TabIndex = ((int)(resources.GetObject("tbTableName.TabIndex")));
			this.tbTableName.Text = resources.GetString("tbTableName.Text");
			this.tbTableName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("tbTableName.TextAlign")));
			this.tbTableName.Visible = ((bool)(resources.GetObject("tbTableName.Visible")));
			this.tbTableName.WordWrap = ((bool)(resources.GetObject("tbTableName.WordWrap")));
			// 
			// lblTableName
			// 
			this.lblTableName.AccessibleDescription = resources.GetString("lblTableName.AccessibleDescription");
			this.lblTableName.AccessibleName = resources.GetString("lblTableName.AccessibleName");
			this.lblTableName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTableName.Anchor")));
			this.lblTableName.AutoSize = ((bool)(resources.GetObject("lblTableName.AutoSize")));
			this.lblTableName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTableName.Dock")));
			this.lblTableName.Enabled = ((bool)(resources.GetObject("lblTableName.Enabled")));
			this.errorProvider1.SetError(this.lblTableName, resources.GetString("lblTableName.Error"));
			this.lblTableName.Font = ((System.Drawing.Font)(resources.GetObject("lblTableName.Font")));
			this.errorProvider1.SetIconAlignment(this.lblTableName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblTableName.IconAlignment"))));
			this.errorProvider1.SetIconPadding(this.lblTableName, ((int)(resources.GetObject("lblTableName.IconPadding"))));
			this.lblTableName.Image = ((System.Drawing.Image)(resources.GetObject("lblTableName.Image")));
			this.lblTableName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTableName.ImageAlign")));
			this.lblTableName.ImageIndex = ((int)(resources.GetObject("lblTableName.ImageIndex")));
			this.lblTableName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTableName.ImeMode")));
			this.lblTableName.Location = ((System.Drawing.Point)(resources.GetObject("lblTableName.Location")));
			this.lblTableName.Name = "lblTableName";
			this.lblTableName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTableName.RightToLeft")));
			this.lblTableName.Size = ((System.Drawing.Size)(resources.GetObject("lblTableName.Size")));
			this.lblTableName.TabIndex = ((int)(resources.GetObject("lblTableName.TabIndex")));
			this.lblTableName.Text = resources.GetString("lblTableName.Text");
			this.lblTableName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTableName.TextAlign")));
			this.lblTableName.Visible = ((bool)(resources.GetObject("lblTableName.Visible")));
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			this.errorProvider1.Icon = ((System.Drawing.Icon)(resources.GetObject("errorProvider1.Icon")));
			// 
			// AddTable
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
			this.Controls.Add(this.bnCancel);
			this.Controls.Add(this.bnOk);
			this.Controls.Add(this.cbCloneTable);
			this.Controls.Add(this.ckClone);
			this.Controls.Add(this.tbTableName);
			this.Controls.Add(this.lblTableName);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "AddTable";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AddTable_Closing);
			this.Load += new System.EventHandler(this.AddTable_Load);
			this.ResumeLayout(false);
		}
		#endregion

		// Propriété DataBase
		public Dravenex.Database.DataBase DataBase
		{
			set
			{
				m_DataBase = value;
			}

			get
			{
				return m_DataBase;
			}
		}

		// Chargement de la fenêtre
		private void AddTable_Load(object sender, System.EventArgs e)
		{
			if (this.Owner != null)
			{
				this.Font = this.Owner.Font;
			}

			// The list must be loaded before UpdateView, which disables cloning when the combo
			// ends up empty.
			LoadCloneTableList();
			UpdateView();
		}

		// Clonage de table
		public bool IsClone()
		{
			return this.ckClone.Checked;
		}

		// Table de clonage
		public string GetCloneTable()
		{
			String strCloneTable = "";

			// Returns an empty string when cloning is off; when it is on, the item chosen in the
			// drop-down list is used.
			if (this.ckClone.Checked)
			{
				strCloneTable = cbCloneTable.SelectedItem.ToString();
			}

			return strCloneTable;
		}

		// Nom de la table
		public String TableName
		{
			get
			{
				return tbTableName.Text;
			}
		}

		// Chargement de la combo des tables existantes
		private void LoadCloneTableList()
		{
			ComboBox cb = this.cbCloneTable;

			cb.Items.Clear();
			if (this.DataBase != null)
			{
				int iTableCount = this.DataBase.Tables.Count;
				if (iTableCount > 0)
				{
					foreach (Table t in this.DataBase.Tables)
					{
						cb.Items.Add(t.Name);
					}
					// Preselecting the first table means a checked clone box already has a
					// selection.
					cb.SelectedIndex = 0;
				}
			}
		}

		private void ckClone_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateView();
		}

		private void UpdateView()
		{
			ComboBox cb = this.cbCloneTable;

			// Nothing in this form re-enables the checkbox once it has been disabled here.
			if (cb.Items.Count < 1)
			{
				ckClone.Checked = false;
				ckClone.Enabled = false;
			}

			if (ckClone.Checked)
			{
				cb.Enabled = true;
			}
			else
			{
				cb.Enabled = false;
			}
		}

		private void AddTable_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Checks run only for an OK close, so Cancel closes without validation.
			if (this.DialogResult == DialogResult.OK)
			{
				// Strings are looked up under the base name "DaldaNix.Resource" in this
				// assembly, not under this form's namespace.
				ResMgr rManager = new ResMgr("DaldaNix.Resource", this.GetType().Assembly);

				// Vérification du nom de table
				if (this.tbTableName.Text.Length < 1)
				{
					MessageBox.Show(this, rManager.GetString("ErrNoTableName"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					// Cancelling the close keeps the form open with the user's input intact.
					e.Cancel = true;
					return;
				}

				// Vérification d'un nom de table déjà existant
				if (this.DataBase != null)
				{
					int iTableCount = this.DataBase.Tables.Count;
					if (iTableCount > 0)
					{
						foreach (Table t in this.DataBase.Tables)
						{
							// Plain string equality is case-sensitive, so "Orders" does not match
							// an existing "orders".
							if (this.tbTableName.Text == t.Name)
							{
								MessageBox.Show(this, rManager.GetString("ErrTableAlreadyExist"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
								e.Cancel = true;
								return;
							}
						}
					}
				}
			}
		}
	}
}
