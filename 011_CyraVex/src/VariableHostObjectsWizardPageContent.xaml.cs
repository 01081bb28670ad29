/*
 * Code-behind for a WPF user control whose layout and bindings all live in its XAML, which the
 * constructor loads.
 */
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for VariableHostObjectsWizardPageContent.xaml
    /// </summary>
    public partial class VariableHostObjectsWizardPageContent : UserControl
    {
        public VariableHostObjectsWizardPageContent()
        {
            this.InitializeComponent();
        }
    }
}
