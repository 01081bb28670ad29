/*
 * Provides the wizard page where the user picks an open document or a template. Its content is
 * built lazily from a named template with two routed commands bound. Choosing a list item hands
 * the item's string to the document description for processing, and a selection change requests a
 * preview image and tooltip. Each time the content loads, any earlier selection is cleared and
 * Finish is disabled. SetData binds the content to the wizard's document description.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;

using Dravenex.Windows;
using Dravenex.Windows.Wizard;
using Dravenex.Numbers;
using Fenritor.Wizards;

namespace VelreDex
{
    /// <summary>
    /// Defines a class which implements the page to select an open document or a template
    /// </summary>
    public class DocumentOpenTemplateWizardPage : DocumentWizardPage
    {
        public DocumentOpenTemplateWizardPage()
            : base()
        {
            this.title = Wizards.GetString("DOC_OpenTemplate_PageTitle");
            this.caption = Wizards.GetString("DOC_OpenTemplate_PageCaption");
        }

        /// <summary>
        /// Created on first access of PageContent; SetData dereferences it, so PageContent must be
        /// read before SetData.
        /// </summary>
        private FrameworkElement pageContent;
        public override FrameworkElement PageContent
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

        private void CreatePageContent()
        {
            this.pageContent = Wizards.CreateWizardPageContent("DocumentOpenTemplateWizardPageContent");

            this.pageContent.CommandBindings.Add(new CommandBinding(LstItemCommand,
                                                                    new ExecutedRoutedEventHandler(OnLstItemCommand)));

            this.pageContent.CommandBindings.Add(new CommandBinding(SelectedValueCommand,
                                        new ExecutedRoutedEventHandler(OnSelectedValueCommand)));

            this.pageContent.Loaded += new RoutedEventHandler(pageContent_Loaded);
        }

        /// <summary>
        /// Runs whenever the content is loaded into the visual tree, so returning to the page also
        /// clears the selection and turns Finish off again.
        /// </summary>
        void pageContent_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.Wizard.DocumentDescription != null)
            {
                this.Wizard.DocumentDescription.SelectedDocument = null;
            }

            this.Wizard.Window.IsFinishEnabled = false;
        }

        protected override void SetData()
        {
            base.SetData();

            this.pageContent.DataContext = this.Wizard.DocumentDescription;
        }

        public static RoutedCommand LstItemCommand = new RoutedCommand("LstItem", typeof(DocumentOpenTemplateWizardPage));
        protected void OnLstItemCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.Wizard.DocumentDescription != null)
            {
                // A parameter that is not a string reaches ProcessSelectedDocument as null.
                this.Wizard.DocumentDescription.ProcessSelectedDocument(e.Parameter as string);
            }
        }

        public static RoutedCommand SelectedValueCommand = new RoutedCommand("SelectedValue", typeof(DocumentOpenTemplateWizardPage));
        protected void OnSelectedValueCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.Wizard.DocumentDescription != null)
            {
                string fileToProcess = e.Parameter as string;
                // Null or non-string parameters are ignored, so no preview is requested for them.
                if (fileToProcess != null)
                {
                    this.Wizard.DocumentDescription.GetPreviewImageAndTooltip(fileToProcess);
                }
            }
        }
    }
}
