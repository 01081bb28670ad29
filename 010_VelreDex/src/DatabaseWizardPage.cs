/*
 * Base class for database wizard pages: it exposes the wizard as a DatabaseWizard and schedules
 * validation whenever bound content updates its source.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VelreDex {
	public class DatabaseWizardPage: WizardPage {
		public new DatabaseWizard Wizard { get { return (DatabaseWizard)base.Wizard; } }
		protected virtual void PageContent_SourceUpdated(object sender, DataTransferEventArgs e) {
			ScheduleValidate();
		}
	}
}
