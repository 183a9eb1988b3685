using System;
using System.Drawing;
using System.Runtime.Serialization;

using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;

// The label entity that the wood wall and its components attach to their entities (no part
// declares it): written from its callers, with only the members called.
namespace Daldaren.Entity
{
    /// <summary>
    /// A label of an entity: its text (and design tag) standing at a location, justified about it
    /// and turned by the text angle, with a leader from its anchor on the entity to the text.
    /// </summary>
    [Serializable]
    public partial class Label : EntityBase, ILabel, ISerializable, IDraw
    {
        #region Fields

        private IJob job;
        private string text = string.Empty;
        private string designTag = string.Empty;
        private bool suppressDesignTag;
        private FPoint location = new FPoint(0, 0);
        private FPoint anchor = new FPoint(0, 0);
        private FPoint leaderStart = new FPoint(0, 0);
        private FPoint leaderEnd = new FPoint(0, 0);
        private float textAngle;
        private bool pinned;
        private Mask userEditedColorMask;
        private bool hasUserEditedColorMask;

        /// <summary>The text's outline, worked out on first use after a change (null then).</summary>
        [NonSerialized]
        protected Polygon4 rotatedWorldBounds;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// A label of the association in the job, a copy of the source label's text, place and
        /// look where one is given.
        /// </summary>
        public Label(Label srcLabel, IEntityLabel association, IJob job)
        {
            this.job = job;
            AssociatedEntity = association;
            TextEditable = true;
            ShouldRespectLeaderDistanceCheck = true;
            if (srcLabel == null)
                return;
            text = srcLabel.text;
            designTag = srcLabel.designTag;
            suppressDesignTag = srcLabel.suppressDesignTag;
            location = srcLabel.location;
            anchor = srcLabel.anchor;
            leaderStart = srcLabel.leaderStart;
            leaderEnd = srcLabel.leaderEnd;
            textAngle = srcLabel.textAngle;
            pinned = srcLabel.pinned;
            userEditedColorMask = srcLabel.userEditedColorMask;
            hasUserEditedColorMask = srcLabel.hasUserEditedColorMask;
            HJust = srcLabel.HJust;
            VJust = srcLabel.VJust;
            Mask = srcLabel.Mask;
            ColorMask = srcLabel.ColorMask;
            DesignTagMask = srcLabel.DesignTagMask;
            ConditionTagMask = srcLabel.ConditionTagMask;
            ViewTypeCreatedIn = srcLabel.ViewTypeCreatedIn;
            SubViewCreatedIn = srcLabel.SubViewCreatedIn;
            EditedByUser = srcLabel.EditedByUser;
            LockedFlag = srcLabel.LockedFlag;
            TextEditable = srcLabel.TextEditable;
            SuppressLabels = srcLabel.SuppressLabels;
            UseTextJustificationProperty = srcLabel.UseTextJustificationProperty;
            ShouldRespectLeaderDistanceCheck = srcLabel.ShouldRespectLeaderDistanceCheck;
        }

