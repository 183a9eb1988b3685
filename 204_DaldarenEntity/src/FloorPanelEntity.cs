extern alias floorContainer;
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.DisplayProperties;
using IFloorContainerEntity = floorContainer::Daldaren.Entity.IFloorContainerEntity;

namespace Daldaren.Entity
{
    /// <summary>
    /// A floor panel (a cassette): a piece of a floor (its parent, an IFloorContainer) built off
    /// site with its decking regions, the joists, trusses, beams and accessories laid under them,
    /// and its lifting points. It lies in plan within its outline; the gap kept to the panels
    /// beside it widens that outline by half the gap on each side (the gap polygon, the extent its
    /// exports and hardware take). Its height, depth and fastener settings are its floor's. Like a
    /// wood wall panel it is lifted by points set along its members, about its centre of gravity.
    /// Written from its readers (parts 021, 058, 170, 171, 185, 186) and the wood wall entity.
    /// </summary>
    [Serializable]
    public partial class FloorPanelEntity : EntityParentBase, IFloorPanel, IStructural, IPanelLifting
    {
        [NonSerialized]
        private EntityCollection internalEntities = new EntityCollection();

        private FloorPanelProperties properties = new FloorPanelProperties();

        private readonly List<FloorDeckingContainer> sheathingRegions = new List<FloorDeckingContainer>();

        public FloorPanelEntity()
        {
            PlanPolygon = new PolygonN();
        }

        public FloorPanelEntity(FloorPanelEntity source)
            : base(source)
        {
            properties = new FloorPanelProperties(source.properties);
            PlanPolygon = source.PlanPolygon == null ? new PolygonN() : new PolygonN(source.PlanPolygon);
            sheathingRegions.AddRange(source.sheathingRegions);
        }

        public override EntityCollection InternalEntities
        {
            get { return internalEntities ?? (internalEntities = new EntityCollection()); }
        }

        /// <summary>The panel's own entities (its lifting points, annotations and what it holds).</summary>
        public override IEnumerable<IEntity> Entities
        {
            get { return InternalEntities; }
        }

        /// <summary>The panel's label, or its kind when it has none.</summary>
        public override string EntityName
        {
            get { return string.IsNullOrEmpty(properties.Label) ? EntityTypeName : properties.Label; }
        }

        public override string EntityTypeName => "Floor Panel";

        /// <summary>
        /// The panel's settings; the shipping weight in them is worked out anew from what the panel
        /// holds each time they are read.
        /// </summary>
        public FloorPanelProperties Properties
        {
            get
            {
                properties.PanelShippingWeight = GetActualWeight();
                return properties;
            }
            set { properties = value ?? new FloorPanelProperties(); }
        }

        #region The panel in its floor

        /// <summary>The floor the panel is cut from (its parent).</summary>
        public IFloorContainer ParentFloor => Parent as IFloorContainer;

        /// <summary>The panel's outline in plan, as its floor cuts it.</summary>
        public PolygonN PlanPolygon { get; set; }

        /// <summary>
        /// The outline widened by half the gap to the panels beside it: the extent the panel takes
        /// with its share of the gaps (its exports' reference rectangle, the hardware it gets).
        /// </summary>
        public PolygonN GapPolygon
        {
            get
            {
                PolygonN outline = PlanPolygon ?? new PolygonN();
                float halfGap = properties.Gap / 2f;
                if (outline.NumberOfSides < 3 || halfGap <= 0f)
                {
                    return new PolygonN(outline);
                }
                return outline.Expand(halfGap, out PolygonN expanded) ? expanded : new PolygonN(outline);
            }
        }

        /// <summary>
        /// The rectangle that holds the gap polygon and the plan outlines of all the panel's
        /// members, so that a member standing out past the panel's edge is written whole.
        /// </summary>
        public PolygonN OutputExtend
        {
            get
            {
                PolygonN gapPolygon = GapPolygon;
                gapPolygon.CalcBounds(out float minX, out float maxX, out float minY, out float maxY);
                foreach (IStructural member in AssociatedEntities.OfType<IStructural>())
                {
                    PolygonN memberPolygon = member.PlanPolygon;
                    if (memberPolygon == null || memberPolygon.NumberOfSides < 3)
                    {
                        continue;
                    }
                    memberPolygon.CalcBounds(out float memberMinX, out float memberMaxX, out float memberMinY, out float memberMaxY);
                    minX = Math.Min(minX, memberMinX);
                    maxX = Math.Max(maxX, memberMaxX);
                    minY = Math.Min(minY, memberMinY);
                    maxY = Math.Max(maxY, memberMaxY);
                }
                var extent = new PolygonN();
                extent.AddPoint(FPoint.NewInstance(minX, minY));
                extent.AddPoint(FPoint.NewInstance(maxX, minY));
                extent.AddPoint(FPoint.NewInstance(maxX, maxY));
                extent.AddPoint(FPoint.NewInstance(minX, maxY));
                return extent;
            }
        }

