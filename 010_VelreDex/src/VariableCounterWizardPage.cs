/*
 * Shows the counter options page of the variable wizard, bound to the wizard's description cast to
 * VariableDescriptionCounter, so it only works for counter variables. Each edit pushed from the
 * controls triggers validation and refreshes the preview text from the document.
 */
using System.Text;
using System.Windows;
using Dravenex.Windows.Utility;
using System.Windows.Controls;
using System.Windows.Data;

namespace VelreDex
{
    public class VariableCounterWizardPage : VariableOptionsWizardPage
    {
        protected FrameworkElement pageContent;

        public VariableCounterWizardPage()
        {
            this.title = Wizards.GetString("VAR_CounterVariable_PageTitle");
            this.caption = Wizards.GetString("VAR_CounterVariable_PageCaption");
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

        protected void CreatePageContent()
        {
            this.pageContent = Wizards.CreateWizardPageContent("VariableCounterWizardPageContent");

            this.pageContent.SourceUpdated += pageContent_SourceUpdated;
        }
        
        /// <summary>
        /// Going back runs OnLeavePage with true, and its result is returned as the answer to the
        /// back request.
        /// </summary>
        public override bool OnBack()
        {
            return OnLeavePage(true);
        }

        void pageContent_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            ScheduleValidate();
            UpdateUI();
        }

        protected override void SetData()
        {
            base.SetData();
            VariableDescriptionCounter desc = (VariableDescriptionCounter)Wizard.VariableDescription;
            pageContent.DataContext = desc;
            // CurrValue is cleared each time the page data is set, after the page is bound to the
            // description.
            desc.CurrValue = null;
        }

        protected override void UpdateUI()
        {
            base.UpdateUI();
            Wizard.VariableDescription.UpdatePreviewText(Wizard.Document);
        }
    }
}
