/*
 * Options page for form variables. It builds its content once from a named template and binds that
 * content to the wizard's variable description, cast to the form type. After each binding writes
 * back, it refreshes the preview text and schedules validation. Next is always allowed.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace VelreDex
{
    /// <summary>
    /// Options page of the form variables, shown after the basics page.
    /// </summary>
    public class VariableFormWizardPage : VariableOptionsWizardPage
    {
        protected FrameworkElement pageContent;

        public VariableFormWizardPage()
        {
            this.title = Wizards.GetString("VAR_FormVariable_PageTitle");
            this.caption = Wizards.GetString("VAR_FormVariable_PageCaption");
        }

        public override FrameworkElement PageContent
        {
            get
            {
                // The content is created only once, on the first read. SetData uses pageContent,
                // so PageContent must be read before SetData runs.
                if (this.pageContent == null)
                {
                    this.pageContent = Wizards.CreateWizardPageContent("VariableFormWizardPageContent");
                    // WPF raises SourceUpdated only for bindings that set NotifyOnSourceUpdated,
                    // so only those edits refresh the preview here.
                    this.pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(pageContent_SourceUpdated);
                }
                return this.pageContent;
            }
        }

        private void pageContent_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            this.UpdateUI();
            this.ScheduleValidate();
        }

        protected override void SetData()
        {
            base.SetData();
            // The cast throws InvalidCastException if the wizard's description is not a
            // VariableDescriptionForm.
            this.pageContent.DataContext = (VariableDescriptionForm)Wizard.VariableDescription;
        }

        protected override void UpdateUI()
        {
            base.UpdateUI();
            // The preview text is recomputed from the document on every UI update, after the base
            // class has done its own update.
            this.Wizard.VariableDescription.UpdatePreviewText(this.Wizard.Document);
        }

        public override bool AllowNext
        {
            get { return true; }
        }
    }
}
