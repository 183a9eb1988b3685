using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Materials;

using LormeNix.Settings;
using LormeNix.Integration.FramingModel;

namespace Daldaren.Entity
{
    using SheetSeam = EntityWoodWall.SheetSeam;
    using DisplayProperties = Daldaren.Shared.DisplayProperties;

    using Daldaren.Entity.Wall.Blocking;
    using Daldaren.Woodwall.Utilities;

    internal partial class WoodWall
    {
        /// <summary>
        /// Finds the nearest qualifying member whose right edge is at or to the right of xLocation,
        /// within tolerance. studLoc is where the member's upper right point projects onto its left
        /// line. Members whose parent is ignoreMe are skipped, and so are members outside region
        /// when a region is given. Returns false and leaves studLoc at positive infinity when
        /// nothing qualifies.
        /// </summary>
        public bool GetNearestEndStudLocation(float xLocation, IWoodWallComponent ignoreMe, out float studLoc, out IWoodWallMember nearestMember, PolygonN region = null)
        {
            // Positive infinity lets the first qualifying member always win the strictly-less
            // comparison below.
            studLoc = float.PositiveInfinity;
            nearestMember = null;

            foreach (WoodWallMember member in Entities.Filter(true, new Type[] { typeof(WoodWallMember) }))
            {
                if (ignoreMe != null && member.Parent == ignoreMe)
                {
                    continue;
                }

                // Filter out few objects
                if (member.Type != MemberType.CommonStud &&
                    member.Type != MemberType.Sill &&
                    member.Type != MemberType.TRTSILL &&
                    member.IsVertical == false)
                {
                    continue;
                }

                // This check has to stand apart from the filter above, because a vertical CUTSEL
                // member gets through that filter.
                if (member.Type == MemberType.CUTSEL)
                {
                    continue;
                }

                var rightSegment = member.RightSegment;
                var rightUpperPoint = rightSegment[0];

                // Filter by X condition
                if (!rightUpperPoint.X.IsGreaterThanOrEqual(xLocation, Units.ToleranceDistance))
                {
                    continue;
                }

                // The X taken is the right upper point projected onto the member's left line, so
                // callers get the stud's left face, not the point that passed the X filter.
                float studLocation = member.LeftLine.Project(rightUpperPoint).X;

                // Filter if closer found and we are not intersecting with region.
                if (studLocation >= studLoc || !this.RegionContainsMember(region, member))
                {
                    continue;
                }

                studLoc = studLocation;
                nearestMember = member;
            }

            return nearestMember != null;
        }

