/*
 * Code-behind for the document welcome page that moves focus to btnCreateNew whenever that button
 * becomes enabled. Its Loaded handler does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using Dravenex.Diagnostics;
using VelreDex;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for DocumentWelcomeWizardPageContent.xaml
    /// </summary>
    public partial class DocumentWelcomeWizardPageContent : UserControl
    {
        #region Public methods and properties, constructor

        public DocumentWelcomeWizardPageContent()
        {
            InitializeComponent();
        }

        #endregion Public methods and properties, constructor

        #region Event handlers

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void btnCreateNew_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue carries the new IsEnabled value, so focus moves only when the button
            // becomes enabled and never when it is disabled.
            if ((bool)e.NewValue)
            {
                btnCreateNew.Focus();
            }
        }


        
        #endregion //Event handlers
    }
}
