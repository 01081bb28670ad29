/*
 * Code-behind for the formula concatenation panel, a user control that only loads its XAML in the
 * constructor and adds no handlers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VelreDex;

namespace CyraVex
{
    /// <summary>
    /// Interaction logic for VariableFormulaConcatenationPanel.xaml
    /// </summary>
    public partial class VariableFormulaConcatenationPanel : UserControl
    {
        public VariableFormulaConcatenationPanel()
        {
            this.InitializeComponent();
        }
    }
}
