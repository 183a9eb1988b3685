using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.Analogs;
using LormeNix.Analogs.Analysis;
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using Line = Daldaren.Shared.DrawingPrimitives.Line;

// What part 215's truss design drawing utility draws of a truss design's entities in its elevation
// (TrussDesignDrawingUtility.cs): the wood members' labels, web members, the analog's joints and
// members, the loads' contract, the truss's linkage and the design state masks. Written from that
// caller; no part holds them.
namespace Daldaren.Entity
{
    /// <summary>A load of a truss design drawn in its elevation (selectable at load case 1).</summary>
    public interface ITrussDesignLoad : IEntity
    {
        ILoadDesignResultItem LoadDesignResultItem { get; }
    }

    public partial class TrussDesignMember
    {
        /// <summary>
        /// The member's label primitives under the masks, at the place and angle, its text aligned so
        /// (the repair scab draws its own text); the group that holds them.
        /// </summary>
        protected virtual GroupPrimitive DrawLabel(GroupPrimitive gp, Mask switchMask, Mask colorMask, PointF location, float angle = 0,
            LabelProperties.HJustification horizontalJustification = LabelProperties.HJustification.Center,
            LabelProperties.VJustification verticalJustification = LabelProperties.VJustification.Center)
        {
            return AddLabelPrimitives(gp.Primitives, EntityName, switchMask, colorMask, location, angle, horizontalJustification, verticalJustification);
        }

        /// <summary>
        /// Adds a group holding the text (the member label font of the truss's job, else the default
        /// font) to the primitives, and gives it back.
        /// </summary>
        protected GroupPrimitive AddLabelPrimitives(PrimitiveBuffer primitives, string text, Mask switchMask, Mask colorMask, PointF location, float angle,
            LabelProperties.HJustification horizontalJustification, LabelProperties.VJustification verticalJustification)
        {
            OptiFont font = ((ParentTrussProfile?.ContainingJob?.CreatePropertiesFromType(typeof(DisplayTrussElevationMemberLabelSettings)) as ILabelSettings)?.Font) ?? OptiFont.DefaultFont;
            TextJustificationStyles horizontal = horizontalJustification == LabelProperties.HJustification.Left ? TextJustificationStyles.Left
                : horizontalJustification == LabelProperties.HJustification.Right ? TextJustificationStyles.Right : TextJustificationStyles.Center;
            TextVerticalJustificationStyles vertical = verticalJustification == LabelProperties.VJustification.Top ? TextVerticalJustificationStyles.Top
                : verticalJustification == LabelProperties.VJustification.Bottom || verticalJustification == LabelProperties.VJustification.Baseline ? TextVerticalJustificationStyles.Bottom
                : TextVerticalJustificationStyles.Center;
            var label = new GroupPrimitive(ID);
            var textString = new TextString(switchMask, font.Size, location, text, angle, FontStyle.Regular, horizontal, true, vertical, font.Name)
            {
                ColorMask = colorMask
            };
            label.Primitives.Add(textString);
            label.SetMaskFromPrimitives();
            primitives.Add(label);
            return label;
        }
    }

    public partial class TrussDesignWoodMember
    {
        /// <summary>
        /// Whether the member lies in a foldable truss's field gap: a wood member that folds for
        /// shipping (its label and height are left out while the truss is drawn folded down).
        /// </summary>
        public static bool UseAsFieldGapMember(ITrussMember member)
        {
            return member is IWoodMember wood && wood.IsFoldableMember;
        }

        /// <summary>The member's outline in the elevation (structure coordinates).</summary>
        public PolygonN GetPolygon()
        {
            return SimplePolygon;
        }

        /// <summary>
        /// Draws the member's name at the middle of its reference segment, along it (read left to
        /// right or upwards); the label's group and place come back.
        /// </summary>
        public void DrawMemberLabel(GroupPrimitive gp, ViewType viewType, PolygonN poly, DrawingBufferArgs args, out GroupPrimitive labelGroupPrimitive, out FPoint labelLocation)
        {
            LineSeg reference = ReferenceSegment;
            float angle = 0f;
            if (reference != null)
            {
                labelLocation = reference.MidPoint;
                angle = reference.FindAngleToHorizontal();
                if (angle > (float)(Math.PI / 2) + Units.ToleranceAngle)
                    angle -= (float)Math.PI;
                else if (angle <= -(float)(Math.PI / 2) + Units.ToleranceAngle)
                    angle += (float)Math.PI;
            }
            else
            {
                FPoint[] points = poly.Points;
                labelLocation = new FPoint((points.Min(p => p.X) + points.Max(p => p.X)) / 2f, (points.Min(p => p.Y) + points.Max(p => p.Y)) / 2f);
            }
            Mask mask = FamilyType.Elevation.MaskDetail(TrussElevationLineID.MemberLabels);
            labelGroupPrimitive = DrawLabel(gp, mask, mask, labelLocation, (float)(angle * 180.0 / Math.PI));
        }
    }

