/*
 * Holds the data members and core behaviour of a wood wall entity. The copy constructor rebuilds
 * properties, material list items and pending nailing region components from a source wall.
 * Assembly groups live in a lazily created list and get automatic IDs when added. EntityChanged
 * turns child changes into notifications to the parent. ContactSurfaceIsPhysical decides whether a
 * contact on the wall top rests on real material by trying checks in a fixed order: outer plate
 * members or holdback extents, then CheckVerticalOffset, then tie plates on the level, then
 * headers (IsContactOnHeader), then connecting walls (IsContactOnExtendedOuterTopPlate). Other
 * helpers rebuild 2D regions, align web stiffener dimension ticks and add up insulation and shear
 * panel weights.
 */
#region					Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Settings;
using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Woodwall.Utilities;

#endregion

namespace Daldaren.Entity
{
    using Configuration = LormeNix.Settings.Configuration;
    /// <summary>
    /// class <c> WoodWall </c> is designed to handle all of sections of the code in which there are variables, properties, or methods that belong to the following categories:
    /// 1. Data
    /// </summary>
    internal partial class WoodWall : CommonWall, ISimpleWall, IMergeableWall, IRebuildWall, IElevationViewDisplayer, IWoodWallShared
    {
        #region IWoodWall Members

        /// <summary>
        /// Marked NonSerialized, so it is left out of field serialization; each new instance starts
        /// with an empty list.
        /// </summary>
        [NonSerialized]
        private List<ConnectionObjectList> designableBeamConnections = new List<ConnectionObjectList>();

        /// <summary>
        /// Starts true so the first elevation drawing is built fresh; EntityChanged sets
        /// ElevationDrawingCacheNeedsUpdated to true again on any geometry change.
        /// </summary>
        [NonSerialized]
        private bool elevationDrawingCacheNeedsUpdated = true;

        /// <summary>
        /// Also NonSerialized and starts true, so identifiers count as stale on every new instance.
        /// </summary>
        [NonSerialized]
        private bool elevationIdentifiersNeedToBeUpdated = true;

        /// <summary>
        /// Serialized, unlike the flags above, and starts at float.MaxValue rather than zero until
        /// LastBottomPlateHeight is assigned.
        /// </summary>
        private float lastBottomPlateHeight = float.MaxValue;

        /// <summary>
        /// Nullable but starts at 0, so a fresh wall holds a count of zero rather than null.
        /// </summary>
        private int? numberOfFixedLadders = 0;

        #endregion

        /// <summary>
        /// Return/Load bool isFabricatedInDraftMode.
        /// </summary>
        public bool FabricatedInDraftMode { get; set; }

        /// <summary>
        /// Empty constructor
        /// </summary>
        public WoodWall()
        {
        }

        /// <summary>
        /// Constructor that creates an object of the current type from a source object of the same type
        /// </summary>
        /// <param name="wallToCopy">Object instance to copy from</param>
        protected WoodWall(WoodWall wallToCopy)
            : base(wallToCopy)
        {
            // Only the copy constructor sets this version number; the empty constructor leaves
            // FileSerializedVersion as the base sets it.
            FileSerializedVersion = 31;

            // Builds a new WoodWallProperties from the source's properties instead of sharing the
            // source's reference.
            properties = new WoodWallProperties(wallToCopy.properties);

            // A source without material list items still yields an empty collection, so
            // materialListItems is never null after copying.
            if (wallToCopy.materialListItems != null)
            {
                // The copy is built with this new wall as the second argument rather than the
                // source.
                materialListItems =
                    new ConsolidatedMaterialListItemCollection(wallToCopy.materialListItems, this);
            }
            else
            {
                materialListItems = new ConsolidatedMaterialListItemCollection();
            }

            // The nailing copy runs only when the source implements
            // IProvideNailingRegionComponents; otherwise the pending collection and the flag are
            // left untouched.
            var nailingRegionItemSource = wallToCopy as IProvideNailingRegionComponents;
            if (nailingRegionItemSource != null)
            {
                // When the source still holds a pending copy that was never applied, that pending
                // collection is copied instead of its live components, so a chain of copies passes
                // on the same data.
                if (wallToCopy._sourceNailingRegionComponentCollectionToCopy == null)
                {
                    _sourceNailingRegionComponentCollectionToCopy =
                        new NailingRegionComponentCollection(nailingRegionItemSource.NailingRegionComponents);
                }
                else
                {
                    _sourceNailingRegionComponentCollectionToCopy =
                        new NailingRegionComponentCollection(wallToCopy._sourceNailingRegionComponentCollectionToCopy);
                }
                // Marks that nailing region properties still have to be taken from
                // _sourceNailingRegionComponentCollectionToCopy at a later step.
                _requiresNailingRegionPropertiesCopy = true;
            }
        }

