using System.Collections.Generic;
using Daldaren.Geometry;

// The structural and floor-zone contracts that no part declares: written from their callers (part
// 333's floor utilities), with only the members they call.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A load-carrying member of the model (joist, beam, truss).
    /// </summary>
    public partial interface IStructural : IEntity
    {
        /// <summary>
        /// The edge the member is laid out from.
        /// </summary>
        LineSeg3D ReferenceEdge { get; }

        /// <summary>
        /// The member's outline in plan.
        /// </summary>
        PolygonN PlanPolygon { get; }
    }

    /// <summary>
    /// A straight structural, with its two long sides in plan.
    /// </summary>
    public partial interface ILinearStructural : IStructural
    {
        LineSeg LeftSide { get; }

        LineSeg RightSide { get; }
    }

    /// <summary>
    /// A structural with cut webs (an I-joist, an open-web member).
    /// </summary>
    public interface IContainCutMember
    {
        /// <summary>
        /// The segments of its webs in plan.
        /// </summary>
        IEnumerable<LineSeg> GetMemberWebSegments();
    }

    /// <summary>
    /// A connection (hanger, connector) between two structurals.
    /// </summary>
    public partial interface IConnectionObject
    {
        /// <summary>
        /// The structural that carries the other.
        /// </summary>
        IStructural Supporter { get; }

        /// <summary>
        /// Whether the connector has a volume (is drawn as a body rather than a plate).
        /// </summary>
        bool IsVoluminous();
    }
}

namespace Daldaren.ServiceInterfaces.LateralAnalysis
{
    /// <summary>
    /// The kinds of framing zones.
    /// </summary>
    public enum FramingZoneType
    {
        Floor,
        Roof,
        Wall
    }

    /// <summary>
    /// A zone of the framing that the lateral analysis treats as one diaphragm.
    /// </summary>
    public interface IFramingZone
    {
        FramingZoneType ZoneType { get; }
    }

    /// <summary>
    /// A zone of a diaphragm's nailing, held by a framing zone.
    /// </summary>
    public interface INailingZone
    {
    }
}
