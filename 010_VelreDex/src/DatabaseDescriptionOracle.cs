/*
 * Holds the settings for an Oracle connection through the MSDAORA OLE DB provider, validates them
 * for the wizard's bindings, and builds connection strings that differ by authentication mode and
 * by whether the string is stored or used to log on. It fills the server list from the Oracle data
 * provider's data-source enumerator and the schema list by opening a connection and reading the
 * schemata rowset. A connection test is wrapped by StartAnimation and StopAnimation, which disable
 * the wizard's buttons and window and switch the busy-indicator properties the page binds to, then
 * restore the saved button states.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Windows;
using Dravenex.Windows;
using Dravenex.Windows.Data;

namespace VelreDex
{
    public class DatabaseDescriptionOracle : DatabaseDescription, IDataValidation
    {
        private string _schema;
        private string[] _allSchemas;
        /// <summary>
        /// TextVis and AnimVis swap between text and an animation while a connection test runs;
        /// both are changed only when the wizard's IsAnimationEnabled is set.
        /// </summary>
        private System.Windows.Visibility _textVis;
        /// <summary>
        /// Snapshot of the wizard's navigation buttons, taken by SaveButtonsState and written back
        /// by RestoreButtonsState.
        /// </summary>
        private bool _isNext;
        private bool _isBack;
        private bool _isCancel;
        private bool _isFinish;
        private Visibility _refreshTextVisible;
        private DatabaseAuthenticationMode _authentication;

        public DatabaseDescriptionOracle(DatabaseWizard wizard)
            : base(wizard)
        {
            _connectionType = DatabaseConnectionType.Oracle;           
        }

        private string _server = string.Empty;
        private string _userName = string.Empty;
        private string _password = string.Empty;
        /// <summary>
        /// Defaults to true, so the stored connection string keeps the password unless the user
        /// turns this off.
        /// </summary>
        private bool _savePassword = true;
        private System.Windows.Visibility _animVis = System.Windows.Visibility.Collapsed;
        private bool _windowEnabled = true;
        private string _errMsg = string.Empty;
        private Visibility _refreshAnimVisible = Visibility.Collapsed;
        private bool _refreshButtonEnabled = true;
        /// <summary>
        /// Static, so the server list is shared by every Oracle description, while the AllServers
        /// setter raises its change notification only on the instance that set it.
        /// </summary>
        private static string[] _allServers = new string[0];
        /// <summary>
        /// Built on first use by AllAuthentications and reused after that.
        /// </summary>
        private static GenericItemData<DatabaseAuthenticationMode>[] _allAuthentications = null;

        public System.Windows.Visibility TextVis
        {
            get { return _textVis; }
            set
            {
                if (_textVis != value)
                {
                    _textVis = value;
                    OnPropertyChanged("TextVis");
                }
            }
        }

        public System.Windows.Visibility AnimVis
        {
            get { return _animVis; }
            set
            {
                if (_animVis != value)
                {
                    _animVis = value;
                    OnPropertyChanged("AnimVis");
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
                    OnPropertyChanged("RefreshAnimVisible");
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
                    OnPropertyChanged("RefreshTextVisible");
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
                    OnPropertyChanged("RefreshButtonEnabled");
                }
            }
        }

        public bool WindowEnabled
        {
            get { return _windowEnabled; }
            set
            {
                if (_windowEnabled != value)
                {
                    _windowEnabled = value;
                    OnPropertyChanged("WindowEnabled");
                }
            }
        }

        public string Server
        {
            get { return _server; }
            set
            {
                if (value != _server)
                {
                    _server = value;
                    OnPropertyChanged("Server");
                }
            }
        }

        public string UserName
        {
            get { return _userName; }
            set
            {
                if (value != _userName)
                {
                    _userName = value;
                    OnPropertyChanged("UserName");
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
                    OnPropertyChanged("Password");
                }
            }
        }

        public bool SavePassword
        {
            get { return _savePassword; }
            set
            {
                if (_savePassword != value)
                {
                    _savePassword = value;
                    OnPropertyChanged("SavePassword");
                }
            }
        }

        public string Schema
        {
            get { return _schema; }
            set
            {
                if (_schema != value)
                {
                    _schema = value;
                    OnPropertyChanged("Schema");
                }
            }
        }

        public string[] AllServers
        {
            get { return _allServers; }
            set
            {
                if (value != _allServers)
                {
                    _allServers = value;
                    OnPropertyChanged("AllServers");
                }
            }
        }

        public string[] AllSchemas
        {
            get { return _allSchemas; }
            set
            {
                if (value != _allSchemas)
                {
                    _allSchemas = value;
                    OnPropertyChanged("AllSchemas");
                }
            }
        }

        /// <summary>
        /// Set by TestConnection through its out parameter; there is no setter and no change
        /// notification.
        /// </summary>
        public string ErrMessage
        {
            get { return _errMsg; }
        }

        /// <summary>
        /// The two display items are built from localized strings on first read and cached for the
        /// rest of the process.
        /// </summary>
        public static GenericItemData<DatabaseAuthenticationMode>[] AllAuthentications
        {
            get
            {
                if (_allAuthentications == null)
                {
                    _allAuthentications = new GenericItemData<DatabaseAuthenticationMode>[]
                    {
                        new GenericItemData<DatabaseAuthenticationMode> (Wizards.GetString("DB_Authentication_Windows"), DatabaseAuthenticationMode.Windows),
                        new GenericItemData<DatabaseAuthenticationMode> (Wizards.GetString("DB_Authentication_Database"), DatabaseAuthenticationMode.Database),

                    };
                }
                return _allAuthentications;
            }
        }

        public DatabaseAuthenticationMode Authentication
        {
            get { return _authentication; }
            set
            {
                if (value != _authentication)
                {
                    _authentication = value;
                    OnPropertyChanged("Authentication");
                    // IsUserAccountEnabled is computed from the authentication mode, so its
                    // notification is raised here as well, or the bound user and password fields
                    // would not update.
                    OnPropertyChanged("IsUserAccountEnabled");
                }
            }
        }

        public bool IsUserAccountEnabled 
        {           
            get 
            {
                return _authentication == DatabaseAuthenticationMode.Database;
            }
        }

        /// <summary>
        /// Same contract as the Access version: an empty column name validates every field and null
        /// means no errors. Password is not checked, so an empty password passes.
        /// </summary>
        public string GetError(string columnName)
        {
            System.Text.StringBuilder errors = new System.Text.StringBuilder();

            bool bAllProps = string.IsNullOrEmpty(columnName);

            if (bAllProps || columnName == "Name")
                errors.Append(ValidationConnectionName());

            if (bAllProps || columnName == "Server")
            {
                if (string.IsNullOrEmpty(Server))
                    errors.Append(Wizards.GetString("ORA_ServerError") + Environment.NewLine);
            }

            if (bAllProps || columnName == "UserName")
            {
                if (string.IsNullOrEmpty(UserName))
                    errors.Append(Wizards.GetString("ORA_UserNameError") + Environment.NewLine);
            }

            return errors.Length > 0 ? errors.ToString().Trim() : null;
        }

        public string GetWarning(string columnName)
        {
            return null;
        }

        public override DatabaseConnectionType GetConnectionType()
        {
            return DatabaseConnectionType.Oracle;
        }


        /// <summary>
        /// bIgnoreCatalog decides whether the password is included even when SavePassword is off;
        /// test and schema lookups pass true so they can log on. The stored string (false) also
        /// carries the chosen Schema, as SQL Server's carries its database.
        /// </summary>
        public override string CreateConnectionString(bool bIgnoreCatalog)
        {
            // Example with database authentication, user u, password p, SavePassword off and
            // Schema S: with bIgnoreCatalog true the string has User ID=u and Password=p and no
            // Initial Catalog; with false it has User ID=u, an empty Password and Initial
            // Catalog=S.
            OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder();
            builder.Add("Provider", "MSDAORA");
            builder.Add("Data Source", Server);
            builder.Add("Persist Security Info", false);
            if (IsUserAccountEnabled && _userName.Length > 0)
                builder.Add("User ID", UserName);
            else
            {
                // With Windows authentication the user ID is '/' and no password is added; with
                // database authentication and an empty user name no User ID entry is written at
                // all.
                if (!IsUserAccountEnabled)
                    builder.Add("User ID", "/");
            }
            if (_password.Length > 0 && IsUserAccountEnabled)
                builder.Add("Password", bIgnoreCatalog || SavePassword ? Password : string.Empty);
            if (!bIgnoreCatalog && !string.IsNullOrEmpty(Schema))
                builder.Add("Initial Catalog", Schema);

            return builder.ConnectionString;
        }

        public void RefreshServers() 
        {
            // Disables the refresh button and shows its animation until the matching call at the
            // end.
            AnimationRefreshEnable(true);

            // Clearing first means a failed lookup leaves AllServers null rather than showing the
            // previous list.
            AllServers = null;
            var ds = new List<string>();
            string _providerName = @"Oracle.DataAccess.Client";

            try
            {
                // GetFactory throws when the Oracle.DataAccess.Client provider is not registered;
                // the catch then leaves AllServers null.
                var fac = DbProviderFactories.GetFactory(_providerName);
                if (fac.CanCreateDataSourceEnumerator)
                {
                    var e = fac.CreateDataSourceEnumerator();
                    if (e != null)
                    {
                        var t = e.GetDataSources();
                        for (int i = 0; i < t.Rows.Count; i++)
                        {
                            // Only the first column of each enumerated row is taken as the server
                            // name.
                            var s = t.Rows[i][0].ToString();
                            ds.Add(s);
                        }
                    }
                }
                AllServers = ds.ToArray();
            }
            catch (Exception)
            {

            }
            AnimationRefreshEnable(false);
        }

        private void AnimationRefreshEnable(bool enable) 
        {
            RefreshAnimVisible = enable ? Visibility.Visible : Visibility.Collapsed;
            RefreshTextVisible = enable ? Visibility.Collapsed : Visibility.Visible;
            RefreshButtonEnabled = !enable;
        }

        public void RefreshSchemas()
        {
            List<string> sch = new List<string>();
            OleDbConnection conn = null;
            try
            {
                conn = new OleDbConnection();
                // Passing true includes the password even when SavePassword is off and omits
                // Initial Catalog, so the lookup is not tied to the schema currently chosen.
                conn.ConnectionString = CreateConnectionString(true);
                conn.Open();
                if ((conn.State & System.Data.ConnectionState.Open) != 0)
                {
                    // The schemata rowset lists the schemas, one SCHEMA_NAME per row.
                    DataTable databases = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Schemata, null);
                    foreach (DataRow dr in databases.Rows)
                        sch.Add(dr["SCHEMA_NAME"].ToString());
                }

            }
            catch (Exception)
            {
            }
            finally
            {
               // Closes only a connection that actually opened; a failed Open leaves nothing to
               // close.
               if (conn != null && (conn.State & System.Data.ConnectionState.Open) != 0)
                    conn.Close();
            }
            // Unlike RefreshServers, a failure still yields an empty array rather than null.
            AllSchemas = sch.ToArray();
        }

        public bool TestConnection(bool bShowSuccess)
        {
            string ConnectionString = CreateConnectionString(true);
            // The provider's error text lands in _errMsg, where ErrMessage can read it afterwards.
            bool bConnected = CheckOleDbConnection(ConnectionString, out _errMsg);

            // Resets the busy indicator here too, so a direct call outside StartAnimation also
            // ends with the text visible.
            if (this.Wizard.IsAnimationEnabled)
            {
                AnimVis = Visibility.Collapsed;
                TextVis = System.Windows.Visibility.Visible;
            }

            // The error box appears only when bShowSuccess is false. With true, as
            // StartTestConnectionThread passes, no box is shown for either outcome, and the caller
            // reads the returned value and ErrMessage.
            if (!bConnected && !bShowSuccess)
            {
                MessageBox.Show(string.Format(Wizards.GetString("DB_MsgConnectionTestFailure"), _errMsg), Wizards.GetString("DB_MsgCaption"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return bConnected;
        }

        /// <summary>
        /// Runs the test synchronously within this call, bracketed by StartAnimation and
        /// StopAnimation so that the buttons and window stay disabled for as long as it runs.
        /// </summary>
        public void StartTestConnectionThread()
        {
            StartAnimation();
            TestConnection(true);
            StopAnimation();
        }

        public void StartAnimation()
        {
            // Must be paired with StopAnimation, which restores the snapshot taken here.
            SaveButtonsState();
            WindowEnabled = false;
            if (this.Wizard.IsAnimationEnabled)
            {
                AnimVis = System.Windows.Visibility.Visible;
                TextVis = System.Windows.Visibility.Collapsed;
            }
        }

        public void StopAnimation()
        {
            RestoreButtonsState();
            WindowEnabled = true;
            if (this.Wizard.IsAnimationEnabled)
            {
                AnimVis = System.Windows.Visibility.Collapsed;
                TextVis = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Records the four button states before disabling them; a second call before
        /// RestoreButtonsState would overwrite the snapshot with all false.
        /// </summary>
        public void SaveButtonsState()
        {
            _isBack = this.Wizard.Window.IsBackEnabled;
            _isNext = this.Wizard.Window.IsNextEnabled;
            _isFinish = this.Wizard.Window.IsFinishEnabled;
            _isCancel = this.Wizard.Window.IsCancelEnabled;
            this.Wizard.Window.IsBackEnabled = false;
            this.Wizard.Window.IsNextEnabled = false;
            this.Wizard.Window.IsFinishEnabled = false;
            this.Wizard.Window.IsCancelEnabled = false;
        }

        /// <summary>
        /// Writes the snapshot back as stored; before any SaveButtonsState call the fields are
        /// false, so all four buttons would end up disabled.
        /// </summary>
        public void RestoreButtonsState()
        {
            this.Wizard.Window.IsBackEnabled = _isBack;
            this.Wizard.Window.IsNextEnabled = _isNext;
            this.Wizard.Window.IsFinishEnabled = _isFinish;
            this.Wizard.Window.IsCancelEnabled = _isCancel;
        }
    }
}
