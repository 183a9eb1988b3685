using System.Collections.Generic;
using LormeNix.Foundation.Units;

namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// The loads applied to one member.
    /// </summary>
    public interface ILoadingContainer
    {
        IEnumerable<IConcentratedLoad> GetConcentratedLoads();

        IEnumerable<IDistributedLoad> GetDistributedLoads();

        // Loads on the member's other (weak) axis, axial loads, and the spacing the loads were
        // given for, which a design engine reads (part 071).
        IEnumerable<IConcentratedLoad> GetAlternateAxisConcentratedLoads();

        IEnumerable<IDistributedLoad> GetAlternateAxisDistributedLoads();

        IEnumerable<IAxialLoad> GetAxialLoads();

        float DefaultSpacing(LengthMeasurementUnit lengthUnit);
    }

    /// <summary>
    /// Loads that also carry the magnitude of the office-safe (or, on a roof, moving) live load to
    /// step along the member.
    /// </summary>
    public interface IExtendedLoadingContainer : ILoadingContainer
    {
        float OfficeSafeLoadMagnitude { get; }
    }
}
