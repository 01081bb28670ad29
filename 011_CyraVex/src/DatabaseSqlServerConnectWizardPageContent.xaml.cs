/*
 * Code-behind for the SQL Server connection wizard page. It mirrors the password between a
 * PasswordBox and the DatabaseDescriptionSqlServer held as DataContext by hand, because
 * PasswordBox offers no bindable password. On load, focus goes to ServersCombo.
 */
namespace CyraVex
{
    using System.Windows;
    using System.Windows.Controls;
    using VelreDex;

    /// <summary>
    /// Interaction logic for DatabaseSqlServerConnectWizardPageContent.xaml
    /// </summary>

    public partial class DatabaseSqlServerConnectWizardPageContent : UserControl
    {
        public DatabaseSqlServerConnectWizardPageContent()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Pushes the new description's stored password into the box; any other DataContext type
        /// leaves the box as it was.
        /// </summary>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
             DatabaseDescriptionSqlServer sqlServerDatabase;
            sqlServerDatabase = this.DataContext as DatabaseDescriptionSqlServer;
            if (null != sqlServerDatabase)
            {
                this.PbPassword.Password = sqlServerDatabase.Password;
            }
        }

        /// <summary>
        /// Copies every edit back to the model, so the description holds the typed text as it
        /// changes.
        /// </summary>
        private void PbPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
           DatabaseDescriptionSqlServer sqlServerDatabase;
            sqlServerDatabase = this.DataContext as DatabaseDescriptionSqlServer;
            if (null != sqlServerDatabase)
            {
                sqlServerDatabase.Password = this.PbPassword.Password;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.ServersCombo.Focus();
        }
    }
}
