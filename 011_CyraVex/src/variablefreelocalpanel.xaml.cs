/*
 * Code-behind for the free local variable panel; the constructor only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;
using VelreDex;
using FenritorWindows;

namespace CyraVex
{
    public partial class VariableFreeLocalPanel : UserControl
    {
        public VariableFreeLocalPanel()
        {
            InitializeComponent();
        }

    }
}
