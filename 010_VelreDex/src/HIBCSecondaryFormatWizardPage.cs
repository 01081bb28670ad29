using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Mouse = System.Windows.Input.Mouse;
using System.Windows.Data;

namespace VelreDex
{
    /// <summary>
    /// Wizard page that specifies a format of secondary symbol.
    /// </summary>
    public class HIBCSecondaryFormatWizardPage: HIBCWizardPage
    {
        /// <summary>
        /// This is built on first read of PageContent and must exist before SetData uses it.
        /// </summary>
        private FrameworkElement pageContent;

        /// <summary>
        /// Command that changes HIBC quantity format (Moded-11 check character).
        /// </summary>
        public static RoutedCommand QuantityFormatCommand = new RoutedCommand("QantityFormat", typeof(HIBCSecondaryFormatWizardPage));

        /// <summary>
        /// Creates a new instance of the <see cref="HIBCSecondaryFormatWizardPage"/> class.
        /// </summary>
        public HIBCSecondaryFormatWizardPage()
        {
            title = VelreDex.Wizards.GetString("HIBC_SecondaryFormat_PageTitle");
            caption = VelreDex.Wizards.GetString("HIBC_SecondaryFormat_PageCaption");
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
            // Each call to SetData adds another command binding to the content.
            pageContent.CommandBindings.Add(new CommandBinding(QuantityFormatCommand, OnQuantityCommand));
        }

        /// <summary>
        /// Called when the page is activated.
        /// </summary>
        public override void OnActivate()
        {
            base.OnActivate();

            // The Back button label names the primary page that matches the chosen type, LIC or
            // GS1.
            Wizard.Window.TitlePreviousPage = (Wizard.HIBCDescription.Type == HIBCDescription.HIBCType.LIC ? VelreDex.Wizards.GetString("HIBC_PrimaryLIC_PageTitle") : VelreDex.Wizards.GetString("HIBC_PrimaryGS1_PageTitle"));
        }

        private void CreatePageContent()
        {
            pageContent = VelreDex.Wizards.CreateWizardPageContent("HIBCSecondaryFormatPageContent");
            // The handler is attached once, when the content is created.
            pageContent.SourceUpdated += new System.EventHandler<System.Windows.Data.DataTransferEventArgs>(PageContent_SourceUpdated);
        }

        /// <summary>
        /// The parameter must be the text of an integer: 0 means no quantity, 1 means two digits, 2
        /// means five digits.
        /// </summary>
        protected void OnQuantityCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (Wizard.HIBCDescription != null)
            {
                // Int32.Parse throws if the parameter is null, is not a number, or does not fit in
                // an int.
                int quantityFormat = Int32.Parse(e.Parameter.ToString());
                // Any other number leaves the current quantity format unchanged.
                switch (quantityFormat)
                {
                    case 0: Wizard.HIBCDescription.QuantityFormat = HIBCDescription.HIBCQuantityFormat.NoQuantity; break;
                    case 1: Wizard.HIBCDescription.QuantityFormat = HIBCDescription.HIBCQuantityFormat.TwoDigits; break;
                    case 2: Wizard.HIBCDescription.QuantityFormat = HIBCDescription.HIBCQuantityFormat.FiveDigits; break;
                }
            }
        }

    }
}
