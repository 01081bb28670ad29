/*
 * On load, focuses cmbManID. If the HIBCDescription data context takes its manufacturer ID from a
 * fixed value, it then selects all of textManufactureID and moves focus there.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VelreDex;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for HIBCPrimaryGS1PageContent.xaml
    /// </summary>
    public partial class HIBCPrimaryGS1PageContent : UserControl
    {
        public HIBCPrimaryGS1PageContent()
        {
            this.InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            cmbManID.Focus();
            HIBCDescription descr = this.DataContext as HIBCDescription;
            if (descr != null)
            {
                if (descr.DataSourceManufactureID == ObjectData.enumObjectDataSource.Fixed)
                {
                    // Selecting the whole text lets a typed value replace the current ID. The
                    // Focus call after it overrides the earlier focus on cmbManID.
                    textManufactureID.Select(0, textManufactureID.Text.Length);
                    textManufactureID.Focus();
                }
            }
        }
    }
}
