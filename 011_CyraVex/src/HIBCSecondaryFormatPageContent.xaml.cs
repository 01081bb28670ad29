/*
 * Code-behind for a WPF user control whose layout and bindings all live in its XAML, which the
 * constructor loads.
 */
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for HIBCSecondaryFormatPageContent.xaml
    /// </summary>
    public partial class HIBCSecondaryFormatPageContent : UserControl
    {
        public HIBCSecondaryFormatPageContent()
        {
            this.InitializeComponent();
        }
    }
}
