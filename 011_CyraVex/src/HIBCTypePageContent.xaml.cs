/*
 * Wizard page code-behind that loads its XAML and, once the control is loaded, moves keyboard
 * focus to the rdoLIC control.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for HIBCTypePageContent.xaml
    /// </summary>
    public partial class HIBCTypePageContent : UserControl
    {
        public HIBCTypePageContent()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            rdoLIC.Focus();
        }
    }
}