    /// <summary>A web member of a truss design (duplicate web names are labelled once).</summary>
    [Serializable]
    public class TrussDesignWebMember : TrussDesignWoodMember
    {
        public TrussDesignWebMember(ITrussProfile parentTrussProfile, ITrussMember member)
            : base(parentTrussProfile, member)
        {
        }
    }

    /// <summary>The analog's members as the elevation draws them: a line between their joints.</summary>
    public static class TrussDesignAnalogMember
    {
        public static void DrawElevation(GroupPrimitive gp, ITrussProfile trussProfile, IEngrMember member)
        {
            if (gp == null || trussProfile == null || member?.StartJoint == null || member.EndJoint == null)
                return;
            FPoint offset = trussProfile.MessyOffset + trussProfile.CapOriginOffset;
            Mask mask = FamilyType.Elevation.MaskDetail(TrussElevationLineID.AnalogMembers);
            gp.Primitives.Add(new Line(mask, member.StartJoint.Point.ToStructurePoint(FPoint.NewInstance, offset),
                                             member.EndJoint.Point.ToStructurePoint(FPoint.NewInstance, offset)));
        }
    }

    public partial class TrussDesignJoint
    {
        /// <summary>Draws the analog joint as a small circle at its place in the elevation.</summary>
        public static void DrawElevation(GroupPrimitive gp, IJoint2 joint, ITrussProfile trussProfile)
        {
            if (gp == null || joint == null || trussProfile == null)
                return;
            FPoint offset = trussProfile.MessyOffset + trussProfile.CapOriginOffset;
            Mask mask = FamilyType.Elevation.MaskDetail(TrussElevationLineID.AnalogJoints);
            gp.Primitives.Add(new Circle(mask, joint.Point.ToStructurePoint(FPoint.NewInstance, offset), Units.TolTwoInchToInternal / 2f));
        }
    }

    public partial class TrussDesignITruss
    {
        /// <summary>How a truss's design is linked to the model.</summary>
        public enum ModelLinkageStatus
        {
            NotDesigned,
            Linked,
            LinkedCapOnly,
            LinkedBaseOnly,
            Unlinked
        }

        /// <summary>
        /// The truss's linkage: none without a design, unlinked where its design says so, else linked.
        /// </summary>
        public ModelLinkageStatus ModelLinkageEnum
        {
            get
            {
                if (TrussDesign == null)
                    return ModelLinkageStatus.NotDesigned;
                return TrussDesign.IsUnlinkedTruss ? ModelLinkageStatus.Unlinked : ModelLinkageStatus.Linked;
            }
        }
    }

    /// <summary>The families of a truss design's state lines (their own switches).</summary>
    public enum DesignFamily
    {
        State
    }

    /// <summary>The state lines of a truss design: warnings and failures shown beside it.</summary>
    public enum DesignStateLineIDs
    {
        DpemConnectorBailoutWarning,
        TrussFailedDesignCode
    }
}

namespace Daldaren.ServiceInterfaces
{
    /// <summary>The extents of a truss's elevation (part 215's design overlay is placed by them).</summary>
    public static class TrussProfileElevationExtents
    {
        /// <summary>
        /// The box around the truss's profile, grown where asked by its design members' outlines
        /// (a foldable truss's members as drawn).
        /// </summary>
        public static FRect GetElevationViewExtents(this ITrussProfile trussProfile, bool includeDesignMembers, bool isFoldableTruss)
        {
            FRect extents = trussProfile.ProfileExtents;
            if (!includeDesignMembers || trussProfile.TrussDesignEntities == null)
                return extents;
            foreach (Daldaren.Entity.TrussDesignMember member in trussProfile.TrussDesignEntities.OfType<Daldaren.Entity.TrussDesignMember>())
            {
                PolygonN outline = member.SimplePolygon;
                if (outline.NumPoints == 0)
                    continue;
                FPoint[] points = outline.Points;
                FRect box = new FRect(points.Min(p => p.X), points.Max(p => p.Y), points.Max(p => p.X), points.Min(p => p.Y));
                extents = extents == null ? box : new FRect(Math.Min(extents.Left, box.Left), Math.Max(extents.Top, box.Top),
                                                            Math.Max(extents.Right, box.Right), Math.Min(extents.Bottom, box.Bottom));
            }
            return extents;
        }
    }
}

