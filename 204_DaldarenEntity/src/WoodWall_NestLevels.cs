/*
 * Part of the WoodWall class that derives geometry and helper data for a wall. It builds stacking
 * polygons from plate members and caches them on first read. It turns auto-dimension settings into
 * signed nest levels, and finds or creates child components such as external interferences,
 * manually added pieces and common studs. It filters entities for cut lists using job display
 * settings, and widens wall regions for child objects that reach past the wall ends. It also
 * derives fabricated side segments inset by the end gaps and totals strip-bracing and sheathing
 * weights. Cached fields (stacking polygons, fabricated segments, part label settings, external
 * interferences) are filled on first read and returned unchanged while they stay non-null.
 */
using System;
using System.Linq;

using System.Collections;
using System.Collections.Generic;
using LormeNix.Settings;
using Daldaren.Commonwall.Utilities;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Woodwall.Utilities;
namespace Daldaren.Entity
{
    partial class WoodWall : /* EntityBase, */CommonWall, ISelectableWithOthers, ISelectableEx, IWoodWall, ISimpleWall, IMergeableWall,
        IStackableWallPanel, IDragDropMove, IAutoDimensionable, IComplexStructuralMaterial, 
        IOptionableEntityHighlight, IWallGlobalStudReference, IProvideProductionNote,
        ICanProvideCuttingList, IRebuildWall,
        IAttachToLayer, IReviewable, IModelDataComplexProvider, IModelDataSelectionProvider
        , IWoodWallShared
        , IProvideAdditionalBuildingEnvelopeSurfaces, Daldaren.ServiceInterfaces.Importing.IContainCreationTagData
        , Daldaren.ServiceManager.PanelLifting.IPanelLifting
        , IProvideNailingRegionComponents
    {
        #region Stacking

        /// <summary>
        /// Builds a squared-off outline of the top or bottom plates. It collects each
        /// WoodWallMember plan polygon under the matching Plates entities and brings all of them
        /// into one orientation. It keeps the piece reaching furthest left and the piece reaching
        /// furthest right, then joins them into a four-corner polygon spanning both. When no plate
        /// members are found, it falls back to the wall plan polygon mapped back through
        /// PlanViewTransformer.
        /// </summary>
        PolygonN StackingPlatesPolygon(bool top)
        {
            PolygonN topPlateOuter = null;
            PolygonN bottomPlateOuter = null;
            // TopPlates or BottomPlates is chosen by the flag, so one routine serves both cached
            // stacking properties.
            System.Type type = top ? typeof(TopPlates) : typeof(BottomPlates);
            EntityCollection plates = this.Entities.GetAllEntitiesOfType(type, false);
            foreach (Plates plate in plates)
            {
                EntityCollection member = plate.GetAllEntitiesOfType(typeof(WoodWallMember), true);
                foreach (WoodWallMember lumber in member)
                {
                    PolygonN plate_poly = lumber.GetPlanPoly();
                    // The XOR mirrors a piece only when StartsAtRightEnd and top differ. A
                    // left-start wall mirrors its top plates, and a right-start wall mirrors its
                    // bottom plates. When the two values agree, the piece is left as read.
                    if (this.StartsAtRightEnd ^ top)
                    {
                        plate_poly = MirrorElevation(plate_poly);
                    }

                    // On left-start walls every piece, top or bottom, is also flipped about the
                    // horizontal line through its own centre. This runs after the optional mirror,
                    // so top plates on such walls get both transforms.
                    if (!this.StartsAtRightEnd)
                    {
                        plate_poly = plate_poly.Reflect(plate_poly.Centre().HorizontalLine());
                    }

                    // Despite its name, topPlateOuter holds the piece with the smallest Left. The
                    // strict comparison keeps the first piece found when two pieces tie.
                    if (topPlateOuter == null || plate_poly.Left() < topPlateOuter.Left())
                    {
                        topPlateOuter = plate_poly;
                    }

                    // Despite its name, bottomPlateOuter holds the piece with the largest Right,
                    // again keeping the first piece on a tie.
                    if (bottomPlateOuter == null || plate_poly.Right() > bottomPlateOuter.Right())
                    {
                        bottomPlateOuter = plate_poly;
                    }
                }
            }
            // This empty polygon is replaced in both branches below, so it is never returned as
            // is.
            PolygonN stackingPoly = new PolygonN();
            if (topPlateOuter != null && bottomPlateOuter != null)
            {
                Polygon4 polygon;
                // When both pieces are quadrilaterals, their actual corners are used: bottom-left
                // and top-left of the leftmost piece, then top-right and bottom-right of the
                // rightmost piece. Any other point count falls back to the bounding extents of
                // each piece.
                if (topPlateOuter.NumPoints == 4 && bottomPlateOuter.NumPoints == 4)
                {
                    Polygon4 top_poly = new Polygon4(topPlateOuter[0], topPlateOuter[1], topPlateOuter[2], topPlateOuter[3]);
                    Polygon4 bottom_poly = new Polygon4(bottomPlateOuter[0], bottomPlateOuter[1], bottomPlateOuter[2], bottomPlateOuter[3]);

                    polygon = new Polygon4(top_poly.BottomLeft(), top_poly.TopLeft(), bottom_poly.TopRight(), bottom_poly.BottomRight());
                }
                else
                {
                    // Fallback from extents. Example: a leftmost piece spanning x 0..1200 and y
                    // 0..45, with a rightmost piece spanning x 1200..2400 and y 0..45, gives
                    // corners (0,0), (0,45), (2400,45), (2400,0).
                    polygon = new Polygon4(topPlateOuter.Left(), topPlateOuter.Bottom(), topPlateOuter.Left(), topPlateOuter.Top(),
                                               bottomPlateOuter.Right(), bottomPlateOuter.Top(), bottomPlateOuter.Right(), bottomPlateOuter.Bottom());
                }
                stackingPoly = new PolygonN(polygon);
            }
            else
            {
                // Without plate members, the stacking shape is the whole plan outline, taken out
                // of plan-view space by the reverse transform.
                stackingPoly = this.PlanViewTransformer.Reverse(this.PlanPolygon);
            }
            return stackingPoly;
        }

        /// <summary>
        /// Computed once, on first read. Later reads return the stored polygon without rescanning
        /// the plates, even if the plates change.
        /// </summary>
        private PolygonN StackingTopPlatesPolygon
        {
            get
            {
                //Stacking polygons contain only plates parts. 
                //This is a polygon representing the outer most boundaries, squared off.
                if (stackingTopPlatesPolygon == null)
                {
                    stackingTopPlatesPolygon = StackingPlatesPolygon(true);
                }
                return stackingTopPlatesPolygon;
            }
        }

        /// <summary>
        /// Same lazy caching as the top polygon, using the bottom plates.
        /// </summary>
        private PolygonN StackingBtmPlatesPolygon
        {
            get
            {
                //Stacking polygons contain only plates parts. 
                //This is a polygon representing the outer most boundaries, squared off.
                if (stackingBtmPlatesPolygon == null)
                {
                    stackingBtmPlatesPolygon = StackingPlatesPolygon(false);
                }
                return stackingBtmPlatesPolygon;
            }
        }



        /// <summary>
        /// Ignores the transform and always reports false.
        /// </summary>
        public bool DragDropMoveTransform(ITransform transform)
        {
            return false;
        }

        #endregion Stacking

        /// <summary>
        /// Returns a new collection on every call, so callers never receive null. The stacked panel
        /// is added only when the panel-stacking input mode is valid and this wall is stacked.
        /// Otherwise the collection is empty.
        /// </summary>
        EntityCollection ISelectableWithOthers.GetRelatedSelectables()
        {
            EntityCollection others = new EntityCollection();
            if (ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking))
            {
                if (this.IsStacked)
                {
                    others.Add((IEntity)this.stackedPanel);
                }
            }
            return others;
        }

