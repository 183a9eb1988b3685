using System.Collections.Generic;

namespace Lormenix.Design
{
    /// <summary>
    /// A concentrated side load location: where and what it is, the in-plane shear threshold used
    /// there, and the governing fastener assemblies.
    /// </summary>
    public interface IConcentratedSideLoadInfo
    {
        float Location { get; }

        string Label { get; }

        float Threshold { get; }

        IEnumerable<ISolution> Solutions { get; }
    }
}