namespace Daldaren.Engineering
{
    /// <summary>A text that other texts are kept off (a member label, moved along its member).</summary>
    public interface ICauseTextCollision
    {
        /// <summary>The text's box in the elevation.</summary>
        RectangleF Bounds { get; }

        /// <summary>Moves the text by the distance along its member; false where it would leave it.</summary>
        bool MoveAlong(float distance);
    }

    /// <summary>A member's label, which slides along the member's reference segment to clear others.</summary>
    public class MemberLabelCollisionObject : ICauseTextCollision
    {
        private readonly GroupPrimitive label;
        private readonly LineSeg referenceSegment;
        private float moved;

        public MemberLabelCollisionObject(GroupPrimitive label, LineSeg referenceSegment, FPoint location)
        {
            this.label = label;
            this.referenceSegment = referenceSegment;
            Location = location;
        }

        public FPoint Location { get; private set; }

        public RectangleF Bounds => label == null ? RectangleF.Empty : label.WorldBounds();

        public bool MoveAlong(float distance)
        {
            if (label == null || referenceSegment == null)
                return false;
            float half = referenceSegment.Length() / 2f;
            if (Math.Abs(moved + distance) > half)
                return false;
            float length = referenceSegment.Length();
            if (length <= 0f)
                return false;
            float dx = (referenceSegment.EndPoint.X - referenceSegment.StartPoint.X) / length * distance;
            float dy = (referenceSegment.EndPoint.Y - referenceSegment.StartPoint.Y) / length * distance;
            foreach (TextString text in label.Primitives.OfType<TextString>())
                text.AdjustLocation(new FPoint(dx, dy));
            Location = new FPoint(Location.X + dx, Location.Y + dy);
            moved += distance;
            return true;
        }

        /// <summary>
        /// Keeps the labels off each other: in turn, a label that overlaps one before it moves along
        /// its member, a label's height at a time, one way then the other, until it is clear or can
        /// go no further (then it goes back where it was).
        /// </summary>
        public static void RunCollision(List<ICauseTextCollision> labels)
        {
            var placed = new List<ICauseTextCollision>();
            foreach (ICauseTextCollision current in labels)
            {
                float step = Math.Max(current.Bounds.Height, Units.TolTwoInchToInternal / 2f);
                float offset = 0f;
                for (int i = 1; Overlaps(current, placed) && i <= 40; i++)
                {
                    // 1, -1, 2, -2, ... steps from the start.
                    float target = (i % 2 == 1 ? 1 : -1) * ((i + 1) / 2) * step;
                    if (current.MoveAlong(target - offset))
                        offset = target;
                }
                if (Overlaps(current, placed) && offset != 0f)
                    current.MoveAlong(-offset);
                placed.Add(current);
            }
        }

        private static bool Overlaps(ICauseTextCollision label, List<ICauseTextCollision> others)
        {
            RectangleF bounds = label.Bounds;
            return !bounds.IsEmpty && others.Any(other => other.Bounds.IntersectsWith(bounds));
        }
    }

    /// <summary>Draws the numbers of a truss's joints below them in its elevation.</summary>
    public class JointLabelDrawer
    {
        private readonly ITrussProfile trussProfile;
        private readonly float defaultMaterialDepth;

        public JointLabelDrawer(ITrussProfile trussProfile, float defaultMaterialDepth)
        {
            this.trussProfile = trussProfile;
            this.defaultMaterialDepth = defaultMaterialDepth;
        }

        /// <summary>
        /// Each joint's number (its id) a member depth below the joint, in the joint label font.
        /// </summary>
        public void DrawJointLabels(GroupPrimitive buffer, IEnumerable<IJoint2> joints, DrawingBufferArgs args)
        {
            if (buffer == null || joints == null)
                return;
            OptiFont font = new TrussElevationJointLabelSettings().Font ?? OptiFont.DefaultFont;
            FPoint offset = trussProfile.MessyOffset + trussProfile.CapOriginOffset;
            Mask mask = FamilyType.Elevation.MaskDetail(Daldaren.Entity.TrussElevationLineID.JointLabels);
            foreach (IJoint2 joint in joints.Where(j => j != null))
            {
                FPoint at = joint.Point.ToStructurePoint(FPoint.NewInstance, offset);
                var text = new TextString(mask, font.Size, new PointF(at.X, at.Y - defaultMaterialDepth), joint.iID.ToString(), 0f,
                    FontStyle.Regular, TextJustificationStyles.Center, true, TextVerticalJustificationStyles.Top, font.Name);
                text.SnapTypes = Primitive.SnapType.None;
                buffer.Primitives.Add(text);
            }
        }
    }
}