        public float LastBottomPlateHeight
        {
            get { return lastBottomPlateHeight; }
            set { lastBottomPlateHeight = value; }
        }

        public override LineSeg LeftSegment
        {
            get { return base.LeftSegment; }
            // Setting a new left segment sets leftFabricatedSegment to null, so no value built
            // from the old segment is kept.
            set
            {
                base.LeftSegment = value;
                leftFabricatedSegment = null;
            }
        }

        public override LineSeg RightSegment
        {
            get { return base.RightSegment; }
            // Same rule as LeftSegment: a new right segment sets rightFabricatedSegment to null.
            set
            {
                base.RightSegment = value;
                rightFabricatedSegment = null;
            }
        }

        /// <summary>
        /// Read-only here; the scheme always comes from the current Properties.
        /// </summary>
        public override WallMemberProductionScheme MemberProductionScheme
        {
            get { return Properties.MemberProductionScheme; }
        }

        #region Rehab Assembly Groups

        /// <summary>
        /// Creates the list on first access, so callers never get null, although _assemblyGroups
        /// itself can still be null until then.
        /// </summary>
        public List<IAssemblyGroup> AssemblyGroups
        {
            get
            {
                if (_assemblyGroups == null)
                {
                    _assemblyGroups = new List<IAssemblyGroup>();
                }
                return _assemblyGroups;
            }
        }

        /// <summary>
        /// A group whose GroupID is below 1 gets the smallest positive ID not taken by the sorted
        /// list. For example, existing IDs 1, 2, 4 give 3: IDs 1 and 2 raise newID to 3, then 4
        /// &gt; 3 stops the loop. A positive ID is kept as given, with no check against existing
        /// groups.
        /// </summary>
        public void AddAssemblyGroup(IAssemblyGroup group)
        {
            // Assign group ID
            List<IAssemblyGroup> groups = AssemblyGroups;

            if (group.GroupID < 1)
            {
                // Make new group ID
                int newID = 1;

                if (groups.Count > 0)
                {
                    // Sorts the shared AssemblyGroups list in place, so after this call the stored
                    // list stays in ID order (List.Sort is not stable for equal IDs).
                    groups.Sort(delegate(IAssemblyGroup a, IAssemblyGroup b) { return a.GroupID.CompareTo(b.GroupID); });
                    for (int i = 0; i < groups.Count; i++)
                    {
                        if (groups.ElementAt(i).GroupID > newID)
                            break;

                        newID++;
                    }
                }

                group.GroupID = newID;
            }

            groups.Add(group);
        }

        /// <summary>
        /// When the list was never created, nothing happens and the group's members are not
        /// cleared; otherwise ClearMembers runs even if the group is not in the list.
        /// </summary>
        public void RemoveAssemblyGroup(IAssemblyGroup group)
        {
            // Clear members from the group before removing it from the list
            if (_assemblyGroups != null)
            {
                group.ClearMembers();
                _assemblyGroups.Remove(group);
            }
        }

        /// <summary>
        /// Every group's members are cleared before the list is emptied, so no group still refers
        /// to members after removal; a list that was never created stays null.
        /// </summary>
        public void ClearAssemblyGroups()
        {
            if (_assemblyGroups != null)
            {
                foreach (IAssemblyGroup group in _assemblyGroups)
                {
                    // Clear members from the group before removing it from the list
                    group.ClearMembers();
                }

                _assemblyGroups.Clear();
            }
        }

        #endregion

        /// <summary>
        /// Get the Dimension Mask.
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public override Mask GetDimensionContainerMask(IEntity entity)
        {
            // For a material layer, the layer's Parent is cast straight to SheetZone, so the layer
            // must sit directly under a SheetZone or the cast throws InvalidCastException.
            if (entity is IMaterialLayer)
            {
                var material = (IMaterialLayer)entity;
                var sheetZone = (SheetZone)entity.Parent;
                return sheetZone.MaterialLayerDimensionMask(material);
            }


            // Any other wall component uses the wall's back edge dimension mask; every other
            // entity gets an empty Mask.
            if (entity is IWoodWallComponent)
            {
                return Types.MaskDetail(FamilyType.Wall, DimensionLineID.BackEdge);
            }

            return new Mask();
        }

        /// <summary>
        /// The wall itself is listed under Guid.Empty, followed by each wood wall component under
        /// its own ID; Dictionary.Add throws ArgumentException if two entries share an ID.
        /// </summary>
        public override Dictionary<Guid, string> GetDimensionContainerList()
        {
            var list = new Dictionary<Guid, string>
             {
                { Guid.Empty, Strings.Text(Strings.ID.DimensionContainerName_Wall) }
             };

            foreach (WoodWallComponentEntity entity in EntityEnumerableUtilities.Filter<WoodWallComponentEntity>(this.Entities, true))
            {
                if (entity != null)
                {
                    list.Add(entity.ID, entity.EntityName);
                }
            }

            return list;
        }

