/*
 * Code-behind for a WPF user control whose layout and bindings all live in its XAML, which the
 * constructor loads.
 */
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for BarcodePositionWizardPageContent.xaml
    /// </summary>
    public partial class BarcodePositionWizardPageContent : UserControl
    {
        public BarcodePositionWizardPageContent()
        {
            this.InitializeComponent();
        }
    }
}
