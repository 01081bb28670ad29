using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for DatabaseTextDetailslWizardPageContent.xaml (the name DatabaseTextDetailsWizardPage asks for).
    /// </summary>
    public partial class DatabaseTextDetailslWizardPageContent : UserControl
    {
        public DatabaseTextDetailslWizardPageContent()
        {
            this.InitializeComponent();
        }
    }
}
