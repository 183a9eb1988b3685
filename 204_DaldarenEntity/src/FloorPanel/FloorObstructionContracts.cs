using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

// The floor's obstructions, openings and connectors that a floor panel's exports read (part 021's
// FloorPanelObjectsHelpers routes and clips them against the panel), which no part declares.
// Written from their callers, with only the members called.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of an obstruction through a floor (a duct, a pipe, a post): the shape of its
    /// cross section and its size.
    /// </summary>
    public class ObstructionProperties
    {
        /// <summary>The shape of an obstruction's cross section.</summary>
        public enum ObstructionCrossSection
        {
            Rectangular,
            Circular,
            Elliptical
        }

        public ObstructionCrossSection CrossSection { get; set; }

        /// <summary>The diameter of a round cross section (the width of an elliptical one).</summary>
        public float Diameter { get; set; }

        /// <summary>Half the diameter.</summary>
        public float Radius
        {
            get { return Diameter / 2f; }
        }
    }

    /// <summary>
    /// The settings of an obstruction that stands upright through the floor: its cross section
    /// turned by an angle about its axis.
    /// </summary>
    public class VerticalObstructionProperties : ObstructionProperties
    {
        /// <summary>How far the cross section is turned about the obstruction's axis.</summary>
        public float Angle { get; set; }
    }
}

namespace Daldaren.Entity
{
    /// <summary>
    /// An obstruction that a floor's members and decking are kept clear of: its settings (its
    /// outline, axis and label are the structural's).
    /// </summary>
    public interface IObstruction : IStructural
    {
        ObstructionProperties Properties { get; }
    }

    /// <summary>An obstruction that stands upright through the floor, at a point in plan.</summary>
    public interface IVerticalObstruction : IObstruction
    {
        /// <summary>The point in plan that the obstruction's axis stands on.</summary>
        FPoint Location { get; }
    }

    /// <summary>An opening cut through a floor.</summary>
    public interface IFloorOpening : IStructural
    {
        /// <summary>The opening's outline in plan.</summary>
        PolygonN GetPolygon();

        /// <summary>Whether the floor's decking is cut away over the opening.</summary>
        bool ExcludeFloorDecking { get; }
    }

    /// <summary>
    /// A connector (a hanger) whose geometry follows the bearings it stands on: those bearings,
    /// its product, where it is and how it hangs.
    /// </summary>
    public interface IAllowConnectorGeomBearingUpdate : IEntity
    {
        IBearing[] MyBearings { get; }

        string Product { get; }

        Point3D Location { get; }

        Daldaren.Shared.DisplayProperties.ConnectorType ConnectorType { get; }
    }
}
