/*
 * Logon dialog that copies the UserLogonInfo password into the PasswordBox on load and writes each
 * trimmed edit back. It closes with DialogResult true for OK and false for Cancel.
 */
namespace CyraVex
{
    using System.Windows;
    using System.Windows.Controls;
    using VelreDex;

    /// <summary>
    /// Interaction logic for UserLogon.xaml
    /// </summary>

    public partial class UserLogon : Window
    {
        public UserLogon()
        {
            this.InitializeComponent();
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void PasswordChange(object sender, RoutedEventArgs e)
        {
            UserLogonInfo userLogon = this.DataContext as UserLogonInfo;
            if (userLogon != null)
            {
                // Trimming means leading or trailing spaces never reach the model, e.g. " abc " is
                // stored as "abc".
                userLogon.Password = PasswordBox.Password.Trim();
            }
        }

        private void LogonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            UserLogonInfo userLogon = this.DataContext as UserLogonInfo;
            if (userLogon != null)
            {
                this.PasswordBox.Password = userLogon.Password;
            }

            // Selecting the whole user ID lets typing overwrite a prefilled name at once.
            UserIDBox.Select(0, UserIDBox.Text.Length);
            UserIDBox.Focus();
        }
    }
}
