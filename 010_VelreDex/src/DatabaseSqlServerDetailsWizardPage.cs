/*
 * Wizard page for the SQL Server details step, which shows content built by name from Wizards and
 * binds it to the wizard's shared database description. The content is created on the first read
 * of PageContent. SetData then sets its DataContext and attaches the browse command, so the
 * content must exist before SetData runs. Showing the page refreshes the server's database list,
 * and going back checks that list.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

using Dravenex.Windows.Wizard;

namespace VelreDex
{
    public class DatabaseSqlServerDetailsWizardPage : DatabaseWizardPage
    {
        /// <summary>
        /// Title and caption are looked up as resources by key when the page is constructed.
        /// </summary>
        public DatabaseSqlServerDetailsWizardPage()
        {
            title = Wizards.GetString("DB_SqlDetails_PageTitle");
            caption = Wizards.GetString("DB_SqlDetails_PageCaption");
        }

        /// <summary>
        /// Null until PageContent or CreatePageContent first builds it; SetData reads it directly.
        /// </summary>
        protected System.Windows.FrameworkElement pageContent;
        public override System.Windows.FrameworkElement PageContent
        {
            get
            {
                if (pageContent == null)
                {
                    CreatePageContent();
                }
                return pageContent;
            }
        }

        public override void OnActivate()
        {
            base.OnActivate();

            // The databases are reloaded on every activation, so the list is rebuilt each time the
            // page is shown.
            DatabaseDescriptionSqlServer dd = Wizard.DatabaseDescription as DatabaseDescriptionSqlServer;
            dd.RefreshDatabases();
        }

        protected void CreatePageContent()
        {
            pageContent = Wizards.CreateWizardPageContent(
                "DatabaseSqlServerDetailsWizardPageContent");
            // Bindings that notify on source update raise SourceUpdated on the content when they
            // push a value to the description, and PageContent_SourceUpdated handles it.
            pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(
                PageContent_SourceUpdated);
        }

        public override bool OnBack()
        {
            bool ok = true;

            DatabaseDescriptionSqlServer dd = Wizard.DatabaseDescription as DatabaseDescriptionSqlServer;
            if (dd != null)
            {
                // The page is checked on the way back only when databases were found for the
                // server; with none, or with no description, it is left unchecked.
                ok = dd.AllDatabases.Length != 0;
            }
            return OnLeavePage(ok);
        }

        protected override void SetData()
        {
            base.SetData();

            // Bindings in the content resolve against the wizard's description.
            pageContent.DataContext = Wizard.DatabaseDescription;

            pageContent.CommandBindings.Add(
                new CommandBinding(BrowseDatabaseFileCommand,
                    OnBrowseDatabaseFileCommand));
        }

        /// <summary>
        /// The command is shared across instances, but its executed handler is bound per page in
        /// SetData, so it only takes effect inside this page's content.
        /// </summary>
        public static RoutedCommand BrowseDatabaseFileCommand =
            new RoutedCommand("BrowseDatabaseFile", typeof(DatabaseSqlServerDetailsWizardPage));
        protected void OnBrowseDatabaseFileCommand(object sender, ExecutedRoutedEventArgs e)
        {
            DatabaseDescriptionSqlServer dd = Wizard.DatabaseDescription as DatabaseDescriptionSqlServer;
            if (dd != null)
            {
                dd.BrowseDatabaseFile();
            }
        }
    }
}
