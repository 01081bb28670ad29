/*
 * Provides the last page of the barcode wizard, where position and rotation are edited and a
 * preview is redrawn. Its content is created once from the "BarcodePositionWizardPageContent"
 * template and bound to the wizard's BarcodeDescription. Each edit pushed back through a binding
 * validates the page and rebuilds the preview. A preview writes the description into the wizard's
 * target barcode before rendering it.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace VelreDex
{
    /// <summary>
    /// Last step of the Barcode wizard: position and rotation on the label, previewed in place.
    /// </summary>
    public class BarcodePositionWizardPage : BarcodeWizardPage
    {
        private FrameworkElement pageContent;

        public BarcodePositionWizardPage()
        {
            this.title = Wizards.GetString("BAR_BarcodeProperties_PageTitle");
            this.caption = Wizards.GetString("BAR_BarcodeProperties_PageCaption");
        }

        public override FrameworkElement PageContent
        {
            get
            {
                // The content is built once. Its SourceUpdated handler is attached at the same
                // time, so there is only ever one subscription.
                if (this.pageContent == null)
                {
                    this.pageContent = Wizards.CreateWizardPageContent("BarcodePositionWizardPageContent");
                    this.pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(pageContent_SourceUpdated);
                }
                return this.pageContent;
            }
        }

        private void pageContent_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // SourceUpdated fires for bindings that notify on source update, so any field edited
            // on this page both revalidates and redraws.
            this.ScheduleValidate();
            this.UpdatePreview();
        }

        public override void OnActivate()
        {
            base.OnActivate();
            this.UpdatePreview();
        }

        public override bool OnBack()
        {
            return this.OnLeavePage(true);
        }

        protected override void SetData()
        {
            base.SetData();
            // This needs pageContent to exist, so PageContent must be read before SetData runs.
            this.pageContent.DataContext = this.Wizard.BarcodeDescription;
        }

        protected override void UpdatePreview()
        {
            try
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // The target barcode itself is changed here, and the preview is then taken from
                // it.
                this.Wizard.BarcodeDescription.DescriptionToTargetBarcode(this.Wizard.TargetBarcode);
                // The previous Preview3 is passed in along with the new one requested.
                this.Wizard.WizardData.Preview3 = this.Wizard.GetPreviewTargetObject(this.Wizard.TargetBarcode, true, this.Wizard.WizardData.Preview3);
            }
            finally
            {
                // The wait cursor is cleared in finally, so a failed preview does not leave it on.
                Mouse.OverrideCursor = null;
            }
        }
    }
}
