/*
 * A modal dialog that names a new query for the handler's current table. All checking happens in
 * the Closing handler, after the OK or Cancel button has set DialogResult. An OK close is
 * cancelled, and the dialog stays open, when the trimmed name is empty or already used. Otherwise
 * the handler's AddQuery gets the database name, the table name, the new name and the current
 * query string.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dravenex.Windows.Forms;

namespace PribeVex
{
	/// <summary>
	/// Asks the name of a new query of the current table. OK adds it, with the current query
	/// string, and makes it the handler's query.
	/// </summary>
	public class AddQuery : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblQueryName;
		private System.Windows.Forms.TextBox tbQueryName;
		private System.Windows.Forms.Button bnOk;
		private System.Windows.Forms.Button bnCancel;
		private DBHandler m_DBHandler;

		/// <summary>
		/// The handler is read only when the dialog closes with OK, so it must not be null by then.
		/// </summary>
		public AddQuery(DBHandler DBHandler)
		{
			InitializeComponent();
			m_DBHandler = DBHandler;
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AddQuery));
			this.lblQueryName = new System.Windows.Forms.Label();
			this.tbQueryName = new System.Windows.Forms.TextBox();
			this.bnOk = new System.Windows.Forms.Button();
			this.bnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lblQueryName.Bounds = new Rectangle(8, 12, 264, 16);
			this.lblQueryName.Name = "lblQueryName";
			this.lblQueryName.Text = resources.GetString("lblQueryName.Text");
			this.tbQueryName.Bounds = new Rectangle(8, 32, 264, 20);
			this.tbQueryName.Name = "tbQueryName";
			this.bnOk.Bounds = new Rectangle(116, 64, 75, 23);
			this.bnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bnOk.Name = "bnOk";
			this.bnOk.Text = resources.GetString("bnOk.Text");
			this.bnCancel.Bounds = new Rectangle(197, 64, 75, 23);
			this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bnCancel.Name = "bnCancel";
			this.bnCancel.Text = resources.GetString("bnCancel.Text");
			this.AcceptButton = this.bnOk;
			this.CancelButton = this.bnCancel;
			this.ClientSize = new System.Drawing.Size(280, 96);
			this.Controls.AddRange(new Control[] { this.lblQueryName, this.tbQueryName, this.bnOk, this.bnCancel });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddQuery";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = resources.GetString("$this.Text");
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AddQuery_Closing);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Only an OK close is checked: the name must be given and new for this table.
		/// </summary>
		private void AddQuery_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.DialogResult != DialogResult.OK)
				return;

			ResMgr rManager = new ResMgr("DaldaNix.Resource", this.GetType().Assembly);
			string name = tbQueryName.Text.Trim();
			if (name.Length < 1)
			{
				MessageBox.Show(this, rManager.GetString("ErrNoQueryName"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				e.Cancel = true;
				return;
			}
			foreach (System.Data.DataRow row in m_DBHandler.Queries)
			{
				// The comparison ignores case, and quotes are stripped from the typed name first,
				// so a typed "a'b" matches an existing "ab".
				if (string.Compare(row["QueryName"].ToString(), name.Replace("'", ""), true) == 0)
				{
					MessageBox.Show(this, rManager.GetString("ErrQueryAlreadyExist"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Stop);
					e.Cancel = true;
					return;
				}
			}
			// The trimmed name is stored with any quotes it has, and a null query string is stored
			// as empty text.
			m_DBHandler.AddQuery(m_DBHandler.DataBase.Name, m_DBHandler.TableName, name, m_DBHandler.QueryString ?? "");
		}
	}
}
