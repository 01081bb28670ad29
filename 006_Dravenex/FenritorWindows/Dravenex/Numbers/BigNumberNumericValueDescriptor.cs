using System.Globalization;

namespace Dravenex.Numbers
{
    /// <summary>
    /// Range, steps and parsing style of a BigNumber value.
    /// </summary>
    public class BigNumberNumericValueDescriptor
    {
        public BigNumber Minimum { get; set; }
        public BigNumber Maximum { get; set; }
        public BigNumber Default { get; set; }
        public BigNumber StepSmall { get; set; }
        public BigNumber StepBig { get; set; }
        public NumberStyles NumberStyles { get; set; }
    }
}
