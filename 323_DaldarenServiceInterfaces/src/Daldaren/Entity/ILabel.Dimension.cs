using System.Drawing;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;

// The label members that part 196's dimensions call on their labels (written from their callers;
// no part declares them).
namespace Daldaren.Entity
{
    public partial interface ILabel
    {
        /// <summary>Where the label's text stands, its anchor on its entity, and its text's angle.</summary>
        FPoint Location { get; }

        FPoint Anchor { get; }

        float TextAngle { get; set; }

        /// <summary>The outline of the label's text.</summary>
        Polygon4 TextPoly { get; }

        OptiFont Font { get; }

        LabelProperties.HJustification HJust { get; set; }

        LabelProperties.VJustification VJust { get; set; }

        /// <summary>The ends of the leader from the anchor to the text.</summary>
        FPoint LeaderStartPt { get; set; }

        FPoint LeaderEndPt { get; set; }

        /// <summary>Whether the leader is drawn only when the text is far enough from the anchor.</summary>
        bool ShouldRespectLeaderDistanceCheck { get; set; }

        /// <summary>The size of the text in world units.</summary>
        SizeF CalculateWorldTextSize();

        void SetLocation(FPoint location);

        void UpdateLocation(FPoint location);

        /// <summary>Moves the label to where its entity now puts it.</summary>
        void MoveLocation();

        void UpdateOrientation(LabelProperties.HJustification hJustification, LabelProperties.VJustification vJustification);

        void CreateLeader(FPoint start, FPoint end);

        bool GeometricTransform(ITransform transform);

        /// <summary>Forgets the text size and outline worked out before.</summary>
        void ResetCache();

        /// <summary>Draws the label along the segment in the plane; its outline comes back.</summary>
        void Draw3D(GroupPrimitive group, LineSeg3D segment, Plane3D plane, out Polygon3DImmutable labelPolygon);
    }
}
