using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Materials.ModelApi;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity.SheetZones
{
    [System.Serializable]
    internal partial class SheetZone : WoodWallComponentEntity, ISheetZone, IDistributableOnWoodWallBreak
    {
        #region Declarations...
        
        private SheetZoneProperties _properties; // used when user entered/modified
        private bool zonePolyUserModified;
        private PolygonN zonePolygon;
        private byte inputOrder;  // 1.first sheathing 2.gables 3.doubling strips/reinforcements 4.fire rated
        private ComponentPlacementReferenceSide placementReferenceSide;
        private byte FileSerializedVersion;

        [NonSerialized] private List<List<List<LinkedList<SheetMember>>>> zoneFabricationData;
        [NonSerialized] private Region2DCollection inadequateNailingRegions;
        [NonSerialized] private Region2DCollection adequateVerticalNailingRegions;
        [NonSerialized] private bool setUpSheetLines;

        private ILabel label;
        private ILabel elevationLabel;
        private ILabel bottomPlateViewLabel;
        #endregion

        #region Properties
        public SheetZoneProperties Properties
        {
            get
            {
                // System generated zones share the parent wall's sheathing properties, and
                // _properties is ignored while a parent wall exists. Without a parent wall,
                // _properties is returned, which may be null for these zones.
                if (SystemGenerated && parentWall != null)
                {
                    return parentWall.Properties.SheathingProps.SheetZoneProps;
                }
                return _properties;
            }
            private set
            {
                // For system generated zones the setter replaces the wall's sheathing property set
                // with a new instance instead of changing it in place. This assumes parentWall is
                // not null.
                if (SystemGenerated)
                {
                    parentWall.Properties.SheathingProps =
                        AutoSheetZoneProperties.New(parentWall.Properties.SheathingProps,
                            AutoSheetZoneProperties.Property.SheetZoneProps, value);
                }
                else
                {
                    _properties = value;
                }
            }
        }

        /// <summary>The parent wall's sheathing settings; null without a parent wall.</summary>
        public AutoSheetZoneProperties AutoSheetZoneProps => parentWall?.Properties.SheathingProps;

        /// <summary>
        /// With input order 0 the zone is system generated thus,
        /// the Properties we use is same as parent wall sheathing properties else
        /// we use the sheetzone properties.
        /// </summary>
        public bool SystemGenerated
        {
            get
            {
                return InputOrder == 0;
            }
        }

        /// <summary>
        /// Boolean indicating if zone was user modified by dragging, 
        /// </summary>
        public bool ZonePolyUserModified
        {
            get { return zonePolyUserModified; }
            set
            {
                zonePolyUserModified = value;
                
            }
        }
        /// <summary>
        /// The polygon for the zone.
        /// </summary>
        public PolygonN ZonePolygon
        {
            get { return zonePolygon; }
            set
            {
                // some assumption that zone polys will actually be in clockwise order
                zonePolygon = value;
                if (!zonePolygon.IsClockwise())
                    zonePolygon.Reverse();
                if (SystemGenerated)
                    ZonePolyUserModified = true;
                UserModified = false;
            }
        }
        /// <summary>
        /// InputOrder / zone order in the list
        /// </summary>
        public byte InputOrder
        {
            get { return inputOrder; }
            set { inputOrder = value; }
        }
        /// <summary>
        /// The wood wall side the zone/sheathing is on.
        /// </summary>
        public ComponentPlacementReferenceSide PlacementReferenceSide
        {
            get { return placementReferenceSide; }
            set
            {
                placementReferenceSide = value;
            }
        }
        #endregion

        protected SheetZone()
        {
            placementReferenceSide = ComponentPlacementReferenceSide.PrimarySide;
            FileSerializedVersion = 2;
        }

        internal SheetZone(Geometry.PolygonN zonePoly, SheetZoneProperties props, byte order,
                           ComponentPlacementReferenceSide side)
        {
            zonePolygon = new PolygonN(zonePoly);
            zonePolyUserModified = false;
            inputOrder = order;
            placementReferenceSide = side;
            // System generated zones keep _properties null so that the Properties getter reads
            // from the parent wall.
            if (!SystemGenerated && props != null)
            {
                _properties = new SheetZoneProperties(props);
            }
            FileSerializedVersion = 2;
        }

        protected SheetZone(SheetZone sheetZoneToCopy)
            : base(sheetZoneToCopy)
        {
            zonePolyUserModified = sheetZoneToCopy.ZonePolyUserModified;
            inputOrder = sheetZoneToCopy.InputOrder;
            placementReferenceSide = sheetZoneToCopy.PlacementReferenceSide;
            if (sheetZoneToCopy._properties != null)
            {
                _properties = new SheetZoneProperties(sheetZoneToCopy._properties);
            }
            zonePolygon = new PolygonN(sheetZoneToCopy.ZonePolygon);
            if (sheetZoneToCopy.label != null)
            {
                Label = sheetZoneToCopy.Label.CreateCopy(this);
            }
            if (sheetZoneToCopy.elevationLabel != null)
            {
                ElevationLabel = sheetZoneToCopy.elevationLabel.CreateCopy(this);
            }
            if (sheetZoneToCopy.bottomPlateViewLabel != null)
            {
                BottomPlateViewLabel = sheetZoneToCopy.BottomPlateViewLabel.CreateCopy(this);
            }
            FileSerializedVersion = 2;
        }

        private SheetZone(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            //variables used by framework for serialization
            Serialization.SerializeHelper.DataIn(this, info, context);
            //Variables we like to use
            if (!SystemGenerated && _properties == null)
            {
                if (info.Contains("properties"))
                {
                    _properties = info.GetValue("properties", typeof(SheetZoneProperties)) as SheetZoneProperties;
                }
                else
                {
                    _properties = new SheetZoneProperties();
                }
            }            
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            FileSerializedVersion = 2;
            base.GetObjectData(info, context);

            // The effective properties are saved, the parent wall's ones included for system
            // generated zones, but only for IO persistence; the deserialization constructor reads
            // them back only when the zone is not system generated.
            if (Serialization.SerializeHelper.CurrentPersistType == Serialization.SerializeHelper.PersistType.File && Properties != null)
            {
                //v2, Save props - have to do this as IDataInStrategy of spritepath won't call constructor to properly null in _properties where we use parentwall properties
                SheetZoneProperties clone = new SheetZoneProperties(this.Properties);
                info.AddValue("properties", clone);
            }
        }

        #region helper functions

        /// <summary>
        /// Returns the collection of primary material layers.
        /// </summary>
        public List<IMaterialLayer> PrimaryMaterialLayers
        {
            get
            {
                List<IMaterialLayer> primaryMaterialLayers = new List<IMaterialLayer>();
                if (SystemGenerated)
                {
                    IEnumerable<IMaterialLayer> zoneMaterialLayers = Entities.Filter<IMaterialLayer>();
                    foreach (IMaterialLayer zoneMaterialLayer in zoneMaterialLayers)
                    {
                        if (zoneMaterialLayer.IsPrimaryLayer)
                        {
                            primaryMaterialLayers.Add(zoneMaterialLayer);
                        }
                    }
                }
                return primaryMaterialLayers;
            }
        }

        /// <summary>
        /// Returns the collection of seconday material layers.
        /// </summary>
        public List<IMaterialLayer> SecondaryMaterialLayers
        {
            get
            {
                List<IMaterialLayer> secondaryMaterialLayers = new List<IMaterialLayer>();
                IEnumerable<IMaterialLayer> zoneMaterialLayers = Entities.Filter<IMaterialLayer>();
                foreach (IMaterialLayer zoneMaterialLayer in zoneMaterialLayers)
                {
                    if (!zoneMaterialLayer.IsPrimaryLayer)
                    {
                        secondaryMaterialLayers.Add(zoneMaterialLayer);
                    }
                }
                return secondaryMaterialLayers;
            }
        }

        /// <summary>
        /// Shear resistance of the zone, summed over the walls it is attached to.
        /// </summary>
        public float ComponentShearResistance
        {
            get
            {
                float shearResistance = 0.0f;
                // Only shear bracing zones resist shear. Each wall's part of the zone is clipped
                // between vertical lines at the wall's start and end distances from the first
                // sorted wall start. Openings are then removed, and each remaining piece adds
                // capacity × height factor × width.
                if (Properties.ZoneType == SheetZoneType.ShearBracing)
                {
                    FPoint startPt;
                    float bracingCapacity = Properties.SheetBracingAssemblyProps.BracingCapacity_Wind;
                    float totalLength = 0.0f;
                    foreach (IWall wall in GetSortedConnectedWalls(out startPt))
                    {
                        float wallStart = startPt.Distance(wall.RefSegment.StartPoint);
                        float wallEnd = startPt.Distance(wall.RefSegment.EndPoint);
                        LineEq startLine = new LineEq(new FPoint(wallStart, 0.0f), new FPoint(wallStart, 100.0f));
                        LineEq endLine = new LineEq(new FPoint(wallEnd, 0.0f), new FPoint(wallEnd, 100.0f));
                        List<PolygonN> polygons = ZonePolygon.GetPolygonsBetweenLines(startLine, endLine).ToList();
                        if (polygons.Count > 0)
                        {
                            PolygonN zoneToUse = GetZoneToUse(polygons[0], wall, wallStart, wallEnd);
                            if (zoneToUse != null)
                            {
                                polygons = (wall as IWoodWall).RemoveWallOpeningsVerticallyFromPolygon(zoneToUse);
                                foreach (PolygonN polygon in polygons)
                                {
                                    float width = polygon.Right() - polygon.Left();
                                    totalLength += width;
                                    float heightReductionFactor = GetHeightReductionFactor(polygon.Top(), polygon.Bottom());
                                    float reducedCapacity = bracingCapacity * heightReductionFactor;
                                    shearResistance += reducedCapacity * width;
                                }
                            }
                        }
                    }
                    // If the total bracing length over all walls is below the assembly's minimum
                    // panel length, the whole resistance drops to zero rather than being scaled
                    // down.
                    if (totalLength < Properties.SheetBracingAssemblyProps.MinimumPanelLength)
                        shearResistance = 0.0f;
                }
                return shearResistance;
            }
        }

        /// <summary>
        /// Returns a list of walls that are connected to wall that contains this zone in physical contact(end-end or t). Sorted from start to end.
        /// </summary>
        /// <param name="startPt">Wall list start point</param>
        private List<IWall> GetSortedConnectedWalls(out FPoint startPt)
        {
            List<IWall> wallsAttachedTo = parentWall.GetWallsAttachedToSheetZone(this);
            ArrayList walls = new ArrayList();
            foreach (IWoodWall wall in wallsAttachedTo)
                CollectionUtilities.AddUnique(walls, wall.RefSegment.StartPoint);
            PlanLineSeg.SortPoints(ref walls, Units.ToleranceDistance);
            // Assumes at least one attached wall; with none, walls[0] throws. Walls that share a
            // start point within exact equality are added once, since the point list is unique.
            startPt = walls[0] as FPoint;
            List<IWall> sortedWalls = new List<IWall>();
            //now get the walls from start to end
            foreach (FPoint point in walls)
            {
                var wall = wallsAttachedTo.FirstOrDefault(c => c.RefSegment.StartPoint.Equals(point));
                if (wall != null)
                {
                    sortedWalls.Add(wall);
                }
            }
            return sortedWalls;
        }

        //see if this zone should the be extended to make the shear resistance yellow
        private PolygonN GetZoneToUse(PolygonN zone, IWall wall, float wallStart, float wallEnd)
        {
            float wallWidth = wallEnd - wallStart;
            //connecting walls might be indepdendent and so, might have different extents than this wall, real affected length, might be difference between the 2 extents (i.e. assume wallwidth - start set to wall start etc) 
            //shear zone might be starting after the wall start ?? subtract that
            float extraWidth = 0;
            float affectedWidth = zone.Right() - zone.Left();
            // If the zone starts after the wall start, the full-height polygon begins at that gap.
            // Its width is capped at the wall width: a zone 5000 wide on a 4000 wall uses 4000.
            if (zone.Left().IsGreaterThan(wallStart, Units.ToleranceDistance))
                extraWidth = zone.Left() - wallStart;
            if (wallWidth.IsLessThan(affectedWidth, Units.ToleranceDistance))
                affectedWidth = wallWidth;
            IWoodWall ww = wall as IWoodWall;
            PolygonN zoneToUse = ww.CalcFullHeightPolygon(extraWidth, extraWidth + affectedWidth);
            //if zone is hanging outside, not taking full wall height then don't do anything          
            if (zoneToUse.NumPoints < 3 || zoneToUse.Top().IsGreaterThan(zone.Top(), Units.ToleranceDistance) || zoneToUse.Bottom().IsLessThan(zone.Bottom(), Units.ToleranceDistance))
                return null;            
            return zoneToUse;
        }

        public float GetHeightReductionFactor(float topHeight, float btmHeight)
        {
            float heightReductionFactor = 1.0f;
            float height = topHeight - btmHeight;
            // Walls up to 2.7 m keep full capacity; taller ones scale down by 2.7/height, so a 3.0
            // m piece gets a factor of 0.9.
            float reductionStartHeight = UnitsFactory.DefaultInstance.DistanceToInternal(2.7f, Units.LengthUnits.Meters);
            if (height > reductionStartHeight)
                heightReductionFactor = reductionStartHeight / height;
            return heightReductionFactor;
        }

        #endregion 

        public PolygonN ElevationViewPolygon
        {
            get
            {
                PolygonN poly = ZonePolygon;
                if (parentWall.StartsAtRightEnd)
                    poly = ParentWall.MirrorElevation(poly);
                return poly;
            }
        }

        /// <summary>
        /// Computes the position of the zone in plan, accounting for the current reference side.
        /// </summary>
        private void CalculatePlanStartSeg(out LineSeg innerSeg, out float fsign)
        {
            innerSeg = PlanLineSeg;
            LineSeg secSeg = parentWall.GetWallLineSegment(CommonWallProperties.WallSide.Secondary);
            // The sign points away from the secondary wall line. It is negated when measuring from
            // the secondary side, so the thickness always grows into the wall.
            fsign = new LineEq(innerSeg).Fsign(secSeg[0]);
            fsign = -fsign;

            // as a consequence of removing the WallSide property, the notion of the refernece side maps to which wall
            // line we are measuring with respect to.
            if (PlacementReferenceSide == ComponentPlacementReferenceSide.SecondarySide)
            {
                innerSeg = innerSeg.ParallelPoint(secSeg[0]);
                fsign = -fsign;
            }

            float zoneOffset;
            if (CalculateZoneOffset(out zoneOffset))
            {
                innerSeg = innerSeg.ParallelDis(fsign * zoneOffset);                
            }
        }

        private void CalculatePlanStartSecondarySeg(out LineSeg innerSeg, out float fsign)
        {
            innerSeg = PlanLineSeg;
            LineSeg primSeg = parentWall.GetWallLineSegment(CommonWallProperties.WallSide.Primary);
            LineSeg secSeg = parentWall.GetWallLineSegment(CommonWallProperties.WallSide.Secondary);
            fsign = new LineEq(innerSeg).Fsign(secSeg[0]);
            fsign = -fsign;
            // With secondary material layers, the segment follows the secondary sheathing line,
            // and its ends move to where the secondary lines meet non-parallel connecting walls
            // whose end segments overlap it.
            if (parentWall.Properties.SecondaryMaterialLayerCount > 0)
            {
                innerSeg = parentWall.SecondarySheathingSeg;
                fsign = new LineEq(innerSeg).Fsign(primSeg[0]);
                fsign = -fsign;
                //Adjust end points for non-collinear connecting walls
                PointF startPt = secSeg[0];
                PointF endPt = secSeg[1];
                IWall connWall = ParentWall.GetConnectingWall(WallInputEnd.Start);
                //app to app adjust only for non-collinear cases
                if (connWall != null && !ParentWall.SecondaryLine.IsParallel(connWall.SecondaryLine))
                {
                    LineSeg overlapSeg;
                    if (connWall.StartSegment.Overlap(secSeg, Units.ToleranceDistance, out overlapSeg) ||
                        connWall.EndSegment.Overlap(secSeg, Units.ToleranceDistance, out overlapSeg))
                    {
                        startPt = ParentWall.SecondaryLine.Intersect(connWall.SecondaryLine);
                    }
                }

                connWall = ParentWall.GetConnectingWall(WallInputEnd.Ending);
                if (connWall != null && !ParentWall.SecondaryLine.IsParallel(connWall.SecondaryLine))
                {
                    LineSeg overlapSeg;
                    if (connWall.StartSegment.Overlap(secSeg, Units.ToleranceDistance, out overlapSeg) ||
                        connWall.EndSegment.Overlap(secSeg, Units.ToleranceDistance, out overlapSeg))
                    {
                        endPt = ParentWall.SecondaryLine.Intersect(connWall.SecondaryLine);
                    }
                }
                innerSeg = new LineSeg(startPt, endPt);
            }
            // as a consequence of removing the WallSide property, the notion of the refernece side maps to which wall
            // line we are measuring with respect to.
            if (PlacementReferenceSide == ComponentPlacementReferenceSide.SecondarySide)
            {
                innerSeg = innerSeg.ParallelPoint(secSeg[0]);
                fsign = -fsign;
            }
            float zoneOffset;
            if (CalculateZoneOffset(out zoneOffset))
            {
                innerSeg = innerSeg.ParallelDis(fsign * zoneOffset);
            }
        }

        /// <summary>
        /// Computes 4-corner polygon representing vertices of the zone
        /// </summary>
        public PolygonN CalculatePlanPolygon()
        {
            LineSeg innerSeg;
            float fsign;
            CalculatePlanStartSeg(out innerSeg, out fsign);
            // The polygon's corners go inner start, inner end, outer end, outer start, so the
            // outline is never self-crossing.
            LineSeg outerSeg = innerSeg.ParallelDis(fsign * Thickness);
            return new PolygonN(innerSeg.StartPoint, innerSeg.EndPoint, outerSeg.EndPoint, outerSeg.StartPoint);
        }

        /// <summary>
        /// Computes 4-corner polygon representing primary material layer of the zone
        /// </summary>
        private PolygonN PrimaryPlanPolygon(float startThickness, float thickness, IMaterialLayer layer = null, AutoSheetZoneProperties sheathingProperties = null)
        {
            LineSeg innerSeg;
            float fsign;
            CalculatePlanStartSeg(out innerSeg, out fsign);
            innerSeg = innerSeg.ParallelDis(fsign * startThickness);
            if (layer != null)
            {
                float startHoldback = 0.0f;
                float endHoldback = 0.0f;
                // Holdbacks apply only when some wall material layer uses a template, while
                // overlap offsets always apply when a layer is given.
                if (ParentWall.WallProperties is WoodWallProperties)
                {
                    if (((WoodWallProperties) ParentWall.WallProperties).MaterialLayersPropertiesList.Any(
                        mlayer => mlayer.ContainsTemplate))
                    {
                        GetEndHoldbacks(sheathingProperties, out startHoldback, out endHoldback);
                    }
                }
                innerSeg = innerSeg.ExtendStartByLength(layer.StartOverlapOffset + startHoldback);
                innerSeg = innerSeg.ExtendEndByLength(layer.EndOverlapOffset + endHoldback);
            }
            LineSeg outerSeg = innerSeg.ParallelDis(fsign * thickness);            
            return new PolygonN(innerSeg.StartPoint, innerSeg.EndPoint, outerSeg.EndPoint, outerSeg.StartPoint);
        }

        /// <summary>
        /// Computes 4-corner polygon representing secondary material layer of the zone
        /// </summary>
        private PolygonN SecondaryPlanPolygon(float startThickness, float thickness, IMaterialLayer layer = null, AutoSheetZoneProperties sheathingProperties = null)
        {
            LineSeg innerSeg;
            float fsign;
            CalculatePlanStartSecondarySeg(out innerSeg, out fsign);
            innerSeg = innerSeg.ParallelDis(fsign * startThickness);
            if (layer != null)
            {
                if (AutoSheetZoneProps.InternalMaterialLayerCornerMethod == InternalCornerMaterialLayerMethod.ApplyAccessories ||
                    AutoSheetZoneProps.InternalMaterialLayerCornerMethod == InternalCornerMaterialLayerMethod.PlaceLayers)
                {
                    float startHoldback = 0.0f;
                    float endHoldback = 0.0f;
                    GetEndHoldbacks(sheathingProperties, out startHoldback, out endHoldback);
                    innerSeg = innerSeg.ExtendStartByLength(layer.StartOverlapOffset + startHoldback);
                    innerSeg = innerSeg.ExtendEndByLength(layer.EndOverlapOffset + endHoldback);
                }
            }
            LineSeg outerSeg = innerSeg.ParallelDis(fsign * thickness);
            return new PolygonN(innerSeg.StartPoint, innerSeg.EndPoint, outerSeg.EndPoint, outerSeg.StartPoint);
        }

        /// <summary>
        /// Returns holdbacks for start and end based on elevation properties of the sheathing.
        /// </summary>
        private void GetEndHoldbacks(AutoSheetZoneProperties sheathingProperties, out float startHoldback, out float endHoldback)
        {
            startHoldback = 0.0f;
            endHoldback = 0.0f;
            if (sheathingProperties != null)
            {
                // Walls starting at the right end swap the left and right holdbacks, so start and
                // end match the plan direction.
                if (ParentWall.StartsAtRightEnd)
                {
                    startHoldback = sheathingProperties.RightEdgePanelHoldback;
                    endHoldback = sheathingProperties.LeftEdgePanelHoldback;
                }
                else
                {
                    endHoldback = sheathingProperties.RightEdgePanelHoldback;
                    startHoldback = sheathingProperties.LeftEdgePanelHoldback;
                }
            }
        }

        /// <summary>
        /// Returns the line segment in plan corresponding to this zone; projected in plan to parent wall primary line segment.
        /// </summary>
        public LineSeg PlanLineSeg
        {
            get
            {
                IWoodWall wall = this.parentWall;
                PlanViewTransformer planXform = wall.PlanViewTransformer;
                LineEq line = new LineEq(wall.GetWallLineSegment(CommonWallProperties.WallSide.Primary));

                FPoint ptS = (FPoint)planXform.Move(new PointF(zonePolygon.Left(), 0));
                FPoint ptE = (FPoint)planXform.Move(new PointF(zonePolygon.Right(), 0));

                FPoint pS = line.Project(ptS);
                FPoint pE = line.Project(ptE);

                return new LineSeg(pS, pE);
            }
        }

        /// <summary>
        /// Plan segment corresponding to the outer boundary of the zone (accounting for current reference side).
        /// </summary>
        public LineSeg PlanOuterSegment
        {
            get
            {
                LineSeg baseWallBaseLineSeg = parentWall.SecondaryLineSegment;
                float fsign = new LineEq(PlanLineSeg).Fsign(baseWallBaseLineSeg[0]);
                if (PlacementReferenceSide == ComponentPlacementReferenceSide.SecondarySide)
                    fsign = -fsign;
                // PlanInnerSegment already applies the side flip and zone offset; here only the
                // thickness is added, in the direction away from the secondary line.
                LineSeg outerSeg = PlanInnerSegment.ParallelDis(-fsign * this.Thickness);
                return outerSeg;
            }
        }

        /// <summary>
        /// Plan segment corresponding to the inner boundary of the zone (accounting for current reference side and zone location rules).
        /// </summary>
        public LineSeg PlanInnerSegment
        {
            get
            {
                LineSeg innerSeg = PlanLineSeg;
                LineSeg baseWallBaseLineSeg = parentWall.SecondaryLineSegment;
                float fsign = new LineEq(innerSeg).Fsign(baseWallBaseLineSeg[0]);

                if (PlacementReferenceSide == ComponentPlacementReferenceSide.SecondarySide)
                {
                    innerSeg = innerSeg.ParallelPoint(baseWallBaseLineSeg[0]);
                    fsign = -fsign;
                }

                // if zone needs to be offset check the rules, else all good, return inner segment
                float zoneOffset;
                if (CalculateZoneOffset(out zoneOffset))
                {
                    // The offset shifts with -fsign, matching the outward direction used in
                    // PlanOuterSegment.
                    innerSeg = innerSeg.ParallelDis(-fsign * zoneOffset);
                }

                return innerSeg;
            }
        }

        /// <summary>
        /// Returns the wood wall that this zone is overlapped by, if any.
        /// </summary>
        public IWoodWall OverlappedWall
        {
            get
            {
                WallInputEnd leftOne, rightOne;
                IWoodWall leftWall = parentWall.GetConnectingWall(WallInputEnd.Start) as IWoodWall;
                if (leftWall != null &&
                    parentWall.IsCollinear(leftWall, out leftOne, out rightOne))
                {
                    if (PlanLineSeg.Intersect(leftWall.StartLine) ||
                        PlanLineSeg.Intersect(leftWall.EndLine))
                        return leftWall;
                }
                IWoodWall rightWall = parentWall.GetConnectingWall(WallInputEnd.Ending) as IWoodWall;
                if (rightWall != null &&
                    parentWall.IsCollinear(rightWall, out leftOne, out rightOne))
                {
                    if (PlanLineSeg.Intersect(rightWall.StartLine) ||
                        PlanLineSeg.Intersect(rightWall.EndLine))
                        return rightWall;
                }
                return null;
            }
        } // function

        /// <summary>
        /// Thickness of the zone.
        /// </summary>
        private float Thickness
        {
            get { return Properties.SheetZoneThickness; }
        }

        /// <summary>
        /// Returns true if any of the overlapped zones should affect the offset of this zone.
        /// </summary>
        private bool FindOverlappingZones(out ISheetZone[] overlappingZones)
        {
            List<ISheetZone> overlaps = new List<ISheetZone>();
            // A rebated zone takes no part in overlap stacking, either as the zone being offset or
            // as one that pushes another. Only zones on the same placement side count.
            if (!Properties.IsZoneRebated)
            {
                // Do not offset this zone if the above conditions are not met.
                PolygonN aPoly = this.ZonePolygon;
                List<SheetZone> zones = EntityEnumerableUtilities.GetAllEntitiesOfType(parentWall, typeof(SheetZone)).Cast<SheetZone>().ToList();
                foreach (SheetZone zone in zones)
                {
                    if (!zone.Properties.IsZoneRebated &&
                        zone.PlacementReferenceSide == PlacementReferenceSide &&
                        zone != this &&
                        zone.ZonePolygon.Overlaps(aPoly))
                    {
                        overlaps.Add(zone);
                    }
                } // loop
            } // if
            overlappingZones = overlaps.ToArray();
            return overlappingZones.Length > 0;
        } // function

        public float Offset
        {
            get
            {
                return CalculateZoneOffset();
            }
        }

        /// <summary>
        /// Returns the amount by which this zone should be offset (taking other zones into account).
        /// </summary>
        private float CalculateZoneOffset()
        {
            float offset;
            CalculateZoneOffset(out offset);
            return offset;
        }

        /// <summary>
        /// Returns the amount by which this zone should be offset (taking other zones into account) and true if zone is rebated or overridden in elevation view.
        /// </summary>
        private bool CalculateZoneOffset(out float offset)
        {
            offset = 0.0f;
            // Zones with primary material layers are never offset; this can only happen for system
            // generated zones, since PrimaryMaterialLayers is always empty otherwise.
            if (PrimaryMaterialLayers.Count > 0)
            {
                return false;
            }
            if (this.Properties.IsZoneRebated)
            {
                // A rebated zone is pulled back by its own thickness. Rebated zones are skipped in
                // the overlap search, so this negative value is what the caller gets unless
                // overlaps change it.
                offset = -Properties.SheetZoneThickness;
            }
            ISheetZone[] overlappedZones;
            // Only zones of lower input order push this one outward; each lower zone's own offset
            // is worked out recursively first, so the zones stack in input order. Two overlapping
            // zones with equal input order never offset each other.
            if (FindOverlappingZones(out overlappedZones))
            {
                // zone will get offset such that offset + thickness is maximum
                // where offset also goes through all the overlapped zone offsets recursively
                // for zones with higher input order
                // track the max then
                float maxOffsetPlusThickness = Single.MinValue;
                SheetZone maxZone = null;
                foreach (SheetZone zone in overlappedZones)
                {
                    if (InputOrder > zone.InputOrder)
                    {
                        float aOffsetPlusThickness = zone.CalculateZoneOffset() + zone.Thickness;
                        if (aOffsetPlusThickness > maxOffsetPlusThickness)
                        {
                            maxOffsetPlusThickness = aOffsetPlusThickness;
                            maxZone = zone;
                        }
                    } // if
                } // loop
                // If not top break off then offset by entire thickness  
                if (maxZone != null)
                {
                    // Outside places this zone beyond the highest lower zone, so the offset is its
                    // offset plus its thickness. Otherwise the zone sits level with that zone's
                    // own offset. Example: the lower zone has offset 0 and thickness 12, giving 12
                    // for Outside and 0 otherwise.
                    if (this.Properties.OverlapPlacement == SheetZoneProperties.OverlapPlacementType.Outside)
                    {
                        offset = maxOffsetPlusThickness;
                    }
                    else
                    {
                        offset = maxOffsetPlusThickness - maxZone.Thickness;
                    }
                } // if
            } // if
            // Returns true only when the offset is larger than the tolerance. Offsets near zero
            // therefore leave the plan segments unshifted, even though the out value is still set.
            return Math.Abs(offset) > Units.ToleranceDistance;
        } // function

        void ISheetZone.MemberEdited(ISheetMember sheetMember)
        {
            UserModified = true; // to indicate to users that this sheathing is modified
            this.EntityChanged(sheetMember, EntityChangeType.UPDATE);
            this.Parent.EntityChanged(this, EntityChangeType.UPDATE);
        }

        public void ResetLabels()
        {
            if (Label != null)
            {
                if (Label.ContainedInJob)
                    Label.Parent.EntityRemoved(Label);
                this.Label = null;
            }
            ElevationLabel = null;
            BottomPlateViewLabel = null;
        }

        #region IEntity Members
        public bool Delete()
        {
            return Delete(true);
        }
        public void FlipPlacementSide(bool primarySide)
        {
            // Update members
            foreach (IWoodWallMember woodWallEntity in this.Entities.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
            {
                // Members get new property instances for the new side before the zone's own side
                // changes.
                woodWallEntity.Properties = WallMemberProperties.NewInstance(woodWallEntity.Properties, primarySide);
                woodWallEntity.Parent.EntityChanged(woodWallEntity, EntityChangeType.UPDATE);
            }
            this.PlacementReferenceSide = primarySide ? ComponentPlacementReferenceSide.PrimarySide : ComponentPlacementReferenceSide.SecondarySide;
        }
        public bool Delete(bool adjustWallProperties)
        {
            if (this.Label != null)
                this.EntityRemoved(this.Label);
            foreach (IMaterialLayer aLayer in Entities.Filter<IMaterialLayer>())
            {
                this.EntityRemoved(aLayer);
            }
            this.Clear();

            // A system generated zone is not removed from the wall's settings. It is flagged
            // IsDeleted in the shared properties so it is not generated again.
            if (SystemGenerated & adjustWallProperties)
            {
                parentWall.Properties.SheathingProps = AutoSheetZoneProperties.New(parentWall.Properties.SheathingProps,
                                                                                   AutoSheetZoneProperties.Property.SheetZoneProps,
                                                                                   new SheetZoneProperties(parentWall.Properties.SheathingProps.SheetZoneProps,
                                                                                                           SheetZoneProperties.Property.IsDeleted, true));
            }

            if (ParentWall != null)
            {
                //recalc for neighbors, as they do consider sheathing
                foreach (IWoodWall wall in ParentWall.ConnectingWalls.Filter(false, typeof(IWoodWall)))
                {
                    wall.UpdateEdgeSheathing();
                }
            }

            return RemoveFromParentContainer();
        }

        public override bool Optionable
        {
            get
            {
                return true;
            }
        }
        public IOptionModifyState GetEntityState()
        {
            return null;
        }

        public void ApplyStateModifications(IOptionModifyState newState)
        {
            
        }

        protected override IWoodWall parentWall
        {
            get { return FindParent<IWoodWall>(); }
        }
        #endregion

        #region AbstractGeometricEntity implementation
        /// <summary>
        /// Shifts this entity by a distance along it's wall endpoints.
        /// </summary>
        /// <param name="distance">Distance by which this entity must be moved.</param>
        public override void Shift(float distance)
        {
            // Sheet members are moved by hand only when the zone is user modified; otherwise they
            // are expected to be rebuilt from the shifted polygon.
            if (UserModified)
            {
                foreach (SheetMember sheetMember in this.GetAllEntitiesOfType(typeof(SheetMember), true))
                {
                    sheetMember.Shift(distance);
                }
            }
            for (int i = 0; i < ZonePolygon.NumPoints; i++)
            {
                // [Generic consensus - no need to invert sign for point.]
                ZonePolygon[i] = ZonePolygon[i].Translation(distance, 0.0f);
            }
        }

        /// <summary>
        /// Returns the extents of this entity along it's parent wallsegment.
        /// </summary>
        /// <param name="start">Start distance from entity start.</param>
        /// <param name="end">ending distance from entity start.</param>
        public override void Extents(out float start, out float end)
        {
            start = ZonePolygon.Left();
            end = ZonePolygon.Right();
        }
        #endregion

        #region WoodWallComponentEntity overrides
        public override WoodWallComponent ComponentTypeName
        {
            get
            {
                return WoodWallComponent.Sheathing;
            }
        }
        #endregion
    } // class
} // namespace
