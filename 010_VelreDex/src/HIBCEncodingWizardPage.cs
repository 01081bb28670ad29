using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VelreDex
{
    /// <summary>
    /// Last HIBC page. It shows the encoding choices and a live preview.
    /// </summary>
    public class HIBCEncodingWizardPage : HIBCWizardPage
    {
        public HIBCEncodingWizardPage()
        {
            title = Wizards.GetString("HIBC_Encoding_PageTitle");
            caption = Wizards.GetString("HIBC_Encoding_PageCaption");
        }

        #region public properties overriding IWizardPage
        private FrameworkElement pageContent;
        /// <summary>
        /// Gets the visual content of the wizard page.
        /// </summary>
        /// <remarks>
        /// During serialization, this property should be internal and decorates with the correct attributes,
        /// otherwise the page is serialized with all its content which is a bit of a waste.
        ///
        /// </remarks>
        public override FrameworkElement PageContent
        {
            get
            {
                if (pageContent == null)
                    CreatePageContent();
                return pageContent;
            }
        }
        #endregion public properties overriding IWizardPage
        #region methods overriding WizardPage
        protected override void SetData()
        {
            base.SetData();
            // Relies on PageContent having been read, so that pageContent exists.
            pageContent.DataContext = this.Wizard.HIBCDescription;
            // The preview is rebuilt every time the page is entered, so it reflects choices made
            // on earlier pages.
            this.Wizard.HIBCDescription.Preview = this.Wizard.HIBCDescription.CreatePreview();
        }
        #endregion methods overriding WizardPage

        /// <summary>
        /// Creates the content of the panel.
        /// </summary>
        private void CreatePageContent()
        {
            pageContent = Wizards.CreateWizardPageContent("HIBCEncodingPageContent");
            // SourceUpdated fires only for bindings that have NotifyOnSourceUpdated set.
            pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(pageContent_SourceUpdated);
        }
        #region event handlers

        void pageContent_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // Updates the validation UI as soon as data is committed
            ScheduleValidate();
            // Update the preview
            this.Wizard.HIBCDescription.Preview = this.Wizard.HIBCDescription.CreatePreview();
        }
        #endregion event handlers
    }
}
