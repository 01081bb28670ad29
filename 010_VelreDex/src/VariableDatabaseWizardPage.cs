/*
 * Options page for database variables, bound to the wizard's description cast to
 * VariableDescriptionDatabase. Each binding edit refreshes the UI, including the preview of the
 * chosen fields, and schedules validation.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace VelreDex
{
    /// <summary>
    /// Options page of the database variables, shown after the basics page.
    /// </summary>
    public class VariableDatabaseWizardPage : VariableOptionsWizardPage
    {
        protected FrameworkElement pageContent;

        public VariableDatabaseWizardPage()
        {
            this.title = Wizards.GetString("VAR_DatabaseVariable_PageTitle");
            this.caption = Wizards.GetString("VAR_DatabaseVariable_PageCaption");
        }

        public override FrameworkElement PageContent
        {
            get
            {
                if (this.pageContent == null)
                {
                    this.pageContent = Wizards.CreateWizardPageContent("VariableDatabaseWizardPageContent");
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
            // The cast throws if the wizard's description is of another type, so this page fits
            // only database variables.
            this.pageContent.DataContext = (VariableDescriptionDatabase)Wizard.VariableDescription;
        }

        protected override void UpdateUI()
        {
            base.UpdateUI();
            // The preview lists the chosen fields as Table.Field lines.
            this.Wizard.VariableDescription.UpdatePreviewText(this.Wizard.Document);
        }

        public override bool AllowNext
        {
            // Next is offered only when the wizard creates host objects.
            get { return this.Wizard.CreateHostObjects; }
        }
    }
}