        /// <summary>The panel's decking regions (the first is its decking).</summary>
        public List<FloorDeckingContainer> SheathingRegions => sheathingRegions;

        /// <summary>The panel's decking region; null before one is set.</summary>
        public FloorDeckingContainer FloorDeckingRegion => sheathingRegions.FirstOrDefault();

        /// <summary>The line the floor's joist layout starts along; null outside a floor.</summary>
        public LineSeg GetLayoutSegment()
        {
            return ParentFloor?.LayoutSegment;
        }

        /// <summary>The bottom of the panel: its floor's bottom.</summary>
        public float BottomHeight => ParentFloor?.BottomHeight ?? 0f;

        /// <summary>The top of the panel: its floor's top.</summary>
        public float TopHeight => ParentFloor?.TopHeight ?? BottomHeight;

        /// <summary>
        /// The entities of the panel: its own, and those of its floor that are set to belong to it
        /// (the cassette's joists, trusses, beams, accessories and decking sheets).
        /// </summary>
        public IEnumerable<IEntity> AssociatedEntities
        {
            get
            {
                var associated = new List<IEntity>(InternalEntities);
                IFloorContainer floor = ParentFloor;
                if (floor != null && floor.Entities != null)
                {
                    foreach (IAllowCassetteAssociation entity in floor.Entities.GetAllEntitiesOfType(typeof(IAllowCassetteAssociation), true))
                    {
                        if (entity.ParentCassette != null && entity.ParentCassette.ID == ID && !associated.Contains(entity))
                        {
                            associated.Add(entity);
                        }
                    }
                }
                return associated;
            }
        }

        #endregion

        #region Fastening (the floor's fastener settings)

        private FloorFastenerProperties FastenerProperties
        {
            get { return (ParentFloor as IFloorContainerEntity)?.Properties?.FastenerProps ?? new FloorFastenerProperties(); }
        }

        public bool EnableFastenerCalculation => FastenerProperties.EnableFastenerCalculation;

        public float FieldSpacing => FastenerProperties.FieldSpacing;

        public float EdgeSpacing => FastenerProperties.EdgeSpacing;

        public float DistanceFromTGEdge => FastenerProperties.DistanceFromTGEdge;

        public float DistanceFromSquareEdge => FastenerProperties.DistanceFromSquareEdge;

        public float DistanceFromMemberEnd => FastenerProperties.DistanceFromMemberEnd;

        public float DistanceFromMemberEndInEndZone => FastenerProperties.DistanceFromMemberEndInEndZone;

        public float EndZoneFastenerSpacing => FastenerProperties.EndZoneFastenerSpacing;

        public bool ProvideNailingForBlocking => FastenerProperties.ProvideNailingForBlocking;

        public NailPlacementMethod NailPlacementMethod => FastenerProperties.CombineDecking;

        #endregion

        #region Weight and lifting

        /// <summary>The weight of all the panel holds (each part's weight as built).</summary>
        public float GetActualWeight()
        {
            float weight = 0f;
            foreach (IExposesWeight part in WeighedParts())
            {
                weight += part.GetActualWeight();
            }
            return weight;
        }

        private IEnumerable<IExposesWeight> WeighedParts()
        {
            return new EntityCollection(AssociatedEntities).GetAllEntitiesOfType(typeof(IExposesWeight), true)
                .OfType<IExposesWeight>()
                .Where(part => !ReferenceEquals(part, this))
                .Distinct();
        }

        /// <summary>A panel takes lifting points when it lies in a floor and holds something that weighs.</summary>
        private bool QualifiesForLiftingPoints()
        {
            return ParentFloor != null && WeighedParts().Any();
        }

