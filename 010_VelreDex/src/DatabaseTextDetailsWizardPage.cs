/*
 * Builds the wizard page that describes a text-file database. Its content is created lazily from a
 * named template and is bound to the wizard's database description in SetData. Two routed commands
 * add or remove a column. Each activation asks the description to collect the text files. Both
 * command handlers and the activation step act only when that description is a
 * DatabaseDescriptionText, and do nothing otherwise.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using Dravenex.Windows;
using Dravenex.Windows.Wizard;
using Dravenex.Numbers;
using Fenritor.Wizards;
using System.Data;

using LabelManager2;
using Label = LabelManager2.Label;

namespace VelreDex
{
    /// <summary>
    /// Defines the wizard page to collect all text files in a directory
    /// </summary>
    public class DatabaseTextDetailsWizardPage : DatabaseWizardPage
    {
        public DatabaseTextDetailsWizardPage()
        {
            this.title = Wizards.GetString("DB_TextDetail_PageTitle");
            this.caption = Wizards.GetString("DB_TextDetail_PageCaption");
        }

        /// <summary>
        /// Stays null until PageContent is first read; SetData dereferences it, so PageContent must
        /// be read before SetData runs.
        /// </summary>
        protected FrameworkElement pageContent;

        public override FrameworkElement PageContent
        {
            get
            {
                if (this.pageContent == null)
                {
                    CreatePageContent();
                }

                return this.pageContent;
            }
        }

        
        /// <summary>
        /// Loads the template by name and hooks SourceUpdated, so edits pushed from bound controls
        /// reach PageContent_SourceUpdated.
        /// </summary>
        protected void CreatePageContent()
        {
            this.pageContent = Wizards.CreateWizardPageContent("DatabaseTextDetailslWizardPageContent");

            this.pageContent.SourceUpdated +=new EventHandler<DataTransferEventArgs>(PageContent_SourceUpdated );
        }

        protected override void SetData()
        {
            base.SetData();

            this.pageContent.DataContext = this.Wizard.DatabaseDescription;

            // These bindings let controls in the template raise AddToSchemaCommand and
            // DeleteFromSchemaCommand and reach the handlers below as the routed commands bubble
            // up.
            this.pageContent.CommandBindings.Add(new CommandBinding(AddToSchemaCommand,
                                                                    new ExecutedRoutedEventHandler(OnAddToSchemaCommand)));

            this.pageContent.CommandBindings.Add(new CommandBinding(DeleteFromSchemaCommand,
                                                                    new ExecutedRoutedEventHandler(OnDeleteFromSchemaCommand)));
        }

        public static RoutedCommand AddToSchemaCommand = new RoutedCommand("AddToSchema", typeof(DatabaseTextDetailsWizardPage));
        protected void OnAddToSchemaCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The as-cast yields null for any other description type, and the command then has no
            // effect.
            DatabaseDescriptionText databaseDescriptionText = this.Wizard.DatabaseDescription as DatabaseDescriptionText;

            if (databaseDescriptionText != null)
            {
                databaseDescriptionText.AddColumn();
            }
        }

        public static RoutedCommand DeleteFromSchemaCommand = new RoutedCommand("DeleteFromSchema", typeof(DatabaseTextDetailsWizardPage));
        protected void OnDeleteFromSchemaCommand(object sender, ExecutedRoutedEventArgs e)
        {
            DatabaseDescriptionText databaseDescriptionText = this.Wizard.DatabaseDescription as DatabaseDescriptionText;

            if (databaseDescriptionText != null)
            {
                databaseDescriptionText.RemoveColumn();
            }
        }

        public override void OnActivate()
        {

            // Base activation runs first, and the collection is repeated on every visit to the
            // page, not only the first.
            base.OnActivate();
            DatabaseDescriptionText databaseDescriptionText = this.Wizard.DatabaseDescription as DatabaseDescriptionText;

            if (databaseDescriptionText != null)
            {
                databaseDescriptionText.CollectTextFiles();
            }
        }
    }

}
