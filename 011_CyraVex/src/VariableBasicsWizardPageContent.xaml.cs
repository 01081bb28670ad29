/*
 * Wizard page code-behind that loads its XAML and, once the control is loaded, gives keyboard
 * focus to the LstType list.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for VariableBasicsWizardPageContent.xaml
    /// </summary>
    public partial class VariableBasicsWizardPageContent : UserControl
    {
        public VariableBasicsWizardPageContent()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            LstType.Focus();
        }
    }
}
