/*
 * Assembles a nine-page database connection wizard and decides which page follows or precedes the
 * current one from a shared DatabaseDescription kept in WizardData. OnLoad seeds that description.
 * GetNextPage reads its ConnectionType and, for text connections, UseSchema, while GetPreviousPage
 * maps each page to a fixed page before it. Both name the target page and look it up with
 * Pages.IndexOf, returning -1 where no target is chosen. When the wizard finishes with a true
 * Result, the description stores the connection, and its name and technology become the wizard's
 * return values. On finish or cancel the description is disposed.
 */
using System.Windows;
using Dravenex.Windows.Wizard;

namespace VelreDex
{

    [WizardName("Database Connection Wizard")]
    [WizardDescription("This wizard allows creating a new database connection")]
    public class DatabaseWizard : Wizard
    {
        /// <summary>
        /// Pages are added in a fixed order, but navigation looks target pages up by name rather
        /// than by their position here.
        /// </summary>
        public DatabaseWizard()
        {
            Pages.Add(
                new DatabaseConnectionTypeWizardPage());
            Pages.Add(
                new DatabaseTextBasicsWizardPage());
            Pages.Add(
                new DatabaseTextDetailsWizardPage());
            Pages.Add(
                new DatabaseExcelWizardPage());
            Pages.Add(
                new DatabaseAccessWizardPage());
            Pages.Add(
                new DatabaseSqlServerConnectWizardPage());
            Pages.Add(
                new DatabaseSqlServerDetailsWizardPage());
            Pages.Add(
                new DatabaseOracleConnectWizardPage());
            Pages.Add(
                new DatabaseOracleDetailsWizardPage());
        }

        protected override string WizardCaption
        {
            get
            {
                return Wizards.GetString("DB_WizardCaption");
            }
        }

        /// <summary>
        /// Typed view of WizardData; the getter's explicit cast throws InvalidCastException if
        /// WizardData holds something other than a DatabaseDescription.
        /// </summary>
        public DatabaseDescription DatabaseDescription
        {
            get { return (DatabaseDescription)WizardData; }
            set { WizardData = value; }
        }

        string _connectionName;
        /// <summary>
        /// Read back as a result of the wizard; it is set only in OnFinished when Result is true.
        /// </summary>
        [WizardReturnAttributes]
        public string ConnectionName
        {
            get { return _connectionName; }
            set { _connectionName = value; }
        }

        DatabaseConnectionTechnology _connectionTechnology;
        [WizardReturnAttributes]
        public DatabaseConnectionTechnology ConnectionTechnology
        {
            get { return _connectionTechnology; }
            set { _connectionTechnology = value; }
        }

        /// <summary>
        /// The icon is loaded on the first read and then cached.
        /// </summary>
        protected System.Windows.Media.ImageSource wizardIcon;
        protected override System.Windows.Media.ImageSource WizardIcon
        {
            get
            {
                if (wizardIcon == null)
                {
                    wizardIcon = Wizards.GetImage("IcoDbConnection.png");
                }
                return wizardIcon;
            }
        }



        protected override void OnLoad()
        {
            // The description is seeded before base.OnLoad so that it exists when the base load
            // runs; an Access description is the starting value until the setter replaces it.
            DatabaseDescription = new DatabaseDescriptionAccess(this);

            base.OnLoad();
        }

        public override int GetNextPage()
        {
            DatabaseDescription dd = DatabaseDescription;
            Dravenex.Windows.Wizard.IWizardPage currentPage = Pages[CurrentPage];
            string nextPageName = null;

            // From the type page the next step follows ConnectionType. Odbc and OleDb leave the
            // name null, so -1 comes back, and any other unlisted value returns -1 at once. For
            // example, SqlServer gives DatabaseSqlServerConnectWizardPage, the sixth page added in
            // the constructor.
            if (currentPage is DatabaseConnectionTypeWizardPage)
            {
                switch (DatabaseDescription.ConnectionType)
                {
                    case DatabaseConnectionType.Odbc:
                        break;
                    case DatabaseConnectionType.OleDb:
                        break;
                    case DatabaseConnectionType.Text:
                        nextPageName = "DatabaseTextBasicsWizardPage";
                        break;
                    case DatabaseConnectionType.Excel:
                        nextPageName = "DatabaseExcelWizardPage";
                        break;
                    case DatabaseConnectionType.Access:
                        nextPageName = "DatabaseAccessWizardPage";
                        break;
                    case DatabaseConnectionType.SqlServer:
                        nextPageName = "DatabaseSqlServerConnectWizardPage";
                        break;
                    case DatabaseConnectionType.Oracle:
                        nextPageName = "DatabaseOracleConnectWizardPage";
                        break;
                    default:
                        return -1;
                }
            }
            else if (currentPage is DatabaseTextBasicsWizardPage)
            {
                DatabaseDescriptionText textDD = dd as DatabaseDescriptionText;
                // The text details page follows only when the description is a text description
                // and UseSchema is set; otherwise -1 is returned.
                if (textDD != null && textDD.UseSchema)
                {
                    nextPageName = "DatabaseTextDetailsWizardPage";
                }
            }
            else if (currentPage is DatabaseSqlServerConnectWizardPage)
            {
                nextPageName = "DatabaseSqlServerDetailsWizardPage";
            }
            else if (currentPage is DatabaseOracleConnectWizardPage)
            {
                nextPageName = "DatabaseOracleDetailsWizardPage";
            }

            // Excel, Access and both details pages, as well as the unmatched cases, arrive here
            // with no name and yield -1.
            if (nextPageName == null)
            {
                return -1;
            }
            return Pages.IndexOf(nextPageName);
        }

        public override int GetPreviousPage()
        {
            DatabaseDescription dd = DatabaseDescription;
            Dravenex.Windows.Wizard.IWizardPage currentPage = Pages[CurrentPage];
            string nextPageName = null;

            // Each first page of a connection type leads back to the type page, and each details
            // page leads back to its own connect or basics page; the type page itself gets -1.
            if (currentPage is DatabaseTextBasicsWizardPage
                || currentPage is DatabaseExcelWizardPage
                || currentPage is DatabaseAccessWizardPage
                || currentPage is DatabaseSqlServerConnectWizardPage
                || currentPage is DatabaseOracleConnectWizardPage
                )
            {
                nextPageName = "DatabaseConnectionTypeWizardPage";
            }
            else if (currentPage is DatabaseTextDetailsWizardPage)
            {
                nextPageName = "DatabaseTextBasicsWizardPage";
            }
            else if (currentPage is DatabaseSqlServerDetailsWizardPage)
            {
                nextPageName = "DatabaseSqlServerConnectWizardPage";
            }
            else if (currentPage is DatabaseOracleDetailsWizardPage)
            {
                nextPageName = "DatabaseOracleConnectWizardPage";
            }

            if (nextPageName == null)
            {
                return -1;
            }
            return Pages.IndexOf(nextPageName);
        }

        protected override void OnFinished()
        {
            base.OnFinished();

            // Only a finished wizard with a true Result stores the connection and fills the return
            // properties; their values are read before the Dispose below.
            if (Result)
            {
                DatabaseDescription.StoreConnection();
                ConnectionName = DatabaseDescription.Name;
                ConnectionTechnology = DatabaseDescription.Technology;
            }
            DatabaseDescription.Dispose();
        }

        protected override void OnCancel()
        {
            base.OnCancel();
            // Cancelling disposes the description too, without storing anything.
            DatabaseDescription.Dispose();
        }
    }
}
