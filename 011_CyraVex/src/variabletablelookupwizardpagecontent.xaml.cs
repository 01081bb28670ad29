/*
 * Code-behind for the table lookup variable page; when the page loads, it gives focus to the
 * cmbConnection combo box.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for VariableTableLookupWizardPageContent.xaml
    /// </summary>
    public partial class VariableTableLookupWizardPageContent : UserControl
    {
        #region Public methods and properties, constructor

        public VariableTableLookupWizardPageContent()
        {
            InitializeComponent();
        }

        #endregion Public methods and properties, constructor

        #region Event handlers

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // This runs on each Loaded event raised for the control.
            cmbConnection.Focus();
        }

        #endregion Event handlers
}
}