        /// <summary>
        /// Nest level is the size of the stud chain sequence plus one, so sequence 0 gives 1 and
        /// sequence -2 gives 3. The sign records the location: positive when the dimension is
        /// InWall, negative for any other location, so sequence 2 placed outside gives -3. Math.Abs
        /// throws OverflowException for int.MinValue.
        /// </summary>
        private int NestLevelChainStuds(WallAutoDimensionProperties dimProps)
        {
            int val = Math.Abs(dimProps.ChainStudSequence) + 1;
            if (dimProps.ChainStudDimLocation != AutoDimElevLocation.InWall)
                val = -val;

            return val;
        }

        /// <summary>
        /// Always positive: the size of the sequence plus one, with no location check. Sequence 0
        /// gives 1, and -4 gives 5.
        /// </summary>
        private int NestLevelChainHorizontalStrappings(WallAutoDimensionProperties dimProps)
        {
            int val = Math.Abs(dimProps.ChainHorizontalStrappingSequence) + 1;

            return val;
        }

        /// <summary>
        /// Unlike the other nest levels, no one is added here, so sequence 0 gives 0 and sequence 3
        /// gives 3. The result is never negated.
        /// </summary>
        private int NestLevelChainVerticalStrappings(WallAutoDimensionProperties dimProps)
        {
            int val = Math.Abs(dimProps.ChainVerticalStrappingSequence);

            return val;
        }

        /// <summary>
        /// Always positive: the size of the sequence plus one, so sequence -1 gives 2. No location
        /// check is made.
        /// </summary>
        private int NestLevelChainAngleStrappings(WallAutoDimensionProperties dimProps)
        {
            int val = Math.Abs(dimProps.ChainAngleStrappingSequence) + 1;

            return val;
        }

