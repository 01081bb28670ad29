/*
 * Shows the first page of the document wizard, where the user picks one of three starting actions
 * instead of pressing Next. Each routed command is bound on the page content when that content is
 * first built. Its handler writes the chosen action into the wizard's shared document description
 * and moves the wizard on, so later steps can read the choice. The content is created lazily by
 * PageContent, and SetData then binds it to the same description.
 */
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace VelreDex
{
    public class DocumentWelcomeWizardPage : DocumentWizardPage
    {
        /// <summary>
        /// Routed commands raised inside the page content are caught by the bindings added in
        /// CreatePageContent.
        /// </summary>
        public static RoutedCommand CreateNewLabelCommand = new RoutedCommand("CreateNewLabel", typeof(DocumentWelcomeWizardPage));
        public static RoutedCommand OpenExistingCommand = new RoutedCommand("OpenExisting", typeof(DocumentWelcomeWizardPage));
        public static RoutedCommand OpenTemplateCommand = new RoutedCommand("OpenTemplate", typeof(DocumentWelcomeWizardPage));

        private FrameworkElement pageContent;

        public DocumentWelcomeWizardPage()
        {
            this.title = Wizards.GetString("DOC_Welcome_PageTitle");
            this.caption = Wizards.GetString("DOC_Welcome_PageCaption");
        }

        /// <summary>
        /// Next stays disabled because the page moves on only through one of the three commands,
        /// and each of them calls NextPage itself.
        /// </summary>
        public override bool AllowNext
        {
            get { return false; }
        }

        public override FrameworkElement PageContent
        {
            get 
            {
                if (pageContent == null)
                    CreatePageContent();

                return pageContent;
            }
        }

        private void CreatePageContent()
        {
            pageContent = Wizards.CreateWizardPageContent("DocumentWelcomeWizardPageContent");
            pageContent.CommandBindings.Add(new CommandBinding(CreateNewLabelCommand, OnCreateNewLabelCommand));
            pageContent.CommandBindings.Add(new CommandBinding(OpenExistingCommand, OnOpenExistingCommand));
            pageContent.CommandBindings.Add(new CommandBinding(OpenTemplateCommand, OnOpenTemplateCommand));
        }

        protected override void SetData()
        {
            base.SetData();
            // Relies on PageContent having been read before, since pageContent is only created
            // there.
            pageContent.DataContext = Wizard.DocumentDescription;
        }

        protected void OnCreateNewLabelCommand(object sender, ExecutedRoutedEventArgs e)
        {
            // The action is stored before NextPage is called, so the description already holds the
            // choice when the wizard moves on.
            this.Wizard.DocumentDescription.WizardAction = DocumentWizardAction.CreateNewDocument;
            this.Wizard.NextPage();
        }

        protected void OnOpenExistingCommand(object sender, ExecutedRoutedEventArgs e)
        {
            this.Wizard.DocumentDescription.WizardAction = DocumentWizardAction.OpenExisting;
            this.Wizard.NextPage();
        }

        protected void OnOpenTemplateCommand(object sender, ExecutedRoutedEventArgs e)
        {
            this.Wizard.DocumentDescription.WizardAction = DocumentWizardAction.OpenTemplate;
            this.Wizard.NextPage();
        }
    }
}
