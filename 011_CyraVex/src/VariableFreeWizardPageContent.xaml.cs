/*
 * Code-behind for a WPF user control whose layout and bindings all live in its XAML, which the
 * constructor loads.
 */
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for VariableFreeWizardPageContent.xaml
    /// </summary>
    public partial class VariableFreeWizardPageContent : UserControl
    {
        public VariableFreeWizardPageContent()
        {
            this.InitializeComponent();
        }
    }
}
