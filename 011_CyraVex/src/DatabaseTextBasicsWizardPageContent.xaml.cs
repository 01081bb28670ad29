/*
 * Code-behind for a wizard page that only loads its XAML in the constructor and adds no event
 * handling of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for DatabaseTextBasicsWizardPageContent.xaml
    /// </summary>
    public partial class DatabaseTextBasicsWizardPageContent : UserControl
    {
        public DatabaseTextBasicsWizardPageContent()
        {
            this.InitializeComponent();
        }
    }
}
