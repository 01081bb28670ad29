/*
 * Lets the user enter Oracle connection settings in a database wizard and test them. The page
 * content comes from the UI assembly and is built on first access. Building it hooks three events:
 * the content's Loaded event, which starts a server-list refresh on a thread-pool thread; its
 * source updates; and the wizard's Finished event, which sets the wizard result from a connection
 * test. SetData binds the content to the wizard's database description and wires the two routed
 * commands. The test command runs the check on a BackgroundWorker and shows the outcome in a
 * message box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using System.Windows.Data;
using System.ComponentModel;

namespace VelreDex
{
    public class DatabaseOracleConnectWizardPage : DatabaseWizardPage
    {
        /// <summary>
        /// Routed commands raised from the page content; SetData binds each one to a handler on
        /// this page.
        /// </summary>
        public static RoutedCommand TestConnectionCommand = new RoutedCommand("TestConnection", typeof(DatabaseOracleConnectWizardPage));
        public static RoutedCommand RefreshServersCommand = new RoutedCommand("RefreshServers", typeof(DatabaseOracleConnectWizardPage));
        protected FrameworkElement pageContent;
        private BackgroundWorker thread;

        public DatabaseOracleConnectWizardPage()
        {
            this.title = Wizards.GetString("DB_OraConnect_PageTitle");
            this.caption = Wizards.GetString("DB_OraConnect_PageCaption");
        }

        public override FrameworkElement PageContent
        {
            get
            {
                // The content is built once and cached, so the Loaded, SourceUpdated and Finished
                // handlers are attached only on first access.
                if (this.pageContent == null)
                {
                    this.CreatePageContent();
                }

                return this.pageContent;
            }
        }

        protected void CreatePageContent()
        {
            this.pageContent = Wizards.CreateWizardPageContent("DatabaseOracleConnectWizardPageContent");
            pageContent.Loaded += new RoutedEventHandler(pageContent_Loaded);
            pageContent.SourceUpdated += new System.EventHandler<DataTransferEventArgs>(PageContent_SourceUpdated);
            this.Wizard.Finished += new System.EventHandler(Wizard_Finished);
        }

        void Wizard_Finished(object sender, System.EventArgs e)
        {
            // Another type's result is left to its own page.
            DatabaseDescriptionOracle desc = this.Wizard.DatabaseDescription as DatabaseDescriptionOracle;
            if (desc != null)
            {
                // The wizard's final result is whatever this connection test returns at finish
                // time, not the outcome of any test run earlier from the page.
                this.Wizard.Result = desc.TestConnection(false);
            }
        }

        void pageContent_Loaded(object sender, RoutedEventArgs e)
        {
            // Server discovery runs on a thread-pool thread each time the content loads, so the
            // page shows without waiting for the server list.
            ThreadPool.QueueUserWorkItem(o =>
                {
                    DatabaseDescriptionOracle desc = this.Wizard.DatabaseDescription as DatabaseDescriptionOracle;
                    if (desc != null)
                    {
                        desc.RefreshServers();
                    }
                });
        }

        protected override void SetData()
        {
            base.SetData();

            // The Oracle description becomes the binding source for the page's fields.
            this.pageContent.DataContext = this.Wizard.DatabaseDescription;
            this.pageContent.CommandBindings.Add
                (new CommandBinding(TestConnectionCommand, this.OnTestConnectionCommand));
            this.pageContent.CommandBindings.Add
                (new CommandBinding(RefreshServersCommand, this.OnRefreshServersCommand));

        }

        protected void OnTestConnectionCommand(object sender, ExecutedRoutedEventArgs e)
        {

            DatabaseDescriptionOracle desc = this.Wizard.DatabaseDescription as DatabaseDescriptionOracle;
            if (desc != null)
            {
                // The wait cursor stays until ThreadCompleted clears it after the worker ends.
                Mouse.OverrideCursor = Cursors.Wait;

                // Each test uses a new worker; its completion handler is raised on the thread that
                // started it, which is the UI thread since routed commands execute there.
                this.thread = new BackgroundWorker();
                this.thread.DoWork += new DoWorkEventHandler(this.RunThread);
                this.thread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.ThreadCompleted);
                this.thread.RunWorkerAsync();
            }
        }

        private void ThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Mouse.OverrideCursor = null;
            // A null or empty error message counts as success; any other text is inserted into the
            // failure message's placeholder.
            if (!string.IsNullOrEmpty(e.Result as string))
            {
                System.Windows.MessageBox.Show(string.Format(Wizards.GetString("DB_MsgConnectionTestFailure"), e.Result),
                                               Wizards.GetString("DB_MsgCaption"),
                                               System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
            else
            {
                System.Windows.MessageBox.Show(Wizards.GetString("DB_MsgConnectionTestSuccess"),
                                               Wizards.GetString("DB_MsgCaption"),
                                               System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
        }

        private void RunThread(object sender, DoWorkEventArgs e)
        {
            DatabaseDescriptionOracle desc = this.Wizard.DatabaseDescription as DatabaseDescriptionOracle;
            if (desc != null)
            {
                // The test runs on the worker thread and reports through ErrMessage, which is
                // handed back as the worker result.
                desc.StartTestConnectionThread();
                e.Result = desc.ErrMessage;
            }
        }

        protected void OnRefreshServersCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The same refresh as on load, started on a pool thread so the command returns at
            // once.
            ThreadPool.QueueUserWorkItem(o =>
                {
                    DatabaseDescriptionOracle desc = this.Wizard.DatabaseDescription as DatabaseDescriptionOracle;
                    if (desc != null)
                    {
                        desc.RefreshServers();
                    }
                });
        }
    }
}