        /// <summary>
        /// Gets the geometric shape of the outside brickwork edge on the exterior elevation
        /// </summary>
        public override LineEq BrickworkOuterLine
        {
            get
            {
                // Returns null when the wall has no auto brickwork; GetSideLines fills both side
                // lines, but only the exterior line is returned.
                if (this.AutoBrickwork == null) return null;
                LineEq interiorLine, exteriorLine;
                this.AutoBrickwork.GetSideLines(out interiorLine, out exteriorLine);
                return exteriorLine;
            }
        }

        /// <summary>
        /// Gets offset from wall top where brickwork should end
        /// </summary>
        public override float BrickworkHeightOffsetFromWallTop
        {
            get
            {
                // The auto brickwork's height offset takes precedence; without brickwork the base
                // value applies.
                if (this.AutoBrickwork != null)
                    return this.AutoBrickwork.Properties.HeightOffset;
                return base.BrickworkHeightOffsetFromWallTop;
            }
        }

        public override void RemoveTopCappingPlate()
        {
            // Replaces TopPlateProps with a new value built by New_WallCapping with capping set to
            // false, rather than changing the existing properties object.
            this.Properties.TopPlateProps = TopPlateProperties.New_WallCapping(this.Properties.TopPlateProps, false);
        }

        /// <summary>
        /// Child changes are only passed upward when the wall has a Parent; base.EntityChanged runs
        /// in every case.
        /// </summary>
        public override void EntityChanged(IEntity entity, EntityChangeType changeType)
        {
            if (Parent != null)
            {
                // Clear out engineering and uncheck engineered on any change that
                // affects the engineering.  Only do this if change is "affects engineering".
                // Only do this the first time we detect change since the const iteration is LOOOOOOOOOOOOONG.
                if (changeType > EntityChangeType.AffectsEngineering && ReviewStatus==EntityReviewStatus.Reviewed)
                {
                    ReviewStatus = EntityReviewStatus.Unreviewed;
                    Parent.EntityChanged(this, EntityChangeType.AffectsEngineering);
                }

                // The else-if chain forwards only the first matching category, so a geometry
                // change is never also handled as an area or member change.
                if ((changeType & EntityChangeType.Geometry) == EntityChangeType.Geometry)
                {
                    ElevationDrawingCacheNeedsUpdated = true;
                    Parent.EntityChanged(this, EntityChangeType.AffectsEngineering);
                }
                else if ((changeType & EntityChangeType.AreaChanged) == EntityChangeType.AreaChanged)
                {
                    // Area changes are forwarded only when they come from this wall's own
                    // AutoSheetZone.
                    if (this.AutoSheetZone == entity)
                    {
                        Parent.EntityChanged(this, EntityChangeType.ChildModified);
                    }
                }
                else if ((changeType & EntityChangeType.EntityMemberChange) == EntityChangeType.EntityMemberChange && entity is IBelongInWall)
                {
                    // Plates and opening assemblies report a member change upward; other wall
                    // members report EntityFabricated instead.
                    if (entity is IEditablePlates || entity is IOpeningAssembly)
                        Parent.EntityChanged(this, EntityChangeType.EntityMemberChange);
                    else
                        Parent.EntityChanged(this, EntityChangeType.EntityFabricated);
                }
                else if (entity is IPanelObstruction)
                {
                    // A panel obstruction triggers an EntityFabricated notice when any of the
                    // move/resize, member change or fabricated bits is set.
                    if ((changeType & EntityChangeType.MoveResize) == EntityChangeType.MoveResize ||
                        (changeType & EntityChangeType.EntityMemberChange) == EntityChangeType.EntityMemberChange ||
                        (changeType & EntityChangeType.EntityFabricated) == EntityChangeType.EntityFabricated)
                    {
                        Parent.EntityChanged(this, EntityChangeType.EntityFabricated);
                    }
                }
            }

            base.EntityChanged(entity, changeType);
        }

