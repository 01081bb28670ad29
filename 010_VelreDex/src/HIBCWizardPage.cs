/*
 * Base class for HIBC wizard pages: it exposes the wizard as an HIBCWizard and schedules
 * validation whenever bound content updates its source.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VelreDex {
    public class HIBCWizardPage: WizardPage {
        public HIBCWizard Wizard { get { return (HIBCWizard)base.Wizard; } }

        protected virtual void PageContent_SourceUpdated(object sender, DataTransferEventArgs e) {
            ScheduleValidate();
        }
    }
}