        protected Label(SerializationInfo info, StreamingContext context)
        {
            ID = (Guid)info.GetValue("ID", typeof(Guid));
            text = info.GetString("Text");
            designTag = info.GetString("DesignTag");
            location = new FPoint(info.GetSingle("LocationX"), info.GetSingle("LocationY"));
            anchor = new FPoint(info.GetSingle("AnchorX"), info.GetSingle("AnchorY"));
            leaderStart = new FPoint(info.GetSingle("LeaderStartX"), info.GetSingle("LeaderStartY"));
            leaderEnd = new FPoint(info.GetSingle("LeaderEndX"), info.GetSingle("LeaderEndY"));
            textAngle = info.GetSingle("TextAngle");
            HJust = (LabelProperties.HJustification)info.GetValue("HJust", typeof(LabelProperties.HJustification));
            VJust = (LabelProperties.VJustification)info.GetValue("VJust", typeof(LabelProperties.VJustification));
            pinned = info.GetBoolean("Pinned");
            EditedByUser = info.GetBoolean("EditedByUser");
            LockedFlag = info.GetBoolean("LockedFlag");
            TextEditable = info.GetBoolean("TextEditable");
            ViewTypeCreatedIn = (ViewType)info.GetValue("ViewTypeCreatedIn", typeof(ViewType));
            SubViewCreatedIn = (SubViewType)info.GetValue("SubViewCreatedIn", typeof(SubViewType));
            Mask = (Mask)info.GetValue("Mask", typeof(Mask));
            ColorMask = (Mask)info.GetValue("ColorMask", typeof(Mask));
            ShouldRespectLeaderDistanceCheck = true;
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ID", ID);
            info.AddValue("Text", text);
            info.AddValue("DesignTag", designTag);
            info.AddValue("LocationX", location.X);
            info.AddValue("LocationY", location.Y);
            info.AddValue("AnchorX", anchor.X);
            info.AddValue("AnchorY", anchor.Y);
            info.AddValue("LeaderStartX", leaderStart.X);
            info.AddValue("LeaderStartY", leaderStart.Y);
            info.AddValue("LeaderEndX", leaderEnd.X);
            info.AddValue("LeaderEndY", leaderEnd.Y);
            info.AddValue("TextAngle", textAngle);
            info.AddValue("HJust", HJust);
            info.AddValue("VJust", VJust);
            info.AddValue("Pinned", pinned);
            info.AddValue("EditedByUser", EditedByUser);
            info.AddValue("LockedFlag", LockedFlag);
            info.AddValue("TextEditable", TextEditable);
            info.AddValue("ViewTypeCreatedIn", ViewTypeCreatedIn);
            info.AddValue("SubViewCreatedIn", SubViewCreatedIn);
            info.AddValue("Mask", Mask);
            info.AddValue("ColorMask", ColorMask);
        }

        #endregion Constructors

        #region Properties

        public override string EntityName
        {
            get { return text; }
        }

        public override string EntityTypeName
        {
            get { return "Label"; }
        }

        public IEntityLabel AssociatedEntity { get; set; }

        public string Text
        {
            get { return text; }
            set { text = value ?? string.Empty; ResetCache(); }
        }

        public string DesignTag
        {
            get { return designTag; }
            set { designTag = value ?? string.Empty; }
        }

        /// <summary>Whether the design tag is left off the drawing.</summary>
        public virtual bool SuppressDesignTag
        {
            get { return suppressDesignTag; }
            set { suppressDesignTag = value; }
        }

        /// <summary>
        /// The settings of the associated entity's kind of label, as the job holds them; null
        /// without a job or an entity that names its label settings.
        /// </summary>
        public virtual LabelSettingsBase LabelSettings
        {
            get
            {
                IJob owner = job ?? ContainingJob;
                Type settingsType = AssociatedEntity?.LabelSettingsType;
                if (owner == null || settingsType == null)
                    return null;
                object settings = owner.CreatePropertiesFromType(settingsType);
                return (settings as DisplayLabelSettingsBase)?.ContainedProps ?? settings as LabelSettingsBase;
            }
        }

        public OptiFont Font
        {
            get { return LabelSettings?.Font ?? LabelSettingCategoryUtilities.GetDefaultFont(LabelSettingCategory.General); }
        }

        public FPoint Location
        {
            get { return location; }
            set { location = value; ResetCache(); }
        }

        public FPoint Anchor
        {
            get { return anchor; }
        }

        /// <summary>The angle of the text's baseline (radians).</summary>
        public float TextAngle
        {
            get { return textAngle; }
            set { textAngle = value; ResetCache(); }
        }

        private LabelProperties.HJustification hJust;
        private LabelProperties.VJustification vJust;

        public LabelProperties.HJustification HJust
        {
            get { return hJust; }
            set { hJust = value; ResetCache(); }
        }

        public LabelProperties.VJustification VJust
        {
            get { return vJust; }
            set { vJust = value; ResetCache(); }
        }

