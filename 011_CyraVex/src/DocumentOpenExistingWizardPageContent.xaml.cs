using System.Windows;
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for DocumentOpenExistingWizardPageContent.xaml
    /// </summary>
    public partial class DocumentOpenExistingWizardPageContent : UserControl
    {
        public DocumentOpenExistingWizardPageContent()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Focus goes to the list so the keyboard can browse the labels at once.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.LstExisting.Focus();
        }
    }
}
