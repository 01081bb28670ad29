/*
 * Code-behind for a panel that only loads its XAML through InitializeComponent and adds no logic
 * of its own.
 */
namespace CyraVex
{
    using System.Windows.Controls;
    using VelreDex;

    /// <summary>
    /// Interaction logic for VariableFreeFilePanel.xaml
    /// </summary>
    public partial class VariableFreeFilePanel : UserControl
    {
        public VariableFreeFilePanel()
        {
            this.InitializeComponent();
        }
    }
}
