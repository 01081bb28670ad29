using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Dravenex.Database;
using Dravenex.Windows.Forms;

namespace PribeVex
{
	/// <summary>
	/// Main window of the database manager. It owns the database handler and the link to the label
	/// application, opens a database, offers its tables and saved queries, and hosts the four
	/// views (batch print, data edition, queries, structure), one at a time, each under its
	/// caption strip.
	/// </summary>
	public class formDManNet : System.Windows.Forms.Form
	{
		public enum View { BatchPrint, EditData, Queries, Structure }

		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.Button bnOpen;
		private System.Windows.Forms.Button bnNew;
		private System.Windows.Forms.Button bnPreferences;
		private System.Windows.Forms.Label lblDatabase;
		private System.Windows.Forms.Label lblTable;
		private System.Windows.Forms.Label lblQuery;
		public System.Windows.Forms.ComboBox cbTable;
		public System.Windows.Forms.ComboBox cbQuery;
		private System.Windows.Forms.Panel panelIconBar;
		private System.Windows.Forms.Panel panelViews;
		private System.Windows.Forms.Button[] bnViews = new Button[4];
		private System.Windows.Forms.Panel[] panelView = new Panel[4];
		private TextStrip[] textStrips = new TextStrip[4];

		public CtrlBatchPrint batchPrint;
		private bool batchPrintStale;
		public EditDatabase editDatabase;
		public EditQuery editQuery;
		public CtrlDatabaseStructure databaseStructure;

		private DBHandler m_DBHandler;
		private Lppx2Manager m_Lppx2Manager;
		private ApplicationSettings AppSettings;
		private ProductSettings m_ProductSettings;
		private View m_CurrentView = View.BatchPrint;
		private bool bLoadingQueries = false;

