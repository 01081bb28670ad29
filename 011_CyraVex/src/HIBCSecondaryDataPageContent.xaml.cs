/*
 * Code-behind for the HIBC secondary data page. On load it focuses cmbFirst. If the quantity
 * source is fixed and a quantity format is set, it then moves focus to TextQuantity with its text
 * selected.
 */
namespace CyraVex
{
    using System.Windows;
    using System.Windows.Controls;
    using VelreDex;

    /// <summary>
    /// Interaction logic for HIBCSecondaryDataPageContent.xaml
    /// </summary>

    public partial class HIBCSecondaryDataPageContent : UserControl
    {

        public HIBCSecondaryDataPageContent()
        {
            this.InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            this.cmbFirst.Focus();

            if (this.DataContext is HIBCDescription descriptionContext)
            {
                if (descriptionContext.DataSourceQuantity == ObjectData.enumObjectDataSource.Fixed && descriptionContext.QuantityFormat != HIBCDescription.HIBCQuantityFormat.NoQuantity)
                {
                    // Selecting all the text first means typing replaces the existing quantity
                    // instead of adding to it.
                    TextQuantity.Select(0, TextQuantity.Text.Length);
                    TextQuantity.Focus();
                }
            }
        }
    }
}