        #region Elevation Support
        /// <summary>
        /// Same as baseclass except will ask the plates (if any) if the contact point lies on an outer extended plate
        /// </summary>
        /// <param name="wallTop"></param>
        /// <param name="points"></param>
        /// <returns></returns>
        public override bool ContactSurfaceIsPhysical(bool wallTop, Point3DArray points)
        {
            // A null or empty point set is never a physical contact.
            if (points == null || points.Count < 1)
                return false;

            // Contacts on the wall bottom always count as physical; only top contacts go through
            // the checks below.
            if (!wallTop)
                return true;

            var contactIsPhysical = true;

            // Without plates or an attached outer plate, contactIsPhysical stays true and is
            // returned as is.
            var plates = GetPlateComponent(wallTop) as Plates;

            if (plates != null && plates.HasAttachedOuterPlate())
            {
                // if we are not using the new algorithm we really cannot do anything here instead of returning to legacy
                if (!ApplicationConfiguration.IsCurrentConfiguration(Configuration.AutomationInterface) && !plates.UserModified)
                {
                    return true;
                }

                // The contact points are converted into the wall's local elevation X/Z region, and
                // all X tests below compare in that frame.
                var contactRegion = GetXZLocalIntersectionEnhanced(points);
                var contactXStart = contactRegion.XStart;
                var contactXEnd = contactRegion.XEnd;
                // The extremes are chosen so the first member's Min/Max replaces them at once.
                var topLeft = Single.MaxValue;
                var topRight = Single.MinValue;
                var topRow = plates.GetPlateRow(PlateType.Outer);

                if (topRow != null)
                {
                    var shear = Units.ToleranceDistance;

                    if (plates.UserModified)
                    {
                        // With user-modified plates, the actual outer row members are checked. Any
                        // member that overlaps the contact by more than the tolerance returns true
                        // at once. For example, a member from 10 to 50 and a contact from 40 to 60
                        // overlap, because 40 is below 50 and 60 is above 10.
                        foreach (IWoodWallMember member in EntityEnumerableUtilities.GetAllEntitiesOfType(topRow.Entities, typeof(IWoodWallMember), false))
                        {
                            var memLeft = member.Poly.Left();
                            var memRight = member.Poly.Right();

                            topLeft = Math.Min(topLeft, memLeft);
                            topRight = Math.Max(topRight, memRight);

                            // Check intersection in current coordinates
                            if (!FloatingPointExtensions.IsGreaterThanOrEqual(contactXStart, memRight, Daldaren.Shared.Units.ToleranceDistance) &&
                                !FloatingPointExtensions.IsLessThanOrEqual(contactXEnd, memLeft, Daldaren.Shared.Units.ToleranceDistance))
                            {
                                return true;
                            }
                        }

                        // No member overlapped, so the result depends on the offset rake line test
                        // alone.
                        contactIsPhysical = CheckVerticalOffset(wallTop, points, plates, contactRegion);
                    }
                    else
                    {
                        var contactWidth = contactRegion.Width;

                        var newWallXStart = contactRegion.XStart + contactWidth;
                        var newWallXEnd = contactRegion.XEnd - contactWidth;

                        // For generated plates, the top plate extent is derived from the plan
                        // footprint minus the end holdbacks, not from member geometry.
                        var planPoly = PlanPolygon;

                        // Plan points are lifted to Z = 0 so the same local intersection routine
                        // can map the footprint onto the elevation X axis.
                        var spa = new Point3DArray();
                        foreach (var fPoint in planPoly.Points)
                        {
                            spa.Add(new Point3D(fPoint.X, fPoint.Y, 0));
                        }

                        var planContactRegion = GetXZLocalIntersectionEnhanced(spa);
                        var contactXStart2 = planContactRegion.XStart;
                        var contactXEnd2 = planContactRegion.XEnd;

                        var startAtRightEnd = StartsAtRightEnd;

                        // The two holdbacks are taken at the wall's start end and at its other
                        // end, depending on StartsAtRightEnd.
                        var startAtRightEnd_TopPlateHoldback = TopPlateHoldback(startAtRightEnd ? WallInputEnd.Right : WallInputEnd.Left);
                        var startAtLeftEnd_TopPlateHoldback = TopPlateHoldback(startAtRightEnd ? WallInputEnd.Left : WallInputEnd.Right);

                        // For example, a plan span of 0 to 100 with a start holdback of 2 and an
                        // end holdback of 3 gives a plate from 2 to 97.
                        topRight = (contactXEnd2 - startAtLeftEnd_TopPlateHoldback);
                        topLeft = (contactXStart2 + startAtRightEnd_TopPlateHoldback);
                        var opening = startAtRightEnd_TopPlateHoldback + startAtLeftEnd_TopPlateHoldback;

                        // The vertical offset test runs only when the shifted contact reaches past
                        // the plate extent or the holdbacks add up to at least the plan end;
                        // otherwise the contact stays physical.
                        if (FloatingPointExtensions.IsLessThan(newWallXStart, topLeft, Daldaren.Shared.Units.ToleranceDistance) ||
                            FloatingPointExtensions.IsGreaterThan(newWallXEnd, topRight,
                                Daldaren.Shared.Units.ToleranceDistance) ||
                            FloatingPointExtensions.IsGreaterThanOrEqual(opening, planContactRegion.XEnd,
                                Daldaren.Shared.Units.ToleranceDistance))
                        {
                            contactIsPhysical = CheckVerticalOffset(wallTop, points, plates, contactRegion);
                        }
                    }

                    var canCheckConnectingWalls = true;

                    // Tie plates are tried only when the contact is still not physical and
                    // collinear connections use the ContactPoint rule.
                    if (!contactIsPhysical && Properties.TopPlateProps.CollinearConnection == CollinearVTPConnection.ContactPoint)
                    {
                        var isLeftOfTopPlate = FloatingPointExtensions.IsLessThan(contactXEnd, topLeft, shear);
                        var isRightOfTopPlate = FloatingPointExtensions.IsGreaterThan(contactXStart, topRight, shear);

                        if (isLeftOfTopPlate || isRightOfTopPlate)
                        {
                            var level = ContainingLevel;
                            IEnumerable<TiePlates> levelTiePlates;
                            // A wall with no containing level has no tie plates to check.
                            if (level == null)
                            {
                                levelTiePlates = new List<TiePlates>();
                            }
                            else
                            {
                                levelTiePlates = EntityEnumerableUtilities.Filter<TiePlates>(level.Entities, false);
                            }

                            // Only ties that have connection objects, run parallel to this wall
                            // and overlap its plan polygon are considered.
                            foreach (var tie in EntityEnumerableUtilities.Filter<TiePlates>(levelTiePlates, false, candidate => candidate.ConnectionObjects != null))
                            {
                                if (tie.RefSegment.GetProjectedTo2DLnSeg().IsParallel(LeftSegment) &&
                                    PlanPolygon.Intersect(tie.GetPlanPoly()))
                                {
                                    var tieRegionToOurElevationSpace =
                                        GetXZLocalIntersectionEnhanced(
                                            new Point3DArray() { tie.RefSegment.StartPoint, tie.RefSegment.EndPoint });

                                    // The first tie that reaches past the plate on the contact's
                                    // side settles the case: the contact counts as physical if it
                                    // ends inside the tie, and connecting walls are then skipped
                                    // even when it does not.
                                    if (isLeftOfTopPlate && tieRegionToOurElevationSpace.XStart < topLeft)
                                    {
                                        if (FloatingPointExtensions.IsLessThan(contactXEnd, tieRegionToOurElevationSpace.XEnd, shear))
                                        {
                                            contactIsPhysical = true;
                                        }

                                        canCheckConnectingWalls = false;
                                        break;
                                    }

                                    if (isRightOfTopPlate && tieRegionToOurElevationSpace.XEnd > topRight)
                                    {
                                        if (FloatingPointExtensions.IsGreaterThan(contactXStart, tieRegionToOurElevationSpace.XStart, shear))
                                        {
                                            contactIsPhysical = true;
                                        }

                                        canCheckConnectingWalls = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // A contact that is still not physical may rest on an opening header instead.
                    if (!contactIsPhysical)
                    {
                        contactIsPhysical = IsContactOnHeader(points);
                    }

                    // The last fallback asks each connecting wood wall whether the contact lands
                    // on its extended outer top plate, and stops at the first one that says yes.
                    if (!contactIsPhysical && canCheckConnectingWalls)
                    {
                        foreach (var wall in EntityEnumerableUtilities.Filter(ConnectingWalls, false, typeof(WoodWall)))
                        {
                            if (((WoodWall)wall).IsContactOnExtendedOuterTopPlate(points))
                            {
                                contactIsPhysical = true;
                                break;
                            }
                        }
                    }
                }
            }

            return contactIsPhysical;
        }

        /// <summary>
        /// Evaluates whether the contact with another plate is on a header
        /// </summary>
        /// <param name="points">The contact points.</param>
        private bool IsContactOnHeader(Point3DArray points)
        {
            // Only the top segment of the contact region is used; its endpoints are ordered into X
            // and height ranges.
            var contactSeg = this.GetXZLocalIntersectionEnhanced(points).TopSeg;

            var contactStart = Math.Min(contactSeg.StartPoint.X, contactSeg.EndPoint.X);
            var contactEnd = Math.Max(contactSeg.StartPoint.X, contactSeg.EndPoint.X);
            var contactMin = Math.Min(contactSeg.StartPoint.Y, contactSeg.EndPoint.Y);
            var contactMax = Math.Max(contactSeg.StartPoint.Y, contactSeg.EndPoint.Y);

            // Each opening assembly in the wall is checked, and openings without a header are
            // skipped.
            foreach (OpeningAssembly opening in EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(OpeningAssembly), false))
            {
                if (opening.Header != null)
                {
                    float openingStart, openingEnd, headerStart, headerEnd;
                    opening.GetOpeningAndHeaderExtents(out openingStart, out openingEnd, out headerStart, out headerEnd);

                    // The header must cover the whole contact X range, within tolerance, before
                    // its king studs are examined.
                    if (FloatingPointExtensions.IsLessThanOrEqual(headerStart, contactStart, Units.ToleranceDistance) &&
                        FloatingPointExtensions.IsGreaterThanOrEqual(headerEnd, contactEnd, Units.ToleranceDistance))
                    {
                        foreach (IWoodWallMember member in EntityEnumerableUtilities.Filter(opening.InternalEntities, true, typeof(IWoodWallMember)))
                        {
                            // A king stud whose top height lies within the contact's height range
                            // makes the contact count as resting on the header.
                            if (member.Type == MemberType.King)
                            {
                                var memberTopHeight = member.TopHeight;
                                if (FloatingPointExtensions.IsGreaterThanOrEqual(memberTopHeight, contactMin, Daldaren.Shared.Units.ToleranceDistance) &&
                                    FloatingPointExtensions.IsLessThanOrEqual(memberTopHeight, contactMax, Daldaren.Shared.Units.ToleranceDistance))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Evaluates whether the contact point has physical connection with extended outer plate and it's adjacent member.
        /// This is useful for cases like for gable girder object, where the outer plate is extended and the member is the outer plate itself.
        /// </summary>
        /// <param name="points">Contact points</param>
        private bool IsContactOnExtendedOuterTopPlate(Point3DArray points)
        {
            // Looks at this wall's top plates; a wall without an attached outer plate always
            // returns false.
            var plates = GetPlateComponent(true) as Plates;

            if (plates != null && plates.HasAttachedOuterPlate())
            {
                var topRow = plates.GetPlateRow(PlateType.Outer);

                if (topRow != null)
                {
                    var contactRegion = GetXZLocalIntersectionEnhanced(points);
                    var contactXStart = contactRegion.XStart;
                    var contactXEnd = contactRegion.XEnd;
                    var shear = Units.ToleranceDistance;

                    var planPoly = PlanPolygon;

                    var spa = new Point3DArray();
                    foreach (var fPoint in planPoly.Points)
                    {
                        spa.Add(new Point3D(fPoint.X, fPoint.Y, 0));
                    }

                    var planContactRegion = GetXZLocalIntersectionEnhanced(spa);
                    var contactXStart2 = planContactRegion.XStart;
                    var contactXEnd2 = planContactRegion.XEnd;

                    // Only contacts that lie fully left or right of the wall's plan footprint are
                    // tested, since those can land only on a plate that extends past the wall.
                    if (FloatingPointExtensions.IsLessThan(contactXEnd, contactXStart2, shear) || FloatingPointExtensions.IsGreaterThan(contactXStart, contactXEnd2, shear))
                    {
                        if (plates.UserModified)
                        {
                            // The first outer row member whose X span holds the contact start or
                            // end (strictly, beyond the tolerance) decides the result.
                            foreach (IWoodWallMember member in EntityEnumerableUtilities.Filter<IWoodWallMember>(topRow.Entities, false))
                            {
                                var poly = member.Poly;
                                var left = poly.Left();
                                var right = poly.Right();

                                if ((FloatingPointExtensions.IsLessThan(contactXStart, right, shear) &&
                                        FloatingPointExtensions.IsGreaterThan(contactXStart, left, shear)) ||
                                    (FloatingPointExtensions.IsGreaterThan(contactXEnd, left, shear) &&
                                        FloatingPointExtensions.IsLessThan(contactXEnd, right, shear)))
                                {
                                    // Even though the left and right X positions are not in between the extended outer top plate, and in fact can be at other locations, however, the contact point should at least intersect the max Y value of the plate
                                    return poly.IsLineIntersectingOrInside(contactRegion.BtmSeg);
                                }
                            }
                        }
                        else if (Properties.MaterialProperties.VeryTopPlateMaterialPicker.SelectedInstanceMaterial != null)
                        {
                            // Without user edits, a very top plate material must be selected; the
                            // extension then comes from the holdbacks.
                            var startAtRightEnd = StartsAtRightEnd;

                            float startAtRightEnd_TopPlateHoldback = TopPlateHoldback(startAtRightEnd ? WallInputEnd.Right : WallInputEnd.Left);
                            float startAtLeftEnd_TopPlateHoldback = TopPlateHoldback(startAtRightEnd ? WallInputEnd.Left : WallInputEnd.Right);

                            // A holdback below minus the tolerance widens the accepted range
                            // beyond that wall end by its absolute value.
                            if (startAtRightEnd_TopPlateHoldback < -shear || startAtLeftEnd_TopPlateHoldback < -shear)
                            {
                                LineSeg seg = null;
                                if (startAtRightEnd_TopPlateHoldback < -shear && (FloatingPointExtensions.IsGreaterThan(contactXEnd, contactXStart2 - Math.Abs(startAtRightEnd_TopPlateHoldback), Daldaren.Shared.Units.ToleranceDistance)))
                                {
                                    // The rake segment is sampled just inside the wall end the
                                    // contact lies beside.
                                    seg = GetTopRakeSegAtLocalX(contactXStart2 + Daldaren.Shared.Units.ToleranceDistance);
                                }
                                else if (startAtLeftEnd_TopPlateHoldback < -shear && (FloatingPointExtensions.IsLessThan(contactXStart, contactXEnd2 + Math.Abs(startAtLeftEnd_TopPlateHoldback), Daldaren.Shared.Units.ToleranceDistance)))
                                {
                                    seg = GetTopRakeSegAtLocalX(contactXEnd2 - Daldaren.Shared.Units.ToleranceDistance);
                                }

                                if (seg != null)
                                {
                                    // The rake line is shifted down by the plate material's
                                    // ActualWidth, and the contact's bottom midpoint is accepted
                                    // when EvaluateYPositive on that line is not negative.
                                    var line = new LineEq(seg).ShiftVertically(-Properties.MaterialProperties.VeryTopPlateMaterialPicker.SelectedInstanceMaterial.ActualWidth);
                                    var mid = contactRegion.BtmSeg.MidPoint;

                                    return line.EvaluateYPositive(mid) >= 0;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Each material layer is reset to zero start and end overlap offsets and has both
        /// short-plus flags turned off.
        /// </summary>
        public void UpdateMaterialLayerPropertiesOffsets()
        {
            for (int i = 0; i < Properties.MaterialLayersPropertiesList.Count(); i++)
            {
                MaterialLayerProperties layerProperties = Properties.MaterialLayersPropertiesList[i];
                // Each New_ call returns a new value, so the result has to be reassigned and
                // written back into the list at index i.
                layerProperties = MaterialLayerProperties.New_StartOverlapOffset(layerProperties, 0.0f);
                layerProperties = MaterialLayerProperties.New_EndOverlapOffset(layerProperties, 0.0f);
                layerProperties = MaterialLayerProperties.New_EndShortPlus(layerProperties, false);
                layerProperties = MaterialLayerProperties.New_StartShortPlus(layerProperties, false);
                Properties.MaterialLayersPropertiesList[i] = layerProperties;
            }
        }

        /// <summary>
        /// True only for sheet zones placed from the primary reference side.
        /// </summary>
        private static bool IsPrimarySideSheetZone(ISheetZone sheetZone)
        {
            return sheetZone.PlacementReferenceSide == ComponentPlacementReferenceSide.Primary;
        }

        private LineSegArray GetSheetZoneSegments(ISheetZone sheetZone)
        {
            LineSegArray segments = new LineSegArray();
            // A user-modified zone collects each sheet's plan outer segment and merges them;
            // otherwise the zone's single plan outer segment stands for it.
            if (sheetZone.UserModified)
            {
                foreach (ISheetMember sheet in EntityEnumerableUtilities.Filter(sheetZone.Entities, false, typeof(ISheetMember)))
                {
                    segments.Add(sheet.PlanOuterSheetSegment);
                }

                segments = segments.MergeSegments();
            }
            else
            {
                segments.Add(sheetZone.PlanOuterSegment);
            }

            return segments;
        }

        /// <summary>
        /// Same as baseclass.  This version accounts for the top plate being offset from the support.
        /// </summary>
        /// <param name="wallTop"></param>
        /// <param name="points"></param>
        /// <param name="plates"></param>
        /// <param name="region"></param>
        /// <returns></returns>
        private bool CheckVerticalOffset(bool wallTop, Point3DArray points, Plates plates, Region2D region)
        {
            var contactXStart = region.XStart;
            var contactXEnd = region.XEnd;

            // Only line contacts are tested; any other contact geometry returns false.
            if (ConnectionUtility.GetContactGeometry(points.ToArray()) == ContactGeometry.Line)
            {
                // The rake is sampled at the contact's X midpoint; for example, a contact from 10
                // to 30 is sampled at 20.
                var seg = GetTopRakeSegAtLocalX(0.5f * (contactXStart + contactXEnd));

                if (seg != null)
                {
                    // The rake line is moved by the outer plate material width, positive for the
                    // wall top and negative for the bottom, before the sign tests.
                    var rtom = wallTop ? plates.OuterPlateMaterialWidth : -plates.OuterPlateMaterialWidth;
                    var groundSeg = new LineEq(seg.ParallelVectorDis(rtom));
                    if (wallTop)
                    {
                        // For the top, one bottom corner of the contact with a sign of zero or
                        // less against the moved line is enough to count as physical.
                        if (groundSeg.Fsign(region.BtmStartPt) <= 0 || groundSeg.Fsign(region.BtmEndPt) <= 0)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // For the bottom, one top corner with a sign of zero or more is enough.
                        if (groundSeg.Fsign(region.TopStartPt) >= 0 || groundSeg.Fsign(region.TopEndPt) >= 0)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private void BeautifyAutodim(IDimensionProperties dimensionProperties, AutoDimensionProfile autoDimProfile)
        {
            // We want to make sure all ticks that represent web stiffeners are what they were before addiing the real web stiffener components,
            // so dependently adjust their start points if necessary.
            float newStartPoint = float.MinValue;

            // Check for web stiffener ticks on the autodim profile
            AutoDimensionProfile webStiffenerProfileSegments = new AutoDimensionProfile(dimensionProperties, 0, 0, 0, 0);

            // Gathers every web stiffener tick and records the largest start X among them.
            foreach (AutoDimensionSegment ads in autoDimProfile)
            {
                if (ads.Format == DimensionFormat.WebStiffenerLeft || ads.Format == DimensionFormat.WebStiffenerRight)
                {
                    webStiffenerProfileSegments.Add(ads);

                    if (ads.StartPoint.X > newStartPoint)
                        newStartPoint = ads.StartPoint.X;
                }
            }

            // When no web stiffener tick is found, newStartPoint stays at float.MinValue and
            // nothing is changed.
            if (newStartPoint > float.MinValue)
            {
                // Adjust positions of start points of the web stiffener ticks
                foreach (AutoDimensionSegment ads in webStiffenerProfileSegments)
                {
                    // Every collected tick gets the same start X while keeping its own Y; for
                    // example, starts at 5 and 8 both become 8.
                    ads.StartPoint = new FPoint(newStartPoint, ads.StartPoint.Y);
                }
            }
        }

        private void UpdateWallRegions()
        {
            // _regions2D is reset to an empty collection first, and is replaced only when
            // GetWallRegions returns at least one region.
            _regions2D = new Region2DCollection();

            var regions = GetWallRegions();
            if (regions.Count > 0)
            {
                _regions2D = regions;
            }
        }

        #region Weight

        private float CalculateInsulationWeight()
        {
            float insulationWeight = 0;
            // Each cavity filler adds the elevation polygon area of all its wall members times the
            // unit weight of its material.
            IEnumerable<WallCavityFiller> cavityFillers = EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(WallCavityFiller), false).Cast<WallCavityFiller>();

            foreach (var cavity in cavityFillers)
            {
                var area = 0f;
                foreach (IWoodWallMember member in EntityEnumerableUtilities.GetAllEntitiesOfType(cavity, typeof(IWoodWallMember), true))
                {
                    // For example, an area of 2.5 at a product weight of 0.4 adds 1.0.
                    area += member.GetElevationPolys(true).OfType<PolygonN>().Sum(p => p.Area());
                }

                // A direct cast, so the selected inventory material must implement IMaterialWeight
                // or InvalidCastException is thrown.
                var insulationMaterial = (Daldaren.Materials.IMaterialWeight)cavity.Properties.MaterialPicker.SelectedInventoryMaterial;
                insulationWeight += area * insulationMaterial.ProductWeight;
            }

            return insulationWeight;
        }

        private float CalculateWeightShearPanels()
        {
            float shearPanelWeight = 0;
            IEnumerable<IShearComponent> shearComponents = EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(IShearComponent), false).Cast<IShearComponent>();

            foreach (IShearComponent shear in shearComponents)
            {
                foreach (IShearMember shearMember in EntityEnumerableUtilities.GetAllEntitiesOfType(shear, typeof(IShearMember), false).Cast<IShearMember>())
                {
                    // Intermittent shear panel components contribute nothing; the check runs once
                    // per member.
                    if ((shear is ShearPanelComponent) && (shear as ShearPanelComponent).Properties.PanelType == ShearAssemblyType.Intermittent)
                        continue;

                    // Each member adds its panel material's ProductWeight once, not scaled by
                    // area; for example, three members at 10 each add 30.
                    if (shear.GetMaterial(shearMember).SelectedInstanceMaterial is Daldaren.Materials.IShearPanel)
                    {
                        Daldaren.Materials.IShearPanel shearPanel = shear.GetMaterial(shearMember).SelectedInstanceMaterial as Daldaren.Materials.IShearPanel;
                        shearPanelWeight += shearPanel.ProductWeight;
                    }
                }
            }

            return shearPanelWeight;
        }

        #endregion
    }
}
