/*
 * Provides the wizard page that picks an Excel workbook and tests the connection to it. The page's
 * content is created lazily, and creating it also wires up the page's two routed commands and the
 * wizard's Finished event. Browse and Test act only when the wizard's DatabaseDescription is an
 * Excel description. On Finished, that description's connection test becomes the wizard's result.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace VelreDex
{
    /// <summary>
    /// Wizard page for choosing an Excel workbook and testing the connection.
    /// </summary>
    public class DatabaseExcelWizardPage : DatabaseWizardPage
    {
        /// <summary>
        /// The commands are static and shared by every instance; each page's content binds them to
        /// its own handlers.
        /// </summary>
        public static RoutedCommand BrowseCommand = new RoutedCommand("Browse", typeof(DatabaseExcelWizardPage));
        public static RoutedCommand TestConnectionCommand = new RoutedCommand("TestConnection", typeof(DatabaseExcelWizardPage));

        protected FrameworkElement pageContent;

        public DatabaseExcelWizardPage()
        {
            title = Wizards.GetString("DB_Excel_PageTitle");
            caption = Wizards.GetString("DB_Excel_PageCaption");
        }

        public override System.Windows.FrameworkElement PageContent
        {
            get
            {
                // CreatePageContent runs only from here, once, so the Finished handler is attached
                // only once.
                if (pageContent == null)
                    CreatePageContent();
                return pageContent;
            }
        }

        protected void CreatePageContent()
        {
            pageContent = Wizards.CreateWizardPageContent("DatabaseExcelWizardPageContent");
            pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(PageContent_SourceUpdated);
            pageContent.CommandBindings.Add(new CommandBinding(BrowseCommand, OnBrowseCommand));
            pageContent.CommandBindings.Add(new CommandBinding(TestConnectionCommand, OnTestConnectionCommand));
            // The page subscribes to the wizard when its content is first built, not in the
            // constructor.
            this.Wizard.Finished += new System.EventHandler(Wizard_Finished);
        }

        /// <summary>
        /// On finish an Excel connection is tested, showing only a failure, and the result becomes
        /// the wizard's result; other connection types are left to their own pages.
        /// </summary>
        private void Wizard_Finished(object sender, System.EventArgs e)
        {
            DatabaseDescriptionExcel dbDesc = this.Wizard.DatabaseDescription as DatabaseDescriptionExcel;
            if (dbDesc != null)
                this.Wizard.Result = dbDesc.TestConnection(false);
        }

        protected override void SetData()
        {
            base.SetData();
            // The content binds to the wizard's DatabaseDescription of any type; the command
            // handlers check that it is an Excel description.
            pageContent.DataContext = this.Wizard.DatabaseDescription;
        }

        protected void OnBrowseCommand(object sender, ExecutedRoutedEventArgs e)
        {
            DatabaseDescriptionExcel dbDesc = this.Wizard.DatabaseDescription as DatabaseDescriptionExcel;
            // Browsing does nothing unless the description is for Excel.
            if (dbDesc != null)
                dbDesc.BrowseExcelFile();
        }

        protected void OnTestConnectionCommand(object sender, ExecutedRoutedEventArgs e)
        {
            DatabaseDescriptionExcel dbDesc = this.Wizard.DatabaseDescription as DatabaseDescriptionExcel;
            if (dbDesc == null)
                return;
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // The argument is true here, while Finished passes false.
                dbDesc.TestConnection(true);
            }
            finally
            {
                // The wait cursor is reset in finally, even when the test throws.
                Mouse.OverrideCursor = null;
            }
        }
    }
}
