using System.Windows;

namespace VelreDex
{
    /// <summary>
    /// Extend the FenritorWindows WizardPage with LabelPerfect specific attributes and methods.
    /// </summary>
    public class DocumentWizardPage : WizardPage
    {
        /// <summary>
        /// Hides the base Wizard so pages reach DocumentWizard members without casting; the cast
        /// throws if the page is hosted by another wizard type.
        /// </summary>
        public new DocumentWizard Wizard
        {
            get { return (DocumentWizard)base.Wizard; }
        }

        /// <summary>
        /// Any binding source update on the page content schedules validation, so edits are checked
        /// without each page wiring its own handler.
        /// </summary>
        protected virtual void PageContent_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            ScheduleValidate();
        }
    }
}
