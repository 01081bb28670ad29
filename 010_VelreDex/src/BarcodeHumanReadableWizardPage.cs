/*
 * Runs the wizard page for a barcode's human-readable settings. The page content is built once, on
 * first access, and bound to the wizard's BarcodeDescription. Every time a binding writes user
 * input back, the page schedules validation and rebuilds the preview. The preview is rebuilt by
 * copying the description onto the target barcode and then regenerating Preview2 from that
 * barcode.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Controls;

namespace VelreDex
{
    public class BarcodeHumanReadableWizardPage : BarcodeWizardPage
    {
        #region Fenster-Handling

        private FrameworkElement pageContent;

        // Der anzuzeigende Inhalt
        public override FrameworkElement PageContent
        {
            get
            {
                // The content is created only while the field is null, so the SourceUpdated
                // handler is attached once per page instance.
                if (this.pageContent == null)
                    this.CreatePageContent();
                return this.pageContent;
            }
        }

        private void CreatePageContent()
        {
            this.pageContent = VelreDex.Wizards.CreateWizardPageContent("BarcodeHumanReadableWizardPageContent");
            // Event-Handler wird von allen Controls aufgerufen, die ihre Inhalte ändern (z.B. TextBoxes)
            this.pageContent.SourceUpdated += new EventHandler<System.Windows.Data.DataTransferEventArgs>(pageContent_SourceUpdated);
        }

        protected virtual void pageContent_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            // Validation is only scheduled here, and the preview is refreshed right after it.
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
            // Going back is routed through OnLeavePage with true.
            return this.OnLeavePage(true);
        }

        #endregion

        #region Data (and Preview)

        public BarcodeHumanReadableWizardPage()
            : base()
        {
            this.title = VelreDex.Wizards.GetString("BAR_HumanReadable_PageTitle");
            this.caption = VelreDex.Wizards.GetString("BAR_HumanReadable_PageCaption");
        }

        protected override void SetData()
        {
            base.SetData();

            // This uses the field directly, so PageContent must have been read before SetData
            // runs, or pageContent is still null.
            this.pageContent.DataContext = this.Wizard.BarcodeDescription;
        }

        // beinhaltet die Datenaufbereitung für die Vorschau nach jeder Eingabe
        protected override void UpdatePreview()
        {
            try
            {
                // The finally block clears the override, so the wait cursor is reset even if
                // building the preview throws.
                Mouse.OverrideCursor = Cursors.Wait;

                // Datenaufbereitung für die Vorschau
                this.Wizard.BarcodeDescription.DescriptionToTargetBarcode(this.Wizard.TargetBarcode);
                // The previous Preview2 is passed in, and the returned object replaces it.
                this.Wizard.WizardData.Preview2 = this.Wizard.GetPreviewTargetObject(this.Wizard.TargetBarcode, false, this.Wizard.WizardData.Preview2);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        #endregion
    }
}
