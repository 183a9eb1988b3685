using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.ServiceManager.PanelLifting
{
    /// <summary>
    /// A panel that takes lifting points (part 204's wood wall): its lifting settings and their
    /// view, the direction the points are laid along (none when the panel can't be lifted), its
    /// elevation outline and transforms, the entities dragged with it, and where a point lies.
    /// </summary>
    public interface IPanelLifting
    {
        IPanelLiftingProperties Properties { get; set; }

        DisplayPropertiesBase DisplayProperties { get; }

        LineSeg ParentDirection { get; }

        float DeckingDepth { get; }

        Transform GetPanelElevTransform();

        Transform GetPanelElevReverseTransform();

        PolygonN PanelPolygon { get; }

        IEnumerable<IEntity> AssociatedEntities { get; }

        /// <summary>Where the point lies in the view; null when the view gives no place.</summary>
        LiftPointLocationInfo CalculateLocationInfo(ViewType viewType, ILiftingPoint point);
    }

    /// <summary>A lifting point drawn on a panel: its centre (elevation x, y) and where it lies.</summary>
    public interface ILiftingPoint
    {
        Point3D Center { get; }

        LiftPointLocationInfo CalculateLocationInfo();

        /// <summary>The radius of a round hole, and the width and length of another (part 021's
        /// floor panel export writes them).</summary>
        float Radius { get; }

        float Width { get; }

        float Length { get; }

        ILiftingPointProperties Properties { get; }

        /// <summary>The diameter of a round hole (twice its radius; part 185 writes it).</summary>
        float Diameter { get; }
    }

    /// <summary>A lifting point's settings: the shape of the hole bored at its top.</summary>
    public interface ILiftingPointProperties
    {
        Daldaren.Shared.DisplayProperties.LiftingPointShape TopHoleShape { get; }

        /// <summary>How many holes the point is bored with (part 185 writes it).</summary>
        int NumberOfHoles { get; }
    }

    /// <summary>An entity that a panel holds for its lifting (a lifting point, a centre of gravity).</summary>
    public interface IPanelLiftingEntity
    {
    }

    /// <summary>
    /// A panel's centre of gravity: the plan-space centre, and the elevation point the panel sets
    /// from it when the entity is added (part 204's WoodWall.AddPanelLiftingEntity).
    /// </summary>
    public interface ICenterOfGravity
    {
        Point3D Center { get; }

        FPoint ElevationCentrePoint { get; set; }
    }

    /// <summary>Where a lifting point lies: on what, the entity it lies over, and its angle.</summary>
    public class LiftPointLocationInfo
    {
        public enum LocationType
        {
            OnMemberFace
        }

        public LiftPointLocationInfo(LocationType location, IEntity entityOver, float angle)
        {
            Location = location;
            EntityOver = entityOver;
            Angle = angle;
        }

        public LocationType Location { get; }

        public IEntity EntityOver { get; }

        public float Angle { get; }

        /// <summary>Whether the point lies outside its panel (part 021's floor panel export leaves
        /// such a point out).</summary>
        public bool IsOutOfBounds { get; set; }

        /// <summary>The places the point gives on its panel (one for each hole); none when the
        /// point's centre is its only place.</summary>
        public List<FPoint> Points { get; } = new List<FPoint>();
    }
}

namespace Daldaren.ServiceInterfaces.AddIn_Interfaces
{
    /// <summary>An entity whose bill of materials may need a licence option (a panelized wall).</summary>
    public interface IValidBOMLicensing
    {
        bool IsBOMLicensed { get; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity that the 3D view checks from inside (part 204's wood wall declares it); no member
    /// of it is called.
    /// </summary>
    public interface ICheck3DInterior
    {
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>The shape of a lifting point's hole.</summary>
    public enum LiftingPointShape
    {
        Round,
        Obround
    }
}
