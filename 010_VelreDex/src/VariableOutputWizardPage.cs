using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace VelreDex {
    /// <summary>Variable wizard page which specifies the output format.</summary>
    public class VariableOutputWizardPage : VariableWizardPage {
        /// <summary>Content with wizard page controls.</summary>
        protected System.Windows.FrameworkElement pageContent;

        /// <summary>Initialize VariableOutputWizardPage.</summary>
        public VariableOutputWizardPage() {
            title = Wizards.GetString("VAR_OutputFormat_PageTitle");
            caption = Wizards.GetString("VAR_OutputFormat_PageCaption");
        }

        /// <summary>Content of the wizard page.</summary>
        public override System.Windows.FrameworkElement PageContent {
            get {
                // The content is built once, on first access, so the SourceUpdated handler is
                // attached only once.
                if (pageContent == null) { CreatePageContent(); }
                return pageContent;
            }
        }

        /// <summary>Create the page content object.</summary>
        protected void CreatePageContent() {
            pageContent = Wizards.CreateWizardPageContent("VariableOutputWizardPageContent");
            pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(pageContent_SourceUpdated);
        }

        /// <summary>Update the UI and call ScheduleValidate() when SourceUpdated is emitted by the page content.</summary>
        private void pageContent_SourceUpdated(object sender, DataTransferEventArgs e) {
            UpdateUI();
            ScheduleValidate();
        }

        /// <summary>Validate and pass data to IWizardRun object when going to back page.</summary>
        public override bool OnBack() {
            // Leaving by Back runs the same validation and data transfer as leaving forward.
            return OnLeavePage(true);
        }

        /// <summary>Set initial values to Wizard.VariableDescriptionObject properties.</summary>
        protected override void SetData() {
            base.SetData();
            // The cast requires that this page be used only by wizards whose variable description
            // carries a format; any other type throws InvalidCastException here.
            VariableDescriptionWithFormat vd = (VariableDescriptionWithFormat)Wizard.VariableDescription;
            pageContent.DataContext = vd;
        }

        /// <summary>Update the UI accorting to the current wizard context data.</summary>
        protected override void UpdateUI() {
            base.UpdateUI();
            // While the page is still being set up, bound values are not final, so no data is read
            // back and no preview is built.
            if (initializing) { return; }
            // UpdateUI runs on every SourceUpdated, so the edited values must be pulled back into
            // the wizard data first; otherwise the preview below would show the value from before
            // the edit.
            GetData(false); // get data from wizard page
            // update preview
            Wizard.VariableDescription.UpdatePreviewText(Wizard.Document);
        }
    }
}
