/*
 * Code-behind for a variable form wizard page that only loads its XAML through
 * InitializeComponent, adding no logic of its own.
 */
namespace CyraVex
{
    using System.Windows;
    using System.Windows.Controls;
    using VelreDex;

    /// <summary>
    /// Interaction logic for VariableFormWizardPageContent.xaml
    /// </summary>

    public partial class VariableFormWizardPageContent : UserControl
    {
        public VariableFormWizardPageContent()
        {
            this.InitializeComponent();
        }
    }
}
