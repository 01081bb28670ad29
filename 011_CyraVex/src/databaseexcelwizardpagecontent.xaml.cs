/*
 * Code-behind for the Excel database page that keeps a PasswordBox in step with the Password of a
 * DatabaseDescriptionExcel in the DataContext. The password is copied into the box when the
 * context changes and copied back on each edit.
 */
using System.Windows;
using System.Windows.Controls;
using VelreDex;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for DatabaseExcelWizardPageContent.xaml
    /// </summary>
    public partial class DatabaseExcelWizardPageContent : UserControl
    {

        #region Public methods and properties, constructor

        public DatabaseExcelWizardPageContent()
        {
            InitializeComponent();
        }

        #endregion Public methods and properties, constructor

        #region Event handlers

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            DatabaseDescriptionExcel descr = this.DataContext as DatabaseDescriptionExcel;
            if (descr != null)
            {
                // PasswordBox.Password is not a dependency property and cannot be bound, so the
                // value is copied by hand in both directions.
                pbPassword.Password = descr.Password;
            }
        }

        private void pbPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            DatabaseDescriptionExcel descr = this.DataContext as DatabaseDescriptionExcel;
            if (descr != null)
            {
                descr.Password = pbPassword.Password;
            }
        }


    #endregion Event handlers

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The page starts with focus in the file name box.
            TextFileName.Focus();
        }
    }
}
