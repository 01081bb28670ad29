/*
 * Code-behind for a WPF user control: the constructor only loads the XAML that holds its controls
 * and bindings.
 */
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for DatabaseSqlServerDetailsWizardPageContent.xaml
    /// </summary>
    public partial class DatabaseSqlServerDetailsWizardPageContent : UserControl
    {
        public DatabaseSqlServerDetailsWizardPageContent()
        {
            this.InitializeComponent();
        }
    }
}
