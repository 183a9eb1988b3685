using System.Collections.Generic;

namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// The loads applied to one member.
    /// </summary>
    public interface ILoadingContainer
    {
        IEnumerable<IConcentratedLoad> GetConcentratedLoads();

        IEnumerable<IDistributedLoad> GetDistributedLoads();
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
