/*
 * Builds the connection settings edited by the database wizard pages and turns them into OLE DB
 * connection strings. DatabaseDescriptionSqlServer holds the server, authentication and catalog
 * settings, fills its drop-down lists by enumerating SQL Server instances and the catalogs of a
 * chosen server, validates input through IDataValidation, and tests a connection while disabling
 * the wizard buttons. DatabaseDescriptionExcel does the same for a spreadsheet file and picks the
 * provider and extended properties from the file extension. DatabaseOracleDetailsWizardPage lazily
 * creates its page content, binds it to the wizard's current DatabaseDescription, and asks an
 * Oracle description to refresh its schemas each time the content loads. Every settable property
 * raises a change notification only when the value actually changes, and computed properties are
 * notified together with the field they depend on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Interop;
using System.Windows.Markup;

using System.Runtime.CompilerServices;
using System.Drawing.Imaging;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data.OracleClient;

using System.Windows.Threading;
using ADODB;
using Dravenex.Windows;
using Dravenex.Windows.Data;
using Dravenex.Windows.Wizard;


namespace VelreDex
{
    #region DatabaseDescriptionSqlServer
    /// <summary>
    /// Stores information for a SQL Server database.
    /// </summary>
    public class DatabaseDescriptionSqlServer : DatabaseDescription, IDataValidation
    {
        #region private fields

        string _server = string.Empty;
        DatabaseAuthenticationMode _authentication;
        string _userName = string.Empty;
        private string _password = string.Empty;
        DatabaseCatalogMode _catalogMode;
        string _database = string.Empty;
        string _databaseFilePath = string.Empty;
        string _alias = string.Empty;
        /// <summary>
        /// Defaults to true, so a database-authentication password is written into the final
        /// connection string unless the user opts out.
        /// </summary>
        bool _savePassword = true;
        private System.Windows.Visibility _animVis = System.Windows.Visibility.Collapsed;
        bool _enableWindow = true;
        /// <summary>
        /// These four flags hold the wizard button states captured by SaveButtonsState and written
        /// back by RestoreButtonsState.
        /// </summary>
        private bool _isNext;
        private bool _isBack;
        private bool _isCancel;
        private bool _isFinish;
        /// <summary>
        /// Filled through the out parameter of CheckOleDbConnection in TestConnection and exposed
        /// read-only through ErrMessage.
        /// </summary>
        private string _errMsg = string.Empty;
        /// <summary>
        /// Stays null until RefreshDatabases assigns it; after that it is always an array, possibly
        /// empty.
        /// </summary>
        private string[] _allDatabases;
        /// <summary>
        /// These three fields drive the refresh control: while a refresh runs the animation shows,
        /// the text hides and the button is disabled.
        /// </summary>
        private System.Windows.Visibility _refreshAnimVisible = System.Windows.Visibility.Collapsed;
        private Visibility _refreshTextVisible = System.Windows.Visibility.Visible;
        private bool _refreshButtonEnabled = true;
        private Visibility _textVis = System.Windows.Visibility.Visible;
        #endregion private fields

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseDescriptionSqlServer"/> class.
        /// </summary>
        public DatabaseDescriptionSqlServer(DatabaseWizard wizard) :
            base(wizard)
        {
            // Sets the inherited connection type so it matches what GetConnectionType returns.
            _connectionType = DatabaseConnectionType.SqlServer;
        }
        #endregion constructors
        /// <summary>
        /// Rebuilds AllServers from the SQL Server instances that SqlDataSourceEnumerator reports,
        /// shows the refresh animation for the duration, and lists each server name only once.
        /// </summary>
        public void RefreshServers()
        {
            this.AnimationRefreshEnable(true);
            // Clearing the list first raises a change, so bound lists empty before the new names
            // arrive.
            AllServers = null;
            var arrServers = new List<string>();
            Dictionary<string, object> arrTemp = new Dictionary<string, object>();
            SqlDataSourceEnumerator instance = SqlDataSourceEnumerator.Instance;
            var table = instance.GetDataSources();
            string instanceName;
            foreach (DataRow row in table.Rows)
            {
                // A default instance has an empty InstanceName and is listed by server name alone.
                string fullServerName = row["ServerName"].ToString();
                string item = fullServerName;
                instanceName = row["InstanceName"].ToString();
                if (!string.IsNullOrEmpty(instanceName))
                {
                    // A named instance is shown as server\instance, for example a row with
                    // ServerName HOST and InstanceName SQLEXPRESS becomes HOST\SQLEXPRESS.
                    item += "\\" + row["InstanceName"];
                }
                // The dictionary works as a set: if the enumerator reports the same
                // server\instance twice, only its first occurrence is kept, and the list keeps the
                // order in which the rows arrive.
                if (!arrTemp.ContainsKey(item))
                {
                    arrServers.Add(item);
                    arrTemp[item] = null;
                }
            }
            // The list is only published after the loop ends, so bindings never see a half-built
            // array.
            AllServers = arrServers.ToArray();
            AnimationRefreshEnable(false);
        }

        /// <summary>
        /// With true the animation shows, the refresh text hides and the button is disabled; false
        /// reverses all three.
        /// </summary>
        private void AnimationRefreshEnable(bool enable)
        {
            RefreshAnimVisible = enable ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            RefreshTextVisible = enable ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            RefreshButtonEnabled = !enable;
        }

        /// <summary>
        /// Connects to the selected server without a catalog and lists every catalog it reports
        /// into AllDatabases, which GetError later uses to check the typed database name.
        /// </summary>
        public void RefreshDatabases()
        {
            List<string> names = new List<string>();
            OleDbConnection conn = null;

            try
            {
                conn = new OleDbConnection();
                // Passing true leaves out Initial Catalog, so the connection succeeds before any
                // database is chosen and the password is always included.
                conn.ConnectionString = CreateConnectionString(true);
                conn.Open();
                if ((conn.State & ConnectionState.Open) != 0) // We need to do the "binary and" because state can hold more than one value
                {
                    // Each row of the Catalogs schema collection describes one database; its first
                    // column holds the database name.
                    DataTable databaseTable = conn.GetSchema(OleDbMetaDataCollectionNames.Catalogs);
                    foreach (DataRow databaseRow in databaseTable.Rows)
                    {
                        names.Add(databaseRow[0].ToString());
                    }
                }
            }
            catch (Exception error)
            {
            }
            finally
            {
                if (conn != null && (conn.State & ConnectionState.Open) != 0) // We need to do the "binary and" because state can hold more than one value
                    conn.Close();
            }

            // Runs even when the connection or the schema query throws, so a failed refresh
            // publishes whatever names were collected before the failure, often an empty list.
            AllDatabases = names.ToArray();
        }
        #region common DB Wizard properties

        /// <summary>
        /// Sql server to connect
        /// </summary>
        public string Server
        {
            get { return _server; }
            set
            {
                // Every setter in this class follows the same rule: assigning the current value
                // raises no notification.
                if (value != _server)
                {
                    _server = value;
                    this.OnPropertyChanged("Server");
                }
            }
        }
        /// <summary>
        /// Authentication mode.
        /// </summary>
        public DatabaseAuthenticationMode Authentication
        {
            get { return _authentication; }
            set
            {
                if (value != _authentication)
                {
                    _authentication = value;
                    this.OnPropertyChanged("Authentication");
                    // IsUserAccountEnabled is computed from the authentication mode, so bindings
                    // on it are told to re-read it here.
                    this.OnPropertyChanged("IsUserAccountEnabled");
                }
            }
        }
        /// <summary>
        /// User name for SQL Server authentication.
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set
            {
                if (value != _userName)
                {
                    _userName = value;
                    this.OnPropertyChanged("UserName");
                }
            }
        }
        /// <summary>
        /// Password for SQL Server authentication.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set
            {
                if (value != _password)
                {
                    _password = value;
                    this.OnPropertyChanged("Password");
                }
            }
        }
        /// <summary>
        /// Database catalog mode.
        /// </summary>
        public DatabaseCatalogMode CatalogMode
        {
            get { return _catalogMode; }
            set
            {
                if (value != _catalogMode)
                {
                    _catalogMode = value;
                    this.OnPropertyChanged("CatalogMode");
                    // Both enabling flags depend on the catalog mode, so they are notified
                    // whenever it changes.
                    this.OnPropertyChanged("IsDatabaseSelectionEnabled");
                    this.OnPropertyChanged("IsExternalDatabaseEnabled");
                }
            }
        }
        /// <summary>
        /// For a selected database
        /// </summary>
        public string Database
        {
            get { return _database; }
            set
            {
                if (value != _database)
                {
                    _database = value;
                    this.OnPropertyChanged("Database");
                }
            }
        }

        /// <summary>
        /// For attached database
        /// </summary>
        public string DatabaseFilePath
        {
            get { return _databaseFilePath; }
            set
            {
                if (value != _databaseFilePath)
                {
                    _databaseFilePath = value;
                    this.OnPropertyChanged("DatabaseFilePath");
                }
            }
        }
        /// <summary>
        /// For attached database
        /// </summary>
        public string Alias
        {
            get { return _alias; }
            set
            {
                if (value != _alias)
                {
                    _alias = value;
                    this.OnPropertyChanged("Alias");
                }
            }
        }

        /// <summary>
        /// Indicates whether the user account user name/password is enabled.
        /// </summary>
        public Boolean IsUserAccountEnabled
        {
            // True only for database authentication; Windows authentication disables the user name
            // and password fields.
            get { return (_authentication == DatabaseAuthenticationMode.Database); }
        }

        /// <summary>
        /// Indicates whether the catalog name is enabled.
        /// </summary>
        public Boolean IsDatabaseSelectionEnabled
        {
            // True only in SelectExisting mode, in which the Database name is used and validated.
            get { return _catalogMode == DatabaseCatalogMode.SelectExisting; }
        }
        /// <summary>
        /// Indicates whether we are attaching a database.
        /// </summary>
        public Boolean IsExternalDatabaseEnabled
        {
            // True only in External mode, in which DatabaseFilePath and Alias are used and
            // validated.
            get { return _catalogMode == DatabaseCatalogMode.External; }
        }

        /// <summary>
        /// All available SQL Servers in the network
        /// </summary>
        public string[] AllServers
        {
            get { return _allServers; }
            set
            {
                if (value != _allServers)
                {
                    _allServers = value;
                    this.OnPropertyChanged("AllServers");
                }
            }
        }

        /// <summary>
        /// Static, so the server list is shared by every instance and survives between wizard runs,
        /// while the change notification is raised only on the instance that set it.
        /// </summary>
        static string[] _allServers = new string[] { };

        public System.Windows.Visibility AnimVis
        {
            get { return _animVis; }
            set
            {
                if (value != _animVis)
                {
                    _animVis = value;
                    this.OnPropertyChanged("AnimVis");
                }
            }
        }

        public Visibility RefreshAnimVisible
        {
            get { return _refreshAnimVisible; }
            set
            {
                if (value != _refreshAnimVisible)
                {
                    _refreshAnimVisible = value;
                    this.OnPropertyChanged("RefreshAnimVisible");
                }
            }
        }

        public Visibility RefreshTextVisible
        {
            get { return _refreshTextVisible; }
            set
            {
                if (value != _refreshTextVisible)
                {
                    _refreshTextVisible = value;
                    this.OnPropertyChanged("RefreshTextVisible");
                }
            }
        }

        public bool RefreshButtonEnabled
        {
            get { return _refreshButtonEnabled; }
            set
            {
                if (value != _refreshButtonEnabled)
                {
                    _refreshButtonEnabled = value;
                    this.OnPropertyChanged("RefreshButtonEnabled");
                }
            }
        }

        public Visibility TextVis
        {
            get { return _textVis; }
            set
            {
                if (value != _textVis)
                {
                    _textVis = value;
                    this.OnPropertyChanged("TextVis");
                }
            }
        }

        public string[] AllDatabases
        {
            get { return _allDatabases; }
            set
            {
                if (value != _allDatabases)
                {
                    _allDatabases = value;
                    this.OnPropertyChanged("AllDatabases");
                }
            }
        }
        #endregion common DB Wizard properties

        #region static fields

        static GenericItemData<DatabaseAuthenticationMode>[] _allAuthentications = null;

        /// <summary>
        /// Gets all the available authentication modes.
        /// </summary>
        static public GenericItemData<DatabaseAuthenticationMode>[] AllAuthentications
        {
            get
            {
                // Built on first access and cached; the labels come from the string resources at
                // that moment, and the order here is the order shown in the list.
                if (_allAuthentications == null)
                {
                    _allAuthentications = new GenericItemData<DatabaseAuthenticationMode>[]
												{
													new GenericItemData<DatabaseAuthenticationMode>(Wizards.GetString("DB_Authentication_Windows"), DatabaseAuthenticationMode.Windows),
													new GenericItemData<DatabaseAuthenticationMode>(Wizards.GetString("DB_Authentication_Database"), DatabaseAuthenticationMode.Database)
												};
                }
                return _allAuthentications;
            }
        }

        static GenericItemData<DatabaseCatalogMode>[] _allCatalogModes = null;

        /// <summary>
        /// Gets all the available catalog modes.
        /// </summary>
        static public GenericItemData<DatabaseCatalogMode>[] AllCatalogModes
        {
            get
            {
                if (_allCatalogModes == null)
                {
                    // Same lazy caching as AllAuthentications: one entry for choosing an existing
                    // database and one for attaching a database file.
                    _allCatalogModes = new GenericItemData<DatabaseCatalogMode>[]
											{
												new GenericItemData<DatabaseCatalogMode>(Wizards.GetString("DB_SelectDatabase"), DatabaseCatalogMode.SelectExisting),
												new GenericItemData<DatabaseCatalogMode>(Wizards.GetString("DB_AttachExternalDatabase"), DatabaseCatalogMode.External)
											};
                }
                return _allCatalogModes;
            }
        }
        #endregion static fields

        /// <summary>
        /// Decides whether the password goes into the connection string built with bIgnoreCatalog
        /// false; see CreateConnectionString.
        /// </summary>
        public bool SavePassword
        {
            get { return _savePassword; }
            set
            {
                if (_savePassword != value)
                {
                    _savePassword = value;
                    this.OnPropertyChanged("SavePassword");
                }
            }
        }

        public bool EnableWindow
        {
            get
            {
                return _enableWindow;
            }
            set
            {
                if (value != _enableWindow)
                {
                    _enableWindow = value;
                    this.OnPropertyChanged("EnableWindow");
                }
            }
        }

        /// <summary>
        /// Holds the error text of the most recent TestConnection call, or an empty string before
        /// the first test.
        /// </summary>
        public string ErrMessage
        {
            get { return _errMsg; }
        }
        #region Helper functions
        /// <summary>
        /// Plain case-sensitive string equality, so a database named Sales does not match sales.
        /// </summary>
        bool ValuePresentInCollection(string[] Collections, string strValue)
        {
            foreach (string collection in Collections)
            {
                if (collection == strValue)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion Helper functions

        #region IDataValidation Members

        /// <summary>
        /// Returns the validation messages for one property, or for all properties when columnName
        /// is null or empty, as newline-separated text, or null when nothing is wrong.
        /// </summary>
        public string GetError(string columnName)
        {
            var msg = new StringBuilder();
            // An empty name means a whole-form check, so each block below runs regardless of which
            // property changed.
            bool validateAllProperties = (String.IsNullOrEmpty(columnName));
            if (validateAllProperties || (columnName == "Name"))
            {
                msg.Append(this.ValidationConnectionName());
            }
            if (validateAllProperties || (columnName == "Server"))
            {
                if (String.IsNullOrEmpty(this.Server))
                {
                    msg.Append(Wizards.GetString("DB_SqlConnect_EnterNameofSqlServer") + System.Environment.NewLine);
                }
            }
            // The database name is checked only in SelectExisting mode; in External mode an empty
            // or unknown Database is not an error.
            if (IsDatabaseSelectionEnabled)
            {
                if (validateAllProperties || columnName == "Database")
                {
                    if (string.IsNullOrEmpty(this.Database))
                    {
                        msg.Append(Wizards.GetString("DB_SqlConnect_EnterNameofDataBase") + System.Environment.NewLine);
                    }
                    else if (!ValuePresentInCollection(AllDatabases, this.Database))
                    {
                        // A name that is typed but absent from AllDatabases fails, so this check
                        // depends on RefreshDatabases having filled the list.
                        msg.Append(Wizards.GetString("DB_SqlConnect_EnterExistNameofDataBase") + System.Environment.NewLine);
                    }

                }
            }
            // Only in External mode is the file path required and checked on disk.
            if (this.IsExternalDatabaseEnabled)
            {
                if (validateAllProperties || columnName == "DatabaseFilePath")
                {
                    if (String.IsNullOrEmpty(this.DatabaseFilePath))
                    {
                        msg.Append(Wizards.GetString("DB_SqlConnect_SelectDatabaseFile") + System.Environment.NewLine);
                    }
                    else
                    {
                        try
                        {
                            // FileInfo throws for malformed paths, such as ones with invalid
                            // characters; that case is reported as an invalid file name instead of
                            // a missing file.
                            var databaseFile = new FileInfo(this.DatabaseFilePath);
                            if (!databaseFile.Exists)
                            {
                                msg.Append(Wizards.GetString("DB_MsgFileNotFound") + System.Environment.NewLine);
                            }
                        }
                        catch (System.Exception)
                        {
                            msg.Append(Wizards.GetString("DB_MsgFileNameNotValid") + System.Environment.NewLine);
                        }
                    }
                }
            }
            // Trim removes the trailing newline after the last message; null rather than an empty
            // string signals that the data is valid.
            return ((msg.Length > 0) ? msg.ToString().Trim() : null);
        }
        /// <summary>
        /// This description never reports warnings.
        /// </summary>
        public string GetWarning(string columnName)
        {
            return null;
        }
        #endregion IDataValidation Members

        public override DatabaseConnectionType GetConnectionType()
        {
            return DatabaseConnectionType.SqlServer;
        }

        /// <summary>
        /// Builds the OLE DB connection string; bIgnoreCatalog true is used to connect to the
        /// server alone, for listing catalogs and for the connection test, and false produces the
        /// string for the chosen database.
        /// </summary>
        public override string CreateConnectionString(bool bIgnoreCatalog)
        {
            OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder();
            builder.Add("Provider", "SQLOLEDB.1");
            builder.Add("Data Source", Server);
            builder.Add("Auto Translate", "True");
            switch (Authentication)
            {
                case DatabaseAuthenticationMode.Windows:
                // Any authentication value other than Database falls back to integrated Windows
                // security, with no user name or password.
                default:
                    builder.Add("Integrated Security", "SSPI");
                    break;
                case DatabaseAuthenticationMode.Database:
                    builder.Add("User ID", UserName);
                    // The password is always included when only testing or listing, but in the
                    // final string only if SavePassword is set; for example, with SavePassword
                    // false and bIgnoreCatalog false the Password entry is empty.
                    builder.Add("Password", (bIgnoreCatalog || SavePassword) ? Password : string.Empty);
                    break;
            }
            if (!bIgnoreCatalog)
            {
                switch (CatalogMode)
                {
                    // The default branch covers SelectExisting; an empty Database name adds no
                    // Initial Catalog, leaving the server to choose the login's default database.
                    default:
                        if (Database.Length > 0)
                            builder.Add("Initial Catalog", Database);
                        break;
                    // Attaching a file uses Alias as the catalog name and DatabaseFilePath as the
                    // file to attach; each entry is added only when it is not empty.
                    case DatabaseCatalogMode.External:
                        if (Alias.Length > 0)
                            builder.Add("Initial Catalog", Alias);
                        if (DatabaseFilePath.Length > 0)
                            builder.Add("Initial File Name", DatabaseFilePath);
                        break;

                }
            }
            // Added in every case, whichever authentication and catalog branches ran.
            builder.Add("Persist Security Info", "False");
            return builder.ConnectionString;
        }

        #region Dravenex.Wizard.DataAccess.Wizards.DatabaseDescription Members

        /// <summary>
        /// Tests a server-level connection, leaving out the catalog, stores any error in _errMsg
        /// and returns whether the connection opened.
        /// </summary>
        public bool TestConnection(bool bShowSuccess)
        {
            string connectionString = this.CreateConnectionString(true);
            // CheckOleDbConnection is inherited; it reports success and passes back an error
            // message through the out parameter.
            bool bRes = CheckOleDbConnection(connectionString, out _errMsg);

            // Hides the progress animation and shows the text again, as StopAnimation does.
            if (this.Wizard.IsAnimationEnabled)
            {
                AnimVis = System.Windows.Visibility.Collapsed;
                TextVis = System.Windows.Visibility.Visible;
            }
            // The failure message box appears only when bShowSuccess is false; no message box is
            // shown after a successful test.
            if (!bRes && !bShowSuccess)
            {
                MessageBox.Show(String.Format(Wizards.GetString("DB_MsgConnectionTestFailure"), _errMsg), Wizards.GetString("DB_MsgCaption"), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            return bRes;
        }

        /// <summary>
        /// Runs the test between StartAnimation and StopAnimation, so the wizard buttons are
        /// disabled during the test and restored afterwards, all on the calling thread.
        /// </summary>
        public void StartTestConnectionThread()
        {
            this.StartAnimation();
            this.TestConnection(true);
            this.StopAnimation();
        }

        /// <summary>
        /// Must be paired with StopAnimation: it disables the wizard buttons and the window content
        /// and, when the wizard allows animation, swaps the text for the progress animation.
        /// </summary>
        public void StartAnimation()
        {
            // The button states have to be captured before they are forced off, otherwise
            // StopAnimation would restore them all as disabled.
            SaveButtonsState();
            EnableWindow = false;
            if (Wizard.IsAnimationEnabled)
            {
                AnimVis = System.Windows.Visibility.Visible;
                TextVis = System.Windows.Visibility.Collapsed;
            }
            return;
        }

        /// <summary>
        /// Reverses StartAnimation, restoring the buttons from the state saved there and enabling
        /// the window again.
        /// </summary>
        public void StopAnimation()
        {
            this.RestoreButtonsState();
            EnableWindow = true;
            if (Wizard.IsAnimationEnabled)
            {
                AnimVis = System.Windows.Visibility.Collapsed;
                TextVis = System.Windows.Visibility.Visible;
            }
            return;
        }

        public void SaveButtonsState()
        {
            _isBack = Wizard.Window.IsBackEnabled;
            _isNext = Wizard.Window.IsNextEnabled;
            _isFinish = Wizard.Window.IsFinishEnabled;
            _isCancel = Wizard.Window.IsCancelEnabled;
            // All four buttons are switched off in one chained assignment after their states have
            // been saved.
            Wizard.Window.IsBackEnabled = Wizard.Window.IsNextEnabled = Wizard.Window.IsFinishEnabled = Wizard.Window.IsCancelEnabled = false;
        }

        /// <summary>
        /// Writes back whatever SaveButtonsState last recorded; without a previous save every
        /// button is set to false.
        /// </summary>
        public void RestoreButtonsState()
        {
            Wizard.Window.IsBackEnabled = _isBack;
            Wizard.Window.IsNextEnabled = _isNext;
            Wizard.Window.IsFinishEnabled = _isFinish;
            Wizard.Window.IsCancelEnabled = _isCancel;
        }

        /// <summary>
        /// Opens a file dialog that starts at the current path and updates DatabaseFilePath only
        /// when the user confirms a file.
        /// </summary>
        public void BrowseDatabaseFile()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Title = Wizards.GetString("DB_TitleBrowseDatabaseFile");
            dlg.Filter = Wizards.GetString("DB_FileFilterSqlDatabase");
            dlg.FileName = this.DatabaseFilePath;
            // ShowDialog returns a nullable bool; cancelling or closing the dialog counts as
            // false, and the path is kept.
            if (dlg.ShowDialog(Wizard.Window.Window).GetValueOrDefault())
            {
                this.DatabaseFilePath = dlg.FileName;
            }
        }

        #endregion
    }
    #endregion
    #region DatabaseDescriptionExcel
    /// <summary>
    /// Stores information for a Excel database.
    /// </summary>
    public class DatabaseDescriptionExcel : DatabaseDescription, IDataValidation
    {
        #region private fields

        /// <summary>
        /// Both fields start empty so that CreateConnectionString and GetError can read their
        /// Length without a null check.
        /// </summary>
        string _filePath = string.Empty;
        string _password = string.Empty;
        #endregion private fields

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseDescriptionExcel"/> class.
        /// </summary>
        public DatabaseDescriptionExcel(DatabaseWizard wizard) :
            base(wizard)
        {
            // Sets the inherited connection type so it matches what GetConnectionType returns.
            _connectionType = DatabaseConnectionType.Excel;
        }
        #endregion constructors

        #region common DB Wizard properties
        /// <summary>
        /// XLS/XLSX, XLSB or XLSM file path name.
        /// </summary>
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                if (value != _filePath)
                {
                    _filePath = value;
                    this.OnPropertyChanged("FilePath");
                }
            }
        }
        public string Password
        {
            get { return _password; }
            set
            {
                if (value != _password)
                {
                    _password = value;
                    this.OnPropertyChanged("Password");
                }
            }
        }
        #endregion common DB Wizard properties

        #region IDataValidation Members
        /// <summary>
        /// Validates the connection name and the spreadsheet path; the messages and the
        /// null-when-valid return follow the same rules as the SQL Server description.
        /// </summary>
        public string GetError(string columnName)
        {
            var msg = new StringBuilder();
            bool validateAllProperties = (String.IsNullOrEmpty(columnName));
            if (validateAllProperties || (columnName == "Name"))
            {
                msg.Append(this.ValidationConnectionName());
            }
            if (validateAllProperties || (columnName == "FilePath"))
            {
                if (this.FilePath.Length == 0)
                {
                    msg.Append(Wizards.GetString("DB_MsgSelectFile") + System.Environment.NewLine);
                }
                else
                {
                    try
                    {
                        // As in the SQL Server check, a path FileInfo cannot parse is reported as
                        // invalid instead of missing.
                        var excelFile = new FileInfo(this.FilePath);
                        if (!excelFile.Exists)
                        {
                            msg.Append(Wizards.GetString("DB_MsgFileNotFound") + System.Environment.NewLine);
                        }
                    }
                    catch (System.Exception)
                    {
                        msg.Append(Wizards.GetString("DB_MsgFileNameNotValid") + System.Environment.NewLine);
                    }
                }
            }
            return ((msg.Length > 0) ? msg.ToString().Trim() : null);
        }
        public string GetWarning(string columnName)
        {
            return null;
        }
        #endregion IDataValidation Members

        /// <summary>
        /// Copies the shared settings through the base class first; file path and password are
        /// copied only when the source is also an Excel description, and for any other type only
        /// the base fields are copied.
        /// </summary>
        public override void CopyFrom(WizardData data)
        {
            base.CopyFrom(data);
            var other = data as DatabaseDescriptionExcel;
            if (other != null)
            {
                this.FilePath = other.FilePath;
                this.Password = other.Password;
            }
        }
        public override DatabaseConnectionType GetConnectionType()
        {
            return DatabaseConnectionType.Excel;
        }


        /// <summary>
        /// Builds the connection string from the file extension; it returns an empty string when
        /// the file does not exist, the path cannot be read, or the extension is not one of the
        /// four listed.
        /// </summary>
        public override string CreateConnectionString(bool bIgnoreCatalog)
        {
            OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder();

            try
            {
                FileInfo excelFile = new FileInfo(this.FilePath);
                // The file must exist when the string is built, so a description whose file was
                // moved yields an empty string, and the connection test then fails.
                if (excelFile.Exists)
                {
                    // The extension is lowercased, so .XLSX and .xlsx pick the same branch.
                    switch (excelFile.Extension.ToLower())
                    {
                        case ".xls": // XLS Excel 97-2003 format
                            builder.Add("Provider", "Microsoft.Jet.OLEDB.4.0");
                            builder.Add("Data Source", this.FilePath);
                            builder.Add("Extended Properties", "\"Excel 8.0;HDR=Yes;IMEX=2\"");
                            // Each branch adds the database password entry only when a password
                            // has been entered.
                            if (this.Password.Length > 0)
                            {
                                builder.Add("Jet OLEDB:Database Password", this.Password);
                            }
                            break;
                        case ".xlsx": // XLSX Excel 2007-2010 format
                            builder.Add("Provider", "Microsoft.ACE.OLEDB.12.0");
                            builder.Add("Data Source", this.FilePath);
                            builder.Add("Extended Properties", "\"Excel 12.0 Xml;HDR=YES\"");
                            if (this.Password.Length > 0)
                            {
                                builder.Add("Jet OLEDB:Database Password", this.Password);
                            }

                            break;
                        case ".xlsb": // XLSB Excel 2007-2010 format
                            builder.Add("Provider", "Microsoft.ACE.OLEDB.12.0");
                            builder.Add("Data Source", this.FilePath);
                            builder.Add("Extended Properties", "\"Excel 12.0;HDR=YES\"");
                            if (this.Password.Length > 0)
                            {
                                builder.Add("Jet OLEDB:Database Password", this.Password);
                            }
                            break;
                        case ".xlsm": // XLSM Excel 2007-2010 format with macros
                            builder.Add("Provider", "Microsoft.ACE.OLEDB.12.0");
                            builder.Add("Data Source", this.FilePath);
                            builder.Add("Extended Properties", "\"Excel 12.0 Macro;HDR=YES\"");
                            if (this.Password.Length > 0)
                            {
                                builder.Add("Jet OLEDB:Database Password", this.Password);
                            }
                            break;
                        // An unknown extension adds nothing, so the builder's string is empty and
                        // the method returns an empty string.
                        default:
                            break;
                    }
                    // Strips every single quote from the built string, including quotes the
                    // builder places around values such as the double-quoted Extended Properties
                    // entry.
                    return builder.ConnectionString.Replace("'", "");
                }
            }
            catch (System.Exception)
            {
            }
            return string.Empty;
        }

        #region Dravenex.Wizard.DataAccess.Wizards.DatabaseDescription Members

        /// <summary>
        /// Same dialog handling as BrowseDatabaseFile, but with the spreadsheet file filter and
        /// writing to FilePath.
        /// </summary>
        public void BrowseExcelFile()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Title = Wizards.GetString("DB_TitleBrowseDatabaseFile");
            dlg.Filter = Wizards.GetString("DB_FileFilterExcel");
            dlg.FileName = this.FilePath;
            if (dlg.ShowDialog(Wizard.Window.Window).GetValueOrDefault())
            {
                this.FilePath = dlg.FileName;
            }
        }

        /// <summary>
        /// Unlike the SQL Server test, this shows a failure message on any failure and a success
        /// message only when bShowSuccess is true.
        /// </summary>
        public bool TestConnection(bool bShowSuccess)
        {
            // The catalog flag has no effect for spreadsheets; the string depends only on the file
            // and password.
            string connectionString = this.CreateConnectionString(false);
            string errMsg;
            bool bRes = CheckOleDbConnection(connectionString, out errMsg);
            if (!bRes)
            {
                MessageBox.Show(String.Format(Wizards.GetString("DB_MsgConnectionTestFailure"), errMsg), Wizards.GetString("DB_MsgCaption"), MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else if (bShowSuccess)
            {
                MessageBox.Show(Wizards.GetString("DB_MsgConnectionTestSuccess"), Wizards.GetString("DB_MsgCaption"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            return bRes;
        }
        #endregion
    }

    #endregion
    #region DatabaseOracleDetailsWizardPage
    /// <summary>
    /// Wizard page for the Oracle connection details; its content is bound to the wizard's current
    /// DatabaseDescription.
    /// </summary>
    public class DatabaseOracleDetailsWizardPage : DatabaseWizardPage
    {
        #region private fields
        protected FrameworkElement pageContent;
        #endregion private fields

        public DatabaseOracleDetailsWizardPage()
        {
            title = Wizards.GetString("DB_OraDetails_PageTitle");
            caption = Wizards.GetString("DB_OraDetails_PageCaption");
        }

        public override FrameworkElement PageContent
        {
            get
            {
                // The content is created on first access and reused afterwards, so the Loaded
                // handler is attached only once.
                if (pageContent == null)
                    CreatePageContent();
                return pageContent;
            }
        }
        protected void CreatePageContent()
        {
            pageContent = Wizards.CreateWizardPageContent("DatabaseOracleDetailsWizardPageContent");
            pageContent.Loaded += new RoutedEventHandler(pageContent_Loaded);
        }

        /// <summary>
        /// Runs each time the content is loaded, which may happen every time the page is shown; the
        /// schema list is refreshed only when the current description is an Oracle one.
        /// </summary>
        void pageContent_Loaded(object sender, RoutedEventArgs e)
        {
            DatabaseDescriptionOracle databaseDescriptionOracle = this.Wizard.DatabaseDescription as DatabaseDescriptionOracle;
            if (databaseDescriptionOracle != null)
                databaseDescriptionOracle.RefreshSchemas();
        }

        /// <summary>
        /// Reads the pageContent field directly, so the PageContent property must already have been
        /// read once; otherwise the field is still null.
        /// </summary>
        protected override void SetData()
        {
            base.SetData();
            pageContent.DataContext = Wizard.DatabaseDescription;
        }
    }
    #endregion
}
