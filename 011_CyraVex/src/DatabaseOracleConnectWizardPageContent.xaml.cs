namespace CyraVex
{
    using System.Windows;
    using System.Windows.Controls;
    using VelreDex;

    /// <summary>
    /// Interaction logic for DatabaseOracleConnectWizardPageContent.xaml
    /// </summary>

    public partial class DatabaseOracleConnectWizardPageContent : UserControl
    {
        public DatabaseOracleConnectWizardPageContent()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// PasswordBox.Password is not bindable, so every edit is pushed to the Oracle description.
        /// </summary>
        private void PbPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            DatabaseDescriptionOracle oracleDatabase;
            oracleDatabase = this.DataContext as DatabaseDescriptionOracle;
            if (null != oracleDatabase)
            {
                oracleDatabase.Password = this.PbPassword.Password;
            }
        }

        /// <summary>
        /// When a new description arrives, its stored password is loaded into the box, so the
        /// model is the source of truth here, not the box.
        /// </summary>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            DatabaseDescriptionOracle oracleDatabase;
            oracleDatabase = this.DataContext as DatabaseDescriptionOracle;
            if (null != oracleDatabase)
            {
                this.PbPassword.Password = oracleDatabase.Password ?? string.Empty;
            }
        }

        /// <summary>
        /// Focus starts on the server list, the first field to fill in.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.ServersList.Focus();
        }
    }
}
