using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using VelreDex;
using FenritorWindows;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for VariableFreePluginPanel.xaml
    /// </summary>
    public partial class VariableFreePluginPanel : UserControl
    {
        public VariableFreePluginPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Pass the handle of the plugin panel to be hosted to the Variable
        /// </summary>
        private void PluginHost_Loaded(object sender, RoutedEventArgs e)
        {
            // The variable gets the host window handle so the plugin UI can be placed inside it; a
            // non-matching DataContext leaves it unset.
            VariableDescriptionFree myVariableDescriptionFree = this.DataContext as VariableDescriptionFree;

            if (myVariableDescriptionFree != null)
            {
                myVariableDescriptionFree.WndHost = PluginHost.Handle;
            }
        }

        /// <summary>
        /// Interlink for resizing
        /// </summary>
        private void PluginHost_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            VariableDescriptionFree myVariableDescriptionFree = this.DataContext as VariableDescriptionFree;

            if (myVariableDescriptionFree != null)
            {
                // Lets the plugin UI follow each size change of its WPF host.
                myVariableDescriptionFree.ResizePluginUI();
            }
        }

        /// <summary>
        /// Handler when host is unloaded from WPF view (when switching to other type)
        /// </summary>
        private void PluginHost_Unloaded(object sender, RoutedEventArgs e)
        {
            // The host is disposed on unload, so the panel cannot host the plugin again once it
            // has been unloaded.
            PluginHost.Dispose();
        }
    }
}
