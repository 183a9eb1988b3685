using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Messages;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// The base of an outlooker set's members (the plain outlooker, the outlooker truss and the verge
    /// sprocket), which no part declares: written from those members, the factory that makes them and
    /// part 088's fabricator, which hands each one its settings, the outlooker plane it lies in, its
    /// reference line, the supports and trim lines at its two ends, its notch, whether it is a heel
    /// member or heel block, the overhang line and its fabrication type, and builds its member on the
    /// plane when the fabricator calls for it. Work in progress: only the state and the build that the
    /// members, the factory and the fabricator read so far.
    /// </summary>
    [Serializable]
    public abstract partial class OutlookerInfillBase : EntityBase, ISerializable
    {
        protected OutlookerInfillBase(OutlookerInfillEntityProperties props, OutlookerPlane plane, LineEq refLine,
            ILinearStructural startSupport, LineEq startLine, ILinearStructural endSupport, LineEq endLine,
            float notchDepth, float notchWidth, bool isHeelMember, bool isHeelBlock, LineEq overhangLine,
            FabricatedType fabricationType, bool isCantileverBatten)
        {
            Properties = props;
            Plane = plane;
            RefLine = refLine;
            StartSupport = startSupport;
            StartLine = startLine;
            EndSupport = endSupport;
            EndLine = endLine;
            NotchDepth = notchDepth;
            NotchWidth = notchWidth;
            IsHeelMember = isHeelMember;
            IsHeelBlock = isHeelBlock;
            OverhangLine = overhangLine;
            FabricationType = fabricationType;
            IsCantileverBatten = isCantileverBatten;
        }

        /// <summary>
        /// A copy: its own settings, plane and lines, the same supports.
        /// </summary>
        protected OutlookerInfillBase(OutlookerInfillBase src)
            : this(new OutlookerInfillEntityProperties(src.Properties), new OutlookerPlane(src.Plane), CopyLine(src.RefLine),
                  src.StartSupport, CopyLine(src.StartLine), src.EndSupport, CopyLine(src.EndLine), src.NotchDepth, src.NotchWidth,
                  src.IsHeelMember, src.IsHeelBlock, CopyLine(src.OverhangLine), src.FabricationType, src.IsCantileverBatten)
        {
        }

        protected OutlookerInfillBase(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        private static LineEq CopyLine(LineEq line)
        {
            return line == null ? null : LineEq.NewInstance(line);
        }

        /// <summary>
        /// A new member of the same kind as this one (a truss-like outlooker copies as one).
        /// </summary>
        protected abstract OutlookerInfillBase CreateCopy();

        public override object Clone()
        {
            return CreateCopy();
        }

        /// <summary>
        /// Whether the member takes part in design (structure checks, the engine's member problems).
        /// </summary>
        public abstract bool IsDesignableMember { get; }

        /// <summary>
        /// Whether the member meets its supports with notched and birdsmouth connections.
        /// </summary>
        protected virtual bool Notched
        {
            get { return true; }
        }

        public OutlookerInfillEntityProperties Properties { get; private set; }

        /// <summary>
        /// The plane the member lies in.
        /// </summary>
        public OutlookerPlane Plane { get; private set; }

        /// <summary>
        /// The member's reference line in plan.
        /// </summary>
        public LineEq RefLine { get; private set; }

        public ILinearStructural StartSupport { get; private set; }

        /// <summary>
        /// The line the member is trimmed to at its start.
        /// </summary>
        public LineEq StartLine { get; private set; }

        public ILinearStructural EndSupport { get; private set; }

        /// <summary>
        /// The line the member is trimmed to at its end.
        /// </summary>
        public LineEq EndLine { get; private set; }

        public float NotchDepth { get; private set; }

        public float NotchWidth { get; private set; }

        public bool IsHeelMember { get; private set; }

        public bool IsHeelBlock { get; private set; }

        /// <summary>
        /// The set's overhang line.
        /// </summary>
        public LineEq OverhangLine { get; private set; }

        public FabricatedType FabricationType { get; private set; }

        /// <summary>
        /// Whether the member is a verge set's cantilever batten.
        /// </summary>
        public bool IsCantileverBatten { get; private set; }

        /// <summary>
        /// The member's reference line between its start and end trim lines, in plan.
        /// </summary>
        public LineSeg RefSegment
        {
            get { return new LineSeg(RefLine.Intersect(StartLine), RefLine.Intersect(EndLine)); }
        }

        private List<IMember> members = new List<IMember>();

        /// <summary>
        /// The framing member the outlooker is made of (one, once it is fabricated).
        /// </summary>
        public List<IMember> Members
        {
            get { return members; }
        }

        /// <summary>
        /// Builds the member again: the reference segment raised onto the outlooker plane is its top
        /// edge, the material, plies and justification come from its settings, and it stands on edge
        /// unless it lies horizontal or flat. Then the kind of member cleans up after it.
        /// </summary>
        public void Fabricate()
        {
            LineSeg3D edge = TopEdge;
            Point3D start = edge.StartPoint;
            Point3D end = edge.EndPoint;
            bool onEdge = Properties.Orientation == Daldaren.ServiceInterfaces.Accessory.Orientation.Vertical;
            members = new List<IMember>
            {
                MemberFactory.NewInstance(start, end, start, end, new Point3D(start.X, start.Y, start.Z + 1), InPlaneRefAxis.Top,
                    Properties.Justification, Properties.Material.SelectedInstanceMaterial, onEdge, Math.Max(1, Properties.Ply))
            };
            CleanUpAfterFabricate();
        }

        /// <summary>
        /// What a kind of member does once it is rebuilt (the outlooker truss refreshes its design data).
        /// </summary>
        protected virtual void CleanUpAfterFabricate()
        {
        }

        /// <summary>
        /// The longest length the member is cut to (0 before it is fabricated).
        /// </summary>
        public float LongestLength
        {
            get { return members.Count == 0 ? 0 : members.Max(member => member.LongestLength()); }
        }

        public bool HasSkewedEnds
        {
            get { return members.Any(member => member.HasSkewedEnds); }
        }

        /// <summary>
        /// The reference segment raised onto the outlooker plane: the member's top edge.
        /// </summary>
        private LineSeg3D TopEdge
        {
            get { return RefSegment.GetProjected3DLineSeg(PlaneEq); }
        }

        /// <summary>
        /// The edge along the member's reference side (its top edge; a plain outlooker reads its
        /// member's axis).
        /// </summary>
        public virtual LineSeg3D ReferenceEdge
        {
            get { return TopEdge; }
        }

        /// <summary>
        /// The plane the member's top lies in.
        /// </summary>
        public Plane3D PlaneEq
        {
            get { return Plane.PlaneEquation; }
        }

        /// <summary>
        /// How deep the member stands below its plane (its height in the plane).
        /// </summary>
        public float Depth
        {
            get { return members.Count == 0 ? 0 : members[0].GetHeight(); }
        }

        public float TopHeight
        {
            get { return members.Count == 0 ? 0 : members.Max(member => member.GetTopHeight()); }
        }

        public float BottomHeight
        {
            get { return members.Count == 0 ? 0 : members.Min(member => member.GetBottomHeight()); }
        }

        public int Ply
        {
            get { return Properties.Ply; }
        }

        /// <summary>
        /// The member's outline in plan.
        /// </summary>
        public PolygonN PlanPolygon
        {
            get { return members.Count == 0 ? null : new PolygonN(members[0].GetBoundingPlanPolygon()); }
        }

        /// <summary>
        /// The surfaces the member bears and is borne on.
        /// </summary>
        public ContactSurfaceCollection ContactSurfaces
        {
            get { return members.Count == 0 ? null : members[0].ContactSurfaces(); }
        }

        /// <summary>
        /// The side of the member's plan outline that runs along its reference segment on the
        /// segment's left (the reference segment itself before the member is fabricated).
        /// </summary>
        public LineSeg LeftSide
        {
            get
            {
                LineSeg reference = RefSegment;
                PolygonN outline = PlanPolygon;
                if (outline == null)
                    return reference;
                LineEq referenceLine = new LineEq(reference);
                FPoint[] corners = outline.Points;
                LineSeg side = null;
                float farthest = 0;
                for (int i = 0; i < corners.Length; i++)
                {
                    LineSeg edge = new LineSeg(corners[i], corners[(i + 1) % corners.Length]);
                    if (edge.Length() < Shared.Units.ToleranceDistance || !referenceLine.IsParallel(new LineEq(edge), Shared.Units.ToleranceAngle))
                        continue;
                    FPoint middle = new FPoint(0.5f * (edge.StartPoint.X + edge.EndPoint.X), 0.5f * (edge.StartPoint.Y + edge.EndPoint.Y));
                    FPoint along = reference.EndPoint - reference.StartPoint;
                    FPoint offset = middle - reference.StartPoint;
                    float left = along.X * offset.Y - along.Y * offset.X;
                    if (side == null || left > farthest)
                    {
                        side = edge;
                        farthest = left;
                    }
                }
                return side ?? reference;
            }
        }

        private IMemberProblem memberProblem;

        /// <summary>
        /// Whether the member's design problem has been made.
        /// </summary>
        public bool HasMemberProblem
        {
            get { return memberProblem != null; }
        }

        /// <summary>
        /// The member's design problem, made on first use for its kind (part 107's factory).
        /// </summary>
        public IMemberProblem MemberProblem
        {
            get
            {
                if (memberProblem == null)
                    memberProblem = Daldaren.Engineering.MemberProblemFactory.CreateMemberProblemInstance(this);
                return memberProblem;
            }
        }

        /// <summary>
        /// Draws the member's supports in its elevation: those of its design problem when that is a
        /// truss's (a plain outlooker's problem draws none).
        /// </summary>
        protected virtual void DrawElevationSupports(Daldaren.Shared.DrawingPrimitives.GroupPrimitive gp, DrawingBufferArgs args)
        {
            (MemberProblem as IMemberProblemTrussEx)?.DrawTrussSupports(gp, args);
        }

        public StructuralType StructureType
        {
            get { return StructuralType.Outlooker; }
        }

        public StructuralSubTypeFlag StructureSubTypeFlags
        {
            get { return StructuralSubTypeFlag.None; }
        }

        /// <summary>
        /// An outlooker carries the roof's edge.
        /// </summary>
        public bool IsStructural
        {
            get { return true; }
        }

        /// <summary>
        /// It bears on the roof framing, not on the ground.
        /// </summary>
        public bool Earthed
        {
            get { return false; }
        }

        /// <summary>
        /// An overhang's ceiling is carried by floors and beams (part 134), not by an outlooker.
        /// </summary>
        public bool CanProvideExternalCeilingSupport
        {
            get { return false; }
        }

        /// <summary>
        /// Input that runs into an outlooker does not end at it.
        /// </summary>
        public IAllowTrussInput AutoEndTrussInputEntity
        {
            get { return null; }
        }

        public Personality GetMyPersonality
        {
            get { return Personality.Null; }
        }

        public Personality GetMyPersonalityWithRefernceToEntity(IEntity otherEntity)
        {
            return GetMyPersonality;
        }

        public IMaterial GetMaterial()
        {
            return Properties.Material.SelectedInstanceMaterial;
        }

        public int Weight()
        {
            return 0;
        }

        public string GetLabel()
        {
            return EntityName;
        }

        public override string EntityTypeName
        {
            get { return Strings.Text(Strings.ID.LabelOutlooker); }
        }

        /// <summary>
        /// The label's text where the member has a label, else its kind.
        /// </summary>
        public override string EntityName
        {
            get { return Label != null ? Label.Text : EntityTypeName; }
        }

        public ILabel Label { get; set; }

        public bool IsMyLabel(ILabel label)
        {
            return ReferenceEquals(label, Label);
        }

        /// <summary>
        /// The member's label moves along the member's reference segment.
        /// </summary>
        public LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
        {
            return RefSegment;
        }

        /// <summary>
        /// The member's label by default: halfway along the member, between its reference line and
        /// its other side, turned along it.
        /// </summary>
        public virtual LocationLabel GetDefaultLabelLocation(ILabel label)
        {
            return LocationLabel.ComputeLocationAndAngle(RefLine, RefLine, new LineEq(LeftSide), StartLine, EndLine, 0.5f, LabelProperties.HJustification.Center);
        }

        /// <summary>
        /// The outlooker set that holds the member (null for a member of no set).
        /// </summary>
        public OutlookerFraming ParentOutlookerSet
        {
            get { return Parent as OutlookerFraming; }
        }

        /// <summary>
        /// The member's structure checks (each kind of member checks its own bearings and cantilever).
        /// </summary>
        public abstract void RunPDSChecks(IStructureCheckSettings structureSettings);

        /// <summary>
        /// Puts a load on the member's design problem (each kind sets the load's heights on itself).
        /// </summary>
        public abstract void ApplyLoads(IDistLoad load);

        /// <summary>
        /// The kind of design problem the member makes.
        /// </summary>
        public virtual MemberProblemType MemberProblemType
        {
            get { return MemberProblemType.OutlookerOld; }
        }

        /// <summary>
        /// Whether the outlooker members and fascias take the alternate (truss view) label and line
        /// settings.
        /// </summary>
        public static bool UseAlternateSettings { get; set; }

        /// <summary>
        /// The mask of the member's label line.
        /// </summary>
        public Mask GetLabelMask()
        {
            return Types.MaskDetail(FamilyType.OutlookerInfill, OutlookerInfillLineID.OutlookerInfillLabel);
        }

        /// <summary>
        /// The mask of the member's design tag line.
        /// </summary>
        public Mask GetDesignTagMask()
        {
            return Types.MaskDetail(FamilyType.OutlookerInfill, OutlookerInfillLineID.OutlookerInfillDesignTag);
        }

        /// <summary>
        /// Gives the member's label its label line's masks.
        /// </summary>
        public void SetLabelMasks()
        {
            if (Label != null)
            {
                Label.Mask = GetLabelMask();
                Label.ColorMask = GetLabelMask();
            }
        }

        public HitTestConstraintType HitTestConstraint
        {
            get { return HitTestConstraintType.None; }
        }

        /// <summary>
        /// Whether the rectangle takes in (or, unless only inside counts, crosses) the member's last
        /// drawn lines.
        /// </summary>
        public bool HitTestRectangle(ref HitTestDetail detail, FRect rectangle, bool onlyInside)
        {
            return RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside);
        }

        /// <summary>
        /// Whether the line crosses one of the member's last drawn lines.
        /// </summary>
        public bool HitTestLine(ref HitTestDetail detail, LineSeg line)
        {
            return LineTestLastDrawnPrimitiveBuffer(ref detail, line);
        }

        private string designTag = string.Empty;

        /// <summary>
        /// The tag the member's design is known by.
        /// </summary>
        public string DesignTag
        {
            get { return designTag; }
            set { designTag = value ?? string.Empty; }
        }

        /// <summary>
        /// Whether the member's design came to a result (not run while it has no design problem).
        /// </summary>
        public ProblemStatus DesignStatus
        {
            get { return MemberProblem != null ? MemberProblem.Status : ProblemStatus.ENGINEER_NOT_RUN; }
        }

        public bool HasEngineeringResults()
        {
            return DesignStatus != ProblemStatus.ENGINEER_NOT_RUN;
        }

        /// <summary>
        /// The engineering messages of the member's design problem (none while it has no problem).
        /// </summary>
        public MessageCollection GetMessages(Severity s)
        {
            return MemberProblem != null ? MemberProblem.GetMessages(s) : new MessageCollection();
        }

        public void AddMessage(IMessage newMessage)
        {
            MemberProblem?.AddMessage(newMessage);
        }

        public void RemoveMessage(IMessage iMsg)
        {
            MemberProblem?.RemoveMessage(iMsg);
        }

        public void ResetMessages(Severity s)
        {
            MemberProblem?.ResetMessages(s);
        }

        // An outlooker member's own checks are its structure (PDS) checks above; the other kinds of
        // check the engineering pass runs find nothing of their own in it, as with part 087's solids.
        public virtual void RunPASChecks(IStructureCheckSettings structureSettings)
        {
        }

        public virtual void RunSChecks(IStructureCheckSettings structureSettings)
        {
        }

        public virtual void RunDLSChecks(IStructureCheckSettings structureSettings)
        {
        }

        public virtual void RunHSChecks(IStructureCheckSettings structureSettings)
        {
        }

        public virtual void RunLDSChecks(IJobPortalEx jobPortal)
        {
        }

        /// <summary>
        /// The grid of the member's settings (a copy of them, as part 088's manager shows them).
        /// </summary>
        public DisplayOutlookerInfillEntityProperties GetDisplayProperties()
        {
            return new DisplayOutlookerInfillEntityProperties(Properties);
        }

        /// <summary>
        /// Takes the settings edited in the grid and builds the member again with them (nothing
        /// changes for a grid of another kind).
        /// </summary>
        public void SetDisplayProperties(DisplayOutlookerInfillEntityProperties displayProperties)
        {
            if (displayProperties == null)
                return;
            Properties = new OutlookerInfillEntityProperties(displayProperties.ContainedProperties);
            Fabricate();
        }
    }
}
