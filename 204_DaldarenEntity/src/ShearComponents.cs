using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Commonwall.Utilities;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Lormenix.Design;

namespace Daldaren.Entity
{
    /// <summary>
    /// What a wall's shear components (shear panels and portals) share, which no part declares:
    /// written from the wood shear panel and portal of this part. A shear component is a wall
    /// component (members built and fabricated in the wall's elevation frame) that may hold a header
    /// over it: it gives the header's place and material, its settings form and problem kind, and
    /// where its members go when the wall is broken. Each kind says where it and its header lie.
    /// </summary>
    [Serializable]
    public abstract class ShearComponent : WoodWallComponentEntity, IShearComponent, IEntityLabel, IDistributableOnWoodWallBreak
    {
        private DesignMaterialSelection headerMaterial;
        private ILabel label;

        protected ShearComponent()
        {
        }

        protected ShearComponent(ShearComponent toCopy) : base(toCopy)
        {
            headerMaterial = toCopy.headerMaterial;
        }

        /// <summary>The header's settings, kept with the component's own.</summary>
        public abstract HeaderProperties HeaderProperties { get; }

        protected abstract void SetHeaderProperties(HeaderProperties headerProperties);

        /// <summary>Where the header's bottom lies along the wall (left to right) and how high.</summary>
        protected abstract void GetHeaderPlacement(out float left, out float right, out float bottom);

        /// <summary>The material of each shear member the component holds.</summary>
        public abstract MaterialSelectionBase GetMaterial(IShearMember member);

        /// <summary>Sets the masks of the header's label by the wall's kind.</summary>
        public abstract void SetHeaderLabelMask(ILabel label);

        /// <summary>The kinds of shear component replace their own materials.</summary>
        public override void ReplaceMaterial(MemberType memberType, MaterialSelectionBase replacementMaterial)
        {
            ((IMaterialSubstitutionShearComponent)this).ReplaceMaterial(memberType, replacementMaterial);
        }

        public override bool CanBeBroken => false;

        public override bool CanBeAutoBroken => false;

        public ILabel Label
        {
            get { return label; }
            set { label = value; }
        }

        /// <summary>Where the component's label goes by default: where it stands.</summary>
        public virtual LocationLabel GetDefaultLabelLocation(ILabel labelArg)
        {
            return new LocationLabel(labelArg.Location);
        }

        /// <summary>The line along which the component's label may be moved (none).</summary>
        public virtual LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
        {
            return null;
        }

        /// <summary>Whether the label is the component's own.</summary>
        public virtual bool IsMyLabel(ILabel labelArg)
        {
            return labelArg != null && labelArg == Label;
        }

        /// <summary>The labels the component owns beside its own (a sheet zone it made); none here.</summary>
        public virtual List<IEntityLabel> ExtraEntityLabels
        {
            get { return new List<IEntityLabel>(); }
            set { }
        }

        /// <summary>The header the component holds, or null.</summary>
        public IHeader Header
        {
            get { return InternalEntities.OfType<IHeader>().FirstOrDefault(); }
        }

        /// <summary>The header's design material: the header's own when there is one.</summary>
        public DesignMaterialSelection DesignMaterialForHeader
        {
            get { return Header?.DesignMaterialForHeader ?? headerMaterial; }
            set
            {
                headerMaterial = value;
                if (Header != null)
                    Header.DesignMaterialForHeader = value;
            }
        }

        /// <summary>The header's depth: its material's (none before one is chosen).</summary>
        public float HeaderDepth
        {
            get
            {
                MaterialSelectionBase material = DesignMaterialForHeader;
                return material?.SelectedInstanceMaterial?.ActualDepth ?? 0f;
            }
        }

        /// <summary>
        /// The header's outline in the wall's elevation frame: its bottom start and end corners,
        /// then its top start and end corners.
        /// </summary>
        public FPoint[] HeaderPoly
        {
            get
            {
                float left, right, bottom;
                GetHeaderPlacement(out left, out right, out bottom);
                float top = bottom + HeaderDepth;
                return new[] { new FPoint(left, bottom), new FPoint(right, bottom), new FPoint(left, top), new FPoint(right, top) };
            }
        }

