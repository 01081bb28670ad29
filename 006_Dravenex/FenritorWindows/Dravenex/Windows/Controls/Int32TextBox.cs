/*
 * A WPF text box for an int Value that overrides FormatValue, ParseText and Step of
 * NumberTextBoxBase. Without a Descriptor, the value is shown and parsed as a plain integer in the
 * current culture, with no range. With a Descriptor, its format, number styles, provider, minimum,
 * maximum and step sizes apply. For a length, Value is in storage units and the text in display
 * units, converted through NumberConversion and the two factors. A change to Value or Descriptor
 * redraws the text.
 */
using System;
using System.Globalization;
using System.Windows;
using Dravenex.Numbers;

namespace Dravenex.Windows.Controls
{
    /// <summary>
    /// Text box for an integer Value, shown and read as its Descriptor says (format, range and, for
    /// a length, the display unit).
    /// </summary>
    public class Int32TextBox : NumberTextBoxBase
    {
        /// <summary>
        /// Binds two-way by default, so a parsed value reaches the bound source.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(int), typeof(Int32TextBox),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly DependencyProperty DescriptorProperty =
            DependencyProperty.Register("Descriptor", typeof(Int32NumericValueDescriptor), typeof(Int32TextBox),
                new FrameworkPropertyMetadata(null, OnValueChanged));

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public Int32NumericValueDescriptor Descriptor
        {
            get { return (Int32NumericValueDescriptor)GetValue(DescriptorProperty); }
            set { SetValue(DescriptorProperty, value); }
        }

        private static void OnValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((Int32TextBox)sender).UpdateText();
        }

        private bool IsLength(Int32NumericValueDescriptor d)
        {
            return d != null && d.Measure == NumberMeasure.Length;
        }

        protected override string FormatValue()
        {
            Int32NumericValueDescriptor d = Descriptor;
            if (d == null)
                return Value.ToString(CultureInfo.CurrentCulture);
            if (IsLength(d))
                return ToDisplay(Value, d).ToString(d.Format, d.FormatProvider);
            return Value.ToString(d.Format, d.FormatProvider);
        }

        /// <summary>
        /// On success, stores the value and returns null. On failure, returns an error message and
        /// leaves Value unchanged.
        /// </summary>
        protected override string ParseText(string text)
        {
            Int32NumericValueDescriptor d = Descriptor;
            int value;
            if (d == null)
            {
                if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value))
                    return string.Format("'{0}' is not a number.", text);
            }
            else if (IsLength(d))
            {
                double display;
                if (!double.TryParse(text, d.NumberStyles, d.FormatProvider ?? CultureInfo.CurrentCulture, out display))
                    return string.Format("'{0}' is not a number.", text);
                // Display to storage: the text value times FactorDisplay is converted from
                // UnitDisplay to UnitStorage, then divided by FactorStorage. The range check uses
                // the unrounded result. With both factors 1 and the same unit, "12.6" gives 12.6,
                // which is stored as 13, and Math.Round turns 12.5 into 12.
                double storage = NumberConversion.Convert(display * d.FactorDisplay, d.Measure, d.UnitDisplay, d.UnitStorage) / d.FactorStorage;
                if (storage < d.Minimum || storage > d.Maximum)
                    return RangeMessage(d);
                value = (int)Math.Round(storage);
            }
            else
            {
                if (!int.TryParse(text, d.NumberStyles, d.FormatProvider ?? CultureInfo.CurrentCulture, out value))
                    return string.Format("'{0}' is not a number.", text);
                if (value < d.Minimum || value > d.Maximum)
                    return RangeMessage(d);
            }
            // SetCurrentValue leaves a binding on Value in place instead of replacing it with a
            // local value.
            SetCurrentValue(ValueProperty, value);
            return null;
        }

        /// <summary>
        /// The sum is taken in long, so it cannot overflow before the clamp. Value 2147483640 plus
        /// 10 steps of 1 gives 2147483650, which is clamped to Maximum. Without a Descriptor, a new
        /// default one supplies the steps and the range.
        /// </summary>
        protected override void Step(int steps, bool big)
        {
            Int32NumericValueDescriptor d = Descriptor ?? new Int32NumericValueDescriptor();
            long value = (long)Value + (long)steps * (big ? d.StepBig : d.StepSmall);
            SetCurrentValue(ValueProperty, (int)Math.Max(d.Minimum, Math.Min(d.Maximum, value)));
        }

        /// <summary>
        /// Storage to display: value times FactorStorage is converted from UnitStorage to
        /// UnitDisplay, then divided by FactorDisplay. This is the reverse of the ParseText
        /// conversion.
        /// </summary>
        private static double ToDisplay(int value, Int32NumericValueDescriptor d)
        {
            return NumberConversion.Convert(value * d.FactorStorage, d.Measure, d.UnitStorage, d.UnitDisplay) / d.FactorDisplay;
        }

        /// <summary>
        /// For a length, the bounds are shown in display units with the descriptor's format, so
        /// they read like the text the user types.
        /// </summary>
        private string RangeMessage(Int32NumericValueDescriptor d)
        {
            if (IsLength(d))
                return string.Format("Enter a value from {0} to {1}.",
                    ToDisplay(d.Minimum, d).ToString(d.Format, d.FormatProvider), ToDisplay(d.Maximum, d).ToString(d.Format, d.FormatProvider));
            return string.Format("Enter a value from {0} to {1}.", d.Minimum, d.Maximum);
        }
    }
}
