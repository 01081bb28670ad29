/*
 * An editable WPF combo box that takes TextBox.MaxLengthProperty through AddOwner. The limit is
 * applied to the template's PART_EditableTextBox, both when the template is applied and when
 * MaxLength changes. A change made before the template exists does nothing, and OnApplyTemplate
 * applies the value later.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dravenex.Windows.Controls
{
    /// <summary>
    /// An editable combo box whose text is limited to MaxLength characters (0: no limit).
    /// </summary>
    public class MaxLengthComboBox : ComboBox
    {
        public static readonly DependencyProperty MaxLengthProperty =
            TextBox.MaxLengthProperty.AddOwner(typeof(MaxLengthComboBox), new FrameworkPropertyMetadata(0, OnMaxLengthChanged));

        public MaxLengthComboBox()
        {
            IsEditable = true;
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ApplyMaxLength();
        }

        private static void OnMaxLengthChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((MaxLengthComboBox)sender).ApplyMaxLength();
        }

        private void ApplyMaxLength()
        {
            // A template without this part gets no limit.
            TextBox editor = GetTemplateChild("PART_EditableTextBox") as TextBox;
            if (editor != null)
                editor.MaxLength = MaxLength;
        }
    }
}
