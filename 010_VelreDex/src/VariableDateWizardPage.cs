/*
 * Provides the options page for date variables. Its content is built from a named template on
 * first access, and SetData binds it to the wizard's VariableDescription cast to
 * VariableDescriptionDate. Each binding source update first refreshes the UI, which also
 * recomputes the description's preview text against the wizard's document, and then schedules
 * validation. The page never lets the wizard advance with Next.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dravenex.Windows;
using System.Windows.Data;
using Dravenex.ProxyObjects;
using Dravenex.Wizards;


namespace VelreDex
{
    public class VariableDateWizardPage : VariableOptionsWizardPage
    {
        #region data members

        protected FrameworkElement pageContent;

        #endregion

        #region constructor

        public VariableDateWizardPage()
        {
            this.title = Wizards.GetString("VAR_DateVariable_PageTitle");
            this.caption = Wizards.GetString("VAR_DateVariable_PageCaption");
        }
        
		#endregion
	
        #region public property

        public override FrameworkElement PageContent
        {
            get
            {
                if (this.pageContent == null)
                {
                    // Built once and cached; later reads return the same element.
                    this.CreatePageContent();
                }
                
                return this.pageContent;
            }
        }
        
		#endregion
	
        #region protected methods

        protected void CreatePageContent()
        {
            this.pageContent = Wizards.CreateWizardPageContent("VariableDateWizardPageContent");
            this.pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(pageContent_SourceUpdated);

        }

        private void pageContent_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // The UI and preview text are updated before validation is scheduled.
            this.UpdateUI();
            this.ScheduleValidate();
        }

        protected override void SetData()
        {
            base.SetData();
             // The cast throws InvalidCastException unless the wizard's description is a
             // VariableDescriptionDate, so this page needs a date description.
             VariableDescriptionDate varDesc = (VariableDescriptionDate)Wizard.VariableDescription;

            this.pageContent.DataContext = varDesc;
        }

        protected override void UpdateUI()
        {
            // Base UI refresh runs first; the preview text is then regenerated for the wizard's
            // current document.
            base.UpdateUI();
            this.Wizard.VariableDescription.UpdatePreviewText(this.Wizard.Document);
        }

        #endregion

        #region Overriden Properties
        public override bool AllowNext
        {
            // Constant false, regardless of validation state.
            get { return false; }
        }
        #endregion

    }
}