        public FPoint LeaderStartPt
        {
            get { return leaderStart; }
            set { leaderStart = value; }
        }

        public FPoint LeaderEndPt
        {
            get { return leaderEnd; }
            set { leaderEnd = value; }
        }

        public bool ShouldRespectLeaderDistanceCheck { get; set; }

        /// <summary>The size of the text in world units.</summary>
        public SizeF TextSize
        {
            get { return CalculateWorldTextSize(); }
        }

        /// <summary>The outline of the text, turned by its angle about its location.</summary>
        public Polygon4 TextPoly
        {
            get
            {
                if (rotatedWorldBounds == null)
                {
                    SizeF size = CalculateWorldTextSize();
                    FPoint origin = LabelUtilities.CalculateJustifiedLocation(Font, false, DisplayText, textAngle, location, HJust, VJust, ref size);
                    double cos = Math.Cos(textAngle);
                    double sin = Math.Sin(textAngle);
                    FPoint along = new FPoint((float)(size.Width * cos), (float)(size.Width * sin));
                    FPoint up = new FPoint((float)(-size.Height * sin), (float)(size.Height * cos));
                    rotatedWorldBounds = new Polygon4(origin, origin + along, origin + along + up, origin + up);
                }
                return rotatedWorldBounds;
            }
        }

        public Mask Mask { get; set; }

        public Mask ColorMask { get; set; }

        public Mask DesignTagMask { get; set; }

        public Mask ConditionTagMask { get; set; }

        public Mask ColorMaskDrawn
        {
            get { return hasUserEditedColorMask && EditedByUser ? userEditedColorMask : ColorMask; }
        }

        /// <summary>Whether the label stays where it stands: pinned itself or by its settings.</summary>
        public bool IsPinned
        {
            get { return pinned || (LabelSettings?.IsPinned ?? false); }
            set { pinned = value; }
        }

        public SubViewType SubViewCreatedIn { get; set; }

        public bool EditedByUser { get; set; }

        public bool LockedFlag { get; set; }

        public bool TextEditable { get; set; }

        public override bool IsEditable
        {
            get { return TextEditable; }
        }

        public bool SuppressLabels { get; set; }

        /// <summary>Whether the text is justified by the label's justification (else centred).</summary>
        public bool UseTextJustificationProperty { get; set; }

        /// <summary>Whether the label is placed where its entity puts it before it is next drawn.</summary>
        public bool ForceInitialParentPlacement { get; set; }

        /// <summary>
        /// Whether a leader is drawn: not suppressed by the settings, and the text's outline stands
        /// more than a text height from the anchor (any distance when the check is not respected).
        /// </summary>
        public bool ValidLeader
        {
            get
            {
                LabelSettingsBase settings = LabelSettings;
                if (settings != null && settings.SuppressLeaders)
                    return false;
                if (TextPoly.IsPointOnOrInside(leaderStart, true))
                    return false;
                float distance = leaderStart.Distance(NearestSideMidPoint(leaderStart));
                return ShouldRespectLeaderDistanceCheck ? distance > Font.Size : distance > Units.ToleranceDistance;
            }
        }

        private string DisplayText
        {
            get { return SuppressDesignTag || string.IsNullOrEmpty(designTag) ? text : text + " " + designTag; }
        }

        #endregion Properties

        #region Placing

        /// <summary>Places the label where its entity puts labels, with its anchor and leader there.</summary>
        public void CreateLocation()
        {
            LocationLabel place = AssociatedEntity?.GetDefaultLabelLocation(this);
            if (place == null)
                return;
            location = place.Location;
            anchor = place.Location;
            textAngle = place.Angle;
            hJust = place.HorizontalJustification;
            vJust = place.VerticalJustification;
            CreateLeader(anchor, anchor);
            ResetCache();
        }

