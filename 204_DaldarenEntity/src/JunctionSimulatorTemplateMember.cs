using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// The lines of a junction template member that place it (and that other members link to): its
    /// start and end sides across the wall, and its bottom and top.
    /// </summary>
    public enum JunctionTemplateMemberLink
    {
        Start,
        End,
        Bottom,
        Top
    }

    /// <summary>
    /// A member of a junction simulator template: a stud, block, side cutter or span clip standing
    /// on the line its start link gives, between its bottom and top links, or a rung lying on its
    /// bottom link between its start and end links. The template builds it into a polygon in the
    /// template's own coordinates (moved by the template's shift); the junction's fabrication sizes
    /// it (width and plies) and hands the wall members it made back to it. Written from its callers
    /// (part 204's junction, its fabrication template, member and helper).
    /// </summary>
    [Serializable]
    public class JunctionSimulatorTemplateMember : EntityBase, IDisplayInSimulatorMember, IBaseLinkInSimulator, IDraw, ISerializable, IJunctionTemplateMember
    {
        private JunctionSimulatorTemplateMemberProperties properties;

        private Dictionary<Enum, SimulatorLink> links = new Dictionary<Enum, SimulatorLink>();

        private float memberWidth;

        private int ply = 1;

        [NonSerialized]
        private List<Polygon4> fabricatedPolys = new List<Polygon4>();

        [NonSerialized]
        private List<IWoodWallMember> fabricatedMembers = new List<IWoodWallMember>();

        [NonSerialized]
        private bool fabricatedButNoMember;

        public JunctionSimulatorTemplateMember(JunctionSimulatorTemplateMemberProperties properties, float memberWidth)
        {
            this.properties = properties ?? new JunctionSimulatorTemplateMemberProperties();
            this.memberWidth = memberWidth;
        }

        /// <summary>A copy of the member: its settings, size and links (not what it was built into).</summary>
        public JunctionSimulatorTemplateMember(JunctionSimulatorTemplateMember toCopy)
            : base(toCopy)
        {
            properties = new JunctionSimulatorTemplateMemberProperties(toCopy.Properties);
            memberWidth = toCopy.memberWidth;
            ply = toCopy.ply;
            foreach (KeyValuePair<Enum, SimulatorLink> link in toCopy.Links)
            {
                Links[link.Key] = new SimulatorLink(link.Value);
            }
        }

        #region Settings and size

        public JunctionSimulatorTemplateMemberProperties Properties
        {
            get { return properties; }
        }

        public JunctionTemplateMemberType MemberType
        {
            get { return Properties.MemberType; }
        }

        public bool IsFlat
        {
            get { return Properties.MemberOrientation == JunctionTemplateMemberOrientation.Flat; }
        }

        /// <summary>A rung lies between its start and end links; every other kind stands.</summary>
        public bool IsHorizontal
        {
            get { return Properties.MemberType == JunctionTemplateMemberType.Rung; }
        }

        /// <summary>The width of one ply (the material's, set by the fabrication).</summary>
        public float MemberWidth
        {
            get { return memberWidth; }
            set { memberWidth = value; }
        }

        public int Ply
        {
            get { return ply; }
            set { ply = Math.Max(1, value); }
        }

        /// <summary>The member's thickness across its placing line: all its plies.</summary>
        public float TotalWidth
        {
            get { return memberWidth * ply; }
        }

        public Dictionary<Enum, SimulatorLink> Links
        {
            get { return links ?? (links = new Dictionary<Enum, SimulatorLink>()); }
        }

        public void SetLink(JunctionTemplateMemberLink linkType, SimulatorLink link)
        {
            Links[linkType] = link;
        }

        private JunctionSimulatorTemplate ParentTemplate
        {
            get { return Parent as JunctionSimulatorTemplate; }
        }

        #endregion

        #region Build state

        /// <summary>The polygons the member was last built into, in the template's coordinates.</summary>
        public List<Polygon4> FabricatedSimulatorPolys
        {
            get { return fabricatedPolys ?? (fabricatedPolys = new List<Polygon4>()); }
        }

        /// <summary>The wall members the junction made from the member.</summary>
        public List<IWoodWallMember> FabricatedMembers
        {
            get { return fabricatedMembers ?? (fabricatedMembers = new List<IWoodWallMember>()); }
        }

        /// <summary>Set by the junction when the member was placed but gave no wall member.</summary>
        public bool FabricatedButNoMember
        {
            get { return fabricatedButNoMember; }
            set { fabricatedButNoMember = value; }
        }

        public bool HasBuildInformation
        {
            get { return FabricatedSimulatorPolys.Count > 0; }
        }

        private IEnumerable<JunctionTemplateMemberLink> NeededLinks
        {
            get
            {
                yield return JunctionTemplateMemberLink.Start;
                if (IsHorizontal)
                {
                    yield return JunctionTemplateMemberLink.End;
                    yield return JunctionTemplateMemberLink.Bottom;
                }
                else
                {
                    yield return JunctionTemplateMemberLink.Bottom;
                    yield return JunctionTemplateMemberLink.Top;
                }
            }
        }

        /// <summary>Whether each link the member is placed by leads to lines.</summary>
        public bool CanMemberBeResolved()
        {
            foreach (JunctionTemplateMemberLink needed in NeededLinks)
            {
                SimulatorLink link;
                if (!Links.TryGetValue(needed, out link) || link == null || !link.CanLinkBeResolved)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Forgets what the member was built into.</summary>
        public void ResetMember()
        {
            FabricatedSimulatorPolys.Clear();
            FabricatedMembers.Clear();
            fabricatedButNoMember = false;
        }

        private LineEq LinkLine(JunctionTemplateMemberLink linkType)
        {
            SimulatorLink link;
            if (!Links.TryGetValue(linkType, out link) || link == null)
            {
                return null;
            }
            List<LineSeg> lines = link.GetLinkLines();
            return lines.Count == 0 ? null : new LineEq(lines[0]);
        }

        private float Shift
        {
            get { return ParentTemplate == null ? 0f : ParentTemplate.Shift; }
        }

        /// <summary>
        /// Builds the member's polygon from its links; false when a link leads to no line or the
        /// lines do not meet.
        /// </summary>
        public bool FabricateSimulatorMember()
        {
            FabricatedSimulatorPolys.Clear();
            if (!CanMemberBeResolved())
            {
                return false;
            }
            Polygon4 poly = IsHorizontal ? BuildRung() : BuildStanding();
            if (poly == null)
            {
                return false;
            }
            FabricatedSimulatorPolys.Add(poly);
            return true;
        }

        /// <summary>
        /// A standing member: its start line moved by the shift, the member set beside it as its
        /// horizontal justification says, cut by its bottom and top lines.
        /// </summary>
        private Polygon4 BuildStanding()
        {
            LineEq startLine = LinkLine(JunctionTemplateMemberLink.Start);
            LineEq bottomLine = LinkLine(JunctionTemplateMemberLink.Bottom);
            LineEq topLine = LinkLine(JunctionTemplateMemberLink.Top);
            FPoint bottomPoint, topPoint;
            if (!startLine.Intersect(bottomLine, out bottomPoint) || !startLine.Intersect(topLine, out topPoint))
            {
                return null;
            }
            float x = bottomPoint.X + Shift;
            float left;
            switch (Properties.HorizontalJustification)
            {
                case JunctionTemplateMemberHorizontalJustification.Right:
                    left = x - TotalWidth;
                    break;
                case JunctionTemplateMemberHorizontalJustification.Center:
                    left = x - TotalWidth / 2f;
                    break;
                default:
                    left = x;
                    break;
            }
            float right = left + TotalWidth;
            float bottom = Math.Min(bottomPoint.Y, topPoint.Y);
            float top = Math.Max(bottomPoint.Y, topPoint.Y);
            return new Polygon4(new FPoint(left, bottom), new FPoint(right, bottom), new FPoint(right, top), new FPoint(left, top));
        }

        /// <summary>
        /// A rung: from its start to its end line (both moved by the shift) along its bottom line,
        /// set on it as its vertical justification says.
        /// </summary>
        private Polygon4 BuildRung()
        {
            LineSeg location = GetRungLocationSeg();
            if (location == null)
            {
                return null;
            }
            float left = Math.Min(location[0].X, location[1].X);
            float right = Math.Max(location[0].X, location[1].X);
            float y = location[0].Y;
            float bottom;
            switch (Properties.VerticalJustification)
            {
                case JunctionTemplateMemberVerticalJustification.Top:
                    bottom = y - TotalWidth;
                    break;
                case JunctionTemplateMemberVerticalJustification.Center:
                    bottom = y - TotalWidth / 2f;
                    break;
                default:
                    bottom = y;
                    break;
            }
            float top = bottom + TotalWidth;
            return new Polygon4(new FPoint(left, bottom), new FPoint(right, bottom), new FPoint(right, top), new FPoint(left, top));
        }

        /// <summary>
        /// Where a rung lies: along its bottom line from its start to its end line, moved by the
        /// template's shift (null when the lines do not meet).
        /// </summary>
        public LineSeg GetRungLocationSeg()
        {
            LineEq startLine = LinkLine(JunctionTemplateMemberLink.Start);
            LineEq endLine = LinkLine(JunctionTemplateMemberLink.End);
            LineEq bottomLine = LinkLine(JunctionTemplateMemberLink.Bottom);
            FPoint start, end;
            if (startLine == null || endLine == null || bottomLine == null
                || !bottomLine.Intersect(startLine, out start) || !bottomLine.Intersect(endLine, out end))
            {
                return null;
            }
            return new LineSeg(new FPoint(start.X + Shift, start.Y), new FPoint(end.X + Shift, end.Y));
        }

        /// <summary>The length of a rung between its start and end lines (0 when they do not meet its line).</summary>
        public float GetRungLength()
        {
            LineSeg location = GetRungLocationSeg();
            return location == null ? 0f : location.Length();
        }

        /// <summary>
        /// The line that bounds a repeated member at the top (or bottom): its top (or bottom) link's line.
        /// </summary>
        public LineEq GetRepeatingMemberBoundingExtentLine(bool topLine)
        {
            return LinkLine(topLine ? JunctionTemplateMemberLink.Top : JunctionTemplateMemberLink.Bottom);
        }

        /// <summary>
        /// The line that bounds a single member at its start (or end): its start (or end) link's line.
        /// </summary>
        public LineEq GetSingleMemberBoundingExtentLine(bool startLine)
        {
            return LinkLine(startLine ? JunctionTemplateMemberLink.Start : JunctionTemplateMemberLink.End);
        }

        /// <summary>
        /// Where the built member starts along the wall: its left side, or, mirrored (the wall's
        /// coordinates negated), its right side negated. 0 before it is built.
        /// </summary>
        public float GetStartLocation(bool mirrored)
        {
            if (!HasBuildInformation)
            {
                return 0f;
            }
            float left = float.MaxValue, right = float.MinValue;
            foreach (Polygon4 poly in FabricatedSimulatorPolys)
            {
                left = Math.Min(left, poly.Left());
                right = Math.Max(right, poly.Right());
            }
            return mirrored ? -right : left;
        }

        #endregion

        #region IDisplayInSimulatorMember, IBaseLinkInSimulator

        public override string EntityName
        {
            get { return Properties.MemberName ?? string.Empty; }
        }

        public override string EntityTypeName
        {
            get { return Properties.MemberType.ToString(); }
        }

        public bool DependsOn(IEntity entity)
        {
            foreach (SimulatorLink link in Links.Values)
            {
                if (link != null && link.LinkedEntity == entity)
                {
                    return true;
                }
            }
            return false;
        }

        public bool CanMembersInterfere(IDisplayInSimulatorMember other)
        {
            return other != null && other != this && !DependsOn(other) && !other.DependsOn(this);
        }

        public List<PolygonN> InterferenceDetectionPolys
        {
            get
            {
                List<PolygonN> polys = new List<PolygonN>();
                foreach (Polygon4 poly in FabricatedSimulatorPolys)
                {
                    polys.Add(new PolygonN(poly));
                }
                return polys;
            }
        }

        /// <summary>A member being dragged may not link to its own sides.</summary>
        public List<SimulatorLink> GetUnlinkableLines(Enum linkBeingDragged)
        {
            List<SimulatorLink> unlinkable = new List<SimulatorLink>();
            foreach (JunctionTemplateMemberLink side in Enum.GetValues(typeof(JunctionTemplateMemberLink)))
            {
                unlinkable.Add(new SimulatorLink(this, side));
            }
            return unlinkable;
        }

        public DisplayPropertiesBase DisplayProperties
        {
            get { return new DisplayJunctionSimulatorTemplateMemberProperties(Properties); }
            set
            {
                JunctionSimulatorTemplateMemberProperties newProperties = value == null ? null : value.GetBaseProperties() as JunctionSimulatorTemplateMemberProperties;
                if (newProperties != null)
                {
                    properties = newProperties;
                    ResetMember();
                }
            }
        }

        /// <summary>The middle of each side of the built member, by the link that places that side.</summary>
        public Dictionary<Enum, FPoint> RedefineCenterPoints
        {
            get
            {
                Dictionary<Enum, FPoint> points = new Dictionary<Enum, FPoint>();
                foreach (JunctionTemplateMemberLink side in Enum.GetValues(typeof(JunctionTemplateMemberLink)))
                {
                    List<LineSeg> sides = ResolveLink(side);
                    if (sides.Count > 0)
                    {
                        points[side] = new FPoint((sides[0][0].X + sides[0][1].X) / 2f, (sides[0][0].Y + sides[0][1].Y) / 2f);
                    }
                }
                return points;
            }
        }

        /// <summary>The built member's side of the kind (none before it is built or for another kind).</summary>
        public List<LineSeg> ResolveLink(Enum linkType)
        {
            List<LineSeg> sides = new List<LineSeg>();
            if (!(linkType is JunctionTemplateMemberLink))
            {
                return sides;
            }
            foreach (Polygon4 poly in FabricatedSimulatorPolys)
            {
                switch ((JunctionTemplateMemberLink)linkType)
                {
                    case JunctionTemplateMemberLink.Start:
                        sides.Add(new LineSeg(poly.BottomLeft(), poly.TopLeft()));
                        break;
                    case JunctionTemplateMemberLink.End:
                        sides.Add(new LineSeg(poly.BottomRight(), poly.TopRight()));
                        break;
                    case JunctionTemplateMemberLink.Bottom:
                        sides.Add(new LineSeg(poly.BottomLeft(), poly.BottomRight()));
                        break;
                    case JunctionTemplateMemberLink.Top:
                        sides.Add(new LineSeg(poly.TopLeft(), poly.TopRight()));
                        break;
                }
            }
            return sides;
        }

        /// <summary>The sides of the built member that another member may link to.</summary>
        public List<HighlightInSimulator> PossibleHighlight
        {
            get
            {
                List<HighlightInSimulator> possible = new List<HighlightInSimulator>();
                foreach (Polygon4 poly in FabricatedSimulatorPolys)
                {
                    foreach (JunctionTemplateMemberLink side in Enum.GetValues(typeof(JunctionTemplateMemberLink)))
                    {
                        foreach (LineSeg seg in ResolveLink(side))
                        {
                            possible.Add(new HighlightInSimulator(seg, new SimulatorLink(this, side), new PolygonN(poly)));
                        }
                    }
                }
                return possible;
            }
        }

        /// <summary>A copy of the member, its links to the same lines.</summary>
        public IDisplayInSimulatorMember CloneMember()
        {
            return new JunctionSimulatorTemplateMember(this);
        }

        /// <summary>Whether the other member has the same settings, size and links.</summary>
        public bool EquivalentMember(JunctionSimulatorTemplateMember other)
        {
            if (other == null || other.MemberType != MemberType || other.Properties.MemberName != Properties.MemberName
                || other.IsFlat != IsFlat || other.Links.Count != Links.Count)
            {
                return false;
            }
            foreach (KeyValuePair<Enum, SimulatorLink> link in Links)
            {
                SimulatorLink otherLink;
                if (!other.Links.TryGetValue(link.Key, out otherLink) || otherLink == null || link.Value == null
                    || !Equals(otherLink.LinkType, link.Value.LinkType))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region IDraw

        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            DrawingBuffer buffer = new DrawingBuffer();
            if (viewType == ViewType.DrawingView && HasBuildInformation)
            {
                GroupPrimitive group = new GroupPrimitive(EntityName, ID, Primitive.VisibilityCheckType.Mask);
                foreach (Polygon4 poly in FabricatedSimulatorPolys)
                {
                    PolyLine line = new PolyLine(Types.MaskDetail(FamilyType.Simulator, BuilderLineID.JunctionMembers), new PolygonN(poly));
                    line.ColorMask = line.FillMask = Types.MaskDetail(FamilyType.Simulator, BuilderLineID.JunctionMembers);
                    group.Primitives.Add(line);
                }
                buffer.Add(group);
            }
            return buffer;
        }

        #endregion

        #region ISerializable

        protected JunctionSimulatorTemplateMember(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion
    }
}
