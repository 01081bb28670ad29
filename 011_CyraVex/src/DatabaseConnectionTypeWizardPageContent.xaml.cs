/*
 * On load, focuses the connection type list and sets the wizard window's Finish button from the
 * DatabaseDescription data context: enabled for Odbc and SqlServer, disabled for every other type.
 */
using System.Windows;
using System.Windows.Controls;
using VelreDex;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for DatabaseConnectionTypeWizardPageContent.xaml
    /// </summary>
    public partial class DatabaseConnectionTypeWizardPageContent : UserControl
    {
        public DatabaseConnectionTypeWizardPageContent()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            LstType.Focus();
            DatabaseDescription descr = this.DataContext as DatabaseDescription;
            if (descr != null)
            {
                // This runs only on load, so it uses the type held when the page appears. A data
                // context of another kind leaves the button as it was.
                switch (descr.ConnectionType)
                {
                    case DatabaseConnectionType.Odbc:
                        descr.Wizard.Window.IsFinishEnabled = true;
                        break;
                    case DatabaseConnectionType.SqlServer:
                        descr.Wizard.Window.IsFinishEnabled = true;
                        break;
                    default:
                        descr.Wizard.Window.IsFinishEnabled = false;
                        break;
                }
            }
        }
    }
}
