/*
 * Code-behind for the arithmetic formula panel, with no logic beyond loading its markup in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CyraVex
{
    public partial class VariableFormulaArithmeticPanel : UserControl
    {
        public VariableFormulaArithmeticPanel()
        {
            InitializeComponent();
        }

    }
}
