/*
 * Runs the HIBC wizard page for primary GS1 data. Its content is built on first access and bound
 * to the wizard's HIBC description. Each binding write-back schedules validation and refreshes the
 * primary GS1 preview.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Fenritor.ApplicationHos;

namespace VelreDex
{
    public class HIBCPrimaryGS1WizardPage : HIBCWizardPage
    {
        /// <summary>
        /// Built lazily by CreatePageContent, and null until PageContent is first read.
        /// </summary>
        private FrameworkElement pageContent;

        public HIBCPrimaryGS1WizardPage()
        {
            title = Wizards.GetString("HIBC_PrimaryGS1_PageTitle");
            caption = Wizards.GetString("HIBC_PrimaryGS1_PageCaption");
        }

        public override FrameworkElement PageContent
        {
            get
            {
                if (pageContent == null)
                {
                    CreatePageContent();
                }
                return pageContent;
            }
        }

        /// <summary>
        /// Uses the field directly, so PageContent must have been read before this runs.
        /// </summary>
        protected override void SetData()
        {
            base.SetData();

            // Initialize the page with the HIBC data.
            pageContent.DataContext = Wizard.HIBCDescription;
        }

        public override void OnActivate()
        {
            base.OnActivate();

            Wizard.Window.TitlePreviousPage = Wizards.GetString("HIBC_NewBarcode_PageTitle");
        }

        private void CreatePageContent()
        {
            pageContent = Wizards.CreateWizardPageContent("HIBCPrimaryGS1PageContent");
            // SourceUpdated bubbles up from any binding inside the content that writes back to its
            // source, so this one handler covers every field on the page.
            pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(pageContent_SourceUpdated);
        }

        private void pageContent_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            ScheduleValidate();
            Wizard.HIBCDescription.UpdatePrimaryGS1Preview();
        }

        public override bool OnBack()
        {
            return OnLeavePage(true);
        }
    }
}
