/*
 * Base class for barcode wizard pages: it exposes the owning wizard as a BarcodeWizard and offers
 * an empty preview hook that subclasses can override.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace VelreDex {
	public class BarcodeWizardPage: WizardPage {
		public new BarcodeWizard Wizard { get { return (BarcodeWizard)base.Wizard; } }

		protected virtual void UpdatePreview() { }
	}
}