        /// <summary>
        /// Same rule as the stud chain, using the opening chain settings. Sequence 1 InWall gives
        /// 2; sequence 1 elsewhere gives -2.
        /// </summary>
        private int NestLevelOpeningChain(WallAutoDimensionProperties dimProps)
        {
            int val = Math.Abs(dimProps.OpeningChainSequence) + 1;
            if (dimProps.OpeningChainDimLocation != AutoDimElevLocation.InWall)
                val = -val;

            return val;
        }

        /// <summary>
        /// Size of the bracing sequence plus one, negated when the bracing dimension is not InWall.
        /// Sequence 0 elsewhere gives -1.
        /// </summary>
        private int NestLevelBracing(WallAutoDimensionProperties dimProps)
        {
            int val = Math.Abs(dimProps.BracingSequence) + 1;
            if (dimProps.BracingDimLocation != AutoDimElevLocation.InWall)
                val = -val;

            return val;
        }

        /// <summary>
        /// Size of the overall length sequence plus one, negated unless the location is InWall.
        /// Sequence 3 InWall gives 4.
        /// </summary>
        private int NestLevelOverallLength(WallAutoDimensionProperties dimProps)
        {
            int val = Math.Abs(dimProps.OverallLengthSequence) + 1;
            if (dimProps.OverallLengthDimLocation != AutoDimElevLocation.InWall)
                val = -val;

            return val;
        }

        /// <summary>
        /// Size of the brickwork sequence plus one, negated unless the location is InWall. Sequence
        /// -3 elsewhere gives -4.
        /// </summary>
        private int NestLevelBrickwork(WallAutoDimensionProperties dimProps)
        {
            int val = Math.Abs(dimProps.BrickworkSequence) + 1;
            if (dimProps.BrickworkDimLocation != AutoDimElevLocation.InWall)
                val = -val;

            return val;
        }

        /// <summary>
        /// Size of the internal room sequence plus one, negated unless the location is InWall.
        /// </summary>
        private int NestLevelInternalRoom(WallAutoDimensionProperties dimProps)
        {
            int val = Math.Abs(dimProps.InternalRoomSequence) + 1;
            if (dimProps.InternalRoomDimLocation != AutoDimElevLocation.InWall)
                val = -val;

            return val;
        }

        /// <summary>
        /// Size of the sheathing sequence plus one, negated unless the location is InWall.
        /// </summary>
        private int NestLevelSheathing(WallAutoDimensionProperties dimProps)
        {
            int val = Math.Abs(dimProps.SheathingSequence) + 1;
            if (dimProps.SheathingDimLocation != AutoDimElevLocation.InWall)
                val = -val;

            return val;
        }

        /// <summary>
        /// Size of the UDM sequence plus one, negated unless the UDM location is InWall.
        /// </summary>
        private int NestLevelUDM(WallAutoDimensionProperties dimProps)
        {
            int val = Math.Abs(dimProps.UDMSequence) + 1;
            if (dimProps.UDMDimLocation != AutoDimElevLocation.InWall)
                val = -val;
            return val;
        }

        #region IWoodWall Members
        /// <summary>
        /// Plan x and y come from the first point of RefSegment, and z from the bottom height in
        /// global terms. A new point is built on every read.
        /// </summary>
        public Point3D Origin
        {
            get
            {
                return new Point3D(this.RefSegment[0].X, this.RefSegment[0].Y, this.BottomHeightFromPropsGlobal);
            }
        }

        /// <summary>
        /// Goes through Properties, so a missing properties object is created before its material
        /// properties are read.
        /// </summary>
        public WoodWallMaterialProperties Materials
        {
            get
            {
                return this.Properties.MaterialProperties;
            }
        }

        #region Regions
        /// <summary>
        /// Regions are rebuilt through UpdateWallRegions whenever the cache is null or empty. A
        /// wall with no regions therefore triggers a rebuild on every read.
        /// </summary>
        public Region2DCollection WallRegions
        {
            get
            {
                if (this.HasPopulatedRegions == false)
                    this.UpdateWallRegions();
                return _regions2D;
            }
        }

        /// <summary>
        /// False both for a null collection and for an empty one. WallRegions relies on this to
        /// decide when to rebuild.
        /// </summary>
        internal bool HasPopulatedRegions
        {
            get
            {
                return _regions2D != null && _regions2D.Count > 0;
            }
        }