        /// <summary>
        /// This functions handles the user load transfer related activities when the progrma recieves a user load change event.
        /// </summary>
        /// <remarks>
        /// This functions handles the following cases:
        /// 1. A new user load is being created.
        /// 2. A user load is being modified.
        /// 3. A previously existing user load is being deleted.
        /// 
        /// Nothing is handled when the wall transfers loads directly by load magnitude.
        /// </remarks>
        /// <param name="changedToken">The entity change which triggerred the user load handling function.</param>
        /// <returns>
        /// True, if handling of the user load was successful and a model data refresh needs to be performed.
        /// False, otherwise.
        /// </returns>
        public bool HandleUserLoad(IEntityChangeToken changedToken)
        {
            // When the library scheme places studs under loads by magnitude, the user-load handler
            // does nothing and PointLoads is left as it is.
            if (IsDirectLoadTransferByLoadMagnitude())
            {
                return false;
            }

            bool retVal = false;
            IEntity changedEntity = changedToken.EntityChanged;

            //First check whether the changed entity is a userload or not, and whether the change type is Entity change which would possibly change the position.
            //If the above two conditions are satisfied we move on to find p1.
            if (changedEntity is IUserLoad && changedToken.ChangeType >= EntityChangeType.Entity)
            {
                // Entity-level changes and above are the only ones that can move a load, so lower
                // change types are ignored.
                IUserLoad changedUL = changedEntity as IUserLoad;

                //This function is used to calculate the location of the user load.
                //The p1 field useful; on the basis of this information, we are able to determine, calculate if we need to  proceed for creation of critical studs or not;
                if (changedUL.GetPointLoadLocation(out Point3D p1))
                {
                    //If the action is create we will proceed to create critical studs without any further checks. 
                    if (changedToken.ActionChanged == EntityAction.Added)
                    {
                        // The Contains guard keeps a repeated Created event from registering the
                        // load twice or adding a second stud.
                        if (this.PointLoads.Contains(changedUL) == false)
                        {
                            this.PointLoads.Add(changedUL);

                            retVal = this.CreateCriticalStudAtUserLoad(changedUL);
                        }
                    }

                    //If the user load point is changed, first we try to move the already created critical stud if it exists else we try to create a new one.
                    else if (changedToken.ActionChanged == EntityAction.Changed)
                    {
                        // A load moved outside the plan polygon loses its stud and is dropped from
                        // PointLoads. A load moved inside is re-registered, and its stud is moved
                        // or else created.
                        FPoint p3 = p1.Point2D();
                        bool inside = this.PlanPolygon.IsPointInside(p3, true);
                        if (inside)
                        {
                            if (this.PointLoads.Contains(changedUL) == false)
                            {
                                this.PointLoads.Add(changedUL);
                            }

                            foreach (CriticalStuds critStud in this.GetAllEntitiesOfType(typeof(CriticalStuds), false))
                            {
                                if (critStud.UserLoadAbove == changedUL)
                                {
                                    retVal = this.UpdateCriticalStudforUserLoadChange(critStud);
                                    break;
                                }

                            }

                            // retVal is still false here when no stud belongs to this load or when
                            // the update failed. Either way a new stud is created.
                            if (retVal == false)
                            {
                                retVal = this.CreateCriticalStudAtUserLoad(changedUL);
                            }
                        }
                        else
                        {
                            if (this.PointLoads.Contains(changedUL) == true)
                            {
                                foreach (CriticalStuds critStud in this.GetAllEntitiesOfType(typeof(CriticalStuds), false))
                                {
                                    if (critStud.UserLoadAbove == changedUL)
                                    {
                                        // Every stud tied to this load is removed, not just the
                                        // first. retVal keeps only the result of the last removal.
                                        retVal = this.RemoveEntity(critStud);
                                    }
                                }
                                this.PointLoads.Remove(changedUL);
                            }
                        }
                    }

                    //If the action is deleted and it was listed in the pointLoads arraylist, then we remove the critical stud and remove the pointLoad from the arraylist.
                    else if (changedToken.ActionChanged == EntityAction.Deleted && this.PointLoads.Contains(changedUL) == true)
                    {
                        foreach (CriticalStuds critStud in this.GetAllEntitiesOfType(typeof(CriticalStuds), false))
                        {
                            if (critStud.UserLoadAbove == changedUL)
                            {
                                retVal = this.RemoveEntity(critStud);
                            }
                        }
                        this.PointLoads.Remove(changedUL);
                    }
                }
            }
            // Assigning the property to itself runs its setter, which will act on any side effects
            // it has even though the value does not change.
            PointLoads = PointLoads;
            return retVal;
        }

