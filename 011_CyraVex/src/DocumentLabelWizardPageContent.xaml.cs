/*
 * Code-behind for a label document wizard page whose only logic, on load, puts keyboard focus in
 * the edtWidth control, so typing begins there.
 */
namespace CyraVex
{
    using System.Windows;
    using System.Windows.Controls;
    using VelreDex;

    /// <summary>
    /// Interaction logic for DocumentLabelWizardPageContent.xaml
    /// </summary>
    public partial class DocumentLabelWizardPageContent : UserControl
    {
        public DocumentLabelWizardPageContent()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.edtWidth.Focus();
        }
    }
}