        /// <summary>Puts the anchor and the leader's start where the entity now puts its label.</summary>
        public void UpdateAnchor()
        {
            LocationLabel place = AssociatedEntity?.GetDefaultLabelLocation(this);
            if (place == null)
                return;
            UpdateLeaderStartLocs(place.Location);
            UpdateLeaderEndLocs();
        }

        /// <summary>A pinned label keeps its place and follows with its leader; another is placed anew.</summary>
        public void MoveLocation()
        {
            if (IsPinned || EditedByUser)
                UpdateAnchor();
            else
                CreateLocation();
        }

        public void SetLocation(FPoint newLocation)
        {
            Location = newLocation;
        }

        /// <summary>Moves the text, its leader ending on it again.</summary>
        public void UpdateLocation(FPoint newLocation)
        {
            Location = newLocation;
            UpdateLeaderEndLocs();
        }

        /// <summary>Moves the text by the offset.</summary>
        public void AdjustLocation(FPoint offset)
        {
            Location = location + offset;
        }

        public void UpdateOrientation(LabelProperties.HJustification hJustification, LabelProperties.VJustification vJustification)
        {
            HJust = hJustification;
            VJust = vJustification;
        }

        public void CreateLeader(FPoint start, FPoint end)
        {
            leaderStart = start;
            leaderEnd = end;
        }

        /// <summary>The anchor and the leader's start move to the point.</summary>
        public void UpdateLeaderStartLocs(FPoint start)
        {
            anchor = start;
            leaderStart = start;
        }

        /// <summary>The leader's start (and anchor) move to the height, keeping their place along.</summary>
        public void UpdateLeaderVerticalStartLocs(float y)
        {
            UpdateLeaderStartLocs(new FPoint(leaderStart.X, y));
            UpdateLeaderEndLocs();
        }

        /// <summary>The leader ends at the middle of the text's side nearest its start.</summary>
        public void UpdateLeaderEndLocs()
        {
            leaderEnd = NearestSideMidPoint(leaderStart);
        }

        public void AdjustLeaderEndPoint()
        {
            UpdateLeaderEndLocs();
        }

        private FPoint NearestSideMidPoint(FPoint point)
        {
            Polygon4 poly = TextPoly;
            FPoint best = null;
            for (int i = 0; i < 4; i++)
            {
                FPoint a = poly[i];
                FPoint b = poly[(i + 1) % 4];
                FPoint mid = new FPoint(0.5f * (a.X + b.X), 0.5f * (a.Y + b.Y));
                if (best == null || mid.DistanceSq(point) < best.DistanceSq(point))
                    best = mid;
            }
            return best;
        }

        public void ForceLabelToView(ViewType viewType)
        {
            ViewTypeCreatedIn = viewType;
        }

        public void TransformLocation(ITransform transform)
        {
            GeometricTransform(transform);
        }

        /// <summary>Moves the text, the anchor and the leader, and turns the text, by the transform.</summary>
        public bool GeometricTransform(ITransform transform)
        {
            location = transform.TransformPoint(location);
            anchor = transform.TransformPoint(anchor);
            leaderStart = transform.TransformPoint(leaderStart);
            leaderEnd = transform.TransformPoint(leaderEnd);
            textAngle = transform.TransformAngle(textAngle);
            ResetCache();
            return true;
        }

        /// <summary>Turns the label about the fixed point by the turn from the old point to the new one.</summary>
        public void RotateLocation(FPoint fixedPoint, FPoint oldPoint, FPoint newPoint)
        {
            float turn = (float)(Math.Atan2(newPoint.Y - fixedPoint.Y, newPoint.X - fixedPoint.X) - Math.Atan2(oldPoint.Y - fixedPoint.Y, oldPoint.X - fixedPoint.X));
            location = Rotate(location, fixedPoint, turn);
            anchor = Rotate(anchor, fixedPoint, turn);
            leaderStart = Rotate(leaderStart, fixedPoint, turn);
            leaderEnd = Rotate(leaderEnd, fixedPoint, turn);
            textAngle += turn;
            ResetCache();
        }