        /// <summary>
        /// Adds or Removes critical studs based on the locations of the sheet
        /// seams and the critical studs.
        /// </summary>
        /// <param name="components"> collection containing the critical studs.</param>
        /// <returns> true, if the wood wall members that need to be updated, false otherwise</returns>
        public bool UpdateNailingStudComponents(EntityCollection components)
        {
            // Seams that are new or have changed their primary side get nailing studs. Seams whose
            // offset and side no longer appear in the current set have their studs deleted.
            // VerticalSheetSeams is updated at the end so the next call compares against this
            // state.
            bool updated = false;

            // This is the most recent value of Vertical Seams.
            SheetSeam.SheetSeamArray newSeams = GetVerticalSeams();

            // These are the tobe added and tobe removed seams respectively.
            SheetSeam.SheetSeamArray toBeAdded =
                SheetSeam.SheetSeamArray.GetUniqueSegments(newSeams, VerticalSheetSeams);
            SheetSeam.SheetSeamArray toBeRemoved =
                SheetSeam.SheetSeamArray.GetUniqueSegments(VerticalSheetSeams, newSeams);

            // A seam that only switches sheathing face counts as both removed and added, so its
            // nailer is rebuilt on the correct face.
            toBeAdded.Add(SheetSeam.SheetSeamArray.GetUniquePrimarySides(newSeams, VerticalSheetSeams));
            toBeRemoved.Add(SheetSeam.SheetSeamArray.GetUniquePrimarySides(VerticalSheetSeams, newSeams));

            // Get the list of unique offsets for each 'Seams'.
            SheetSeam.SheetSeamArray newSeamOffsets = SheetSeam.SheetSeamArray.GetUniqueOffsets(newSeams);
            SheetSeam.SheetSeamArray toBeAddedOffsets = SheetSeam.SheetSeamArray.GetUniqueOffsets(toBeAdded);
            SheetSeam.SheetSeamArray toBeRemovedOffsets = SheetSeam.SheetSeamArray.GetUniqueOffsets(toBeRemoved);

            // First check 'tobe reomoved' seam offsets with the 'current' ones.
            bool bToRemove = true;
            foreach (SheetSeam.SheetSeam seam in toBeRemovedOffsets)
            {
                // An offset that was removed from one segment still survives if another current
                // seam shares that offset and side within tolerance. In that case its stud is
                // kept.
                bToRemove = true;
                foreach (SheetSeam.SheetSeam val in newSeamOffsets)
                {
                    if (Math.Abs(val.Offset - seam.Offset) < Units.ToleranceDistance && val.IsPrimarySide == seam.IsPrimarySide)
                    {
                        bToRemove = false;
                        break;
                    }
                }

                // Did not find a match for the given critstud, remove the stud.
                if (bToRemove)
                {
                    foreach (CriticalStuds entity in this.GetAllEntitiesOfType(typeof(CriticalStuds), true))
                    {
                        // Only nailers at the same offset and on the same face are deleted. Load
                        // and manual critical studs at the same spot are left alone.
                        if (entity.IsNailer && Math.Abs(entity.Location - seam.Offset) < Units.ToleranceDistance &&
                            entity.BuildOnPrimary == seam.IsPrimarySide)
                        {
                            // The stud is removed from the caller's collection and also deleted,
                            // so the caller does not keep a dead reference.
                            components.Remove(entity);
                            entity.Delete();
                            updated = true;
                        }
                    }
                }
            }

            // Now do the same for the 'tobe added' seam offsets with the 'current' one.
            foreach (SheetSeam.SheetSeam seam in toBeAddedOffsets)
            {
                updated |= CreateCriticalStudAtSheetSeam(seam, components);
            }

            // The setter also clears the merged-seam cache.
            VerticalSheetSeams = newSeams;
            return updated;
        }

        /// <summary>
        /// Gets the vertical seams calculated from the sheathing zone.
        /// This method does not clone when returning,
        /// its upto the user to clone if you need to set.
        /// </summary>
        public SheetSeam.SheetSeamArray VerticalSheetSeams
        {
            // Lazily creates an empty array, so the getter never returns null.
            get
            {
                if (verticalSheetSeams == null)
                {
                    verticalSheetSeams = new SheetSeam.SheetSeamArray();
                }
                return verticalSheetSeams;
            }
            internal set
            {
                verticalSheetSeams = value;
                // Every assignment, even of the same array, forces MergedVerticalSeams to be
                // rebuilt. If the array is mutated in place, the cache goes stale.
                this.mergedVerticalSeams = null; // Forces a recalculate the next time merged vertical seems is called.
            }
        }

