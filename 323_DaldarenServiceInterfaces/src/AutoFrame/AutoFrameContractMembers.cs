using System;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.DependencyTracking;

// Members of built contracts that the auto-frame and fill-gap sets (part 004) call, which no part
// declares.
namespace Daldaren.Entity
{
    public partial class TrussSetGeometricLine
    {
        /// <summary>
        /// A line a roofscape recognizer looks for, with no segment yet: its name in the rules ("v1"),
        /// the kind of its recognizer entity (taken by number, as part 088 converts the two kinds) and
        /// whether the auto-frame may take it again.
        /// </summary>
        public TrussSetGeometricLine(string name, Enum recognizerKind, bool reuseInAutoframe)
        {
            Name = name;
            LineType = (RoofLineType)Convert.ToInt32(recognizerKind);
            ReuseInAutoframe = reuseInAutoframe;
        }

        /// <summary>
        /// A copy of the roof line (its own segment, the same planes and kind).
        /// </summary>
        public TrussSetGeometricLine(TrussSetGeometricLine source)
            : this(new LineSeg3D(source.Segment), source.PlaneRef1, source.PlaneRef2)
        {
            LineType = source.LineType;
        }

        /// <summary>
        /// Whether one of the line's planes is among the changed entities.
        /// </summary>
        public bool DependenciesChanged(IEntityChangeToken[] changes)
        {
            foreach (IEntityChangeToken change in changes)
            {
                if (change.EntityChanged != null && (change.EntityChanged == PlaneRef1 || change.EntityChanged == PlaneRef2))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Puts the planes that stand in for the line's planes in their place: Continue when one was
        /// replaced, InvalidDependency when a stand-in is not a plane, Unchanged when none was mapped.
        /// </summary>
        public DependencyReplacementResult ReplaceDependencies(DependencyMap dependencyMap)
        {
            DependencyReplacementResult result = DependencyReplacementResult.Unchanged;
            if (dependencyMap.Contains(PlaneRef1))
            {
                PlaneRef1 = dependencyMap[PlaneRef1] as IPlane;
                if (PlaneRef1 == null)
                    return DependencyReplacementResult.InvalidDependency;
                result = DependencyReplacementResult.Continue;
            }
            if (dependencyMap.Contains(PlaneRef2))
            {
                PlaneRef2 = dependencyMap[PlaneRef2] as IPlane;
                if (PlaneRef2 == null)
                    return DependencyReplacementResult.InvalidDependency;
                result = DependencyReplacementResult.Continue;
            }
            return result;
        }
    }
}

namespace Daldaren.ServiceInterfaces
{
    using System.Collections.Generic;
    using Daldaren.Shared;

    public partial interface IEntityContainer
    {
        /// <summary>
        /// The entities the container holds itself.
        /// </summary>
        EntityCollection InternalEntities { get; }
    }

    public partial interface IPlane
    {
        /// <summary>
        /// The entity line the plane was put in from.
        /// </summary>
        EntitySegment DefiningItem { get; }

        /// <summary>
        /// The planes that clip this one.
        /// </summary>
        List<PlaneReference> ClippingPlanes { get; }

        /// <summary>
        /// Takes the decking material off the plane.
        /// </summary>
        void RemoveDeckingMaterial();
    }

    /// <summary>
    /// A reference to a plane through the entity line that picks it.
    /// </summary>
    public partial class PlaneReference : EntitySegment
    {
        public PlaneReference(EntitySegment segment)
            : base(segment.Entity, segment.LocalMask, segment.Index, segment.ViewType)
        {
        }

        /// <summary>
        /// The plane referred to, or null when the entity is not a plane.
        /// </summary>
        public IPlane ValidPlane
        {
            get { return Entity as IPlane; }
        }
    }

    /// <summary>
    /// An entity a plane can be put in from (part 088 asks it for the opposite line); part 004's
    /// auto-frame sets only tell it apart.
    /// </summary>
    public partial interface IAllowPlaneInput
    {
    }

    /// <summary>
    /// An entity a ledger can be put in from (a wall's sheet zone, a floor truss); a sheet zone
    /// hands the ledger on to its holder when the holder takes ledgers. Part 088 sets a ledger's
    /// linked entity by it.
    /// </summary>
    public interface IAllowLedgerInput
    {
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    public partial class PropertiesPlane
    {
        /// <summary>
        /// Whether the plane is the primary one of its kind where it stands.
        /// </summary>
        public bool IsPrimary { get; set; }
    }
}

namespace Daldaren.Entity
{
    /// <summary>
    /// The kinds of roof line (part 004 names the overhangs and the ridge).
    /// </summary>
    public enum RoofLineType
    {
        FrontOverhang,
        BackOverhang,
        Ridge,
        // The overhang edges that part 134's envelope generator reads.
        GableRakedOverhang,
        JackOverhang,
        ChordOverhang,
        EaveOverhang,
        PlaneOverhang,
        // The lines inside a truss set that part 202's roof truss reads: where two of its planes
        // meet, a hip or valley, and a plane's own internal rafter line.
        Intersection,
        HipValley,
        IndividualPlaneInternalRafter,
        // The edge of a plane set on top of another roof, where part 004's eave fascia stops.
        SETTOPROOF,
        // Part 088's auto-frame: the overhangs (horizontal, raked, vertical, inclined), the fascia,
        // valley, room and filler lines, the outlooker lines, the lines of non-vertical planes, and
        // the kind of a line the user deselected.
        Overhang,
        OverhangHorizontal,
        OverhangRaked,
        OverhangVertical,
        RakedOverhang,
        InclinedOverhangLine,
        Fascia,
        Valley,
        RoomLine,
        FillerRoofLine,
        OutLookerRoofLine,
        SrfsNonVerticalPlane,
        Deselect,
        // The kinds of line a roofscape recognizer's entity stands for (Daldaren.Autoframe's
        // TrussEntityType, numbered as these): part 088 makes the lines a recognizer looks for with
        // its entities' kinds, and names and matches lines by their kind's number.
        Vertex,
        Line,
        ConvexVertical,
        ExplicitHorizontal,
        ConcaveSloped,
        EveEdge,
        FlatRoof,
        // Part 185's truss set lines (appended, so the numbers above stay): a hip, a gable end, and
        // the eave of an attic.
        Hip,
        Gable,
        EaveAttic
    }

    /// <summary>
    /// A roof line is a named geometric entity of its truss set (the recognizer names it, as "v1").
    /// </summary>
    public partial class TrussSetGeometricLine : TrussSetGeometricEntity
    {
        public RoofLineType LineType { get; set; }

        /// <summary>
        /// Whether the auto-frame may take the line again for another roofscape.
        /// </summary>
        public bool ReuseInAutoframe { get; set; }

        /// <summary>
        /// The line as an entity segment of no entity (its segment in space).
        /// </summary>
        public EntitySegment EntitySegment
        {
            get { return EntitySegment.CreateAbsoluteEntitySegment(Segment); }
        }
    }
}
