/*
 * Sets up the connection page for text-file databases, an OleDb database description, and a logon
 * object that tells the UI when its OK button may be enabled. The page builds its XAML content the
 * first time PageContent is read and hooks Wizard.Finished at that point. SetData points the
 * content at Wizard.DatabaseDescription and routes the Browse and TestConnection commands to
 * handlers that act only when that description is a DatabaseDescriptionText. The OleDb description
 * keeps its connection string as edited in the system data-link dialog, which runs on its own STA
 * thread while a hidden modal window holds the UI thread.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Dravenex.Wizard;
using Dravenex.Windows.Data;
using VelreDex;
using System.Windows.Interop;
using Dravenex;

namespace VelreDex
{
    public class DatabaseTextBasicsWizardPage : DatabaseWizardPage
    {
		#region Constructors
		public DatabaseTextBasicsWizardPage()
		{
			title   = Wizards.GetString("DB_Text_PageTitle");
			caption = Wizards.GetString("DB_Text_PageCaption");
		}
		#endregion Constructors

        #region Properties
        protected FrameworkElement   pageContent;
        public    override FrameworkElement PageContent
        {
            get
            {
                // Content is built once per page instance. Because CreatePageContent also
                // subscribes to Wizard.Finished, that subscription happens once for as long as
                // pageContent stays set.
                if (pageContent == null)
                    CreatePageContent();
                return pageContent;
            }
        }
        #endregion

		#region Routed command StaticProperties
        /// <summary>
        /// The commands are static, so every instance shares them. The XAML content raises them,
        /// and the CommandBindings added in SetData route them to this instance's handlers.
        /// </summary>
        public static RoutedCommand BrowseCommand = new RoutedCommand("Browse", typeof(DatabaseTextBasicsWizardPage));
        public static RoutedCommand TestConnectionCommand = new RoutedCommand("TestConnection", typeof(DatabaseTextBasicsWizardPage));
		#endregion Routed command StaticProperties

        #region Protected and Private methods
        protected void CreatePageContent()
        {
            pageContent = Wizards.CreateWizardPageContent("DatabaseTextBasicsWizardPageContent");
            pageContent.SourceUpdated += pageContent_SourceUpdated;
            // The Finished handler runs for any kind of description, but it sets Wizard.Result
            // only for a text description.
            Wizard.Finished += Wizard_Finished;
        }

        /// <summary>
        /// For a text description the wizard result is whether a silent connection test (no message
        /// box) succeeds; another type's result is left to its own page.
        /// </summary>
        void Wizard_Finished(object sender, EventArgs e)
        {
            DatabaseDescriptionText databaseDescriptionText = Wizard.DatabaseDescription as DatabaseDescriptionText;
            if (databaseDescriptionText != null)
                Wizard.Result = databaseDescriptionText.TestConnection(false);
        }

        protected override void SetData()
        {
            base.SetData();

            // Bindings in the content resolve against the description object. In WPF,
            // SourceUpdated is raised only for bindings that set NotifyOnSourceUpdated.
            pageContent.DataContext = Wizard.DatabaseDescription;

            pageContent.CommandBindings.Add(new CommandBinding(BrowseCommand, OnBrowseCommand));
            pageContent.CommandBindings.Add(new CommandBinding(TestConnectionCommand, OnTestConnectionCommand));
        }

        /// <summary>
        /// After each value the UI pushes into the description, the Next button state is recomputed
        /// and a validation is scheduled.
        /// </summary>
        void pageContent_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            UpdateNextButton();
            ScheduleValidate();
        }

        void UpdateNextButton()
        {
            // A negative page ID means there is no next page. For example, if GetNextPage returns
            // -1, IsNextEnabled becomes false, and the title comes from SafeGetPageTitle(-1).
            int nextPageID = Wizard.GetNextPage();
            Wizard.Window.IsNextEnabled = nextPageID >= 0;
            Wizard.Window.TitleNextPage = Wizard.SafeGetPageTitle(nextPageID);
        }

        protected void OnBrowseCommand(object sender, ExecutedRoutedEventArgs e)
        {
            DatabaseDescriptionText databaseDescriptionText = Wizard.DatabaseDescription as DatabaseDescriptionText;
            if (databaseDescriptionText != null)
                databaseDescriptionText.BrowseTextFileFolder();
        }

        protected void OnTestConnectionCommand(object sender, ExecutedRoutedEventArgs e)
        {
            DatabaseDescriptionText databaseDescriptionText = Wizard.DatabaseDescription as DatabaseDescriptionText;

            // The wait cursor covers the whole test and is cleared once TestConnection(true)
            // returns.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            if (databaseDescriptionText != null)
                databaseDescriptionText.TestConnection(true);
            System.Windows.Input.Mouse.OverrideCursor = null;
        }
        #endregion Protected and private methods
    }

	/// <summary>
	/// The connection string is stored exactly as the data-link dialog returns it, and it starts
	/// empty.
	/// </summary>
	public class DatabaseDescriptionOleDb : DatabaseDescription, IDataValidation
	{
		private string _connectionString = string.Empty;

		#region Constructors
		public DatabaseDescriptionOleDb(DatabaseWizard wizard) : base(wizard)
		{
			_connectionType = DatabaseConnectionType.OleDb;
		}
		#endregion Constructors

		#region Override methods
		public override DatabaseConnectionType GetConnectionType()
		{
			return DatabaseConnectionType.OleDb;
		}

		/// <summary>
		/// The stored string is returned unchanged; bIgnoreCatalog has no effect for OleDb.
		/// </summary>
		public override string CreateConnectionString(bool bIgnoreCatalog)
		{
			return _connectionString;
		}
		#endregion Override methods

		#region Public methods
		/// <summary>
		/// Returns true only if the user accepts the data-link dialog and the new string then
		/// passes TestConnection. The dialog starts from the current string. On cancel,
		/// _connectionString is left as it was.
		/// </summary>
		public bool EditOleDbConnectionString()
		{
			ADODB._Connection ADOConnection = null;

			// IDataSourceLocator to set up the hWnd property
			// which is the parent window
			MSDASC.DataLinks datalink = new MSDASC.DataLinksClass();
            
			// The data-link dialog is parented to the wizard window by passing that window's
			// handle, converted to an int, through IDataSourceLocator.hWnd.
			System.Windows.Interop.WindowInteropHelper wndHelper = new System.Windows.Interop.WindowInteropHelper(Wizard.Window.Window);
			((MSDASC.IDataSourceLocator)datalink).hWnd = wndHelper.Handle.ToInt32();

            ADOConnection = new ADODB.ConnectionClass();
            ADOConnection.ConnectionString = _connectionString;

            Object currentConnection = (Object)ADOConnection;
			// The window has zero size, zero opacity, no border and sits off-screen, so showing it
			// modally blocks wizard input without anything visible appearing.
			Window hiddenWnd =
				new Window()
				{
					Width = 0,
					Height = 0,
					ShowInTaskbar = false,
					Opacity = 0,
					BorderThickness = new Thickness(0),
					WindowStyle = WindowStyle.None,
                    Visibility = Visibility.Collapsed,
					Top = -100,
					Left = -100,
				};

			// We need to temporarily display a modal form to prevent the ADO/UDL to
			// steal the application's focus.
            bool bDlResult = false;
            // bDlResult and currentConnection are captured by the lambda. The worker thread writes
            // them, and they are read only after ShowDialog returns. The finally block hides the
            // window even if PromptEdit throws, because hiding it is what lets ShowDialog return.
            System.Threading.ThreadStart ts = () => {
                try {
                    bDlResult = ((MSDASC.IDataSourceLocator)datalink).PromptEdit(ref currentConnection);
                }
                finally
                {
                    EndModalEpisode(hiddenWnd);
                }
            };
			
            System.Threading.Thread t = new System.Threading.Thread(ts);
			// PromptEdit runs on a separate thread set to the single-threaded apartment that COM
			// UI components need. The UI thread, meanwhile, is blocked in ShowDialog.
			t.SetApartmentState(System.Threading.ApartmentState.STA);
			t.Start();

            hiddenWnd.ShowDialog();
			// false covers both a cancelled dialog and a PromptEdit call that threw before it
			// returned.
			if (bDlResult)
			{
				// The string is read back from ADOConnection, the same object that was passed by
				// reference to PromptEdit.
				_connectionString = ADOConnection.ConnectionString;
                return TestConnection();
			}
			else
			{
				// User cancelled all
				return false;
			}
		}

		private void EndModalEpisode(Window hiddenWnd)
		{
			if (hiddenWnd != null)
			{
				// This is called from the worker thread, so Hide is marshalled onto the window's
				// dispatcher thread. Invoke waits until the window has been hidden.
				hiddenWnd.Dispatcher.Invoke(new WizardData.Action(() =>
				{
					hiddenWnd.Hide();
				}));
			}
		}

		/// <summary>
		/// On failure, the error text from CheckOleDbConnection is placed into the localized
		/// failure message and shown in a message box, and false is returned.
		/// </summary>
		public bool TestConnection()
		{
			string strError;

			// User finished
			bool bResult = CheckOleDbConnection(_connectionString, out strError);

			// On failure: display an error message
			if (bResult == false)
			{
				MessageBox.Show(
					string.Format(Wizards.GetString("DB_MsgConnectionTestFailure"), strError),
					Wizards.GetString("DB_MsgCaption"),
					MessageBoxButton.OK,
					MessageBoxImage.Hand);
			}

			return bResult;
		}
		#endregion Public methods

		/// <summary>
		/// A null or empty columnName validates the whole object; any other value validates only
		/// that property. Only Name has a rule here, so GetError("Provider") returns null. null
		/// means no error; otherwise the trimmed text is returned.
		/// </summary>
		public string GetError(string columnName)
		{
			StringBuilder sb = new StringBuilder();

			// Only validate the required fields
			bool bValidateAll = string.IsNullOrEmpty(columnName);

			// Validate the connection name
			if (bValidateAll || columnName == "Name")
				sb.Append(ValidationConnectionName());

			if (sb.Length <= 0)
				return null;
			return sb.ToString().Trim();
		}

		/// <summary>
		/// This description never reports warnings.
		/// </summary>
		public string GetWarning(string columnName)
		{
			return null;
		}
	} // class DatabaseDescriptionOleDb

    /// <summary>
    /// Each setter ignores a value equal to the current one. Otherwise it raises change
    /// notifications for its own property and for IsOkEnabled, so a bound OK button re-evaluates.
    /// </summary>
    public class UserLogonInfo : BindableObject
    {
        #region Constructors
        public UserLogonInfo()
        {
            UserID = string.Empty;
            Password = string.Empty;
        }
        #endregion Constructors

        #region Properties
        private string _userID = string.Empty;
        public string UserID
        {
            get { return _userID; }
            set
            {
                if (value == _userID) return;

                _userID = value;
                OnPropertyChanged("UserID");
                OnPropertyChanged("IsOkEnabled");
            }
        }

        private string _password = string.Empty;
        public string Password
        {
            get { return _password; }
            set
            {
                if (value == _password) return;

                _password = value;
                OnPropertyChanged("Password");
                OnPropertyChanged("IsOkEnabled");
            }
        }

        public bool IsOkEnabled
        {
            // Both fields must be non-empty. For example, UserID "a" with Password "" gives false.
            get { return (UserID.Length > 0) && (Password.Length > 0); }
        }
        #endregion Properties
    } // class UserLogonInfo
} // namespace VelreDex