        /// <summary>
        /// Returns a copy of the given regions, widened for child objects that reach past either
        /// wall end. Only direct children implementing INeedWallBoundaryValidation count, and only
        /// if they flag NeedsValidation and are not plates. The end limits used for the checks are
        /// captured before the loop. However, the added end region starts from the collection's
        /// current EndMostX, which earlier additions may already have moved.
        /// </summary>
        Region2DCollection GetExtendedWallRegions(Region2DCollection initialRegions)
        {
            Region2DCollection regions2D = new Region2DCollection(initialRegions);
            // tolDistance sets how far past an end an object must reach before it counts. tolMiter
            // is the short run used to sample the slope of the top and bottom edges near an end.
            float tolDistance = Units.ToleranceDistance;
            float tolMiter = Units.TolSixteenthInchToInternal;
            float currentLargestX = regions2D.EndMostX;
            float currentSmallestX = regions2D.StartMostX;
            foreach (INeedWallBoundaryValidation boundaryValidation in this.Entities.GetAllEntitiesOfType(typeof(INeedWallBoundaryValidation), false))
            {
                if (boundaryValidation.NeedsValidation)
                {
                    if (!(boundaryValidation is Plates))
                    {
                        float maxX, minX;
                        boundaryValidation.Extents(out minX, out maxX);
                        // Detect external object past the end of the wall and extend the boundaries.
                        if (maxX.IsGreaterThan(currentLargestX, tolDistance))
                        {
                            float minXExtended = Math.Min(regions2D.EndMostX, maxX);
                            float maxXExtended = Math.Max(regions2D.EndMostX, maxX);
                            // The top and bottom edges near the end are each sampled at two x
                            // values a sixteenth inch apart. Each pair forms a line that keeps
                            // that edge's slope, so a raked or sloped top continues past the end
                            // instead of turning flat.
                            LineEq topMostTransformed = new LineEq(regions2D.GetTopMostPoint(currentLargestX), regions2D.GetTopMostPoint(currentLargestX - tolMiter));
                            LineEq btmMostTransformed = new LineEq(regions2D.GetBtmMostPoint(currentLargestX), regions2D.GetBtmMostPoint(currentLargestX - tolMiter));
                            FPoint resultTopMiter;
                            // Each sloped line is intersected with a vertical line at the new far
                            // x, since the angle π/2 makes the line vertical. If no intersection
                            // is found, the height at the region's start x is used instead, giving
                            // a level extension.
                            if (!topMostTransformed.Intersect(new LineEq(new FPoint(maxXExtended, 0), (float)(Math.PI / 2)), out resultTopMiter))
                            {
                                resultTopMiter = new FPoint(minXExtended, regions2D.GetTopMostPoint(minXExtended).Y);
                            }

                            FPoint resultBtmMiter;
                            if (!btmMostTransformed.Intersect(new LineEq(new FPoint(maxXExtended, 0), (float)(Math.PI / 2)), out resultBtmMiter))
                            {
                                resultBtmMiter = new FPoint(minXExtended, regions2D.GetBtmMostPoint(minXExtended).Y);
                            }
                            // Taking the min and max of the two intersections keeps bottom at or
                            // below top, even if the extrapolated lines cross.
                            float maxYExtended = Math.Max(resultBtmMiter.Y, resultTopMiter.Y);
                            float minYExtended = Math.Min(resultBtmMiter.Y, resultTopMiter.Y);
                            // The new region runs from the current end, at the wall's existing
                            // heights there, to the object's far x at the extrapolated heights.
                            Region2D newRegion = new Region2D(minXExtended, regions2D.GetBtmMostPoint(minXExtended).Y, regions2D.GetTopMostPoint(minXExtended).Y, maxXExtended, minYExtended, maxYExtended);
                            regions2D.Add(newRegion);
                        }

                        // Detect external object before the start of the wall and extend the boundaries.
                        if (minX.IsLessThan(currentSmallestX, tolDistance))
                        {
                            // Mirror of the end case: the new region spans from the object's
                            // minimum x up to the original start x.
                            float minXExtended = Math.Min(minX, currentSmallestX);
                            float maxXExtended = Math.Max(minX, currentSmallestX);
                            // Slopes here are sampled a sixteenth inch inward from the start, that
                            // is at larger x, because the extension goes toward smaller x.
                            LineEq topMostTransformed = new LineEq(regions2D.GetTopMostPoint(currentSmallestX), regions2D.GetTopMostPoint(currentSmallestX + tolMiter));
                            LineEq btmMostTransformed = new LineEq(regions2D.GetBtmMostPoint(currentSmallestX), regions2D.GetBtmMostPoint(currentSmallestX + tolMiter));
                            FPoint resultTopMiter;
                            if (!topMostTransformed.Intersect(new LineEq(new FPoint(minXExtended, 0), (float)(Math.PI / 2)), out resultTopMiter))
                            {
                                resultTopMiter = new FPoint(minXExtended, regions2D.GetTopMostPoint(minXExtended).Y);
                            }

                            FPoint resultBtmMiter;
                            if (!btmMostTransformed.Intersect(new LineEq(new FPoint(minXExtended, 0), (float)(Math.PI / 2)), out resultBtmMiter))
                            {
                                resultBtmMiter = new FPoint(minXExtended, regions2D.GetBtmMostPoint(minXExtended).Y);
                            }
                            float maxYExtended = Math.Max(resultBtmMiter.Y, resultTopMiter.Y);
                            float minYExtended = Math.Min(resultBtmMiter.Y, resultTopMiter.Y);
                            // For a start extension the extrapolated heights sit at the new,
                            // smaller x. The wall's existing heights sit at the original start.
                            Region2D newRegion = new Region2D(minXExtended, minYExtended, maxYExtended, maxXExtended, regions2D.GetBtmMostPoint(maxXExtended).Y, regions2D.GetTopMostPoint(maxXExtended).Y);
                            regions2D.Add(newRegion);
                        }
                    }
                }
            }
            return regions2D;
        }