        /// <summary>The header's length along the wall.</summary>
        public float HeaderWidth
        {
            get
            {
                float left, right, bottom;
                GetHeaderPlacement(out left, out right, out bottom);
                return right - left;
            }
        }

        /// <summary>The header's outline from the origin, its length along x and its depth up y.</summary>
        public Polygon4 HeaderCenter2DPoly
        {
            get
            {
                float width = HeaderWidth, depth = HeaderDepth;
                return new Polygon4(0, 0, width, 0, width, depth, 0, depth, 0.0001f);
            }
        }

        public MemberProblemType HeaderProblemType => MemberProblemType.Header;

        public UsageCategory UsageCategory => UsageCategory.Wall;

        /// <summary>The header's settings form (a copy of its settings: the form's edits come back
        /// through SetHeaderDisplayProperties). The member problems give no design results to it yet.</summary>
        public IDisplayHeaderProperties GetHeaderDisplayProperties()
        {
            return new DisplayHeaderProperties(HeaderProperties.NewInstance(HeaderProperties), null, true);
        }

        /// <summary>Takes the header settings the form gives; the wall is fabricated again.</summary>
        public void SetHeaderDisplayProperties(IDisplayHeaderProperties modifiedProps, EntityChangeType changeType, out bool refabricateWall)
        {
            SetHeaderProperties(HeaderProperties.NewInstance(((DisplayHeaderProperties)modifiedProps).HeaderProperties));
            (ParentWall as IEntityParent)?.EntityChanged(this, changeType);
            refabricateWall = true;
        }

        /// <summary>No report notes are kept for a shear component's header.</summary>
        public string[] GetHeaderReportMessages()
        {
            return null;
        }

        /// <summary>The fastener of the header's plies: its settings'.</summary>
        public PreferredFastener Fastener
        {
            get { return HeaderProperties == null ? default(PreferredFastener) : HeaderProperties.PreferredFastener; }
        }

        /// <summary>The maker of the header's fastener its settings name, where the design knows it;
        /// LormeNix otherwise (as a header's own).</summary>
        public PreferredManufacturer FastenerManufacturer
        {
            get
            {
                PreferredManufacturer maker;
                if (HeaderProperties != null && Enum.TryParse(HeaderProperties.PreferredFastenerManufacturer.ToString(), true, out maker))
                    return maker;
                return PreferredManufacturer.LormeNix;
            }
        }

        /// <summary>
        /// A shear component lying wholly at or past the break (the broken wall's length) moves to
        /// the new wall, shifted by the break's offset; one across the break stays.
        /// </summary>
        public virtual bool DistributeOnWoodWallBreak(IWoodWall source, IWoodWall destination, WallBreakData breakData)
        {
            float start, end;
            Extents(out start, out end);
            if (Math.Min(start, end).IsGreaterThanOrEqual(((IWall)source).RefSegment.Length(), Units.ToleranceDistance))
            {
                breakData.EntitiesToMove.Add(this);
                TranslatePositionIntoNewWall(breakData.offsetAdjustment, false);
                return true;
            }
            return false;
        }

        /// <summary>Takes the component, with what it built, out of its wall.</summary>
        public virtual bool Delete()
        {
            Clear();
            return RemoveFromParentContainer();
        }

        /// <summary>Builds the component's members for the first time.</summary>
        public abstract bool Create();

        /// <summary>Adds a framing member of these settings along the segment to the container.</summary>
        protected abstract bool CreateMember(IEntityContainer container, WallMemberProperties props, LineSeg inputSeg,
            CommonWallProperties.WallReferenceLine inputReference, LineEq startLine, LineEq endLine);

        /// <summary>Takes the framing members (and headers) out, so that fabrication builds them again.</summary>
        protected void RemoveFabricatedEntities(bool headersToo)
        {
            foreach (IEntity entity in InternalEntities.Cast<IEntity>().ToList())
            {
                if (entity is IWoodWallMember || (headersToo && entity is IHeader))
                    RemoveEntity(entity);
            }
        }