        /// <summary>
        /// Keeps the label's place relative to a segment that moved: its distance along (as a
        /// fraction) and its offset square off the segment.
        /// </summary>
        public void TranslateLocation(FPoint oldStart, FPoint oldEnd, FPoint newStart, FPoint newEnd)
        {
            location = Relocate(location, oldStart, oldEnd, newStart, newEnd);
            anchor = Relocate(anchor, oldStart, oldEnd, newStart, newEnd);
            leaderStart = Relocate(leaderStart, oldStart, oldEnd, newStart, newEnd);
            leaderEnd = Relocate(leaderEnd, oldStart, oldEnd, newStart, newEnd);
            ResetCache();
        }

        private static FPoint Rotate(FPoint point, FPoint about, float angle)
        {
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            float dx = point.X - about.X;
            float dy = point.Y - about.Y;
            return new FPoint((float)(about.X + dx * cos - dy * sin), (float)(about.Y + dx * sin + dy * cos));
        }

        private static FPoint Relocate(FPoint point, FPoint oldStart, FPoint oldEnd, FPoint newStart, FPoint newEnd)
        {
            float oldLength = oldStart.Distance(oldEnd);
            float newLength = newStart.Distance(newEnd);
            if (oldLength < Units.ToleranceDistance || newLength < Units.ToleranceDistance)
                return point + (newStart - oldStart);
            FPoint oldDir = (oldEnd - oldStart) / oldLength;
            FPoint newDir = (newEnd - newStart) / newLength;
            FPoint rel = point - oldStart;
            float along = (rel.X * oldDir.X + rel.Y * oldDir.Y) / oldLength;
            float across = rel.X * -oldDir.Y + rel.Y * oldDir.X;
            return newStart + newDir * (along * newLength) + new FPoint(-newDir.Y, newDir.X) * across;
        }

        #endregion Placing

        #region Colour

        /// <summary>The label is drawn in the colour of the family's line once the user edited it.</summary>
        public void SetUserEditedColorMask(Enum family, Enum lineID)
        {
            userEditedColorMask = Types.MaskDetail(family, lineID);
            hasUserEditedColorMask = true;
        }

        #endregion Colour

        #region Drawing

        /// <summary>The size of the text (and its design tag) in world units.</summary>
        public SizeF CalculateWorldTextSize()
        {
            SizeF size = SizeF.Empty;
            LabelUtilities.CalculateJustifiedLocation(Font, false, DisplayText, textAngle, location, HJust, VJust, ref size);
            return size;
        }

        public void ResetCache()
        {
            rotatedWorldBounds = null;
        }

        /// <summary>
        /// The label's text (and design tag) and its leader, in one group; nothing when the label
        /// is suppressed. A label its entity places first is placed before it is drawn.
        /// </summary>
        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            DrawingBuffer buffer = new DrawingBuffer();
            if (SuppressLabels || (LabelSettings?.SuppressLabels ?? false))
                return buffer;
            if (ForceInitialParentPlacement)
            {
                ForceInitialParentPlacement = false;
                CreateLocation();
            }
            GroupPrimitive group = new GroupPrimitive(EntityName, ID);
            LabelUtilities.AttachLabelPrimitives(group, Mask, ColorMaskDrawn, LabelSettings, text, textAngle, location, HJust, VJust, Font);
            if (!SuppressDesignTag && !string.IsNullOrEmpty(designTag))
            {
                Polygon4 poly = TextPoly;
                LabelUtilities.AttachLabelPrimitives(group, DesignTagMask, ColorMaskDrawn, LabelSettings, designTag, textAngle, poly[1],
                    LabelProperties.HJustification.Right, LabelProperties.VJustification.Bottom, Font);
            }
            if (ValidLeader)
            {
                Line leader = new Line(Mask, leaderStart, leaderEnd);
                leader.ColorMask = ColorMaskDrawn;
                group.Primitives.Add(leader);
            }
            buffer.Add(group);
            return buffer;
        }

