using System.Collections.Generic;

namespace Lormenix.Design
{
    // The ply-to-ply connection problems of a multi-ply member and the fastener patterns that
    // solve them, as a design engine lists them (part 071): one problem along the whole member and
    // one at each concentrated side load.

    /// <summary>
    /// A fastener assembly in a pattern of the given kind, with the capacity it gives and whether
    /// it is the one chosen.
    /// </summary>
    public interface ISolution<TPatternInfo>
    {
        IFastenerInfo FastenerInfo { get; }

        TPatternInfo PatternInfo { get; }

        float Capacity { get; }

        bool PreferredSolution { get; }
    }

    /// <summary>
    /// A connection problem and its candidate solutions.
    /// </summary>
    public interface IProblemSolutionSet<TProblemInfo, TSolution>
    {
        TProblemInfo ProblemInfo { get; }

        IEnumerable<TSolution> CandidateSolutions { get; }
    }

    /// <summary>
    /// The load a connection must carry, its load duration, and why it cannot be designed (empty
    /// when it can).
    /// </summary>
    public interface IProblemInfo
    {
        float DemandLoad { get; }

        float LoadDuration { get; }

        string DesignStatus { get; }
    }

    /// <summary>
    /// A connection problem at one place: the loads there and the load from which a connection is
    /// needed.
    /// </summary>
    public interface ILocalizedProblemInfo : IProblemInfo
    {
        float Location { get; }

        IEnumerable<ILoadTag> IncludedLoads { get; }

        float ActivationThreshold { get; }
    }

    /// <summary>
    /// A pattern along the whole member: rows of fasteners at a spacing, staggered or not.
    /// </summary>
    public interface ISpanningPatternInfo
    {
        string Name { get; }

        IEnumerable<string> Notes { get; }

        IEnumerable<IDimension> Dimensions { get; }

        int Rows { get; }

        bool Staggered { get; }

        float OnCenterSpacing { get; }
    }

    /// <summary>
    /// A pattern at one place: a number of fasteners.
    /// </summary>
    public interface ILocalizedPatternInfo : IPatternInfo
    {
    }

    /// <summary>
    /// A side load, by where it is and which face of the member it bears on.
    /// </summary>
    public interface ILoadTag
    {
        float Location { get; }

        MemberFace SideOfMember { get; }
    }

    public enum MemberFace
    {
        Top,
        Bottom,
    }
}
