/*
 * Drives the wizard page where an Access database file is chosen and tested: the page content is
 * built on first request and bound to the wizard's database description, and it gets handlers for
 * the Browse and TestConnection commands. Both commands and the finish handler act only when that
 * description is a DatabaseDescriptionAccess. When the wizard finishes, the connection is tested
 * once more and the outcome becomes the wizard's result.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace VelreDex
{
    public class DatabaseAccessWizardPage : DatabaseWizardPage
    {
        public static RoutedCommand BrowseCommand = new RoutedCommand("Browse", typeof(DatabaseAccessWizardPage));
        public static RoutedCommand TestConnectionCommand = new RoutedCommand("TestConnection", typeof(DatabaseAccessWizardPage));

        /// <summary>
        /// Created lazily by CreatePageContent and null until PageContent is first read.
        /// </summary>
        protected FrameworkElement pageContent;

        public DatabaseAccessWizardPage()
        {
            title = Wizards.GetString("DB_Access_PageTitle");
            caption = Wizards.GetString("DB_Access_PageCaption");            
        }

        public override System.Windows.FrameworkElement PageContent
        {
            get 
            {
                // Building only on the first read keeps the SourceUpdated and Wizard.Finished
                // handlers from being attached more than once.
                if (pageContent == null)
                    CreatePageContent();
                return pageContent;
            }
        }

        protected void CreatePageContent()
        {
            pageContent = Wizards.CreateWizardPageContent("DatabaseAccessWizardPageContent");
            pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(PageContent_SourceUpdated);
            // Needs Wizard to be set by the time the content is first requested.
            this.Wizard.Finished += new System.EventHandler(Wizard_Finished);
        }

        /// <summary>
        /// On finish an Access connection is tested silently except for failures, and the result
        /// becomes the wizard's result; another type's result is left to its own page.
        /// </summary>
        private void Wizard_Finished(object sender, System.EventArgs e)
        {
            DatabaseDescriptionAccess dbDesc = this.Wizard.DatabaseDescription as DatabaseDescriptionAccess;
            if (dbDesc != null)
            {
                this.Wizard.Result = dbDesc.TestConnection(false);
            }
        }

        protected override void SetData()
        {
            base.SetData();
            // Uses pageContent, so PageContent must have been read before SetData runs; the data
            // context lets the page's bindings reach FilePath, UserName and Password.
            pageContent.DataContext = this.Wizard.DatabaseDescription;
            pageContent.CommandBindings.Add(new CommandBinding(BrowseCommand, OnBrowseCommand));
            pageContent.CommandBindings.Add(new CommandBinding(TestConnectionCommand, OnTestConnectionCommand));
        }

        protected void OnBrowseCommand(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            DatabaseDescriptionAccess dbDesc = this.Wizard.DatabaseDescription as DatabaseDescriptionAccess;
            if (dbDesc != null)
                dbDesc.BrowseAccessFile();
        }       
        
        protected void OnTestConnectionCommand(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            DatabaseDescriptionAccess dbDesc = this.Wizard.DatabaseDescription as DatabaseDescriptionAccess;

            // The wait cursor covers the synchronous test, including any message box it shows;
            // setting the override back to null hands the cursor choice back to the elements.
            Mouse.OverrideCursor = Cursors.Wait;

            if (dbDesc != null)
                dbDesc.TestConnection(true);

            Mouse.OverrideCursor = null;
        }
    }
}