        /// <summary>
        /// The centre of gravity of what the panel holds: each part's centre (the mean of the
        /// centres of its 3D drawing, else the middle of its plan outline between its bottom and
        /// top) weighted by its weight. Null when the panel takes no lifting points; the origin
        /// when what it holds weighs nothing.
        /// </summary>
        public Point3D CalculateCenterOfGravity()
        {
            if (!QualifiesForLiftingPoints())
            {
                return null;
            }
            float totalWeight = 0f, sumX = 0f, sumY = 0f, sumZ = 0f;
            foreach (IExposesWeight part in WeighedParts())
            {
                float weight = part.GetActualWeight();
                if (weight.IsZero(Units.ToleranceMass))
                {
                    continue;
                }
                Point3D centre = FindCentre((IEntity)part);
                if (centre == null)
                {
                    continue;
                }
                totalWeight += weight;
                sumX += centre.X * weight;
                sumY += centre.Y * weight;
                sumZ += centre.Z * weight;
            }
            if (totalWeight.IsZero(Units.ToleranceMass))
            {
                return new Point3D();
            }
            return new Point3D(sumX / totalWeight, sumY / totalWeight, sumZ / totalWeight);
        }

        private static Point3D FindCentre(IEntity entity)
        {
            if (entity is IDraw drawn)
            {
                PrimitiveBuffer buffer = drawn.GetDrawingBuffer(ViewType.Model3D, DrawingBufferArgs.Default);
                var centres = new List<Point3D>();
                if (buffer != null)
                {
                    foreach (Primitive primitive in buffer)
                    {
                        Point3D centre = PanelLiftingUtility.FindCenterFromPrimitive(primitive);
                        if (centre != null)
                        {
                            centres.Add(centre);
                        }
                    }
                }
                if (centres.Count > 0)
                {
                    return new Point3D(centres.Average(c => c.X), centres.Average(c => c.Y), centres.Average(c => c.Z));
                }
            }
            if (entity is IStructural structural && structural.PlanPolygon != null && structural.PlanPolygon.NumberOfSides > 0)
            {
                FPoint middle = structural.PlanPolygon.Centre();
                return new Point3D(middle.X, middle.Y, (structural.BottomHeight + structural.TopHeight) / 2f);
            }
            return null;
        }

        /// <summary>The thickness of the floor's decking (from its bottom to its top).</summary>
        public float DeckingDepth
        {
            get
            {
                if (ParentFloor?.Decking is IStructural decking)
                {
                    return Math.Max(0f, decking.TopHeight - decking.BottomHeight);
                }
                return 0f;
            }
        }

        /// <summary>The panel seen square to its floor's layout line.</summary>
        public PolygonN PanelPolygon => PlanPolygon;

        private float LayoutAngle
        {
            get
            {
                LineSeg layout = GetLayoutSegment();
                return layout == null ? 0f : layout.FindAngleToHorizontal();
            }
        }

        /// <summary>Turns the plan about the panel's centre so its floor's layout line lies along X.</summary>
        public Transform GetPanelElevTransform()
        {
            var transform = new Transform();
            if (PanelPolygon != null && PanelPolygon.NumberOfSides > 0)
            {
                transform.Rotate(PanelPolygon.Centre(), -LayoutAngle);
            }
            return transform;
        }

        /// <summary>Turns the panel's elevation back into the plan.</summary>
        public Transform GetPanelElevReverseTransform()
        {
            var transform = new Transform();
            if (PanelPolygon != null && PanelPolygon.NumberOfSides > 0)
            {
                transform.Rotate(PanelPolygon.Centre(), LayoutAngle);
            }
            return transform;
        }

        /// <summary>The floor's layout line, when the panel takes lifting points; else null.</summary>
        public LineSeg ParentDirection => QualifiesForLiftingPoints() && CalculateCenterOfGravity() != null ? GetLayoutSegment() : null;

        IPanelLiftingProperties IPanelLifting.Properties
        {
            get => properties.LiftingPointProps;
            // Copied, as the wood wall does, so later changes to the caller's object do not reach the panel.
            set => properties.LiftingPointProps = WoodWallLiftingPointProperties.New(value as WoodWallLiftingPointProperties);
        }

        DisplayPropertiesBase IPanelLifting.DisplayProperties => new DisplayWoodWallLiftingPointProperties(properties.LiftingPointProps);

