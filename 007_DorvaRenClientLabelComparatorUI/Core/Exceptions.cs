using System;
using DorvaRen.Client.LabelComparator.Core.Localization.CoreResources;

namespace DorvaRen.Client.LabelComparator.Core.Exceptions
{
    /// <summary>The two labels compared hold no difference.</summary>
    public class LabelsCoincideException : Exception
    {
        public LabelsCoincideException() : base(CoreResources.GetText("LabelsCoincide"))
        {
        }
    }

    /// <summary>The label-design host cannot be started or does not answer.</summary>
    public class CodesoftIsAbsentOrDamagedException : Exception
    {
        public CodesoftIsAbsentOrDamagedException() : base(CoreResources.GetText("HostIsAbsentOrDamaged"))
        {
        }
    }
}
