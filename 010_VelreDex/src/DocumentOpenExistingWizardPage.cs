using System.Text;
using System.Windows;
using System.Windows.Input;
using FenritorLibrary;
using Dravenex.Windows;

namespace VelreDex
{
    /// <summary>
    /// Basic option page to open an existing document, with a list of the past N opened documents.
    /// </summary>
    public class DocumentOpenExistingWizardPage : DocumentWizardPage
    {
        public DocumentOpenExistingWizardPage()
            : base()
        {
            this.title = Wizards.GetString("DOC_OpenExisting_PageTitle");
            this.caption = Wizards.GetString("DOC_OpenExisting_PageCaption");
        }

        private FrameworkElement pageContent;
        /// <summary>
        /// Return the element to use as WizardPage.Content.
        /// </summary>
        public override System.Windows.FrameworkElement PageContent
        {
            get
            {
                // Content is built lazily on first access and then reused, so the command binding
                // is added only once.
                if (pageContent == null)
                {
                    CreatePageContent();
                }
                return pageContent;
            }
        }

        private void CreatePageContent()
        {
            pageContent = Wizards.CreateWizardPageContent(@"DocumentOpenExistingWizardPageContent");
            // Binding on the content lets the command routed up from a list item reach this page.
            pageContent.CommandBindings.Add(new CommandBinding(LstItemCommand, OnLstItemCommand));
        }

        /// <summary>
        /// Data binding callback. 
        /// 
        /// NOTE: When DataBinding is done in XAML, there is no DataContext assignment needed here.
        /// </summary>
        protected override void SetData()
        {
            base.SetData();
            // Assumes PageContent was read before SetData; otherwise pageContent is still null
            // here.
            pageContent.DataContext = this.Wizard.DocumentDescription;
        }

        /// <summary>
        /// A RoutedCommand used to pass the path of the selected document.
        /// </summary>
        public static RoutedCommand LstItemCommand = new RoutedCommand("LstItem", typeof(DocumentOpenExistingWizardPage));

        /// <summary>
        /// When the RoutedCommand LstItemCommand is executed, e.Parameter is the selected string.
        /// </summary>
        /// <param name="sender">The item (CommandLink) the user has selected in the list.</param>
        /// <param name="e">Original source is the item (CommandLink) the user has selected in the list. Parameter is the list name of the item (a string).</param>
        protected void OnLstItemCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // With no document description there is nothing to receive the path, so the selection
            // is ignored.
            if (this.Wizard.DocumentDescription != null)
            {
                // A parameter that is not a string arrives as null.
                this.Wizard.DocumentDescription.ProcessSelectedDocument(e.Parameter as string);

                if (e.OriginalSource is Dravenex.Windows.Controls.CommandLink)
                {
                    Dravenex.Windows.Controls.CommandLink commandLink = e.OriginalSource as Dravenex.Windows.Controls.CommandLink;
                    if (commandLink != null)
                    {
                        // Focus moves to the chosen entry instead of pressing it.
                        commandLink.Focus(); // iso press the button
                    }
                }
            }
        }
    }
}
