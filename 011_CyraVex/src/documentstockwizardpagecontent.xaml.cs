/*
 * Code-behind for the document stock page; when the page loads, it moves focus to the RdoCustom
 * control.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for DocumentStockWizardPageContent.xaml
    /// </summary>
    public partial class DocumentStockWizardPageContent : UserControl
    {
        #region Public methods and properties, constructor

        public DocumentStockWizardPageContent()
        {
            InitializeComponent();
        }

        #endregion Public methods and properties, constructor

        #region Event handlers
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs on each Loaded event raised for the control.
            RdoCustom.Focus();
        }

        #endregion
    }
}
