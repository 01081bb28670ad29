/*
 * Code-behind for a WPF user control whose layout and bindings all live in its XAML, which the
 * constructor loads.
 */
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for VariableCounterWizardPageContent.xaml
    /// </summary>
    public partial class VariableCounterWizardPageContent : UserControl
    {
        public VariableCounterWizardPageContent()
        {
            this.InitializeComponent();
        }
    }
}
