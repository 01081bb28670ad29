using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dravenex.Windows.Controls
{
    /// <summary>
    /// A button drawn as a link line of a list (a command link): left aligned, flat, hand cursor.
    /// </summary>
    public class CommandLink : Button
    {
        public CommandLink()
        {
            HorizontalContentAlignment = HorizontalAlignment.Left;
            Cursor = Cursors.Hand;
            Background = System.Windows.Media.Brushes.Transparent;
            BorderThickness = new Thickness(0);
        }
    }
}