        #endregion

        #region Wall Properties

        /// <summary>
        /// Returns the stored field without creating it, unlike Properties. It can therefore be
        /// null until Properties is set or read.
        /// </summary>
        public override CommonWallProperties WallProperties
        {
            get
            {
                return this.properties;
            }
        }

        /// <summary>
        /// Creates an empty WoodWallProperties on first read if none is set. After that,
        /// WallProperties and the gap properties below see a non-null object.
        /// </summary>
        public WoodWallProperties Properties
        {
            get
            {
                if (properties == null)
                {
                    properties = new WoodWallProperties();
                }

                return properties;
            }
            set
            {
                this.properties = value;
            }
        }

        #region External Interferences

        //resturns the generic representation for external interferences, needed a way to go from its subclasses AKA pointloads up to itself
        public ExternalInterferenceComponent ExternalInterferences
        {
            get
            {
                // The first read searches only direct child entities for an existing component,
                // and creates and attaches one if none exists. Later reads return the cached
                // instance without searching Entities again.
                if (_externalInterferences == null)
                {
                    _externalInterferences = this.Entities.Filter<ExternalInterferenceComponent>(false).FirstOrDefault<ExternalInterferenceComponent>();
                    if (_externalInterferences == null)
                    {
                        _externalInterferences = new ExternalInterferenceComponent();
                        this.AddEntity(_externalInterferences);
                    }
                }

                return _externalInterferences;
            }
        }
        #endregion  // External Interferences

        /// <summary>
        /// Reading this property has a side effect: with no ManuallyAddedPieces child present, a
        /// new one is created and added to the wall. When several exist, the first one found is
        /// returned.
        /// </summary>
        public ManuallyAddedPieces ManuallyAddedPiecesComponent
        {
            get
            {
                EntityCollection entities = this.Entities.GetAllEntitiesOfType(typeof(ManuallyAddedPieces), false);
                if (entities.Count == 0)
                {
                    ManuallyAddedPieces item = new ManuallyAddedPieces();
                    this.AddEntity(item);
                    return item;
                }
                return entities[0] as ManuallyAddedPieces;
            }
        }

        /// <summary>
        /// Delegates to the property, which already creates the component when it is absent. The
        /// null branch only runs if that lookup yields null.
        /// </summary>
        public ManuallyAddedPieces CreateManuallyAddedPiecesComponent()
        {
            ManuallyAddedPieces manuallyAddedPieces = ManuallyAddedPiecesComponent;
            if (manuallyAddedPieces == null)
            {
                manuallyAddedPieces = new ManuallyAddedPieces();
                this.AddEntity(manuallyAddedPieces);
            }
            return manuallyAddedPieces;
        }

        /// <summary>
        /// Unlike ManuallyAddedPiecesComponent, reading this returns null when no CommonStuds child
        /// exists and creates nothing. Use CreateCommonStudsComponent when one is needed.
        /// </summary>
        public CommonStuds CommonStudsComponent
        {
            get
            {
                EntityCollection entities = this.Entities.GetAllEntitiesOfType(typeof(CommonStuds), false);
                if (entities.Count == 0)
                {
                    return null;
                }
                return entities[0] as CommonStuds;
            }
        }

        /// <summary>
        /// Returns the existing first CommonStuds child, or creates one and attaches it to the
        /// wall.
        /// </summary>
        public CommonStuds CreateCommonStudsComponent()
        {
            CommonStuds commonStuds = this.CommonStudsComponent;
            if (commonStuds == null)
            {
                commonStuds = new CommonStuds();
                this.AddEntity(commonStuds);
            }
            return commonStuds;
        }

        /// <summary>
        /// Created empty on first read. The cut-list and callout label lookups below read their
        /// items from this collection.
        /// </summary>
        public ConsolidatedMaterialListItemCollection MaterialListItems
        {
            get
            {
                if (this.materialListItems == null)
                {
                    this.materialListItems = new ConsolidatedMaterialListItemCollection();
                }
                return this.materialListItems;
            }
        }