        /// <summary>The size a manufactured panel of this material has (its net sizes); false for a material that is not a shear panel.</summary>
        protected static bool GetManufacturedPanelSize(MaterialSelectionBase selection, out float height, out float width, out float thickness)
        {
            Daldaren.Materials.IShearPanel panel = selection?.SelectedInstanceMaterial as Daldaren.Materials.IShearPanel;
            height = panel?.NetPanelHeight ?? 0f;
            width = panel?.NetWidth ?? 0f;
            thickness = panel?.NetThickness ?? 0f;
            return panel != null;
        }

        /// <summary>The wall's bottom in its own elevation frame.</summary>
        protected float WallBottom => ((CommonWall)ParentWall).WallProperties.BottomHeight;
    }

    /// <summary>
    /// A shear panel in a wall: one panel (a manufactured one, or the sheathed frame of a framed
    /// shear assembly) placed along the wall by its settings' reference location and
    /// justification, from the wall's bottom, with the header its settings may ask for on top.
    /// </summary>
    [Serializable]
    public abstract class ShearPanelComponent : ShearComponent, IShearPanelComponent
    {
        private ShearPanelProperties properties;

        protected ShearPanelComponent()
        {
        }

        protected ShearPanelComponent(ShearPanelProperties props)
        {
            properties = props;
        }

        protected ShearPanelComponent(ShearPanelComponent toCopy) : base(toCopy)
        {
            properties = new ShearPanelProperties(toCopy.properties);
        }

        public virtual ShearPanelProperties Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        public override WoodWallComponent ComponentTypeName => WoodWallComponent.ShearPanel;

        public override int SortValue => 550;

        public override HeaderProperties HeaderProperties => Properties.HeaderProps;

        protected override void SetHeaderProperties(HeaderProperties headerProperties)
        {
            Properties.HeaderProps = headerProperties;
        }

        /// <summary>The panel member, or null before the component is created.</summary>
        public IShearPanelMember ShearPanel => InternalEntities.OfType<IShearPanelMember>().FirstOrDefault();

        public float PanelWidth => ShearPanel == null ? 0f : ShearPanel.GetEndOfMember() - ShearPanel.GetStartOfMember();

        public float PanelHeight => ShearPanel == null ? 0f : ShearPanel.GetTopHeightOfMember() - ShearPanel.GetBottomHeightOfMember();

        /// <summary>The header sits on the panel, across its width.</summary>
        protected override void GetHeaderPlacement(out float left, out float right, out float bottom)
        {
            IShearPanelMember panel = ShearPanel;
            left = panel?.GetStartOfMember() ?? 0f;
            right = panel?.GetEndOfMember() ?? 0f;
            bottom = panel?.GetTopHeightOfMember() ?? 0f;
        }

        /// <summary>A manufactured panel's material, the frame's sheathing for a framed one.</summary>
        public override MaterialSelectionBase GetMaterial(IShearMember member)
        {
            return Properties.PanelSelection ?? (MaterialSelectionBase)Properties.FramedShearAssemblyProperties?.Primary_SheathingMaterial;
        }

        /// <summary>
        /// The panel's size: a manufactured panel's net sizes; for a framed assembly, its length, the
        /// wall's height at its place and the sheathing's thickness.
        /// </summary>
        protected void GetPanelSize(out float height, out float width, out float thickness, IShearPanelMember panel)
        {
            if (GetManufacturedPanelSize(Properties.PanelSelection, out height, out width, out thickness))
                return;
            CommonShearFrameProperties frame = Properties.FramedShearAssemblyProperties;
            CommonWall wall = (CommonWall)ParentWall;
            width = frame?.PanelLength ?? 0f;
            height = wall.TopHeightLocal(Properties.ReferenceLocation) - wall.BottomHeightLocal(Properties.ReferenceLocation);
            thickness = frame?.Primary_SheathingMaterial?.SelectedInstanceMaterial?.ActualWidth ?? 0f;
        }

