/*
 * Code-behind for a paragraph text wizard page whose only logic, on load, gives keyboard focus to
 * the lstAlign control.
 */
using System.Windows;
using System.Windows.Controls;


namespace CyraVex
{
    /// <summary>
    /// Interaction logic for TextParagraphWizardPageContent.xaml
    /// </summary>

    public partial class TextParagraphWizardPageContent : UserControl
    {
        public TextParagraphWizardPageContent()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.lstAlign.Focus();
        }
    }
}
