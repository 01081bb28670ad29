/*
 * Wizard page for choosing the database connection type. Its content is built on the first
 * PageContent access, which also subscribes to the wizard's Finished event, and SetData binds that
 * content to the wizard's current DatabaseDescription. Each bound edit refreshes the Next and
 * Finish buttons and schedules validation. Leaving the page replaces the description with the
 * subclass for the chosen type. Finishing with ODBC or OLE DB makes the same replacement, opens
 * that type's connection editor and stores the outcome in Wizard.Result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Dravenex.Windows;
using System.Threading;

namespace VelreDex {
    public class DatabaseConnectionTypeWizardPage: DatabaseWizardPage {
        protected FrameworkElement pageContent = null;

        public DatabaseConnectionTypeWizardPage() {
            title = Wizards.GetString("DB_ConnType_PageTitle");
            caption = Wizards.GetString("DB_ConnType_PageCaption");
        }

        public override FrameworkElement PageContent {
            get {
                if(pageContent == null) 
                    CreatePageContent();
                return pageContent;
            }
        }

        protected void CreatePageContent() {
            // When reached through PageContent this runs once, so the Finished handler is attached
            // only once per page object.
            pageContent = Wizards.CreateWizardPageContent("DatabaseConnectionTypeWizardPageContent");
            pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(pageContent_SourceUpdated);
            Wizard.Finished += new EventHandler(Wizard_Finished);
        }

        /// <summary>
        /// Timer callback: it runs on a thread pool thread with the page passed as the timer state
        /// and ignores any other state object.
        /// </summary>
        private static void ProcessTimerEvent(object obj) {
            DatabaseConnectionTypeWizardPage page = obj as DatabaseConnectionTypeWizardPage;
            if(page != null)
                page.UpdateNextButton();
        }

        public override void OnActivate() {
            base.OnActivate();
            // A due time of 750 ms with an infinite period makes the timer fire once, refreshing
            // the buttons shortly after activation.
            new Timer(new TimerCallback(ProcessTimerEvent), this, 750, Timeout.Infinite);
        }

        public override bool OnDeactivate() {
            // The description is replaced only if the base class allows leaving the page;
            // otherwise the page stays and false is returned.
            if(base.OnDeactivate()) {
                EnsureDatabaseDescriptionType();
                return true;
            }
            return false;
        }

        protected override void SetData() {
            base.SetData();
            // Dereferences pageContent, so PageContent must have been read before SetData runs.
            pageContent.DataContext = Wizard.DatabaseDescription;
        }

        private void pageContent_SourceUpdated(object sender, DataTransferEventArgs e) {
            UpdateNextButton();
            ScheduleValidate();
        }

        private void Wizard_Finished(object sender, EventArgs e) {
            switch(Wizard.DatabaseDescription.ConnectionType) {
                case DatabaseConnectionType.Access:
                    break;
                case DatabaseConnectionType.Excel:
                    break;
                case DatabaseConnectionType.Odbc:
                    OnWizardFinishedOdbc();
                    break;
                case DatabaseConnectionType.OleDb:
                    OnWizardFinishedOleDb();
                    break;
                case DatabaseConnectionType.Oracle:
                    break;
                case DatabaseConnectionType.SqlServer:
                    break;
                case DatabaseConnectionType.Text:
                    break;
            }
        }

        private void UpdateNextButton() {
            // Next is enabled only when GetNextPage returns a valid index, that is, zero or more;
            // the same index supplies the next-page title.
            int next = Wizard.GetNextPage();
            Wizard.Window.IsNextEnabled = next >= 0;
            Wizard.Window.TitleNextPage = Wizard.SafeGetPageTitle(next);

            // Finish is enabled only for ODBC and OLE DB, the two types that Wizard_Finished
            // completes by opening an editor.
            switch(Wizard.DatabaseDescription.ConnectionType) {
                case DatabaseConnectionType.Access:
                    Wizard.Window.IsFinishEnabled = false;
                    break;
                case DatabaseConnectionType.Excel:
                    Wizard.Window.IsFinishEnabled = false;
                    break;
                case DatabaseConnectionType.Odbc:
                    Wizard.Window.IsFinishEnabled = true;
                    break;
                case DatabaseConnectionType.OleDb:
                    Wizard.Window.IsFinishEnabled = true;
                    break;
                case DatabaseConnectionType.Oracle:
                    Wizard.Window.IsFinishEnabled = false;
                    break;
                case DatabaseConnectionType.SqlServer:
                    Wizard.Window.IsFinishEnabled = false;
                    break;
                case DatabaseConnectionType.Text:
                    Wizard.Window.IsFinishEnabled = false;
                    break;
            }
        }

        private void EnsureDatabaseDescriptionType() {
            DatabaseDescription desc = Wizard.DatabaseDescription;
            // GetConnectionType reports the type the current object's class stands for, while
            // ConnectionType holds the user's choice. For example, choosing Odbc while a base
            // description is active creates a DatabaseDescriptionOdbc.
            DatabaseConnectionType connType = desc.GetConnectionType();
            if(desc.ConnectionType != connType) {
                DatabaseDescription newDesc = DatabaseDescription.CreateFromConnectionType(desc.ConnectionType, Wizard);
                // CopyFrom brings over the type, name, description and unit name, and the page is
                // rebound to the new object so later edits land on it.
                newDesc.CopyFrom(desc);
                Wizard.DatabaseDescription = newDesc;
                pageContent.DataContext = newDesc;
            }
        }

        #region Events

        private void OnWizardFinishedOdbc() {
            // Make sure the description is the ODBC subclass before casting; Result is true only
            // if the cast succeeds and the editor reports a selection.
            EnsureDatabaseDescriptionType();
            DatabaseDescriptionOdbc desc = Wizard.DatabaseDescription as DatabaseDescriptionOdbc;
            bool b = false;
            if(desc != null && desc.EditOdbcConnectionString()) {
                b = true;
            }
            Wizard.Result = b;
        }

        private void OnWizardFinishedOleDb() {
            // Same pattern for OLE DB: Result is true only if the description is the OLE DB
            // subclass and its editor returns true.
            EnsureDatabaseDescriptionType();
            DatabaseDescriptionOleDb desc = Wizard.DatabaseDescription as DatabaseDescriptionOleDb;
            bool b = false;
            if(desc != null && desc.EditOleDbConnectionString()) {
                b = true;
            }
            Wizard.Result = b;
        }

        #endregion
    }
}