        /// <summary>
        /// Gets the merged vertical seams calculated from the sheathing zone.
        /// This method does not clone when returning,
        /// its upto the user to clone if you need to set.
        /// 
        /// The merged seams are cached; each time the vertical seams are set
        /// they are recalculated on the next access.
        /// </summary>
        public LineSegArray MergedVerticalSeams
        {
            get
            {
                if (this.mergedVerticalSeams == null)
                {
                    this.mergedVerticalSeams = VerticalSheetSeams.ToLineSegArray().MergeSegments();
                }
                return this.mergedVerticalSeams;
            }
        }

        /// <summary>
        /// Turns a span of common studs into a single-ply critical stud centred on
        /// criticalStudCenterLocation. StudBlockStart and StudBlockEnd record the span it replaces.
        /// </summary>
        public void CreateCriticalStudFromCommonStud(float commonStudStart, float commonStudEnd, float criticalStudCenterLocation)
        {
            var criticalstudChosenProperties = DisplayProperties.CriticalStudProperties.New(1, MemberType.CriticalStud, Materials.CriticalStudMaterialPicker);
            var critStuds = new CriticalStuds(
                GetWallRegionsMinusPlates(),
                criticalstudChosenProperties, criticalStudCenterLocation,
                DisplayProperties.ObjectJustification.LateralPosition.Center,
                DisplayProperties.CriticalStudsCreationType.CREATE_FROM_COMMON_STUDS)
                {
                    Parent = this,
                    StudBlockStart = commonStudStart,
                    StudBlockEnd = commonStudEnd
                };

            AddEntity(critStuds);
        }

        /// <summary>
        /// Deletes only the studs created as sheathing nailers, then resets the seam record. The
        /// next UpdateNailingStudComponents call then sees every seam as new and recreates their
        /// nailers.
        /// </summary>
        public void RemoveAllNailingStuds()
        {
            // Find the crit studs which were autocreated for purposes of nailing.
            foreach (CriticalStuds critstud in this.GetAllEntitiesOfType(typeof(CriticalStuds), false))
            {
                if (critstud.CreatedFrom == DisplayProperties.CriticalStudsCreationType.NAILER_FOR_SENSITIVE_SHEETING_NAILERS ||
                    critstud.CreatedFrom == DisplayProperties.CriticalStudsCreationType.NAILER_FOR_SENSITIVE_SHEETING_BOTH_FACE)
                {
                    critstud.Delete();
                }
            }

            VerticalSheetSeams = new SheetSeam.SheetSeamArray();
        }

        /// <summary>Gets a collection of sheathing fastener info for the sheet zones that specify fasteners.
        /// Useful when you just want the nail info but don't want all the manufacturing options.</summary>
        public IEnumerable<SheetZones.SheathingFastenerInfo> GetSheathingFastenerInfo()
        {
            var values = new List<SheetZones.SheathingFastenerInfo>();
            foreach (SheetZones.ISheetZone zone in ((EntityBase)this).Entities.Filter(false, typeof(SheetZones.ISheetZone)))
            {
                // Zones that do not specify fasteners are left out, so the result may be empty.
                if (zone.Properties.SpecifyFasteners)
                {
                    values.Add(new SheetZones.SheathingFastenerInfo(zone));
                }
            }

            return values;
        }

        /// <summary>Property basis to get bundle name.</summary>
        private string BundleName => (IsStacked && stackedPanel != null && stackedPanel.ParentBundleEx != null)
            ? stackedPanel.ParentBundleEx.EntityName
            : string.Empty;

        /// <summary>
        /// Returns null when the wall is not stacked. When it is stacked, the code assumes
        /// stackedPanel and its parent bundle are set; BundleName guards against them being null,
        /// but this method does not.
        /// </summary>
        public IStackedPanel GetStackedPanelData()
        {
            if (IsStacked)
            {
                return new StackedPanel
                    {
                        BundleName = stackedPanel.ParentBundleEx.EntityName, 
                        BundleNo = stackedPanel.ParentBundleEx.SequenceNum,
                        BundleRow = stackedPanel.RowNumber,
                        PositionInBundleRow = stackedPanel.PositionInRow,
                        RotatedAngleInBundle = UnitsFactory.DefaultInstance.AngleToSuite(stackedPanel.RotationAngle),
                        OffsetXInBundle = UnitsFactory.DefaultInstance.DistanceToSuite(stackedPanel.BundleElevationLocation.Left()),
                        OffsetYInBundle = UnitsFactory.DefaultInstance.DistanceToSuite(stackedPanel.BundlePlanViewDepth)
                    };
            }
            return null;
        }

