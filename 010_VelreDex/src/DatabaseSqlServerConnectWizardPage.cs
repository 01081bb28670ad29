/*
 * Drives the wizard page where a SQL Server connection is entered, and acts only when the wizard's
 * DatabaseDescription is a DatabaseDescriptionSqlServer. The content is built lazily on the first
 * read of PageContent, which also hooks the content's Loaded event and the wizard's Finished
 * event. SetData then sets the data context and binds the two routed commands. Slow work stays off
 * the UI thread: server refreshes go to the thread pool, and connection tests go to a
 * BackgroundWorker whose completion reports the outcome in a message box.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace VelreDex
{
	public class DatabaseSqlServerConnectWizardPage : DatabaseWizardPage
	{
		/// <summary>
		/// Routed commands raised by controls in the page content; they reach the handlers below
		/// through the bindings that SetData adds.
		/// </summary>
		public static RoutedCommand TestConnectionCommand = new RoutedCommand("TestConnection", typeof(DatabaseSqlServerConnectWizardPage));
		public static RoutedCommand RefreshServersCommand = new RoutedCommand("RefreshServers", typeof(DatabaseSqlServerConnectWizardPage));
		
		#region Private Fields ///////////////////////////////////////////////////////

		protected FrameworkElement pageContent;
		
		#endregion ///////////////////////////////////////////////////////////////////

		#region Constructor //////////////////////////////////////////////////////////

		public DatabaseSqlServerConnectWizardPage()
		{
			this.title = Wizards.GetString( "DB_SqlConnect_PageTitle" );
			this.caption = Wizards.GetString( "DB_SqlConnect_PageCaption" );
		}
		#endregion ///////////////////////////////////////////////////////////////////

		#region Properties ///////////////////////////////////////////////////////////

		/// <summary>
		/// Built on first access, and CreatePageContent runs only while pageContent is null, so its
		/// event subscriptions are made once per page instance.
		/// </summary>
		public override FrameworkElement PageContent
		{
			
			get
			{
				if ( this.pageContent == null )
				{
					CreatePageContent();
				}
				return this.pageContent;
			}
		}

		#endregion /////////////////////////////////////////////////////////////////

		protected void CreatePageContent()
		{
			this.pageContent = Wizards.CreateWizardPageContent( "DatabaseSqlServerConnectWizardPageContent" );
            this.pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(PageContent_SourceUpdated);
            this.pageContent.Loaded += new RoutedEventHandler(pageContent_Loaded);
            // The Finish handler is subscribed only here, so Finish runs the connection test only
            // if this page's content was created.
            this.Wizard.Finished += new EventHandler(Wizard_Finished);
		}

        void Wizard_Finished(object sender, EventArgs e)
        {
            // The Finish result is the outcome of a fresh TestConnection(false); if the
            // description is not a SQL Server one, the result is left to its own page.
            DatabaseDescriptionSqlServer ddsql = this.Wizard.DatabaseDescription as DatabaseDescriptionSqlServer;
            if (ddsql != null)
            {
                this.Wizard.Result = ddsql.TestConnection(false);
            }
        }

		void pageContent_Loaded(object sender, RoutedEventArgs e)
		{
            // Each time the content loads, the server list is refreshed on a thread-pool thread so
            // the UI does not block. The description is read when the work item runs, and nothing
            // happens if it is not a SQL Server description.
            WaitCallback wcb = delegate(object x)
        {
            DatabaseDescriptionSqlServer ddsql = this.Wizard.DatabaseDescription as DatabaseDescriptionSqlServer;
            if (ddsql != null)
            {
                ddsql.RefreshServers();
            }
        };
            ThreadPool.QueueUserWorkItem(wcb);
		}


		#region DatabaseWizardPage Members ///////////////////////////////////////////
		/// <summary>
		/// pageContent is used directly, so this relies on PageContent having been read beforehand.
		/// </summary>
		protected override void SetData()
		{
			base.SetData();
			this.pageContent.DataContext = this.Wizard.DatabaseDescription;

			this.pageContent.CommandBindings.Add( new CommandBinding( DatabaseSqlServerConnectWizardPage.TestConnectionCommand, OnTestConnectionCommand ) );
			this.pageContent.CommandBindings.Add( new CommandBinding( DatabaseSqlServerConnectWizardPage.RefreshServersCommand, OnRefreshServersCommand ) );
		}
		#endregion ///////////////////////////////////////////////////////////////////

		#region Command Event Handlers ///////////////////////////////////////////////
		
        protected void OnTestConnectionCommand(object sender, ExecutedRoutedEventArgs e)
		{
            // The wait cursor is set on the UI thread here and cleared in ThreadCompleted, which
            // BackgroundWorker raises on the thread that started it.
            Mouse.OverrideCursor = Cursors.Wait;          
            
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(RunThread);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ThreadCompleted);
            bw.RunWorkerAsync();
		}

        /// <summary>
        /// e.Result carries the error message from RunThread. A non-empty string shows the failure
        /// message with it, and null or empty shows success. Result also stays null when the
        /// description is not a SQL Server one, and that case takes the success branch.
        /// </summary>
        static private void ThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Mouse.OverrideCursor = null;
            if (!string.IsNullOrEmpty(e.Result as string))

                MessageBox.Show(string.Format(Wizards.GetString("DB_MsgConnectionTestFailure"), e.Result),
                    Wizards.GetString("DB_MsgCaption"), MessageBoxButton.OK, MessageBoxImage.Error);
            else
                MessageBox.Show(Wizards.GetString("DB_MsgConnectionTestSuccess"),
                    Wizards.GetString("DB_MsgCaption"), MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Runs on the worker thread. StartTestConnectionThread is called synchronously here, and
        /// ErrMessage is read after it returns to become the worker result.
        /// </summary>
        private void RunThread(object sender, DoWorkEventArgs e)
        {
            DatabaseDescriptionSqlServer ddsql = this.Wizard.DatabaseDescription as DatabaseDescriptionSqlServer;
            if (ddsql != null)
            {
                ddsql.StartTestConnectionThread();       
                e.Result = ddsql.ErrMessage;
            }
        }

        /// <summary>
        /// Same thread-pool refresh as on Loaded, triggered by the command instead.
        /// </summary>
        protected void OnRefreshServersCommand(object sender, ExecutedRoutedEventArgs e)
        {
            WaitCallback wcb = delegate(object x)
            {
                DatabaseDescriptionSqlServer ddsql = this.Wizard.DatabaseDescription as DatabaseDescriptionSqlServer;
                if (ddsql != null)
                {
                    ddsql.RefreshServers();                    
                }
            };
            ThreadPool.QueueUserWorkItem(wcb);            
		}
		#endregion /////////////////////////////////////////////////////////////////
	}
}