        /// <summary>
        /// The text's outline laid along the segment in the plane, just off the segment's middle on
        /// the plane's side above it.
        /// </summary>
        public void Draw3D(GroupPrimitive group, LineSeg3D segment, Plane3D plane, out Polygon3DImmutable labelPolygon)
        {
            SizeF size = CalculateWorldTextSize();
            Point3D start = segment.StartPoint;
            Point3D end = segment.EndPoint;
            float dx = end.X - start.X, dy = end.Y - start.Y, dz = end.Z - start.Z;
            float length = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
            if (length < Units.ToleranceDistance)
            {
                labelPolygon = null;
                return;
            }
            dx /= length; dy /= length; dz /= length;
            // Up in the plane: its normal crossed with the segment's direction.
            float ux = plane.B * dz - plane.C * dy, uy = plane.C * dx - plane.A * dz, uz = plane.A * dy - plane.B * dx;
            float up = (float)Math.Sqrt(ux * ux + uy * uy + uz * uz);
            if (up < Units.ToleranceDistance)
            {
                ux = 0; uy = 0; uz = 1;
            }
            else
            {
                ux /= up; uy /= up; uz /= up;
            }
            float mx = 0.5f * (start.X + end.X) - 0.5f * size.Width * dx;
            float my = 0.5f * (start.Y + end.Y) - 0.5f * size.Width * dy;
            float mz = 0.5f * (start.Z + end.Z) - 0.5f * size.Width * dz;
            Point3D p0 = new Point3D(mx, my, mz);
            Point3D p1 = new Point3D(mx + size.Width * dx, my + size.Width * dy, mz + size.Width * dz);
            Point3D p2 = new Point3D(p1.X + size.Height * ux, p1.Y + size.Height * uy, p1.Z + size.Height * uz);
            Point3D p3 = new Point3D(mx + size.Height * ux, my + size.Height * uy, mz + size.Height * uz);
            labelPolygon = Polygon3DImmutable.Create(false, p0, p1, p2, p3);
            Polygon3D outline = new Polygon3D(4, Mask);
            outline.AddPoint(p0);
            outline.AddPoint(p1);
            outline.AddPoint(p2);
            outline.AddPoint(p3);
            group.Primitives.Add(outline);
        }

        #endregion Drawing

        #region Copy and undo

        public virtual ILabel CreateCopy(IEntityLabel association)
        {
            return new Label(this, association, job ?? ContainingJob);
        }

        /// <summary>The label's changeable state, for undo and redo.</summary>
        public virtual LormeNix.Persistence.Utilities.UndoRedoMemento GetData()
        {
            return new LormeNix.Persistence.Utilities.UndoRedoMemento(new object[]
            {
                text, designTag, location, anchor, leaderStart, leaderEnd, textAngle, hJust, vJust, pinned, EditedByUser, LockedFlag, Mask, ColorMask
            });
        }

        public virtual void SetData(LormeNix.Persistence.Utilities.UndoRedoMemento memento)
        {
            object[] data = memento.StateData;
            text = (string)data[0];
            designTag = (string)data[1];
            location = (FPoint)data[2];
            anchor = (FPoint)data[3];
            leaderStart = (FPoint)data[4];
            leaderEnd = (FPoint)data[5];
            textAngle = (float)data[6];
            hJust = (LabelProperties.HJustification)data[7];
            vJust = (LabelProperties.VJustification)data[8];
            pinned = (bool)data[9];
            EditedByUser = (bool)data[10];
            LockedFlag = (bool)data[11];
            Mask = (Mask)data[12];
            ColorMask = (Mask)data[13];
            ResetCache();
        }

        #endregion Copy and undo
    }

    /// <summary>Makes the labels of the wood wall's entities.</summary>
    public static class LabelFactory
    {
        /// <summary>A new label of the entity in the job, placed where the entity puts it.</summary>
        public static Label NewInstance_Label(IEntityLabel entity, IJob job)
        {
            Label label = new Label(null, entity, job);
            label.CreateLocation();
            return label;
        }
    }
}
