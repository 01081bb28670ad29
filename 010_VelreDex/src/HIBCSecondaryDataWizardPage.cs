using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VelreDex
{
	/// <summary>
	/// Wizard page which allows enter a secondary data.
	/// </summary>
	public class HIBCSecondaryDataWizardPage : HIBCWizardPage
	{
		/// <summary>
		/// This is built on first read of PageContent and must exist before SetData uses it.
		/// </summary>
		private FrameworkElement pageContent;

		/// <summary>
		/// Creates a new instance of the <see cref="HIBCSecondaryDataWizardPage"/> class.
		/// </summary>
		public HIBCSecondaryDataWizardPage()
		{
			title = VelreDex.Wizards.GetString("HIBC_SecondaryData_PageTitle");
			caption = VelreDex.Wizards.GetString("HIBC_SecondaryData_PageCaption");
		}

		/// <summary>
		/// A page element to be placed on the wizard.
		/// </summary>
		public override FrameworkElement PageContent
		{
			get
			{
				if (pageContent == null)
					CreatePageContent();
				return pageContent;
			}
		}

		/// <summary>
		/// Binds elements to the data.
		/// </summary>
		protected override void SetData()
		{
			base.SetData();
			pageContent.DataContext = Wizard.HIBCDescription;
		}

		private void CreatePageContent()
		{
			pageContent = VelreDex.Wizards.CreateWizardPageContent("HIBCSecondaryDataPageContent");
            pageContent.SourceUpdated += new System.EventHandler<System.Windows.Data.DataTransferEventArgs>(pageContent_SourceUpdated);
		}

        private void pageContent_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            // The page is validated again before the preview matching the symbol layout is
            // refreshed.
            ScheduleValidate();

            // The single-symbol layout takes priority over the LIC or GS1 type when choosing which
            // preview to refresh.
            if (Wizard.HIBCDescription.OneSymbol)
                Wizard.HIBCDescription.UpdateOneSymbolLICPreview();
            else if (Wizard.HIBCDescription.Type == HIBCDescription.HIBCType.LIC)
                Wizard.HIBCDescription.UpdateSecondaryLICPreview();
            else
                Wizard.HIBCDescription.UpdateSecondaryGS1Preview();
        }

        /// <summary>
        /// Going back leaves the page through the same path as going forward, with true passed as
        /// the argument.
        /// </summary>
        public override bool OnBack()
        {
            return OnLeavePage(true);
        }

	}
}