        /// <summary>Moves the panel's top by the distance (down when negative).</summary>
        protected void TrimTopOfShearPanel(float distance)
        {
            Point3D[] points = ShearPanel.MemberPoints;
            for (int i = 4; i < points.Length; i++)
                points[i] = points[i].Translation(0f, 0f, distance);
        }

        /// <summary>The panel's footprint in plan: its ends along the wall, across the wall's faces.</summary>
        public PolygonN PlanPolygon
        {
            get
            {
                IWall wall = ParentWall;
                float start, end;
                Extents(out start, out end);
                LineEq left = new LineEq(wall.LeftSegment), right = new LineEq(wall.RightSegment);
                FPoint s = wall.PlanViewTransformer.Move(new FPoint(start, 0f));
                FPoint e = wall.PlanViewTransformer.Move(new FPoint(end, 0f));
                return new PolygonN(left.Project(s), left.Project(e), right.Project(e), right.Project(s));
            }
        }

        /// <summary>From the panel's start to its end, and its framing members'.</summary>
        public override void Extents(out float start, out float end)
        {
            base.Extents(out start, out end);
            IShearPanelMember panel = ShearPanel;
            if (panel == null)
                return;
            bool hasMembers = InternalEntities.OfType<IWallMember>().Any();
            start = hasMembers ? Math.Min(start, panel.GetStartOfMember()) : panel.GetStartOfMember();
            end = hasMembers ? Math.Max(end, panel.GetEndOfMember()) : panel.GetEndOfMember();
        }

        /// <summary>The panel moves to its place in the new wall: on from the offset, or back from it when the wall ran the other way.</summary>
        public override void TranslatePositionIntoNewWall(float distance, bool reversed)
        {
            Properties.ReferenceLocation = reversed ? distance - Properties.ReferenceLocation : Properties.ReferenceLocation + distance;
            base.TranslatePositionIntoNewWall(distance, reversed);
        }

        /// <summary>Builds the panel member at its size; fabrication places it.</summary>
        public override bool Create()
        {
            ShearPanelMember panel = new ShearPanelMember();
            float height, width, thickness;
            GetPanelSize(out height, out width, out thickness, panel);
            panel.Create(width, thickness, height);
            return AddEntity(panel);
        }

        /// <summary>Builds the panel again at its size and has the kind place it and frame around it.</summary>
        public override void Fabricate()
        {
            RemoveFabricatedEntities(true);
            IShearPanelMember panel = ShearPanel;
            if (panel == null)
            {
                Create();
                panel = ShearPanel;
            }
            float height, width, thickness;
            GetPanelSize(out height, out width, out thickness, panel);
            panel.Create(width, thickness, height);
            FinalizeFabrication(panel);
        }

        /// <summary>Places the sized panel in the wall and builds the members around it.</summary>
        protected abstract void FinalizeFabrication(IShearPanelMember shearPanel);

        /// <summary>The holdown tension and deflection at capacity the panel's connectors give.</summary>
        public abstract void GetHoldownLimitsAtCapacity(out float tensionAtCapacity, out float deflectionAtCapacity);

        /// <summary>Where the panel starts along the wall.</summary>
        public virtual float GetStartDistanceOnWall()
        {
            float start, end;
            Extents(out start, out end);
            return start;
        }

        /// <summary>The loads per length the panel carries from what bears on the wall over it.</summary>
        public abstract void CalculateDistributedLoads(IJobPortalEx jobPortalEx, out float dead, out float live, out float roofLive, out float snow);

        /// <summary>The effective and reduced lengths and the opening area of a perforated shear panel of this height.</summary>
        public abstract void CalculatePeforatedParameters(float panelHeight, out float effectiveLength, out float reducedLength, out float openingArea);
    }

    /// <summary>
    /// A portal in a wall: an opening placed along the wall by its settings' reference location and
    /// justification, with a side member on each side (a shear panel, a column, or a beam pocket
    /// the kind adds) and a header across them at the settings' header height.
    /// </summary>
    [Serializable]
    public abstract class PortalComponent : ShearComponent, IPortalComponent
    {
        private PortalProperties properties;

