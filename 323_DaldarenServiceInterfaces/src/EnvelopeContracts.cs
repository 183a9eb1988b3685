using System.Collections.Generic;
using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// What a slice of the building envelope is (part 134's envelope generator).
    /// </summary>
    public enum BuildingSliceType
    {
        Invalid,
        Structural,
        Buffer,
        Overhang
    }

    /// <summary>
    /// What obstructs the load (snow drift) on a roof (part 134).
    /// </summary>
    public enum LoadObstructionType
    {
        Parapet
    }

    /// <summary>
    /// An obstruction of the roof load found by the envelope generator (part 134).
    /// </summary>
    public interface IEnvelopeLoadObstructionInfo
    {
        LoadObstructionType ObstructionType { get; }

        PolygonN Polygon { get; }

        IEnumerable<IEntity> Entities { get; }

        LineSeg Segment { get; }

        float MaxHeight { get; set; }

        bool ForDriftOnly { get; }

        LineSeg DirectionLine { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A polygon of the building's envelope and the entities that carry it (part 134's envelope
    /// generator makes the kinds below).
    /// </summary>
    public interface IEnvelopePolygon
    {
        Polygon3DImmutable Polygon { get; }

        EntityCollection Supporters { get; }
    }

    public interface IVerticalEnvelopePolygon : IEnvelopePolygon
    {
    }

    public interface IHorizontalEnvelopePolygon : IEnvelopePolygon
    {
    }

    public interface IInternalEnvelopePolygon : IEnvelopePolygon
    {
    }

    public interface IInternalVerticalEnvelopePolygon : IEnvelopePolygon
    {
    }

    /// <summary>
    /// The part of a roof plane that overhangs the structure under it.
    /// </summary>
    public interface IRoofPlaneOverhangEnvelopePolygon : IEnvelopePolygon
    {
    }

    /// <summary>
    /// An overhang of the structure at a slice of the building.
    /// </summary>
    public interface IStructureOverhangEnvelopePolygon : IEnvelopePolygon
    {
    }

    /// <summary>
    /// An obstruction of the load on a roof envelope polygon.
    /// </summary>
    public interface IEnvelopeLoadObstruction
    {
    }

    /// <summary>
    /// An obstruction found along one geometric line of a roof, merged with its neighbours while
    /// the envelope generator walks the line.
    /// </summary>
    public interface IGeometriLineLoadObstruction
    {
        LoadObstructionType TypeOfLoadObstruction { get; }

        IEnumerable<IEntity> Entities { get; }

        void AddEntities(IEnumerable<IEntity> entities);

        LineSeg Segment { get; set; }

        float MaxHeight { get; set; }

        LineSeg DirectionLine { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    using Daldaren.Entity;

    /// <summary>
    /// A roof plane that carries a roof decking: what the envelope generator reads of it.
    /// </summary>
    public interface IHaveRoofDecking
    {
        IStructural Deck { get; }

        Plane3D PlaneEqn { get; }

        float Pitch { get; }

        bool IsHorizontal { get; }

        LineEq3D DelimitingLine { get; }

        /// <summary>
        /// The plane's tag line in plan and a point of the plane inside it, up the slope.
        /// </summary>
        LineSeg TagBaseLineSeg { get; }

        FPoint TagPolyPt { get; }

        TrussSetGeometricLineCollection GeometricLines { get; }
    }

    /// <summary>
    /// The decking of a roof plane.
    /// </summary>
    public interface IRoofDecking : IStructural
    {
        IPlane Plane { get; }

        Plane3D PlaneEqn { get; }
    }

    /// <summary>
    /// A deck in which lower decks cut holes (the plane hole maker's input).
    /// </summary>
    public interface IHoleInPlane : IEntity
    {
        Point3D[] HoleCutPolygon { get; }

        Plane3D HolePlaneEqn { get; }
    }

    /// <summary>
    /// What the plane hole maker finds: the systems of overlapping decks, each parent's children
    /// and the pieces of a parent that its children tessellate.
    /// </summary>
    public interface IPlaneHoleData
    {
        IEnumerable<HashSet<IHoleInPlane>> PlaneSystems { get; }

        Dictionary<IHoleInPlane, HashSet<IHoleInPlane>> ChildSystems { get; }

        Dictionary<IHoleInPlane, IList<PolygonN>> ChildTessellations { get; }
    }
}
