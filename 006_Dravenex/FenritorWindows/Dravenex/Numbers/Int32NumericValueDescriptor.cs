using System;
using System.Globalization;

namespace Dravenex.Numbers
{
    /// <summary>
    /// Range, steps and presentation of an integer value. A length is stored as an integer count of
    /// FactorStorage units of UnitStorage and shown in FactorDisplay units of UnitDisplay, e.g.
    /// stored in 0.01 mm and shown in mm.
    /// </summary>
    public class Int32NumericValueDescriptor
    {
        public Int32NumericValueDescriptor()
        {
            Minimum = int.MinValue;
            Maximum = int.MaxValue;
            StepSmall = 1;
            StepBig = 10;
            Format = "D";
            NumberStyles = NumberStyles.Integer;
            FactorStorage = 1;
            FactorDisplay = 1;
            StepSmallDisplay = 1;
            StepBigDisplay = 10;
        }

        public int Minimum { get; set; }
        public int Maximum { get; set; }
        public int Default { get; set; }
        public int StepSmall { get; set; }
        public int StepBig { get; set; }
        public string Format { get; set; }
        public IFormatProvider FormatProvider { get; set; }
        public NumberStyles NumberStyles { get; set; }
        public NumberMeasure Measure { get; set; }
        public LengthUnit UnitStorage { get; set; }
        public double FactorStorage { get; set; }
        public LengthUnit UnitDisplay { get; set; }
        public double FactorDisplay { get; set; }
        public double StepSmallDisplay { get; set; }
        public double StepBigDisplay { get; set; }
    }
}
