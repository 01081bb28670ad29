using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using LabelManager2;
using Dravenex.Windows.Wizard;

namespace VelreDex
{
    /// <summary>
    /// Page 3 of the text wizard
    /// </summary>
    public class TextParagraphWizardPage : TextWizardPage
    {
        protected FrameworkElement pageContent;

        /// <summary>
        /// Initializes a new instance of the TextParagraphWizardPage class
        /// </summary>
        public TextParagraphWizardPage()
        {
            title = Wizards.GetString("TXT_TextParagraph_PageTitle");
            caption = Wizards.GetString("TXT_TextParagraph_PageCaption");
        }

        protected override void SetData()
        {
            base.SetData();

            pageContent.DataContext = Wizard.TextDescription;
        }

        /// <summary>
        /// The content of the page, placed to the right side of the wizard window
        /// </summary>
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

        /// <summary>
        /// Going back skips validation, so unfinished paragraph settings never block the move.
        /// </summary>
        public override bool OnBack()
        {
            return true; //we don't need to check validation when we pass to beginning
        }


        /// <summary>
        /// Creates the page content
        /// </summary>
        protected void CreatePageContent()
        {

            // Load the contents of the page from the embedded resource XAML file
            pageContent = Wizards.CreateWizardPageContent("TextParagraphWizardPageContent");
            pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(pageContent_SourceUpdated);
        }

        void pageContent_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            // Each binding write-back pushes the description into the target and rebuilds the
            // preview.
            ScheduleValidate();
            UpdatePreview();
        }

        /// <summary>
        /// Called when the user switches to this page
        /// </summary>
        public override void OnActivate()
        {
            base.OnActivate();

            UpdatePreview();
        }

        protected override void UpdatePreview()
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // Writes the current settings into the hidden target so the preview shows them.
                Wizard.TextDescription.DescriptionToTargetText(Wizard.TargetText);

                Wizard.WizardData.Preview3 = Wizard.GetPreviewTargetObject(Wizard.TargetText, true, Wizard.WizardData.Preview3);
            }
            finally
            {
                // In finally, so the wait cursor is cleared even when the preview throws.
                Mouse.OverrideCursor = null;
            }
        }
    }
}
