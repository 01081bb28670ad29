/*
 * Wizard page code-behind that loads its XAML and, once the control is loaded, gives keyboard
 * focus to the cmbPageSize combo box.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for DocumentPageWizardPageContent.xaml
    /// </summary>
    public partial class DocumentPageWizardPageContent : UserControl
    {
        public DocumentPageWizardPageContent()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            cmbPageSize.Focus();
        }
    }
}
