/*
 * Code-behind for a document background wizard page whose only logic, on load, focuses btnNo,
 * making that button the first control to take keyboard input.
 */
namespace CyraVex
{
    using System.Windows;
    using System.Windows.Controls;
    using VelreDex;

    /// <summary>
    /// Interaction logic for DocumentBackgroundWizardPageContent.xaml
    /// </summary>
    public partial class DocumentBackgroundWizardPageContent : UserControl
    {
        public DocumentBackgroundWizardPageContent()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.btnNo.Focus();
        }
    }
}
