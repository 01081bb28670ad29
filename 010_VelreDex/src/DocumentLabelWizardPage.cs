/*
 * Sets up the document label page, using the same pattern as the other document pages. Its content
 * is built the first time PageContent is read, with only source updates hooked and no commands.
 * SetData binds the content to Wizard.DocumentDescription, and OnBack leaves through
 * OnLeavePage(true).
 */
using System.Windows;
using Dravenex.Wizard;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using VelreDex;

namespace VelreDex
{
    public class DocumentLabelWizardPage : DocumentWizardPage
    {
        #region Constructors
        public DocumentLabelWizardPage()
        {
            title = Wizards.GetString("DOC_Label_PageTitle");
            caption = Wizards.GetString("DOC_Label_PageCaption");
        }
        #endregion Constructors

        #region Properties
        private FrameworkElement pageContent;
        public override FrameworkElement PageContent
        {
            get
            {
                if (pageContent == null)
                    CreatePageContent();
                return pageContent;
            }
        }
        #endregion Properties

        #region Private methods
        private void CreatePageContent()
        {
            pageContent = Wizards.CreateWizardPageContent("DocumentLabelWizardPageContent");
            pageContent.SourceUpdated += PageContent_SourceUpdated;
        }
        #endregion Private methods

        #region IWizardPage
        public override bool OnBack()
        {
            return OnLeavePage(true);
        }

		protected override void SetData()
		{
			base.SetData();

			// Bindings in the page content resolve against the shared document description, so
			// edits made here are visible to the other pages.
			pageContent.DataContext = Wizard.DocumentDescription;
        }
        #endregion IWizardPage

	} // class DocumentLabelWizardPage
} // namespace VelreDex