        protected PortalComponent()
        {
        }

        protected PortalComponent(PortalProperties props)
        {
            properties = props;
        }

        protected PortalComponent(PortalComponent toCopy) : base(toCopy)
        {
            properties = new PortalProperties(toCopy.properties);
        }

        public PortalProperties Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        public override WoodWallComponent ComponentTypeName => WoodWallComponent.Portal;

        public override int SortValue => 575;

        public override int LateFabricationSortValue => 2005;

        public override HeaderProperties HeaderProperties => Properties.HeaderProps;

        protected override void SetHeaderProperties(HeaderProperties headerProperties)
        {
            Properties.HeaderProps = headerProperties;
        }

        /// <summary>The opening along the wall, at the wall's bottom, from its start to its end.</summary>
        public LineSeg OpeningSegment
        {
            get
            {
                float start = Properties.ReferenceLocation;
                if (Properties.Justification == ComponentJustification.Center)
                    start -= Properties.OpeningWidth / 2f;
                else if (Properties.Justification == ComponentJustification.Outer)
                    start -= Properties.OpeningWidth;
                float bottom = WallBottom;
                return new LineSeg(new FPoint(start, bottom), new FPoint(start + Properties.OpeningWidth, bottom));
            }
        }

        /// <summary>The height of the header's bottom in the wall's elevation frame.</summary>
        public float HeaderLocation => WallBottom + Properties.HeaderHeight;

        /// <summary>The member at the portal's left side (first of its entities), or null for a beam pocket.</summary>
        public IPortalChildMember LeftMember => InternalEntities.Count > 0 ? InternalEntities[0] as IPortalChildMember : null;

        /// <summary>The member at the portal's right side (second of its entities), or null for a beam pocket.</summary>
        public IPortalChildMember RightMember => InternalEntities.Count > 1 ? InternalEntities[1] as IPortalChildMember : null;

        /// <summary>Where the portal starts: its opening less the width of its left side.</summary>
        protected virtual float PortalStart => OpeningSegment.StartPoint.X - GetEntireCompWidth(PortalSide.Left);

        /// <summary>Where the portal ends: its opening and the width of its right side.</summary>
        protected virtual float PortalEnd => OpeningSegment.EndPoint.X + GetEntireCompWidth(PortalSide.Right);

        public override void Extents(out float start, out float end)
        {
            start = PortalStart;
            end = PortalEnd;
        }

        /// <summary>The header runs across the portal, from its start to its end, at the header height.</summary>
        protected override void GetHeaderPlacement(out float left, out float right, out float bottom)
        {
            left = PortalStart;
            right = PortalEnd;
            bottom = HeaderLocation;
        }

        /// <summary>
        /// The width a side takes beside the opening: its member's width and, for a panel, the
        /// trimmers and king studs placed beside it.
        /// </summary>
        public virtual float GetEntireCompWidth(PortalSide side)
        {
            IPortalChildMember member = side == PortalSide.Left ? LeftMember : RightMember;
            PortalChildPropertiesBase props = side == PortalSide.Left ? Properties.LeftProperties : Properties.RightProperties;
            float width = member == null ? 0f : member.MemberPoints.Max(p => p.X) - member.MemberPoints.Min(p => p.X);
            if (props is PortalChildPanelProperties panel)
            {
                width += StudWidth(panel.Trimmer);
                width += StudWidth(panel.KingStud);
            }
            return width;
        }

        private static float StudWidth(PortalStudSetting studs)
        {
            if (!studs.Place || studs.Selection == null)
                return 0f;
            return CommonWallUtilities.GetMaterialWidth(studs.Selection.SelectedInstanceMaterial) * studs.Plies;
        }

