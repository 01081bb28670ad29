/*
 * Keeps the Password of a DatabaseDescriptionAccess data context and pbPassword in step by hand.
 * The stored value is pushed into the box whenever the data context changes, and each edit in the
 * box is written back to the model. On load, focus goes to TextFileName.
 */
using System.Windows;
using System.Windows.Controls;
using VelreDex;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for DatabaseAccessWizardPageContent.xaml
    /// </summary>
    public partial class DatabaseAccessWizardPageContent : UserControl
    {
        public DatabaseAccessWizardPageContent()
        {
            this.InitializeComponent();
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            DatabaseDescriptionAccess descr = this.DataContext as DatabaseDescriptionAccess;
            if (descr != null)
            {
                pbPassword.Password = descr.Password;
            }
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            DatabaseDescriptionAccess descr = this.DataContext as DatabaseDescriptionAccess;
            if (descr != null)
            {
                // Skipped when the data context is not a DatabaseDescriptionAccess, so edits then
                // reach no model.
                descr.Password = pbPassword.Password;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            TextFileName.Focus();
        }
    }
}
