using System.Collections.Generic;

namespace Lormenix.Design
{
    /// <summary>
    /// The fastener assemblies that join the plies of a multi-ply member: those that hold along
    /// the whole member, and those that govern at each concentrated side load.
    /// </summary>
    public interface IPlyToPlySolution
    {
        IEnumerable<ISolution> GeneralSolutions { get; }

        IEnumerable<IConcentratedSideLoadInfo> ConcentratedSideLoads { get; }
    }
}
