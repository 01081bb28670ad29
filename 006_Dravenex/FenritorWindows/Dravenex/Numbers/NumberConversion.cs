using System;

namespace Dravenex.Numbers
{
    /// <summary>
    /// What a number measures; a plain number has no unit.
    /// </summary>
    public enum NumberMeasure
    {
        Number = 0,
        Length,
        Percent,
    }

    public enum LengthUnit
    {
        Millimeter,
        Inch,
    }

    /// <summary>
    /// Conversion of a value between the units of its measure.
    /// </summary>
    public static class NumberConversion
    {
        public const double MillimetersPerInch = 25.4;

        /// <summary>
        /// Converts a length between millimeters and inches; values of other measures are returned
        /// as they are.
        /// </summary>
        public static double Convert(double value, NumberMeasure measure, LengthUnit from, LengthUnit to)
        {
            if (measure != NumberMeasure.Length || from == to)
                return value;
            return value * MillimetersIn(from) / MillimetersIn(to);
        }

        private static double MillimetersIn(LengthUnit unit)
        {
            switch (unit)
            {
                case LengthUnit.Millimeter:
                    return 1;
                case LengthUnit.Inch:
                    return MillimetersPerInch;
                default:
                    throw new ArgumentOutOfRangeException("unit");
            }
        }
    }
}
