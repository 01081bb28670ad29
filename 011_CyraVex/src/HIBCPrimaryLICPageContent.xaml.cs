using System.Windows;
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for HIBCPrimaryLICPageContent.xaml
    /// </summary>
    public partial class HIBCPrimaryLICPageContent : UserControl
    {
        public HIBCPrimaryLICPageContent()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Focus starts on the source of the labeler identification code, the first field.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            cmbLIC.Focus();
        }
    }
}
