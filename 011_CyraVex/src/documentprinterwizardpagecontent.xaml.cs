/*
 * Code-behind for the document printer page; its only logic gives focus to the RdoCurrent control
 * when the page loads.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for DocumentPrinterWizardPageContent.xaml
    /// </summary>
    public partial class DocumentPrinterWizardPageContent : UserControl
    {
        #region Public methods and properties, constructor

        public DocumentPrinterWizardPageContent()
        {
            InitializeComponent();
        }

        #endregion Public methods and properties, constructor

        #region Event handlers

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs on each Loaded event the control raises.
            RdoCurrent.Focus();
       }

        #endregion Event handlers
    }
}
