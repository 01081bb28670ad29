using System;
using System.Globalization;
using System.Windows;
using Dravenex.Numbers;

namespace Dravenex.Windows.Controls
{
    /// <summary>
    /// Text box for a BigNumber Value (e.g. a counter value), read in the base of the value and
    /// checked against the Descriptor's range; the steps of the descriptor are added by Up/Down.
    /// </summary>
    public class BigNumberTextBox : NumberTextBoxBase
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(BigNumber), typeof(BigNumberTextBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly DependencyProperty DescriptorProperty =
            DependencyProperty.Register("Descriptor", typeof(BigNumberNumericValueDescriptor), typeof(BigNumberTextBox),
                new FrameworkPropertyMetadata(null, OnValueChanged));

        public BigNumber Value
        {
            get { return (BigNumber)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public BigNumberNumericValueDescriptor Descriptor
        {
            get { return (BigNumberNumericValueDescriptor)GetValue(DescriptorProperty); }
            set { SetValue(DescriptorProperty, value); }
        }

        private static void OnValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((BigNumberTextBox)sender).UpdateText();
        }

        protected override string FormatValue()
        {
            return Value != null ? Value.Text : string.Empty;
        }

        protected override string ParseText(string text)
        {
            BigNumberNumericValueDescriptor d = Descriptor;
            BigNumber value = Pattern();
            try
            {
                value.Text = text;
            }
            catch (FormatException ex)
            {
                return ex.Message;
            }
            if (d != null)
            {
                if (value.Number < 0 && (d.NumberStyles & NumberStyles.AllowLeadingSign) == 0)
                    return string.Format("{0} is not a positive number.", text);
                if ((d.Minimum != null && d.Minimum.Number.HasValue && value.Number < d.Minimum.Number)
                    || (d.Maximum != null && d.Maximum.Number.HasValue && value.Number > d.Maximum.Number))
                    return string.Format("Enter a value from {0} to {1}.", Bound(d.Minimum), Bound(d.Maximum));
            }
            SetCurrentValue(ValueProperty, value);
            return null;
        }

        protected override void Step(int steps, bool big)
        {
            BigNumberNumericValueDescriptor d = Descriptor;
            BigNumber step = d == null ? null : (big ? d.StepBig : d.StepSmall);
            BigNumber value = Pattern();
            decimal next = (value.Number ?? 0) + steps * (step != null && step.Number.HasValue ? step.Number.Value : 1);
            if (d != null && d.Minimum != null && d.Minimum.Number.HasValue)
                next = Math.Max(next, d.Minimum.Number.Value);
            if (d != null && d.Maximum != null && d.Maximum.Number.HasValue)
                next = Math.Min(next, d.Maximum.Number.Value);
            value.Number = next;
            SetCurrentValue(ValueProperty, value);
        }

        /// <summary>
        /// A copy of the value (or of the descriptor's default) to take the new number, so that it
        /// keeps the base and digits.
        /// </summary>
        private BigNumber Pattern()
        {
            if (Value != null)
                return new BigNumber(Value);
            if (Descriptor != null && Descriptor.Default != null)
                return new BigNumber(Descriptor.Default);
            return new BigNumber();
        }

        private static string Bound(BigNumber bound)
        {
            return bound != null ? bound.Text : string.Empty;
        }
    }
}
