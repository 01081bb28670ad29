/*
 * Implements the wizard page for the primary data symbol of a HIBC code. Its lazily built content
 * is bound to the wizard's HIBC description. Every source update from a bound control schedules
 * validation and refreshes the primary and one-symbol previews. Activation sets the next page's
 * title, and going back runs the leave-page logic with true.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using Dravenex.Windows;
using Dravenex.Windows.Wizard;
using Dravenex.Numbers;
using Fenritor.Wizards;

namespace VelreDex
{
    /// <summary>
    /// Defines a class which implements the page used to define the primary data symbol
    /// </summary>
    public class HIBCPrimaryLICWizardPage : HIBCWizardPage
    {
        public HIBCPrimaryLICWizardPage()
        {
            this.title = Wizards.GetString("HIBC_PrimaryLIC_PageTitle");
            this.caption = Wizards.GetString("HIBC_PrimaryLIC_PageCaption");
        }

        /// <summary>
        /// Null until PageContent is first read; SetData expects it to exist already.
        /// </summary>
        private FrameworkElement pageContent;
        public override FrameworkElement PageContent
        {
            get
            {
                if (this.pageContent == null)
                {
                    CreatePageContent();
                }

                return this.pageContent;
            }
        }

        protected override void SetData()
        {
            base.SetData();
            this.pageContent.DataContext = this.Wizard.HIBCDescription;
        }

        public override void OnActivate()
        {
            base.OnActivate();
            // Overwrites the window's next-page title each time this page is activated.
            this.Wizard.Window.TitleNextPage = Wizards.GetString("HIBC_SecondaryFormat_PageTitle");
        }

        private void CreatePageContent()
        {
            pageContent = Wizards.CreateWizardPageContent("HIBCPrimaryLICPageContent");
            pageContent.SourceUpdated += new EventHandler<DataTransferEventArgs>(pageContent_SourceUpdated);
        }

        void pageContent_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // Validation is only scheduled here, while both previews are refreshed at once from
            // the updated description.
            ScheduleValidate();
            this.Wizard.HIBCDescription.UpdatePrimaryLICPreview();
            this.Wizard.HIBCDescription.UpdateOneSymbolLICPreview();
        }

        public override bool OnBack()
        {
            return OnLeavePage(true);
        }
    }
}
