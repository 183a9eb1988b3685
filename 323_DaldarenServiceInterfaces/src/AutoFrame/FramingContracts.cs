using System;
using Daldaren.Entity;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A roof member that other framing sits on (outlookers, outlooker trusses, part 004): the depth
    /// of its top chord.
    /// </summary>
    public interface IRoofSupport
    {
        float TopChordDepth { get; }
    }

    /// <summary>
    /// The kinds of entity an elevation view tells apart, as flags (parts 004 and 006).
    /// </summary>
    [Flags]
    public enum ElevationViewAssociatedTypeFlags
    {
        None = 0,
        Framed = 1 << 0,
        Truss = 1 << 1,
        AttachedOrderableLinear = 1 << 2,
        AppliedAndBracingLoadSupportable = 1 << 3
    }

    /// <summary>
    /// An entity that tells the elevation view which kinds it is.
    /// </summary>
    public interface IElevationViewEntityTypable
    {
        ElevationViewAssociatedTypeFlags GetElevationViewTypeFlags();
    }

    /// <summary>
    /// An entity whose user loads, projected in an elevation view, land on a load support of its own.
    /// </summary>
    public interface IElevationProjectedUserLoad
    {
        ILoadSupport SupportForElevationViewProjectedLoad();
    }

    /// <summary>
    /// The roof plane edge a framing set is built from (the outlooker plane of part 004).
    /// </summary>
    public interface IPlaneReference
    {
        EntitySegment BaseEntitySegment { get; }

        bool IsLineID { get; }

        bool IsLineIDOverhang { get; }

        /// <summary>
        /// The roof plane the edge is on, while it still is one (null once the plane is gone).
        /// </summary>
        IPlane ValidPlane { get; }
    }

    /// <summary>
    /// How a framing set's members are made.
    /// </summary>
    public enum FramingSetType
    {
        Conventional
    }

    /// <summary>
    /// A set of framing made over a roof's lines (the auto-frame entity of part 004).
    /// </summary>
    public interface IFramingSet
    {
        TrussSetGeometricLineCollection RoofLines { get; }

        FramingSetType FramingSetType { get; }
    }

    /// <summary>
    /// A member that management counts as framed in the field or in the shop (part 185 reads its
    /// fabricated type).
    /// </summary>
    public interface IManagementFieldFramed
    {
        FabricatedType FabricatedType { get; }
    }

    /// <summary>
    /// An entity whose drawing notes can be shown or hidden (parts 004 and 006); no caller reads a
    /// member of it.
    /// </summary>
    public interface ISupportDrawingNoteVisibility
    {
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity that holds trusses (the auto-frame and fill-gaps sets of part 004); no caller reads a
    /// member of it.
    /// </summary>
    public interface IContainTrusses
    {
    }

    /// <summary>
    /// An entity that holds roof trusses (the auto-frame and fill-gaps sets of part 004); no caller
    /// reads a member of it.
    /// </summary>
    public interface IContainRoofTrusses
    {
    }
}

namespace Daldaren.Entity
{
    /// <summary>
    /// The ledger's display lines that the gable framing set's switch names (part 004).
    /// </summary>
    [Flags]
    public enum LedgerLineID
    {
        LedgerColor_GableEndSupport = 0x00000001
    }
}
