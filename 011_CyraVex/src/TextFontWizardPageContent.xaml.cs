/*
 * On load, focuses FontListBox and scrolls its selected item into view, so the current font is
 * visible even when it lies far down the list.
 */
using System.Windows;
using System.Windows.Controls;
using Dravenex.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for TextFontWizardPageContent.xaml
    /// </summary>
    public partial class TextFontWizardPageContent : UserControl
    {
        public TextFontWizardPageContent()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            FontListBox.Focus();
            this.FontListBox.ScrollIntoView(this.FontListBox.SelectedItem);
        }
    }
}