        /// <summary>The material of a side member: its panel material, or the king stud's for a column.</summary>
        public override MaterialSelectionBase GetMaterial(IShearMember member)
        {
            PortalChildPropertiesBase props = member == LeftMember ? Properties.LeftProperties : Properties.RightProperties;
            PortalChildPanelProperties panel = props as PortalChildPanelProperties;
            if (panel == null)
                return null;
            return member is IGenericColumnMember ? panel.KingStud.Selection : panel.ComponentSelection;
        }

        /// <summary>
        /// The side member a side's settings ask for, at its size: the one given when it is of the
        /// kind asked for (so that it keeps its identity), else a new one; null for a beam pocket,
        /// which the kind adds.
        /// </summary>
        protected IEntity SideMember(PortalChildPropertiesBase props, IEntity current)
        {
            if (props == null || props.Component == ComponentType.BeamPocket)
                return null;
            bool column = props.Component == ComponentType.Column;
            ShearMemberEntity member = column ? current as GenericColumnMember : (ShearMemberEntity)(current as ShearPanelMember);
            if (member == null)
                member = column ? (ShearMemberEntity)new GenericColumnMember() : new ShearPanelMember();
            float height = 0f, width = 0f, thickness = 0f;
            PortalChildPanelProperties panel = props as PortalChildPanelProperties;
            if (panel != null && !GetManufacturedPanelSize(panel.ComponentSelection, out height, out width, out thickness) && panel.KingStud.Selection != null)
            {
                // A column of studs: as wide as its plies, as deep as the wall, up to the header.
                IMaterial stud = panel.KingStud.Selection.SelectedInstanceMaterial;
                width = CommonWallUtilities.GetMaterialWidth(stud) * Math.Max(1, panel.KingStud.Selection.SelectedMaterialPly);
                thickness = ParentWall.Thickness;
                height = Properties.HeaderHeight;
            }
            member.Create(width, thickness, height);
            return member;
        }

        /// <summary>Adds the side members (left, then right) the settings ask for; the kind adds the pockets and header.</summary>
        public override bool Create()
        {
            bool result = true;
            foreach (PortalChildPropertiesBase side in new[] { Properties.LeftProperties, Properties.RightProperties })
            {
                IEntity member = SideMember(side, null);
                if (member != null)
                    result &= AddEntity(member);
            }
            return result;
        }

        /// <summary>Takes these settings and sizes the side members again in their places.</summary>
        public virtual bool Update(PortalProperties updated)
        {
            Properties = updated;
            return SizeSideMembers();
        }

        /// <summary>
        /// Sizes the side members for the settings: the left side's in the first place, the
        /// right side's in the second (a pocket the kind keeps may hold either).
        /// </summary>
        private bool SizeSideMembers()
        {
            bool result = true;
            PortalChildPropertiesBase[] sides = { Properties.LeftProperties, Properties.RightProperties };
            for (int i = 0; i < sides.Length; i++)
            {
                IEntity current = i < InternalEntities.Count && InternalEntities[i] is IPortalChildMember ? InternalEntities[i] : null;
                IEntity member = SideMember(sides[i], current);
                if (member == null || member == current)
                    continue;
                result &= current != null ? ReplaceEntity(i, member) : InsertEntity(Math.Min(i, InternalEntities.Count), member);
            }
            return result;
        }

        /// <summary>Puts the entity in the place of the one at the index.</summary>
        protected bool ReplaceEntity(int index, IEntity entity)
        {
            if (index < 0 || index >= InternalEntities.Count)
                return false;
            IEntity old = InternalEntities[index];
            ((System.Collections.IList)InternalEntities)[index] = entity;
            EntityRemoved(old);
            old.Parent = null;
            entity.Parent = this;
            EntityAdded(entity);
            return true;
        }

        /// <summary>Puts the entity in at the index.</summary>
        protected bool InsertEntity(int index, IEntity entity)
        {
            if (InternalEntities.Contains(entity))
                return false;
            ((System.Collections.IList)InternalEntities).Insert(index, entity);
            entity.Parent = this;
            EntityAdded(entity);
            return true;
        }

