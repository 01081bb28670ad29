/*
 * Code-behind for a wizard page that only loads its XAML in the constructor and adds no handlers
 * of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for VariableDatabaseWizardPageContent.xaml
    /// </summary>
    public partial class VariableDatabaseWizardPageContent : UserControl
    {
        public VariableDatabaseWizardPageContent()
        {
            this.InitializeComponent();
        }
    }
}
