/*
 * Wizard page code-behind that loads its XAML and, when loaded, puts keyboard focus on the
 * chkOneSymbol check box.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for HIBCEncodingPageContent.xaml
    /// </summary>
    public partial class HIBCEncodingPageContent : UserControl
    {
        public HIBCEncodingPageContent()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            chkOneSymbol.Focus();
        }
    }
}