        /// <summary>Takes out the framing members fabrication built, leaving the sides, header and pockets in their places.</summary>
        protected void RemoveExtraEntities()
        {
            RemoveFabricatedEntities(false);
            foreach (IPortalChildMember column in InternalEntities.OfType<IGenericColumnMember>())
                foreach (IEntity member in ((IGenericColumnMember)column).InternalEntities.Cast<IEntity>().ToList())
                    ((IGenericColumnMember)column).RemoveEntity(member);
        }

        /// <summary>Builds the side members again at their sizes and has the kind place them and frame around them.</summary>
        public override void Fabricate()
        {
            SizeSideMembers();
            RemoveExtraEntities();
            FinalizeFabrication();
        }

        /// <summary>The offsets through the wall of the left and right side members: flush with the face the portal is built on, or centred.</summary>
        protected (Vector3D left, Vector3D right) GetDepthOffset()
        {
            return (DepthOffset(LeftMember), DepthOffset(RightMember));
        }

        private Vector3D DepthOffset(IPortalChildMember member)
        {
            float depth = 0f;
            if (member != null)
            {
                float room = ParentWall.Thickness - (member.MemberPoints.Max(p => p.Y) - member.MemberPoints.Min(p => p.Y));
                WallPrimarySide primary = ParentWall.PrimarySide;
                switch (Properties.WallSide)
                {
                    case MemberJustification.Primary:
                        depth = primary == WallPrimarySide.Left ? 0f : room;
                        break;
                    case MemberJustification.Secondary:
                        depth = primary == WallPrimarySide.Left ? room : 0f;
                        break;
                    default:
                        depth = room / 2f;
                        break;
                }
            }
            return new Vector3D(0f, depth, 0f);
        }

        /// <summary>The opening's outline in the wall's elevation frame: from the wall's bottom to the header.</summary>
        public PolygonN OpeningPolygon(ViewType viewType)
        {
            LineSeg opening = OpeningSegment;
            float top = HeaderLocation;
            return new PolygonN(opening.StartPoint, opening.EndPoint, new FPoint(opening.EndPoint.X, top), new FPoint(opening.StartPoint.X, top));
        }

        /// <summary>The portal moves to its place in the new wall, as a shear panel does.</summary>
        public override void TranslatePositionIntoNewWall(float distance, bool reversed)
        {
            Properties.ReferenceLocation = reversed ? distance - Properties.ReferenceLocation : Properties.ReferenceLocation + distance;
            base.TranslatePositionIntoNewWall(distance, reversed);
        }

        /// <summary>Runs the header's ends out as the settings say: by the given extensions.</summary>
        protected virtual void ExtendHeaderPoints(ref float left, ref float right)
        {
            if (Properties.ExtendHeader != PortalExtendHeader.ExtendBy)
                return;
            if (Properties.ExtendHeaderSide != PortalExtendHeaderSide.Right)
                left -= Properties.HeaderExtensionLeft;
            if (Properties.ExtendHeaderSide != PortalExtendHeaderSide.Left)
                right += Properties.HeaderExtensionRight;
        }

        /// <summary>
        /// A standalone portal is its wall: the wall's end is moved so that the wall runs from its
        /// start over the left side, the opening and the right side (of these widths).
        /// </summary>
        protected void AdjustWallLengthForStandalone(float leftWidth, float rightWidth)
        {
            CommonWall wall = ParentWall as CommonWall;
            if (!Properties.Standalone || wall == null)
                return;
            float change = leftWidth + Properties.OpeningWidth + rightWidth - wall.Length;
            if (Math.Abs(change) > Units.ToleranceDistance)
                wall.ExtendByLength(1, 0, change);
        }

        /// <summary>Places the sized side members in the wall and builds the members around them.</summary>
        protected abstract void FinalizeFabrication();

        /// <summary>The thickness of the wall's bottom plates under the portal.</summary>
        protected abstract float BottomPlateThickness { get; }

        /// <summary>The material packers under the portal's members are made of.</summary>
        protected abstract MaterialSelectionBase PackerSelection { get; }
    }
}
