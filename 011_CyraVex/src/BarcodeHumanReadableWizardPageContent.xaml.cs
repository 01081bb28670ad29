/*
 * Code-behind for a wizard page user control whose only logic, on load, moves keyboard focus to
 * the prnGenerate control so it starts active.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for BarcodeHumanReadableWizardPageContent.xaml
    /// </summary>

    public partial class BarcodeHumanReadableWizardPageContent : UserControl
    {
        public BarcodeHumanReadableWizardPageContent()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.prnGenerate.Focus();
        }
    }
}
