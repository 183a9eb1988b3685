using System;
using LormeNix.Foundation.Units;

namespace Lormenix.Design
{
    /// <summary>
    /// The design results of a member that the material selectors (part 328) show: the design
    /// status of a product at a number of plies and a spacing (given in spacingUnit), flat or on
    /// edge.
    /// </summary>
    public interface IDesignStatusResults
    {
        MaterialDesignStatus GetProductDesignStatus(Guid productId, bool isFlat, byte plies, float spacing, LengthMeasurementUnit spacingUnit);
    }
}
