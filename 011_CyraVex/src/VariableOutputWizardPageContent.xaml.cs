/*
 * Wizard page code-behind that loads its XAML and, once the control is loaded, puts keyboard focus
 * on the edtMaxLength control.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for VariableOutputWizardPageContent.xaml
    /// </summary>
    public partial class VariableOutputWizardPageContent : UserControl
    {
        public VariableOutputWizardPageContent()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            edtMaxLength.Focus();
        }
    }
}
