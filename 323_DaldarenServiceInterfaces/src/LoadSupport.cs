// The load support contracts: an entity that carries loads hands out its supports, each saying
// where and how a load sits on it. Written from part 127's roof solid load support (parts 004,
// 087 and 204 implement them too); only the members and values their callers name.
namespace Daldaren.ServiceInterfaces
{
    using System.Collections.Generic;
    using Daldaren.Engineering;
    using Daldaren.Geometry;

    /// <summary>
    /// An entity that loads can be put on, through its load supports.
    /// </summary>
    public interface IAllowLoad
    {
        IEnumerable<ILoadSupport> LoadSupportingObjects { get; }
    }

    /// <summary>
    /// One surface of an entity that carries loads: its outline in plan, the height a load sits
    /// at, and the loads it accepts.
    /// </summary>
    public interface ILoadSupport
    {
        /// <summary>
        /// Whether the support may be merged with others at one height (given out).
        /// </summary>
        bool CanBeMerged(out float lowerHeightResult);

        /// <summary>
        /// The height of a load at the plan location; with checkBoundary, a location outside the
        /// support's outline gets 0.
        /// </summary>
        float GetLoadZValue(FPoint location2D, bool checkBoundary);

        SupportingObjectCategories GetSupportingObjectCategory { get; }

        string SupportName { get; }

        PolygonN Polygon { get; }

        IAllowLoad SupportingEntity { get; }

        int ID { get; }

        float DisplayOrderValue { get; }

        ChordTypes ApplicationLocation { get; }

        bool SupportsLoadOrientation(LoadOrientations loadOrientation);
    }

    /// <summary>
    /// A load support that takes line loads.
    /// </summary>
    public interface ILineLoadSupport : ILoadSupport
    {
        /// <summary>
        /// The height a line load takes on the support (its top).
        /// </summary>
        float DefaultHeight { get; }
    }

    /// <summary>
    /// A load support that takes point loads.
    /// </summary>
    public interface IPointLoadSupport : ILoadSupport
    {
        /// <summary>
        /// The height a point load takes on the support (its top).
        /// </summary>
        float DefaultHeight { get; }
    }

    /// <summary>
    /// A load support that takes area loads (part 006's floor truss).
    /// </summary>
    public interface IAreaLoadSupport : ILoadSupport
    {
    }

    /// <summary>
    /// The kind of entity a load support belongs to.
    /// </summary>
    public enum SupportingObjectCategories
    {
        Parts,
        // Beams and joists (parts 004 and 087).
        HorizontalFraming,
        // Part 204's headers.
        Header,
    }

    /// <summary>
    /// How a load is laid on its support.
    /// </summary>
    public enum LoadOrientations
    {
        ProjectedOnPanel,
        // Straight down (parts 087 and 204).
        Vertical,
        // Part 004's outlooker truss: the ways a load on a top chord acts.
        TopChordDownward,
        TopChordUpward,
        TopChordInward,
        TopChordOutward,
    }
}
