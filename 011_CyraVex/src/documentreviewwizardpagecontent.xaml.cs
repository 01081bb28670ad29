/*
 * Code-behind for the document review page that gives focus to the chkSave control when the page
 * loads.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for DocumentReviewWizardPageContent.xaml
    /// </summary>
    public partial class DocumentReviewWizardPageContent : UserControl
    {
        public DocumentReviewWizardPageContent()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            chkSave.Focus();
        }

    }
}
