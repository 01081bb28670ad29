/*
 * Wizard page code-behind that loads its XAML and, once the control is loaded, gives keyboard
 * focus to RotateSlider so it takes keyboard input first.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for ImageLayoutWizardPageContent.xaml
    /// </summary>
    public partial class ImageLayoutWizardPageContent : UserControl
    {
        public ImageLayoutWizardPageContent()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            RotateSlider.Focus();
        }
    }
}
