/*
 * Code-behind for the image settings page; on load, it gives focus to the sldBrighness slider.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for ImageSettingsWizardPageContent.xaml
    /// </summary>
    public partial class ImageSettingsWizardPageContent : UserControl
    {
        #region Public methods and properties, constructor

        public ImageSettingsWizardPageContent()
        {
            InitializeComponent();
        }

        #endregion Public methods and properties, constructor

        #region Event handlers

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The slider gets keyboard focus on each Loaded event.
            sldBrighness.Focus();
        }

        #endregion Event handlers
}
}
