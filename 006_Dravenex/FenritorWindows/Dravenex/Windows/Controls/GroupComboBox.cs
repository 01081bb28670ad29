/*
 * A WPF combo box that groups its items by one property of each item. The constructor adds a
 * single GroupStyle whose header is a bold TextBlock bound to the group's Name. ApplyGrouping
 * rebuilds the group descriptions of the Items view whenever the items source or GroupMemberPath
 * changes. It clears the old descriptions and adds one PropertyGroupDescription only when the path
 * is non-empty. A null or empty path therefore shows the items ungrouped.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Dravenex.Windows.Controls
{
    /// <summary>
    /// A combo box that shows its items in groups, one header per value of the item property named by
    /// GroupMemberPath (e.g. printer fonts, then Windows fonts).
    /// </summary>
    public class GroupComboBox : ComboBox
    {
        public static readonly DependencyProperty GroupMemberPathProperty =
            DependencyProperty.Register("GroupMemberPath", typeof(string), typeof(GroupComboBox),
                new FrameworkPropertyMetadata(null, OnGroupMemberPathChanged));

        public GroupComboBox()
        {
            FrameworkElementFactory header = new FrameworkElementFactory(typeof(TextBlock));
            // A group's Name is the value that its items share for the GroupMemberPath property.
            header.SetBinding(TextBlock.TextProperty, new Binding("Name"));
            header.SetValue(TextBlock.FontWeightProperty, FontWeights.Bold);
            header.SetValue(TextBlock.MarginProperty, new Thickness(2));
            GroupStyle.Add(new GroupStyle { HeaderTemplate = new DataTemplate { VisualTree = header } });
        }

        public string GroupMemberPath
        {
            get { return (string)GetValue(GroupMemberPathProperty); }
            set { SetValue(GroupMemberPathProperty, value); }
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            ApplyGrouping();
        }

        private static void OnGroupMemberPathChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((GroupComboBox)sender).ApplyGrouping();
        }

        private void ApplyGrouping()
        {
            ICollectionView view = Items;
            // Nothing is done when the view offers no group descriptions.
            if (view.GroupDescriptions == null)
                return;
            // Clearing first makes a new path replace the old grouping instead of adding a nested
            // level.
            view.GroupDescriptions.Clear();
            if (!string.IsNullOrEmpty(GroupMemberPath))
                view.GroupDescriptions.Add(new PropertyGroupDescription(GroupMemberPath));
        }
    }
}
