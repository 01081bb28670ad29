using System.Windows.Controls;

namespace Dravenex.Windows.Controls
{
    /// <summary>
    /// A list box that scrolls its selected item into view whenever the selection changes.
    /// </summary>
    public class BringToViewListBox : ListBox
    {
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem != null)
                ScrollIntoView(SelectedItem);
        }
    }
}
