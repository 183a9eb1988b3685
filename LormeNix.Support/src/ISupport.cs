using System.Collections.Generic;
using LormeNix.Foundation.Units;

namespace LormeNix.Support
{
    /// <summary>
    /// A bearing of a member from Start to End, modelled in the analysis by its default nodes; a
    /// long support has more than one.
    /// </summary>
    public interface ISupport
    {
        IEnumerable<INode> DefaultNodes { get; }

        float Start(LengthMeasurementUnit lengthUnit);

        float End(LengthMeasurementUnit lengthUnit);
    }
}