        /// <summary>
        /// Decides visibility in three steps. An entity marked model-only in the job's layering
        /// container is hidden. With no containing job, everything is shown. Otherwise, when loose
        /// materials are hidden from the cut list, an IFactoryFitted entity that is not factory
        /// fitted is hidden. Entities that don't implement IFactoryFitted pass that last check.
        /// When a job is present, entity.ID is read, so a null entity cannot be passed then.
        /// </summary>
        public bool IsDisplayedInCutlist(IEntity entity)
        {
            if (this.ContainingJob != null)
            {
                if (this.ContainingJob.LayeringContainer.IsModelOnlyEntity(entity.ID))
                    return false;
            }

            // Without a containing job there are no plate display settings to apply, so the
            // entity is displayed.
            if (this.ContainingJob == null)
                return true;

            // The plate interference display properties are fetched from the job on every call;
            // nothing is cached here.
            var plateViewSettings = this.ContainingJob.CreatePropertiesType<Daldaren.Shared.DisplayProperties.DisplayPlateInterferenceSettings>().Properties;
            IFactoryFitted factoryFittedEntity = entity as IFactoryFitted;
            if (!plateViewSettings.DisplayLooseMaterialsInCutlist &&
                factoryFittedEntity != null && !factoryFittedEntity.IsFactoryFitted)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the wall's own entity collection as the source. The recursive flag and types are
        /// passed on unchanged.
        /// </summary>
        public EntityCollection GetAllEntitiesInCutlistOfType(bool recursive, params System.Type[] types)
        {
            return this.GetAllEntitiesInCutlistOfType(this.Entities, recursive, types);
        }

        /// <summary>
        /// Filters the given entities by the types, descending when recursive is true. It keeps
        /// only those that IsDisplayedInCutlist accepts and returns them in a new collection,
        /// possibly empty.
        /// </summary>
        public EntityCollection GetAllEntitiesInCutlistOfType(IEnumerable<IEntity> cutlistEntities, bool recursive, params System.Type[] types)
        {
            EntityCollection entities = new EntityCollection();
            foreach (IEntity entity in cutlistEntities.Filter(recursive, types))
            {
                if (this.IsDisplayedInCutlist(entity))
                {
                    entities.Add(entity);
                }
            }
            return entities;
        }

        /// <summary>
        /// Returns null for a null entity, for an entity with no item in MaterialListItems, or for
        /// an empty member label. An empty string is therefore never returned.
        /// </summary>
        public string GetCutListMemberLabel(IDisplayInWallCutList entity)
        {
            if (entity != null)
            {
                ConsolidatedMaterialListItem cmli = this.MaterialListItems.GetItem(entity);
                if (cmli != null)
                {
                    if (!string.IsNullOrEmpty(cmli.MemberLabel))
                    {
                        return cmli.MemberLabel;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same lookup as the member label, but reads the text of the item's Label. A missing Label
        /// or empty text gives null.
        /// </summary>
        public string GetCalloutLabel(IDisplayInWallCutList entity)
        {
            if (entity != null)
            {
                ConsolidatedMaterialListItem cmli = this.MaterialListItems.GetItem(entity);
                if (cmli != null && cmli.Label != null)
                {
                    if (!string.IsNullOrEmpty(cmli.Label.Text))
                    {
                        return cmli.Label.Text;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Settings are cached on first read. With a containing level, they come from its part
        /// label display properties; without one, a default PartLabelSettings is cached. That
        /// default stays in use even if a level is assigned later.
        /// </summary>
        private PartLabelSettings ElevPartLabelSettings
        {
            get
            {
                if (elevPartLabelSettings == null)
                {
                    if (ContainingLevel != null)
                    {
                        var elevPartLabelSettingsDisplayContainer = (Daldaren.Shared.DisplayProperties.DisplayPartLabelSettings)ContainingLevel.CreatePropertiesFromType(typeof(Daldaren.Shared.DisplayProperties.DisplayPartLabelSettings));

                        elevPartLabelSettings = (Daldaren.Shared.DisplayProperties.PartLabelSettings)elevPartLabelSettingsDisplayContainer.GetBaseProperties();
                    }
                    else
                    {
                        elevPartLabelSettings = new PartLabelSettings();
                    }
                }
                return elevPartLabelSettings;
            }
        }



        #region Intersections

        /// <summary>
        /// Read fresh on every access and never cached. The check is on ContainingLevel, but the
        /// value comes from ContainingJob. A missing or wrongly typed result falls back to a new
        /// default, so edits to a default instance are not kept.
        /// </summary>
        public IntersectionJobProperties WallIntersectionProps
        {
            get
            {
                IntersectionJobProperties intersectionJobProperties = null;
                if (ContainingLevel != null)
                {
                    intersectionJobProperties = ContainingJob.CreatePropertiesType<Daldaren.Shared.DisplayProperties.DisplayIntersectionJobProperties>().Properties as IntersectionJobProperties;
                }

                if (intersectionJobProperties == null)
                {
                    intersectionJobProperties = new IntersectionJobProperties();
                }

                return intersectionJobProperties;
            }
        }

        /// <summary>
        /// Built once from a copy of LeftSegment, so the base segment is not altered. The start
        /// point is moved by StartEndGap measured from the start vertex, then the end point by
        /// EndEndGap measured from the end vertex. The result is cached and reused on later reads.
        /// </summary>
        public override LineSeg LeftFabricatedSegment
        {
            get
            {
                //If no left fab segment created, then create one based off of left segment
                if (leftFabricatedSegment == null)
                {
                    //Make a copy of the left segment
                    leftFabricatedSegment = new LineSeg(base.LeftSegment);

                    FPoint newEndPoint = leftFabricatedSegment.FindPointDistFromEnd(this.StartEndGap, StartVertex.Start);
                    leftFabricatedSegment[0] = newEndPoint;

                    newEndPoint = leftFabricatedSegment.FindPointDistFromEnd(this.EndEndGap, StartVertex.End);
                    leftFabricatedSegment[1] = newEndPoint;
                }

                return leftFabricatedSegment;
            }
        }

        /// <summary>
        /// Same construction as the left fabricated segment, applied to a copy of RightSegment and
        /// cached the same way.
        /// </summary>
        public override LineSeg RightFabricatedSegment
        {
            get
            {
                //If no right fab segment created, then create one based off of right segment
                if (rightFabricatedSegment == null)
                {
                    //Make a copy of the right segment
                    rightFabricatedSegment = new LineSeg(base.RightSegment);

                    FPoint newEndPoint = rightFabricatedSegment.FindPointDistFromEnd(this.StartEndGap, StartVertex.Start);
                    rightFabricatedSegment[0] = newEndPoint;

                    newEndPoint = rightFabricatedSegment.FindPointDistFromEnd(this.EndEndGap, StartVertex.End);
                    rightFabricatedSegment[1] = newEndPoint;
                }

                return rightFabricatedSegment;
            }
        }

        /// <summary>
        /// Picks the right fabricated segment when the primary side is the right side, and the left
        /// one otherwise.
        /// </summary>
        public LineSeg PrimaryFabricatedLineSegment
        {
            get
            {
                return this.PrimarySide == WallPrimarySide.RightSide ? this.RightFabricatedSegment : this.LeftFabricatedSegment;
            }
        }

        /// <summary>
        /// Same choice as the primary segment, driven by SecondarySide instead.
        /// </summary>
        public LineSeg SecondaryFabricatedLineSegment
        {
            get
            {
                return this.SecondarySide == WallPrimarySide.RightSide ? this.RightFabricatedSegment : this.LeftFabricatedSegment;
            }
        }

        /// <summary>
        /// Joins the start points of the right and left fabricated segments, giving the line across
        /// the wall thickness at the start. It is rebuilt on every read.
        /// </summary>
        public LineSeg StartFabricatedSegment
        {
            get
            {
                return new LineSeg(this.RightFabricatedSegment[StartVertex.Start], this.LeftFabricatedSegment[StartVertex.Start], CommonWall.LINE_SEG_TOL);
            }
        }

        /// <summary>
        /// Joins the end points of the right and left fabricated segments, giving the line across
        /// the wall at the end. It is rebuilt on every read.
        /// </summary>
        public LineSeg EndFabricatedSegment
        {
            get
            {
                return new LineSeg(this.RightFabricatedSegment[StartVertex.End], this.LeftFabricatedSegment[StartVertex.End], CommonWall.LINE_SEG_TOL);
            }
        }

        /// <summary>
        /// Stored in the wood wall properties. It is read through WallProperties, which does not
        /// create the properties object.
        /// </summary>
        public float StartEndGap
        {
            get { return ((WoodWallProperties)this.WallProperties).StartEndGap; }
            set { ((WoodWallProperties)this.WallProperties).StartEndGap = value; }
        }

        public float EndEndGap
        {
            get { return ((WoodWallProperties)this.WallProperties).EndEndGap; }
            set { ((WoodWallProperties)this.WallProperties).EndEndGap = value; }
        }

        public float LeftEndGap
        {
            get
            {
                return ((WoodWallProperties)this.WallProperties).LeftEndGap;
            }
        }

        public float RightEndGap
        {
            get
            {
                return ((WoodWallProperties)WallProperties).RightEndGap;
            }
        }

        /// <summary>
        /// Each read goes through WallRegions, which can trigger a region rebuild. Example: regions
        /// spanning 0..3600 with StartEndGap 10 give StartMostX -10.
        /// </summary>
        public float StartMostX
        {
            get
            {
                return WallRegions.StartMostX - StartEndGap;
            }
        }

        /// <summary>
        /// Adds the end gap beyond the region end. Regions ending at 3600 with EndEndGap 12 give
        /// 3612. The fabricated values below leave both gaps out.
        /// </summary>
        public float EndMostX
        {
            get
            {
                return WallRegions.EndMostX + EndEndGap;
            }
        }

        public float FabricatedStartMostX
        {
            get
            {
                return WallRegions.StartMostX;
            }
        }

        public float FabricatedEndMostX
        {
            get
            {
                return WallRegions.EndMostX;
            }
        }

        /// <summary>
        /// Fetched from the job's junction library on every read. The as cast gives null if the
        /// library returns another type, and a missing job throws.
        /// </summary>
        JunctionSimulatorTemplateCollection JunctionLibraryCollection
        {
            get
            {
                return this.ContainingJob.CreateFromLibrary(typeof(JunctionSimulatorLibrary)) as JunctionSimulatorTemplateCollection;            
            }
        }

        #endregion Intersections

        public bool ElevationDrawingCacheNeedsUpdated
        {
            get
            {
                return elevationDrawingCacheNeedsUpdated;
            }
            // Setting the drawing cache flag also sets the identifiers flag to the same value. To
            // end up with different values, set the drawing flag first, then the identifiers flag.
            set
            {
                this.elevationDrawingCacheNeedsUpdated = value;
                this.elevationIdentifiersNeedToBeUpdated = elevationDrawingCacheNeedsUpdated;
            }
        }

        public bool ElevationIdentifiersNeedToBeUpdated
        {
            get
            {
                return this.elevationIdentifiersNeedToBeUpdated;
            }
            // Setting this flag leaves the drawing cache flag unchanged.
            set
            {
                this.elevationIdentifiersNeedToBeUpdated = value;
            }
        }

        /// <summary>
        /// Sums the weight of every brace member under the wall's direct strip bracing components.
        /// Dimension lumber uses volume (length times depth times width) converted through its
        /// density. User-defined and steel materials multiply length by their ProductWeight, so
        /// 2000 long at 0.5 gives 1000. Any other material adds nothing.
        /// </summary>
        private float CalculateWeightWallStripBracing()
        {
            float weight = 0.0f;
            foreach (IStripBracingComponent component in this.GetAllEntitiesOfType(typeof(IStripBracingComponent), false))
            {
                foreach (IStripBraceMember item in component.GetAllEntitiesOfType(typeof(IStripBraceMember), false))
                {
                    float length = item.RefSegment.Length();
                    IDimensionLumber dim = item.StripMaterial as IDimensionLumber;
                    if (dim != null)
                    {
                        float depth = CommonWallUtilities.GetMaterialDepth(dim);
                        float width = CommonWallUtilities.GetMaterialWidth(dim);
                        float volume = (length * depth) * width;
                        weight += Units.CalculateWeight(volume, dim.Density);
                    }
                    else
                    {
                        IUserDefinedMaterial udefMaterial = item.StripMaterial as IUserDefinedMaterial;
                        if (udefMaterial != null)
                        {
                            weight += length * udefMaterial.ProductWeight;
                        }
                        else
                        {
                            ISteelBracing steelMaterial = item.StripMaterial as ISteelBracing;
                            if (steelMaterial != null)
                            {
                                weight += length * steelMaterial.ProductWeight;
                            }
                        }
                    }
                }
            }
            return weight;
        }

        /// <summary>
        /// Sums weight over every sheet member found recursively under the wall's direct sheet
        /// zones. Each member adds its polygon area times the material's ProductWeight. A material
        /// without IMaterialWeight counts as zero, so a zone of 2 sheets of area 3 at weight 4
        /// gives 24.
        /// </summary>
        private float CalculateWeightSheathing()
        {
            float weight = 0f;
            foreach (Entity.SheetZones.ISheetZone iSheetZone in this.GetAllEntitiesOfType(typeof(Entity.SheetZones.ISheetZone), false))
            {
                foreach (Entity.SheetZones.ISheetMember iSheetMember in iSheetZone.GetAllEntitiesOfType(typeof(Entity.SheetZones.ISheetMember), true))
                {
                    float weightPerSqMeter = 0f;
                    if (iSheetMember.SheetMaterial is IMaterialWeight)
                    {
                        weightPerSqMeter = ((IMaterialWeight)iSheetMember.SheetMaterial).ProductWeight;
                    }

                    float area = iSheetMember.SheetPolygon.Area();
                    weight += weightPerSqMeter * area;
                }
            }
            return weight;
        }

        #endregion Wall Properties

        #endregion
    }
}