		public formDManNet()
		{
			InitializeComponent();

			m_Lppx2Manager = new Lppx2Manager();
			m_DBHandler = new DBHandler();

			AppSettings = new ApplicationSettings();
			AppSettings.LoadAppSettings();
			m_ProductSettings = ProductSettingsSerializer.Load();
			if (m_ProductSettings == null)
				m_ProductSettings = new ProductSettings();
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formDManNet));
			this.panelTop = new System.Windows.Forms.Panel();
			this.bnOpen = new System.Windows.Forms.Button();
			this.bnNew = new System.Windows.Forms.Button();
			this.bnPreferences = new System.Windows.Forms.Button();
			this.lblDatabase = new System.Windows.Forms.Label();
			this.lblTable = new System.Windows.Forms.Label();
			this.lblQuery = new System.Windows.Forms.Label();
			this.cbTable = new System.Windows.Forms.ComboBox();
			this.cbQuery = new System.Windows.Forms.ComboBox();
			this.panelIconBar = new System.Windows.Forms.Panel();
			this.panelViews = new System.Windows.Forms.Panel();
			this.panelTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTop: database buttons, table and query choices
			// 
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Height = 34;
			this.panelTop.Controls.AddRange(new Control[] { this.bnOpen, this.bnNew, this.lblDatabase, this.lblTable, this.cbTable, this.lblQuery, this.cbQuery, this.bnPreferences });
			this.bnOpen.Name = "bnOpen";
			this.bnOpen.Bounds = new Rectangle(4, 5, 60, 24);
			this.bnOpen.Text = resources.GetString("bnOpen.Text");
			this.bnOpen.Click += new System.EventHandler(this.bnOpen_Click);
			this.bnNew.Name = "bnNew";
			this.bnNew.Bounds = new Rectangle(66, 5, 60, 24);
			this.bnNew.Text = resources.GetString("bnNew.Text");
			this.bnNew.Click += new System.EventHandler(this.bnNew_Click);
			this.lblTable.Name = "lblTable";
			this.lblTable.Bounds = new Rectangle(132, 9, 38, 18);
			this.lblTable.Text = resources.GetString("lblTable.Text");
			this.cbTable.Name = "cbTable";
			this.cbTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTable.Bounds = new Rectangle(170, 6, 120, 21);
			this.cbTable.SelectedIndexChanged += new System.EventHandler(this.cbTable_SelectedIndexChanged);
			this.lblQuery.Name = "lblQuery";
			this.lblQuery.Bounds = new Rectangle(296, 9, 40, 18);
			this.lblQuery.Text = resources.GetString("lblQuery.Text");
			this.cbQuery.Name = "cbQuery";
			this.cbQuery.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbQuery.Bounds = new Rectangle(336, 6, 120, 21);
			this.cbQuery.SelectedIndexChanged += new System.EventHandler(this.cbQuery_SelectedIndexChanged);
			this.bnPreferences.Name = "bnPreferences";
			this.bnPreferences.Bounds = new Rectangle(462, 5, 90, 24);
			this.bnPreferences.Text = resources.GetString("bnPreferences.Text");
			this.bnPreferences.Click += new System.EventHandler(this.bnPreferences_Click);
			this.lblDatabase.Name = "lblDatabase";
			this.lblDatabase.Bounds = new Rectangle(560, 9, 400, 18);
			this.lblDatabase.Text = resources.GetString("lblDatabase.Text");
			// 
			// panelIconBar: the view selector
			// 
			this.panelIconBar.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelIconBar.Width = 96;
			this.panelIconBar.BackColor = System.Drawing.SystemColors.ControlDark;
			for (int i = bnViews.Length - 1; i >= 0; i--)
			{
				bnViews[i] = new Button();
				bnViews[i].Name = "bnView" + i;
				bnViews[i].Text = resources.GetString("bnView" + i + ".Text");
				bnViews[i].Dock = DockStyle.Top;
				bnViews[i].Height = 48;
				bnViews[i].Tag = (View)i;
				bnViews[i].Click += new System.EventHandler(this.bnView_Click);
				this.panelIconBar.Controls.Add(bnViews[i]);
			}
			// 
			// panelViews: one panel per view, with its caption strip
			// 
			this.panelViews.Dock = System.Windows.Forms.DockStyle.Fill;
			for (int i = 0; i < panelView.Length; i++)
			{
				panelView[i] = new Panel();
				panelView[i].Dock = DockStyle.Fill;
				panelView[i].Visible = false;
				textStrips[i] = new TextStrip();
				textStrips[i].Text = resources.GetString("bnView" + i + ".Text");
				textStrips[i].Dock = DockStyle.Top;
				textStrips[i].Height = 30;
				panelView[i].Controls.Add(textStrips[i]);
				this.panelViews.Controls.Add(panelView[i]);
			}
			// 
			// formDManNet
			// 
			this.Controls.Add(this.panelViews);
			this.Controls.Add(this.panelIconBar);
			this.Controls.Add(this.panelTop);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "formDManNet";
			this.Text = resources.GetString("$this.Text");
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.formDManNet_Closing);
			this.panelTop.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The label application handed in by the host; the batch print and the wizard work on it.
		/// </summary>
		public LabelManager2.Application CsApp
		{
			set
			{
				m_Lppx2Manager.SetApplication(value);
				if (value != null)
					ProductInfos.CsProductInfos = value.ProductInfos;
			}
		}

		/// <summary>
		/// Applies the host's language code to the current thread and loads the satellite
		/// resources of this part for it.
		/// </summary>
		public int Language
		{
			set
			{
				Thread.CurrentThread.CurrentUICulture = new TkxKInfoClass().GetCultureInfo(value);
				ResourceAsmFinder finder = new ResourceAsmFinder();
				finder.LocalizedAssembliesNames = new string[] { GetType().Assembly.GetName().Name, "Dravenex" };
				finder.Process();
			}
		}

		/// <summary>
		/// The name of the query that LoadQueryList selects next.
		/// </summary>
		public string CurrentQuery
		{
			set { AppSettings.DManNetSettings.defaultQuery = value; }
		}

		/// <summary>
		/// The views are built once the host's application and the language are set.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			FormDManNetSettings settings = AppSettings.DManNetSettings;
			Location = settings.formLocation;
			Size = settings.formSize;
			WindowState = settings.WindowState;
			Font PreferedFont = AppSettings.PreferencesSettings.Font.GetFont();
			if (PreferedFont != null)
				Font = PreferedFont;

			batchPrint = new CtrlBatchPrint(m_DBHandler, AppSettings.PreferencesSettings, m_Lppx2Manager);
			// Read before the view has a parent: until then its panels read back the Visible they are given.
			batchPrint.Deserialize(AppSettings.PrintSettings);
			editDatabase = new EditDatabase(m_DBHandler);
			editQuery = new EditQuery(m_DBHandler);
			databaseStructure = new CtrlDatabaseStructure(m_DBHandler);
			AddView(View.BatchPrint, batchPrint, m_ProductSettings.AllowDbPrint);
			AddView(View.EditData, editDatabase, m_ProductSettings.AllowDbEdit);
			AddView(View.Queries, editQuery, m_ProductSettings.AllowDbQuery);
			AddView(View.Structure, databaseStructure, m_ProductSettings.AllowDbStructure);
			bnOpen.Enabled = m_ProductSettings.AllowDbConnection;
			bnNew.Enabled = m_ProductSettings.AllowDbConnection;

			panelIconBar.Visible = settings.showIconBar;
			ShowView(View.BatchPrint);

			if (settings.defaultDatabase != null && File.Exists(settings.defaultDatabase))
				OpenDatabase(settings.defaultDatabase);
			// Read again now that its combos hold the table's columns, the saved label and printer columns among them.
			batchPrint.Deserialize(AppSettings.PrintSettings);
			ShowView((View)settings.CurrentView);
			base.OnLoad(e);
		}

		private void AddView(View view, Control control, bool allowed)
		{
			// Under Mono a hidden panel is not laid out, and its view loads when shown, before the layout.
			panelView[(int)view].Size = panelViews.ClientSize;
			control.Dock = DockStyle.Fill;
			panelView[(int)view].Controls.Add(control);
			control.BringToFront();
			bnViews[(int)view].Enabled = allowed;
		}

		/// <summary>
		/// Shows one view; a view that the product settings forbid falls back to the first allowed.
		/// </summary>
		public void ShowView(View view)
		{
			if ((int)view < 0 || (int)view >= bnViews.Length || !bnViews[(int)view].Enabled)
			{
				view = (View)(-1);
				for (int i = bnViews.Length - 1; i >= 0; i--)
					if (bnViews[i].Enabled)
						view = (View)i;
			}
			if ((int)view < 0)
				return;
			m_CurrentView = view;
			for (int i = 0; i < panelView.Length; i++)
			{
				panelView[i].Visible = (i == (int)view);
				bnViews[i].FlatStyle = (i == (int)view) ? FlatStyle.Flat : FlatStyle.Standard;
			}
			if (view == View.BatchPrint && batchPrintStale)
			{
				batchPrintStale = false;
				batchPrint.UpdateView();
			}
		}

		private void bnView_Click(object sender, System.EventArgs e)
		{
			ShowView((View)((Button)sender).Tag);
		}

		/// <summary>
		/// Opens the database file (a new file is created), then fills the table list.
		/// </summary>
		public bool OpenDatabase(string FileName)
		{
			ResMgr resMgr = new ResMgr("DaldaNix.Resource", GetType().Assembly);
			try
			{
				DataBase dataBase = new DataBase();
				dataBase.Name = Path.GetFileNameWithoutExtension(FileName);
				dataBase.ConnectionString = "Data Source=" + FileName;
				dataBase.ShowViews = true;
				dataBase.Load();
				m_DBHandler.DataBase = dataBase;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, resMgr.GetString("errorConnection") + "\n" + ex.Message, resMgr.GetString("Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			AppSettings.DManNetSettings.defaultDatabase = FileName;
			AppSettings.DManNetSettings.defaultDirectory = Path.GetDirectoryName(FileName);
			lblDatabase.Text = FileName;

			if (databaseStructure.LoadTableList(AppSettings.DManNetSettings.defaultTable) == "")
				SelectTable(null);
			return true;
		}

		private void bnOpen_Click(object sender, System.EventArgs e)
		{
			ResMgr resMgr = new ResMgr("DaldaNix.Resource", GetType().Assembly);
			OpenFileDialog fd = new OpenFileDialog();
			fd.Filter = resMgr.GetString("AllFiles");
			fd.InitialDirectory = AppSettings.DManNetSettings.defaultDirectory;
			if (fd.ShowDialog(this) == DialogResult.OK)
				OpenDatabase(fd.FileName);
		}

		private void bnNew_Click(object sender, System.EventArgs e)
		{
			ResMgr resMgr = new ResMgr("DaldaNix.Resource", GetType().Assembly);
			SaveFileDialog fd = new SaveFileDialog();
			fd.Title = resMgr.GetString("AddDbChooseAType");
			fd.Filter = resMgr.GetString("AllFiles");
			fd.InitialDirectory = AppSettings.DManNetSettings.defaultDirectory;
			if (fd.ShowDialog(this) == DialogResult.OK)
				OpenDatabase(fd.FileName);
		}

		private void bnPreferences_Click(object sender, System.EventArgs e)
		{
			formPreferences dlg = new formPreferences(AppSettings.PreferencesSettings);
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				Font PreferedFont = AppSettings.PreferencesSettings.Font.GetFont();
				if (PreferedFont != null)
					Font = PreferedFont;
			}
		}

		private void cbTable_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SelectTable(cbTable.SelectedItem as string);
		}

		private void SelectTable(string TableName)
		{
			SaveQuery();
			if (m_DBHandler.DataBase != null && TableName != null)
				m_DBHandler.Table = m_DBHandler.DataBase.Tables[TableName];
			else
				m_DBHandler.Table = null;
			AppSettings.DManNetSettings.defaultTable = TableName;
			LoadQueryList();
		}

		/// <summary>
		/// Fills the query list of the current table; the first entry stands for no query. The
		/// query named by CurrentQuery is selected when it is there.
		/// </summary>
		public void LoadQueryList()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formDManNet));
			bLoadingQueries = true;
			cbQuery.Items.Clear();
			cbQuery.Items.Add(resources.GetString("cbQuery.NoQuery"));
			if (m_DBHandler.DataBase != null && m_DBHandler.Table != null)
			{
				foreach (DataRow row in m_DBHandler.Queries)
					cbQuery.Items.Add(row["QueryName"].ToString());
			}
			string QueryName = AppSettings.DManNetSettings.defaultQuery;
			int nItem = (QueryName == null || QueryName == "") ? -1 : cbQuery.FindStringExact(QueryName);
			cbQuery.SelectedIndex = nItem > 0 ? nItem : 0;
			bLoadingQueries = false;
			SelectQuery();
		}

		private void cbQuery_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (bLoadingQueries)
				return;
			SaveQuery();
			SelectQuery();
		}

		private void SelectQuery()
		{
			string QueryName = cbQuery.SelectedIndex > 0 ? cbQuery.SelectedItem.ToString() : "";
			if (m_DBHandler.DataBase != null && m_DBHandler.Table != null)
				m_DBHandler.QueryName = QueryName;
			AppSettings.DManNetSettings.defaultQuery = QueryName;
			UpdateViews();
		}

		/// <summary>
		/// Keeps the query being edited in the query view under the current query name.
		/// </summary>
		public void SaveQuery()
		{
			if (editQuery != null && m_DBHandler.DataBase != null && m_DBHandler.Table != null
				&& m_DBHandler.QueryName != null && m_DBHandler.QueryName != "")
			{
				m_DBHandler.QueryString = editQuery.selectQueryControl.QueryString;
				m_DBHandler.SaveQuery();
			}
		}

		public void UpdateViews()
		{
			if (batchPrint == null)
				return;
			// The batch print view lays out by what its panels show, which it reads only while shown.
			batchPrintStale = m_CurrentView != View.BatchPrint;
			if (!batchPrintStale)
				batchPrint.UpdateView();
			editDatabase.UpdateView();
			editQuery.UpdateView();
			databaseStructure.UpdateView();
		}

		/// <summary>
		/// Refuses to close while printing, asks about unsaved edits, then keeps the settings.
		/// </summary>
		private void formDManNet_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ResMgr resMgr = new ResMgr("DaldaNix.Resource", GetType().Assembly);
			if (batchPrint == null)
				return;
			if (batchPrint.IsPrinting)
			{
				MessageBox.Show(this, resMgr.GetString("CannotLeaveDuringPrinting"), resMgr.GetString("Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				e.Cancel = true;
				return;
			}
			if (editDatabase.IsDataModified())
			{
				DialogResult result = MessageBox.Show(this, resMgr.GetString("SaveTableDataModification"), resMgr.GetString("Title"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (result == DialogResult.Cancel)
				{
					e.Cancel = true;
					return;
				}
				if (result == DialogResult.Yes)
					editDatabase.dataBaseControl.Commit();
				else
					editDatabase.dataBaseControl.Rollback();
			}
			SaveQuery();

			FormDManNetSettings settings = AppSettings.DManNetSettings;
			settings.WindowState = WindowState == FormWindowState.Minimized ? FormWindowState.Normal : WindowState;
			if (WindowState == FormWindowState.Normal)
			{
				settings.formLocation = Location;
				settings.formSize = Size;
			}
			settings.CurrentView = (int)m_CurrentView;
			settings.showIconBar = panelIconBar.Visible;
			// The batch print view's panels read as shown only while the view is shown.
			panelView[(int)View.BatchPrint].Visible = true;
			batchPrint.Serialize(ref AppSettings.PrintSettings);
			AppSettings.SaveAppSettings();
			ProductSettingsSerializer.Save(m_ProductSettings);
			m_Lppx2Manager.QuitLppx2();
		}
	}
}