        /// <summary>
        /// In plan, a lifting point lies on the face of the panel's member under its centre (not a
        /// decking sheet), turned as that member runs; in other views, or over no member, nowhere.
        /// </summary>
        public LiftPointLocationInfo CalculateLocationInfo(ViewType viewType, ILiftingPoint point)
        {
            if (viewType != ViewType.Plan || point == null || point.Center == null)
            {
                return null;
            }
            FPoint centre = point.Center.Point2D();
            foreach (IStructural member in AssociatedEntities.OfType<IStructural>())
            {
                if (member is IFloorDeckingSheet || member is ILiftingPoint || member.PlanPolygon == null || member.PlanPolygon.NumberOfSides < 3)
                {
                    continue;
                }
                if (!member.PlanPolygon.IsPointInside(centre))
                {
                    continue;
                }
                float angle = 0f;
                LineSeg3D edge = member.ReferenceEdge;
                if (edge != null)
                {
                    angle = new LineSeg(edge.StartPoint.Point2D(), edge.EndPoint.Point2D()).FindAngleToHorizontal();
                }
                return new LiftPointLocationInfo(LiftPointLocationInfo.LocationType.OnMemberFace, member, angle);
            }
            return null;
        }

        #endregion

        #region IStructural

        public StructuralType StructureType => StructuralType.Floor;

        StructuralSubTypeFlag IStructural.StructureSubTypeFlags => StructuralSubTypeFlag.None;

        /// <summary>The panel's outline at its bottom, from its first corner to its second.</summary>
        public LineSeg3D ReferenceEdge
        {
            get
            {
                if (PlanPolygon == null || PlanPolygon.NumberOfSides < 2)
                {
                    return null;
                }
                return new LineSeg3D(new Point3D(PlanPolygon[0].X, PlanPolygon[0].Y, BottomHeight),
                                     new Point3D(PlanPolygon[1].X, PlanPolygon[1].Y, BottomHeight));
            }
        }

        Personality IStructural.GetMyPersonality => Personality.Null;

        Personality IStructural.GetMyPersonalityWithRefernceToEntity(IEntity otherEntity)
        {
            return ((IStructural)this).GetMyPersonality;
        }

        bool IStructural.IsStructural => true;

        bool IStructural.Earthed => false;

        /// <summary>The panel bears through its members, not on surfaces of its own.</summary>
        ContactSurfaceCollection IStructural.ContactSurfaces => new ContactSurfaceCollection();

        IAllowTrussInput IStructural.AutoEndTrussInputEntity => null;

        bool IStructural.CanProvideExternalCeilingSupport => false;

        /// <summary>The material of the floor's decking.</summary>
        IMaterial IStructural.GetMaterial()
        {
            return ParentFloor?.Decking?.GetMaterial();
        }

        int IStructural.Weight()
        {
            return (int)Math.Round(GetActualWeight());
        }

        string IStructural.GetLabel()
        {
            return EntityName;
        }

        #endregion

        #region Reporting (parts 185, 186)

        /// <summary>The panel's outline in plan.</summary>
        public PolygonN Polygon => PlanPolygon;

        /// <summary>The weight of the panel with all it holds.</summary>
        public float PanelWeight => GetActualWeight();

        /// <summary>The area of the panel's outline.</summary>
        public float ReportablePanelArea => PlanPolygon == null || PlanPolygon.NumberOfSides < 3 ? 0f : PlanPolygon.Area();

        /// <summary>What the panel holds, with the sheets of its decking regions (each once).</summary>
        public IEnumerable<IEntity> ReportableEntities
        {
            get
            {
                var reportable = new List<IEntity>(AssociatedEntities);
                foreach (FloorDeckingContainer region in sheathingRegions)
                {
                    foreach (IEntity sheet in region.InternalEntities)
                    {
                        if (!reportable.Contains(sheet))
                        {
                            reportable.Add(sheet);
                        }
                    }
                }
                return reportable;
            }
        }

        /// <summary>The panel's decking region; null before one is set.</summary>
        public IEntityContainer DeckingRegion => FloorDeckingRegion;

        /// <summary>Whether the sheet lies in one of the panel's decking regions.</summary>
        public bool IsMyDeckingSheet(IFloorDeckingSheet sheet)
        {
            return sheet != null && sheathingRegions.Any(region => region.InternalEntities.Contains(sheet));
        }

        #endregion
    }
}