        /// <summary>
        /// True only for loose pieces, user blocking and critical studs that were not auto-created.
        /// Any other member, or one with no parent component, counts as system generated.
        /// </summary>
        public bool IsManuallyAddedWoodWallMember(IWallMember wallMember)
        {
            IWoodWallMember wwMember = wallMember as IWoodWallMember;

            if (wwMember != null)
            {
                IWoodWallComponent parentComponent = wwMember.ParentComponent;

                if (parentComponent != null)
                {
                    if (parentComponent is ManuallyAddedPieces)
                    {
                        return true;
                    }

                    if (parentComponent is IBlockingComponent)
                    {
                        IBlockingComponent block = parentComponent as IBlockingComponent;

                        if (block != null)
                        {
                            return !block.SystemGenerated;
                        }
                    }

                    // Critical stud
                    if (parentComponent is CriticalStuds)
                    {
                        CriticalStuds critStud = parentComponent as CriticalStuds;
                        return !critStud.IsAutoCreated;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A bearing on this wall gets a stud only if its connection type suits auto studs and any
        /// NZ load combination passes a threshold. User point loads are grouped first, so nearby
        /// loads are tested as one combined load.
        /// </summary>
        public bool AutomaticallyCreateLoadTransferStuds(
            EntityTypesWallDirectLoadTransferSettings settings,
            EntityCollection allBearings,
            EntityCollection allPointLoads)
        {
            bool updated = false;

            foreach (IBearing bearing in allBearings.OfType<IBearing>().Where(IsBearingForThisWall))
            {
                // The connection is copied before the suitability check, so the bearing's own
                // connection cannot be changed by it.
                ConnectionObject connection = bearing.Connection.FullyPersistableCopy();
                if (this.IsConnectionSuitableForAutoCriticalStud(connection, bearing.SupportedEntity.StructureType) &&
                    this.HasLoadExceedingThreshold(bearing, settings.DownwardMagnitudeThreshold, settings.UpwardMagnitudeThreshold))
                {
                    updated |= CreateLoadTransferStud(bearing.WorldCentroid, settings, bearing);
                }
            }

            var points = allPointLoads.OfType<IPointLoadEx>().Where(IsUserLoadForThisWall);

            var partitioner = new UserPointLoadPartitioner();
            partitioner.Partition(points);
            foreach (var ul in partitioner.PartitionedLoads)
            {
                if (this.HasLoadExceedingThreshold(ul, settings.DownwardMagnitudeThreshold, settings.UpwardMagnitudeThreshold))
                {
                    updated |= this.CreateLoadTransferStud(ul.Location, settings, bearing: null);
                }
            }

            return updated;
        }

        private bool IsBearingForThisWall(IBearing bearing)
        {
            return bearing.SupporterEntity == this;
        }
        private bool IsUserLoadForThisWall(IPointLoadEx pointLoad)
        {
            return pointLoad.SupportingEntities.Contains(this);
        }
        private static bool IsDownwardLoadExceedingThreshold(float load, float threshold)
        {
            // Downward loads are negative. With a threshold of 5, a load of -5 or less passes,
            // within tolerance.
            return load.IsLessThanOrEqual(-threshold, Units.ToleranceConcentratedLoad);
        }
        private static bool IsUpwardLoadExceedingThreshold(float load, float threshold)
        {
            return load.IsGreaterThanOrEqual(threshold, Units.ToleranceConcentratedLoad);
        }
        private bool HasLoadExceedingThreshold(IBearing bearing, float downwardThreshold, float upwardThreshold)
        {
            // A single load combination that exceeds either limit is enough; the combinations are
            // not summed.
            return new NewZealandLoadCombinationGenerator().
                        GetLoadCombinations().
                        Select(x => x.GetLoad(bearing)).
                        Any(x => IsDownwardLoadExceedingThreshold(x, downwardThreshold) ||
                                 IsUpwardLoadExceedingThreshold(x, upwardThreshold));
        }

        /// <summary>
        /// This is compiled in only when TRACE_LOAD_COMBINATIONS is defined. Nothing shown here
        /// calls it.
        /// </summary>
        [Conditional("TRACE_LOAD_COMBINATIONS")]
        private void TraceLoadExceedingThreshold(IBearing bearing, float downwardThreshold, float upwardThreshold)
        {
            Point3D location = this.PlanViewTransformer.Reverse(bearing.WorldCentroid);
            Trace.TraceInformation("HasLoadExceedingThreshold W:{0} L:{1} D:{2} U:{3}", bearing.WorldCentroid, location, downwardThreshold, upwardThreshold);
        }

        private bool HasLoadExceedingThreshold(LocatedUserPointLoads pointLoads, float downwardThreshold, float upwardThreshold)
        {
            return new NewZealandLoadCombinationGenerator().
                GetLoadCombinations().
                Select(x => x.GetLoad(pointLoads)).
                Any(x => IsDownwardLoadExceedingThreshold(x, downwardThreshold) ||
                         IsUpwardLoadExceedingThreshold(x, upwardThreshold));
        }

        /// <summary>
        /// Creates a load transfer stud at the location of a load above the thresholds.
        /// </summary>
        /// <param name="loadLocation">Bearing position or userpointload location</param>
        /// <param name="settings">Settings to decide on what can be used.</param>
        /// <param name="bearing">Bearing object, null if not.</param>
        private bool CreateLoadTransferStud(Point3D loadLocation, EntityTypesWallDirectLoadTransferSettings settings, IBearing bearing)
        {
            bool updated = false;

            // The world load point is mapped into wall-local coordinates, where X runs along the
            // wall and Z is the height.
            Point3D location = this.PlanViewTransformer.Reverse(loadLocation);

            float x = location.X;
            float z = location.Z;
            float eps = Units.ToleranceDistance;

            // Stud must supply load on top of plate.
            if (z.IsGreaterThanOrEqual(this.HeightOfTopmostPlateForLoad(x, 0.0f), eps))
            {
                NonDesignMaterialSelection selection;
                int ply;
                if (bearing == null)
                {
                    // Use UDL settings
                    selection = this.Properties.AutoStudProps.MatUnderUDL;
                    switch (settings.LoadMagnitudePlyUnder)
                    {
                        case DisplayProperties.CriticalStudProperties.CriticalStudPlies.NoLargerThanLoadMagnitudeRule:
                        case DisplayProperties.CriticalStudProperties.CriticalStudPlies.StandardPliesRule:
                            // For UDL 1 ply is used with these rules.
                            ply = 1;
                            break;
                        default:
                            // Any other ply rule value is read directly as the ply count.
                            ply = (int)settings.LoadMagnitudePlyUnder;
                            break;
                    }
                }
                else
                {
                    selection = this.Properties.AutoStudProps.GetStudMaterial(bearing.SupportedEntity);
                    Point3DArray points = new Point3DArray(bearing.PolyThing);
                    var localPoints = this.PlanViewTransformer.Reverse(points);

                    var bearingWidth = localPoints.MaxX() - localPoints.MinX();

                    int additionalPliesForMatchPlus = settings.AdditionalPliesForMatchPlus;
                    // Bearing ply is worked out from the bearing's width along the wall, measured
                    // from its local X extent.
                    ply = DisplayProperties.CriticalStudProperties.CalculateStudPly(bearingWidth, settings.LoadMagnitudePlyUnder, additionalPliesForMatchPlus, selection);
                }

                CriticalStuds otherStuds = null;
                // A stud that already sits too close is replaced, not duplicated. The new stud
                // keeps the larger of the two ply counts. This relies on otherStuds being set
                // whenever the check returns false.
                if (CheckDistanceToExistingCriticalStuds(x, ply, this.Properties.AutoStudProps.DistanceToExisting, out otherStuds) == false)
                {
                    ply = Math.Max(ply, otherStuds.Properties.Plies);
                    otherStuds.Delete();
                    if (otherStuds.ContainedInJob)
                    {
                        otherStuds.RemoveFromParentContainer();
                    }
                }

                var chosenProperties = DisplayProperties.CriticalStudProperties.New(ply, MemberType.CriticalStud, selection);

                var criticalStuds = new CriticalStuds(
                    GetWallRegionsMinusPlates(),
                    chosenProperties,
                    x,
                    DisplayProperties.ObjectJustification.LateralPosition.Center,
                    DisplayProperties.CriticalStudsCreationType.AUTOMATIC_LOAD_TRANSFER_STUDS)
                    {
                        Parent = this
                    };

                var leftSegment = this.PlanViewTransformer.Reverse(this.LeftFabricatedSegment);
                var rightSegment = this.PlanViewTransformer.Reverse(this.RightFabricatedSegment);

                // The allowed X range is the overlap of the two fabricated ends: the larger start
                // and the smaller end. Shift keeps the stud within it. If it cannot fit, nothing
                // is added, and any nearby stud deleted above stays deleted.
                float lowStart = leftSegment[0].X < rightSegment[0].X ?
                    rightSegment[0].X : leftSegment[0].X;

                float highStart = leftSegment[1].X < rightSegment[1].X ?
                    leftSegment[1].X : rightSegment[1].X;

                if (criticalStuds.Shift(0.0f, lowStart, highStart))
                {
                    this.AddEntity(criticalStuds);
                    updated = true;
                }
            }

            return updated;
        }

        /// <summary>
        /// Returns height of the topmost plate above applied load. Currently defaults to zero if there is no plate above
        /// given point.
        /// </summary>
        private float HeightOfTopmostPlateForLoad(float xLoc, float cappingThickness)
        {
            float thickness = 0.0f;
            float eps = Units.ToleranceDistance;

            // Reduce top rake segments by capping thickness
            var topRakesReducedByCappingThickness = CommonWallStructuralHelper.OffsetRakeSegments(this.TopRakeSegments, cappingThickness);

            foreach (LineSeg seg in topRakesReducedByCappingThickness)
            {
                float startX = Math.Min(seg.StartPoint.X, seg.EndPoint.X);
                float endX = Math.Max(seg.StartPoint.X, seg.EndPoint.X);
                if (seg.IsVertical(eps) == false && startX.IsLessThanOrEqual(xLoc, eps) && xLoc.IsLessThanOrEqual(endX, eps))
                {
                    LineEq segmentLine = new LineEq(seg);
                    // Any second point on x = xLoc will do; 10 only defines a vertical line.
                    LineEq verticalLine = new LineEq(new FPoint(xLoc, 0.0f), new FPoint(xLoc, 10.0f));
                    FPoint intPoint;
                    if (segmentLine.Intersect(verticalLine, out intPoint))
                    {
                        thickness = LevelHeight + intPoint.Y;
                        break;
                    }
                }
            }

            return thickness;
        }

        /// <summary>
        /// Gets library direct load transfer setting, if check user preference is not NO.
        /// </summary>
        public EntityTypesWallDirectLoadTransferSettings GetLibraryDirectLoadTransferSettings()
        {
            // Returns null when the scheme is "none" or when no library scheme has that name.
            EntityTypesWallDirectLoadTransferSettings settings = null;
            string defaultScheme = ((WoodWallProperties)this.WallProperties).AutoStudProps.DirectLoadTransferSettingsScheme;

            if (defaultScheme != Strings.Text(Strings.ID.DefaultLibraryNoneStr))
            {
                WallLoadTransferLibrarySettingsCollection allSchemes = 
                    this.ContainingJob.CreateFromLibrary(typeof(DisplayWallLoadTransferLibrarySettingsContainer)) as WallLoadTransferLibrarySettingsCollection;
                if (allSchemes != null)
                {
                    foreach (WallLoadTransferLibrarySettings setting in allSchemes)
                    {
                        if (setting.SettingName == defaultScheme)
                        {
                            settings = setting.DirectEntityTypesSettings;
                            break;
                        }
                    }
                }
            }

            return settings;
        }

        private bool IsDirectLoadTransferByLoadMagnitude()
        {
            EntityTypesWallDirectLoadTransferSettings settings = GetLibraryDirectLoadTransferSettings();

            return settings != null && settings.StudPlacementMethod == StudPlacementMethod.PlaceCriticalStudsUnder;
        }

        /// <summary>
        /// This function indicates whether or not the given bearing is on top of a
        /// beam pocket.
        /// </summary>
        public bool CheckBearingAgainstBeamPocketLocation(IBearing bearing)
        {
            // A parallel bearing is never treated as sitting over a pocket.
            if (bearing.Parallel)
            {
                return false;
            }
            FPoint bearingLocation = bearing.Location;
            // The bearing's bottom is used, relative to this wall's level. It must fall strictly
            // inside the pocket's height, allowing for tolerance.
            float bearingsZ = bearing.Connection.PolyThing.MinZ() - LevelHeight;

            bool isOnTopOfBeamPocket = false;

            LineEq refLine = new LineEq(this.RefSegment);

            // We should only consider stud locs not the exact bearing locations.
            float bearingStudLoc = refLine.Project((FPoint)bearingLocation).Distance(this.RefSegment.StartPoint);

            // For each beam pocket
            foreach (BeamPocket pocket in this.Entities.Filter<BeamPocket>(false))
            {
                float pocketBottom = pocket.BeamPocketRegion.BtmEndPt.Y;
                float pocketTop = pocket.BeamPocketRegion.TopEndPt.Y;

                // Check the z values first
                if (pocketBottom < bearingsZ - Units.ToleranceDistance && pocketTop > bearingsZ + Units.ToleranceDistance)
                {
                    // Check the x values
                    Region2D pocketRegion = pocket.BeamPocketRegion;

                    // The X test is strict on both sides, so a bearing at a pocket edge does not
                    // count.
                    if (pocketRegion.XStart < bearingStudLoc - Units.ToleranceDistance && pocketRegion.XEnd > bearingStudLoc + Units.ToleranceDistance)
                    {
                        isOnTopOfBeamPocket = true;
                        break;
                    }
                }
            }

            return isOnTopOfBeamPocket;
        }

        public override float HitTest(ref HitTestDetail detail)
        {
            // When the wall holds a standalone shear component, the method returns float.MaxValue
            // so the wall itself is never picked.
            float closestDist = detail.ClosestDistance;

            float nearestDist = float.MaxValue;
            if (Properties.ContainsStandaloneShearComponent == false)
            {
                if (detail.ViewType != ViewType.Plan)
                {
                    // Force load on stacked panels so that we can select
                    // easily in pre-stack mode.
                    if (ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking))
                    {
                        PrimitiveBuffer buffer = LastDrawnPrimitives.GetBuffer(detail.ViewType);
                        // In stacking mode an empty buffer is filled before the hit test, so
                        // panels that were never drawn in this view can still be selected.
                        if (buffer == null || buffer.Count == 0)
                        {
                            DrawingBuffer drawingBuffer = GetDrawingBuffer(detail.ViewType,
                                DrawingBufferArgs.Default);
                            LastDrawnPrimitives.SetBuffer(detail.ViewType, drawingBuffer);
                        }
                    }

                    nearestDist = HitTestLastDrawnPrimitiveBuffer(ref detail);
                    if (nearestDist < closestDist)
                    {
                        // The closest end is set only when this hit beats the best hit so far.
                        detail.ClosestEnd = ClosesEndToPoint(detail.RequestedSelectionPoint);
                    }
                }
                else
                {
                    nearestDist = HitTestCommonWall(ref detail);
                }
            }

            return nearestDist;
        }
    }
}
