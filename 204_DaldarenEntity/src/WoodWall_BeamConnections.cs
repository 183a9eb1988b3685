/*
 * Decides what a wood wall builds where another structural member (beam, rafter, joist, truss,
 * ridge board) meets it, and keeps those parts in step as the connection objects linking wall and
 * member are added, updated or deleted. HandleMemberConnection sorts each connection by status:
 * deleted ones remove the matching component, updated ones remove it and then fall through to
 * re-creation, and new ones go to HandleNewBeamConnection. That method uses
 * GetBeamConnectionComponentPropertiesType to choose between an auto critical stud and a beam
 * pocket, and merges with a matching existing pocket. HandleAutoCriticalStudConnection follows a
 * similar status switch for auto critical studs and passes the changes on to the walls below.
 * After beam changes the cached _regions2D is cleared and ReadjustWallPropertiesAgainstRegions
 * syncs the wall's heights and rake offsets with the recomputed regions.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using LormeNix.BuildingCode;
using LormeNix.DisplayProperties;
using Daldaren.Defaults.Interfaces;
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.FromModeledWall;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Interfaces;
using Daldaren.Utilities;
using Daldaren.Woodwall.Utilities;
using Daldaren.Materials;
using ObjectJustification = Daldaren.Shared.DisplayProperties.ObjectJustification;

namespace Daldaren.Entity
{
    internal partial class WoodWall : CommonWall, IWoodWall,
                                      ISimpleWall, IMergeableWall
    {
        #region IMergableWallDesign Members

        /// <summary>
        /// Creates a direct-load-transfer critical stud under the span xStart..xEnd of an opening,
        /// with the opening as the component above. It returns false and creates nothing when the
        /// span lies wholly outside the wall's x range.
        /// </summary>
        private bool CreateAutoCriticalStudBelowOpening(OpeningAssembly o, float xStart, float xEnd, CriticalStuds existingStud)
        {
            var createdSomething = false;

            // A span that only touches a wall end counts as outside: on a wall from 0 to 100, a
            // span from 100 to 120 meets xStart >= EndMostX and returns false.
            if ((xStart >= this.WallRegions.EndMostX) || (xEnd <= this.WallRegions.StartMostX))
            {
                return createdSomething;
            }

            createdSomething = this.CreateIndirectLoadTransferStud(xStart, xEnd,
                                                                   CriticalStudsCreationType.DirectLoadTransfer,
                                                                   o, existingStud);

            return createdSomething;
        }

        /// <summary>
        /// Places one critical stud at the midpoint of the supported span. It first settles the ply
        /// count and material, then either adds or re-positions a stud, or hands an unattached stud
        /// already at that spot over to componentAbove. The result is true only when a stud was
        /// added or re-positioned through the first branch below.
        /// </summary>
        private bool CreateIndirectLoadTransferStud(float supportedStart, float supportedEnd,
                                                    CriticalStudsCreationType creationType,
                                                    IWoodWallComponent componentAbove,
                                                    CriticalStuds existingStud)
        {
            bool createdSomething = false;
            CriticalStudProperties.CriticalStudPlies type;
            NonDesignMaterialSelection StudMaterial;

            // A direct-load stud that the user has not edited is treated like a missing stud, so
            // its plies are recomputed from the auto stud settings and follow changes in span
            // width. A user-edited stud keeps the plies and material chosen for it.
            bool existingStudIsAlreadyForDirectLoad = ((creationType == CriticalStudsCreationType.DirectLoadTransfer) &&
                                                       existingStud != null && !existingStud.UserEditedProperties);
            int requiredPlyCount;
            if (existingStud == null || existingStudIsAlreadyForDirectLoad)
            {
                int autoStudLoadLayerCount;
                // The plies type and the out layer count come from the wall's auto stud properties
                // for this creation type, and both feed the ply calculation below.
                type = this.Properties.AutoStudProps.GetPlies(creationType, null,
                                                              out autoStudLoadLayerCount);

                StudMaterial = this.Properties.AutoStudProps.GetStudMaterial(creationType, null);
                // Plies depend on the absolute span width, so a reversed start and end give the
                // same count.
                requiredPlyCount = CriticalStudProperties.CalculateStudPly(Math.Abs(supportedEnd - supportedStart), type, autoStudLoadLayerCount, StudMaterial);
            }
            else
            {
                // For a user-edited stud, or any creation type other than direct load transfer,
                // the existing stud's own plies and material are reused unchanged.
                requiredPlyCount = existingStud.Properties.Plies;
                StudMaterial = existingStud.Properties.CriticalStudMaterialSelector;
            }

            // Midpoint example: a span from 10 to 16 puts the stud centre at 13.
            // DistanceToExisting is the search distance handed to the check against studs already
            // in the wall.
            float maxStudDistance = this.Properties.AutoStudProps.DistanceToExisting;
            float studCenter = (supportedStart + supportedEnd)/2;
            CriticalStuds studAtDesiredLocation = null;
            // When the check passes, a stud is placed at the centre. When it fails, the out
            // parameter may return a stud already standing at the desired location, and that stud
            // is handled in the else branch.
            if (this.CheckDistanceToExistingCriticalStuds(studCenter, requiredPlyCount, maxStudDistance, out studAtDesiredLocation))
            {
                // New studs are built as Dot10Ga members, left-justified, linked to
                // componentAbove, and carry the wall's auto stud settings.
                var studNewProps = CriticalStudProperties.New(requiredPlyCount, MemberType.Dot10Ga, StudMaterial);
                var studDesignSettings = new CriticalStuds(studNewProps, studCenter, ObjectJustification.LateralPosition.Left,
                                                           componentAbove, this.Properties.AutoStudProps);
                // Instead of adding a second stud, the existing stud object takes the new
                // properties and auto stud settings and is shifted by the location difference, so
                // it lands exactly at studCenter. That stud object is then the one added to the
                // wall.
                if (existingStud != null)
                {
                    existingStud.Properties = studDesignSettings.Properties;
                    existingStud.AutoStudProps = studDesignSettings.AutoStudProps;
                    existingStud.Shift(studDesignSettings.Location - existingStud.Location);
                    studDesignSettings = existingStud;

                }
                // AddEntity runs for both the freshly built stud and the re-positioned existing
                // one.
                this.AddEntity(studDesignSettings);
                createdSomething = true;
            }
            else if (studAtDesiredLocation != null)
            {
                // we found a stud at this location that we don't know about.  Maybe other criticals' load transfer studs should act for us.
                if (studAtDesiredLocation.ComponentAbove == null)
                {
                    // this is problematic because now criticals below are not going to have a direct load transfer at this location
                    var newStud = new CriticalStuds(studAtDesiredLocation, componentAbove);

                    // The unattached stud is replaced by a copy linked to componentAbove. The old
                    // one is deleted, taken out of its parent container only if it is in the job,
                    // and the copy is added. createdSomething stays false on this path.
                    studAtDesiredLocation.Delete();
                    if (studAtDesiredLocation.ContainedInJob)
                    {
                        studAtDesiredLocation.RemoveFromParentContainer();
                    }
                    this.AddEntity(newStud);
                }
            }
            return createdSomething;
        }

        /// <summary>
        /// This is only invoked if the supporting beam has a bottom edge above/below the wall
        /// </summary>
        private bool GetBeamConnectionComponentPropertiesType(ConnectionObject connObj, out Type type, out Region2D beamRegion)
        {
            // The default answer is an auto critical stud. Only the beam pocket tests below can
            // switch it to BeamPocketTemplate.
            type = typeof(AutoStudProperties);

            // The 3D intersection is projected into the wall's local XZ plane, then the resulting
            // region is limited by the wall's StartMostX and EndMostX before it is used.
            Point3DArray worldInter = connObj.WorldIntersectionObject();
            beamRegion = this.GetXZLocalIntersection(worldInter);
            var tempCollection = new Region2DCollection(beamRegion);
            tempCollection = tempCollection.GetEverythingTowardsEnd(this.WallRegions.StartMostX);
            tempCollection = tempCollection.GetEverythingTowardsStart(this.WallRegions.EndMostX);

            // If nothing of the beam region is left within the wall, the method returns false and
            // beamRegion keeps the unclipped projection.
            if (tempCollection.Count > 0)
            {
                beamRegion = tempCollection.GetItem(0);
                // A region whose width is within tolerance of zero also returns false. Any wider
                // region returns true further down, whatever type ends up chosen.
                if (Math.Abs(beamRegion.XEnd - beamRegion.XStart) > Units.ToleranceDistance)
                {
                    // this is a beam/beam check, needs to be deeper to differ between beam and beampocket case
                    //
                    float minimumOffset = UnitsFactory.DefaultInstance.DistanceToInternal(0.125f, Units.LengthUnits.SxthInch);
                    // one wall still have curvey section -possible to have more than four points to create region
                    // this can break our desired logic
                    // hopefully best fix is to accept beampocket
                    // if we have more than 4 points and no straight region we accept beampocket

                    bool beampocketRequired = worldInter.Count >= 8;
                    // Eight or more intersection points send the beam straight to the pocket
                    // tests. Otherwise the wall top is sampled minimumOffset inside each beam end.
                    // If the wall top at either sample point is higher than the beam bottom at
                    // that end, the beam bottom sits below the wall top and a pocket is needed.
                    if (!beampocketRequired)
                    {
                        // also check when the end of the beam overlaps the near end support
                        Region2DCollection wallTopRegions = this.GetWallRegions();
                        // Each sample is taken minimumOffset inside the beam's bottom start and
                        // end, not at the exact end x.
                        FPoint startTopMostPoint = wallTopRegions.GetTopMostPoint(beamRegion.BtmStartPt.X + minimumOffset);
                        FPoint endTopMostPoint = wallTopRegions.GetTopMostPoint(beamRegion.BtmEndPt.X - minimumOffset);
                        if (startTopMostPoint.Y.IsGreaterThan(beamRegion.BtmStartPt.Y, Units.ToleranceDistance) ||
                            endTopMostPoint.Y.IsGreaterThan(beamRegion.BtmEndPt.Y, Units.ToleranceDistance))
                        {
                            beampocketRequired = true;
                        }
                    }
                    // A required pocket still has to pass the depth, area and rafter height tests
                    // below. If any test fails, the type stays AutoStudProperties while the method
                    // still returns true.
                    if (beampocketRequired)
                    {
                        // this will be wall in XYPLANE and beam in XZPLANE
                        Region2D wallRgn2d = this.GetXYLocalIntersection(connObj.WorldIntersectionObject());
                        // The beam depth is measured in the XZ region, and the wall depth in the
                        // XY region, across the wall's thickness.
                        float beamDepth = Math.Abs(beamRegion.YTop - beamRegion.YBtm);
                        float wallDepth = Math.Abs(wallRgn2d.YTop - wallRgn2d.YBtm);

                        // Keep meager beam support widths to auto criticals,
                        // do not make beam pockets.
                        // Keep specifically the check for wall depth, because walls are not allowed to
                        // be of depth as small as 1", but beams definitely can be 1" deep, which will
                        // in turn not allow creation of even a minimum 1" by 1.5" critical stud.
                        if (beamDepth > minimumOffset && wallDepth > minimumOffset)
                        {
                            // get xz intersection region out of 3D intersection
                            Region2D xzIntersection = this.GetXZLocalIntersectionEnhanced(worldInter);
                            // The enhanced XZ intersection must exist and its area must exceed
                            // minimumOffset squared. Smaller overlaps stay as auto critical studs.
                            if (xzIntersection != null && xzIntersection.Area > minimumOffset * minimumOffset)
                            {
                                float rafterStartHeight, rafterEndHeight;
                                ISupported supportedWithoutBearing;
                                // If the supported member has a sloped plane, a pocket is chosen
                                // only when both rafter heights fit under the available design
                                // space at both beam ends. If there is no sloped plane, the pocket
                                // is chosen at once.
                                if (this.GetRoofBeamConnectionInfo(beamRegion, connObj, out rafterStartHeight,
                                                                   out rafterEndHeight, out supportedWithoutBearing))
                                {
                                    float supportStart = beamRegion.XStart;
                                    float supportEnd = beamRegion.XEnd;
                                    Region2DCollection topWallRegions = this.WallRegions.GetEverythingTowardsStart(supportEnd).
                                        GetEverythingTowardsEnd(supportStart);
                                    Region2DCollection supportStartWallRgns = topWallRegions.GetRegionsWithXValue(supportStart);
                                    Region2DCollection supportEndWallRgns = topWallRegions.GetRegionsWithXValue(supportEnd);
                                    // Where no wall region lies at a support x, float.MaxValue is
                                    // used, so that end sets no height limit.
                                    float supportStartY = (supportStartWallRgns.Count > 0)
                                                              ? topWallRegions.GetTopMostPoint(supportStart).Y
                                                              : float.MaxValue;
                                    float supportEndY = (supportEndWallRgns.Count > 0)
                                                            ? topWallRegions.GetTopMostPoint(supportEnd).Y
                                                            : float.MaxValue;
                                    float connectWallTopPlateWidth =
                                        (GetComponentOfType(WoodWallComponent.TopPlate) as TopPlates).TotalPlateWidth;
                                    // The available space is the wall top at the support minus the
                                    // total top plate width. For example, a top of 96 with plates
                                    // 3 wide leaves 93, so rafter heights of 90 and 92 fit and
                                    // give a pocket, while 94 at either end keeps auto studs.
                                    float availableDesignSpace = supportStartY - connectWallTopPlateWidth;
                                    float availableDesignSpaceEnd = supportEndY - connectWallTopPlateWidth;

                                    if (rafterStartHeight <= availableDesignSpace && rafterEndHeight <= availableDesignSpace &&
                                        rafterStartHeight <= availableDesignSpaceEnd &&
                                        rafterEndHeight <= availableDesignSpaceEnd)
                                    {
                                        type = typeof(BeamPocketTemplate);
                                    }
                                }
                                else
                                {
                                    type = typeof(BeamPocketTemplate);
                                }
                            }
                        }
                    }
                    // Reached for every beam region of non-zero width. The out type tells the
                    // caller which component to build.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the heights of the supported plane at both faces of the wall, taking the higher value
        /// of the start and end of the intersection region. Returns false if there is no sloped supported plane.
        /// </summary>
        private bool GetRoofBeamConnectionInfo(Region2D intersectionRegion, ConnectionObject connObj,
                                               out float z1, out float z2, out ISupported s)
        {
            z1 = z2 = 0;
            // The other party of the connection, whichever role this wall plays, is taken as
            // ISupported. If it does not implement that interface, the method returns false with
            // both heights at zero.
            s = (connObj.Supporter == this) ? connObj.Supported as ISupported : connObj.Supporter as ISupported;
            if (s != null)
            {
                Plane3D plane = s.SupportedPlane;
                // A missing or horizontal supported plane gives false, and the caller then treats
                // the pocket as fitting without a height check.
                if (plane != null && !plane.IsHorizontal())
                {
                    // The plane is moved into wall-local coordinates, so y = 0 and y = Thickness
                    // are the two wall faces.
                    Plane3D localPlane = LocalizePlane(plane);
                    float startX = intersectionRegion.XStart;
                    float endX = intersectionRegion.XEnd;

                    // z1 belongs to the face at y = 0 and z2 to the face at y = Thickness. Each is
                    // the larger of the plane heights at the region's start x and end x.
                    z1 = localPlane.ZatXYonPlane(startX, 0);
                    z2 = localPlane.ZatXYonPlane(startX, this.Thickness);

                    float z1End = localPlane.ZatXYonPlane(endX, 0);
                    float z2End = localPlane.ZatXYonPlane(endX, this.Thickness);

                    // Example: for a plane where z = x, a region from 10 to 20 gives z1 = max(10,
                    // 20) = 20, so the higher end decides.
                    z1 = Math.Max(z1, z1End);
                    z2 = Math.Max(z2, z2End);

                    return true;
                }
            }
            return false;
        }
        #endregion

        #region ExternalInterference

        #region Optimized

        /// <summary>
        /// Rebuilds the wall regions and copies their extreme heights back into the wall
        /// properties, then derives the rake offsets from those heights. Each value is written only
        /// when it differs from the stored one by more than ToleranceDistance.
        /// </summary>
        public void ReadjustWallPropertiesAgainstRegions()
        {
            this.UpdateWallRegions();
            float tolerance = Units.ToleranceDistance;
            float newBottomHeight = this.WallRegions.BottomMostY;
            float newTopHeight = this.WallRegions.TopMostY;
            if (newBottomHeight.IsNotEqual(this.WallProperties.BottomHeight, tolerance))
            {
                this.WallProperties.BottomHeight = newBottomHeight;
            }
            if (newTopHeight.IsNotEqual(this.WallProperties.TopHeight, tolerance))
            {
                this.WallProperties.TopHeight = newTopHeight;
            }
            // This reads WallProperties after the height update above, so the rakes follow any new
            // height. Example: a bottom height of 10 with MinimumHeightOfBottomRakes of 4 gives a
            // bottom rake of 6.
            float newRakeBottom = this.WallProperties.BottomHeight - this.MinimumHeightOfBottomRakes;
            if (this.RakeBottomAdjustedForBeam.IsNotEqual(newRakeBottom, tolerance))
            {
                this.RakeBottomAdjustedForBeam = newRakeBottom;
            }
            // The same variable is reused for the top rake: a top height of 100 with
            // MaximumHeightOfTopRakes of 96 gives 4.
            newRakeBottom = this.WallProperties.TopHeight - this.MaximumHeightOfTopRakes;
            if (this.RakeTopAdjustedForBeam.IsNotEqual(newRakeBottom, tolerance))
            {
                this.RakeTopAdjustedForBeam = newRakeBottom;
            }
        }

        /// <summary>
        /// Handles the member to member connection (StructuralType.WallStudsToSupportedBeam, StructuralType.WallStudsTofloorSupportedBeam, StructuralType.RoofRaftersToBearingWall,
        /// StructuralType.FloorFloorSAndHeadersToBearingWall, StructuralType.FloorJoistsTofloorSupportedBeam)  MM
        /// </summary>
        public bool HandleMemberConnection(ConnectionObject connObj, StructuralType structType,
                                           IList<IWoodWall> wallsBelow, ref EntityCollection wallsNeedingRefabrication,
                                           ref EntityCollection newBeamPockets, bool removeEntities, IJob job)
        {
            bool updated = false;
            // designableBeamConnections is emptied on every call, before any status is looked at.
            designableBeamConnections.Clear();

            // The component already tied to this connection, if any, decides whether a New status
            // is really a repeat.
            IWoodWallComponent componentToResolve = GetComponentByConnectionObject(connObj);
            if (connObj.Status == ConnectionStatus.New && componentToResolve != null)
            {
                // Child Has attempted to associate themselves with us more than once, treat this as an update.
                connObj.Status = ConnectionStatus.Updated;
            }
            // Only the New path, including the Updated fall-through, can return true. Deleted and
            // any other status return false.
            switch (connObj.Status)
            {
                case ConnectionStatus.Deleted:
                    // The cached regions are dropped before the removal, and the heights are
                    // re-synced afterwards.
                    _regions2D = null;
                    HandleRemovedConnection(connObj, componentToResolve, ref wallsNeedingRefabrication, wallsBelow, structType, ref newBeamPockets, removeEntities, job);
                    this.ReadjustWallPropertiesAgainstRegions();
                    break;
                case ConnectionStatus.Updated:
                    HandleUpdatedConnection(connObj, componentToResolve, ref wallsNeedingRefabrication, wallsBelow,
                                            removeEntities, structType, ref newBeamPockets, job);
                    // Updated first removes or refreshes the old component, then falls into New so
                    // the component is built again from the current geometry.
                    goto case ConnectionStatus.New;
                case ConnectionStatus.New:
                    if (this.HandleNewBeamConnection(connObj, structType,
                                                     componentToResolve,
                                                     ref wallsNeedingRefabrication, ref newBeamPockets,
                                                     wallsBelow, removeEntities, job))
                    {
                        updated = true;
                    }
                    this.ReadjustWallPropertiesAgainstRegions();
                    // The cache is cleared again after the readjustment, so the next use
                    // recomputes regions that include the new component.
                    _regions2D = null;
                    break;
            }
            return updated;
        }

        /// <summary>
        /// Returns false, so no component is built, when the other member covers the wall's full
        /// height within tolerance, runs parallel to it, and its plan polygon completely contains
        /// the wall's plan. Any other arrangement counts as a real pocket.
        /// </summary>
        private bool RealisticBeamPocket(ConnectionObject co)
        {
            // The other party is chosen by role: if this wall is the supported one, the supporter
            // is tested, otherwise the supported one.
            IStructural supportedEntity = (co.Supported == this) ? co.Supporter : co.Supported;
            if (supportedEntity.BottomHeight <= this.BottomHeight + Units.ToleranceDistance && supportedEntity.TopHeight >= this.TopHeight - Units.ToleranceDistance &&
                supportedEntity.ReferenceEdge.IsParallelTo(this.ReferenceEdge) && supportedEntity.PlanPolygon.CompletelyContains(this.PlanPolygon))
            {
                return false;
            }
            return true;
        }

        private BeamPocket FindExistingBeamPocket(ConnectionObject co, Daldaren.Woodwall.Utilities.Region2D beamRegion)
        {
            // When this wall is itself the supported party, only a roof rafter-to-bearing-wall
            // type still searches for a pocket.
            if (co.Supported == this && co.Supported.StructureType != StructuralType.RoofRaftersToBearingWall)
            {
                return null;
            }

            var supportingBeam = co.Supported;
            float distTol = Units.ToleranceDistance;

            // A pocket matches when its plan overlaps the supported member's plan and both bottom
            // end heights of its beam region equal those of beamRegion within tolerance. The query
            // is lazy, so Count and First each run the predicate again.
            IEnumerable<BeamPocket> existingPockets = Entities.OfType<BeamPocket>().Where(bp =>
                                                                                          {
                                                                                              bool overlapsSupportingBeam = supportingBeam.PlanPolygon.Overlaps(new PolygonN(bp.PlanPolygon()));
                                                                                              bool startsFlushAtSamePlace = Math.Abs(bp.BeamRegion.BtmStartPt.Y - beamRegion.BtmStartPt.Y) < distTol;
                                                                                              bool endsFlushAtSamePlace = Math.Abs(bp.BeamRegion.BtmEndPt.Y - beamRegion.BtmEndPt.Y) < distTol;
                                                                                              return overlapsSupportingBeam &&
                                                                                                      startsFlushAtSamePlace &&
                                                                                                      endsFlushAtSamePlace;
                                                                                          });
            // Only a single match is returned. No match, or several ambiguous ones, gives null,
            // and the caller then builds a new component.
            if (existingPockets.Count() == 1)
            {
                return existingPockets.First();
            }
            return null;
        }

        #region AutoCriticalStud

        /// <summary>
        /// Handles the member to member connection (StructuralType.WallStudsToSupportedBeam, StructuralType.WallStudsTofloorSupportedBeam, StructuralType.RoofRaftersToBearingWall,
        /// StructuralType.FloorFloorSAndHeadersToBearingWall, StructuralType.FloorJoistsTofloorSupportedBeam) AS
        /// </summary>
        public bool HandleAutoCriticalStudConnection(ConnectionObject connObj, StructuralType structureType,
                                                     IList<IWoodWall> wallsBelow,
                                                     ref EntityCollection wallsNeedingRefabrication)
        {
            // When load transfer is direct by load magnitude, this returns true without touching
            // the wall, so callers treat the connection as handled.
            if (this.IsDirectLoadTransferByLoadMagnitude())
            {
                return true; // pretend like we handled the connection
            }
            else
            {
                // The related connections are collected, and the list overload does the
                // status-driven work.
                ConnectionObjectList conns = GetConnectionObjectionList(connObj);
                return HandleAutoCriticalStudConnection(conns, structureType, wallsBelow, ref wallsNeedingRefabrication);
            }
        }

        #endregion

        public bool HandleExternalInterference(ConnectionObject connectionObject)
        {
            bool handled = false;
            // Each status maps to the matching try call on the interference set, and that call's
            // result is returned. A status not listed leaves handled false.
            switch (connectionObject.Status)
            {
                case ConnectionStatus.New:
                    handled = this.ExternalInterferences.TryAddInterference(connectionObject);
                    break;
                case ConnectionStatus.Deleted:
                    handled = this.ExternalInterferences.TryRemoveInterference(connectionObject);
                    break;
                case ConnectionStatus.Updated:
                    handled = this.ExternalInterferences.TryUpdateInterference(connectionObject);
                    break;
            }

            return handled;
        }

        #endregion

        #region Meat  - "Handling ConnectionObjects for AutoCriticalStud Creation/Updates"

        private bool IsVertical(ConnectionObject connObj)
        {
            // A connection counts as vertical when its intersection points lie in a vertical
            // plane. Such connections never get an auto critical stud.
            bool isVertical = new Point3DArray(connObj.Intersection()).InVerticalPlane;
            return isVertical;
        }

        /// <summary>
        ///  Additional connection conditions for joist,stud and truss
        /// </summary>
        /// <param name="connObj"></param>
        /// <param name="structureType"></param>
        /// <returns></returns>
        private bool IsConnectionSuitableForAutoCriticalStud(ConnectionObject connObj, StructuralType structureType)
        {
            // filter out no worth connection

            if (IsVertical(connObj))
            {
                return false;
            }

            // for the roof truss connection, the wall's auto criticals are going to need to make a decision based on whether
            // or not the roof truss is long enough to stack directly on top.  Since this is exacly what hanging beams would also
            // like to do, the code and other RoofTrussBase requirements are brought in.  This check has no meaning as soon as
            // roof truss conducts beampocket.
            if (structureType == StructuralType.RoofRaftersToBearingWall)
            {
                // Only a roof truss that reports itself as a hanging beam is excluded here. Other
                // supported members go on to the checks below.
                Daldaren.ServiceInterfaces.Truss.IRoofTrussBase rtb = connObj.Supported as Daldaren.ServiceInterfaces.Truss.IRoofTrussBase;
                if (rtb != null && rtb.IsHangingBeam())
                {
                    return false;
                }
            }

            // filter out (rafter to wall connection from other end of ridge board,plus support
            // like hips/valleys) and let the 2 rafter conditions convict instead    
            if (structureType == StructuralType.RidgeBoardToBearingWall)
            {
                // Ridge board connections are accepted at once and skip the parallel test below.
                return true;
            }

            // The two reference edges are compared in plan. A member running parallel to its
            // supporter is rejected, unless the supported member's type is
            // WallStudsToSupportedBeam.
            var supporterLine = connObj.Supporter.ReferenceEdge.GetProjectedTo2DLnSeg();
            var suppLine = connObj.Supported.ReferenceEdge.GetProjectedTo2DLnSeg();
            var forceAutoCrit = connObj.Supported.StructureType == StructuralType.WallStudsToSupportedBeam;

            if (!forceAutoCrit && supporterLine.IsParallel(suppLine))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Invoked from HandleMemberToMemberConnection
        /// </summary>
        public bool HandleAutoCriticalStudConnection(ConnectionObjectList conns, StructuralType structureType,
                                                     IList<IWoodWall> wallsBelow,
                                                     ref EntityCollection wallsNeedingRefabrication)
        {
            bool updated = false;
            CriticalStuds newCrit = null;
            // Only the first connection's status and its existing component drive the switch. The
            // rest of the list is processed under that status.
            if (conns.Count > 0)
            {
                ConnectionObject connObj = conns[0];
                IWoodWallComponent componentAtLocation = GetComponentByConnectionObject(connObj);
                bool moreThanOneConnection;
                switch (connObj.Status)
                {
                    case ConnectionStatus.New:
                        {
                            // Walking backwards lets RemoveAt drop entries without skipping any. A
                            // connection is removed only when it is suitable, stud creation fails,
                            // and the result is not flagged isMinVer. Unsuitable connections stay
                            // in the list.
                            if (componentAtLocation == null)
                            {
                                for (int i = conns.Count - 1; i >= 0; i--)
                                {
                                    ConnectionObject connTemp = conns[i];
                                    bool isMinVer = false;
                                    if (IsConnectionSuitableForAutoCriticalStud(connTemp, structureType) &&
                                        (!CreateAutoCriticalStud(connTemp, true, structureType, null, Daldaren.Shared.DisplayProperties.CriticalStudsCreationType.RegularSupport,
                                                                 0, 0, out newCrit, ref wallsNeedingRefabrication, out isMinVer) &&
                                                                 !isMinVer))
                                    {
                                        conns.RemoveAt(i);
                                    }
                                }
                                // Because of short-circuiting, newCrit comes from the last
                                // CreateAutoCriticalStud call made, which is the lowest-index
                                // suitable connection. It stays null if no connection was
                                // suitable.
                                if (conns.Count > 0)
                                {
                                    OpeningAssembly assemblyToMortifyBelow;
                                    // A crippled new stud hands the work below it to the cripple
                                    // handler. Otherwise the critical studs in the walls below are
                                    // updated from the remaining connections.
                                    if (IsCrippledComponent(newCrit, out assemblyToMortifyBelow))
                                    {
                                        HandleComponentsBelowCriticalCripple(newCrit, ref wallsNeedingRefabrication,
                                                                             wallsBelow, connObj);
                                    }
                                    else
                                    {
                                        UpdateCriticalStudsBelow(wallsBelow, connObj, conns, structureType,
                                                                 ref wallsNeedingRefabrication, newCrit, null);
                                    }
                                }
                                // Returns true even when every connection was removed.
                                updated = true;
                                break;
                            }
                            // A New connection that already has a component is processed as an
                            // update.
                            goto case ConnectionStatus.Updated;
                        }
                    case ConnectionStatus.Deleted:
                        HandleRemovedConnection(connObj, componentAtLocation, ref wallsNeedingRefabrication, wallsBelow);
                        updated = true;
                        break;
                    case ConnectionStatus.Updated:
                        {
                            // removeEntities is passed as true, so the old component for this
                            // connection is removed before studs are created again.
                            HandleUpdatedConnection(connObj, componentAtLocation, ref wallsNeedingRefabrication,
                                                    wallsBelow, true);
                            moreThanOneConnection = false;
                            foreach (ConnectionObject connTemp in conns)
                            {
                                if (IsConnectionSuitableForAutoCriticalStud(connTemp, structureType))
                                {
                                    bool isMinVer = false;
                                    // The flag becomes true as soon as one suitable connection
                                    // creates a stud without isMinVer. A single success is enough
                                    // to set it.
                                    moreThanOneConnection |= (CreateAutoCriticalStud(connTemp, true,
                                                                                     structureType, componentAtLocation,
                                                                                     Daldaren.Shared.DisplayProperties.CriticalStudsCreationType.RegularSupport,
                                                                                     0, 0, out newCrit,
                                               ref wallsNeedingRefabrication, out isMinVer) && !isMinVer);

                                    OpeningAssembly assemblyToMortifyBelow;
                                    // A crippled stud sets updated, and that skips the stud update
                                    // or removal step after the loop.
                                    if (IsCrippledComponent(newCrit, out assemblyToMortifyBelow))
                                    {
                                        HandleComponentsBelowCriticalCripple(newCrit, ref wallsNeedingRefabrication,
                                                                             wallsBelow, connObj);
                                        updated = true;
                                    }
                                }
                            }
                            if (!updated)
                            {
                                // If no stud was crippled, any successful creation updates the
                                // walls below, and no success removes this connection's
                                // components.
                                if (moreThanOneConnection)
                                {
                                    UpdateCriticalStudsBelow(wallsBelow, connObj, conns, structureType,
                                                             ref wallsNeedingRefabrication,
                                                             newCrit, null);
                                }
                                else
                                {
                                    RemoveComponentsByConnectionObject(out componentAtLocation, connObj,
                                                                       ref wallsNeedingRefabrication, wallsBelow);
                                }
                            }
                            // The Updated path always reports true.
                            updated = true;
                        }
                        break;
                }
            }
            return updated;
        }

        private void HandleRemovedConnection(ConnectionObject connObj, IWoodWallComponent oldComponent,
                                             ref EntityCollection wallsNeedingRefabrication,
                                             IList<IWoodWall> wallsBelow, StructuralType structType,
                                             ref EntityCollection newBeamPockets, bool removeEntities, IJob job)
        {
            // The common removal runs first. Beam handling follows only when the old component was
            // a beam pocket or there was none, so stud components skip it.
            this.HandleRemovedConnection(connObj, oldComponent, ref wallsNeedingRefabrication, wallsBelow);
            if (oldComponent == null || oldComponent is BeamPocket)
            {
                HandleBeamConnectionChanged(connObj, structType, oldComponent as BeamPocket, ref wallsNeedingRefabrication,
                                            ref newBeamPockets, wallsBelow, removeEntities, job);
            }
        }

        private void HandleRemovedConnection(ConnectionObject connObj, IWoodWallComponent oldComponent,
                                             ref EntityCollection wallsNeedingRefabrication,
                                             IList<IWoodWall> wallsBelow)
        {
            OpeningAssembly assemblyToMortifyBelow;
            // If the component being removed is crippled, an auto critical stud is created below
            // its opening assembly first.
            if (IsCrippledComponent(oldComponent, out assemblyToMortifyBelow))
            {
                HandleAutoCriticalStudCreationBelowComponent(assemblyToMortifyBelow, true, wallsBelow,
                                                             ref wallsNeedingRefabrication, true);
            }
            // The out argument overwrites the oldComponent parameter. It is not read again in this
            // method.
            RemoveComponentsByConnectionObject(out oldComponent, connObj, ref wallsNeedingRefabrication, wallsBelow);
        }

        private void HandleUpdatedConnection(ConnectionObject connObj, IWoodWallComponent oldComponent,
                                             ref EntityCollection wallsNeedingRefabrication,
                                             IList<IWoodWall> wallsBelow, bool removeEntities)
        {
            OpeningAssembly assemblyToMortifyBelow;
            if (IsCrippledComponent(oldComponent, out assemblyToMortifyBelow))
            {
                HandleAutoCriticalStudCreationBelowComponent(assemblyToMortifyBelow, true, wallsBelow,
                                                             ref wallsNeedingRefabrication, true);
            }

            // When removeEntities is false, the component stays in place and only the cripple
            // handling above runs.
            if (removeEntities)
            {
                if (this.RemoveComponentByConnectionObject(connObj))
                {
                    // AddUnique keeps each wall in the refabrication list only once.
                    wallsNeedingRefabrication.AddUnique(this);
                }
            }
        }

        private void HandleUpdatedConnection(ConnectionObject connObj, IWoodWallComponent oldComponent,
                                             ref EntityCollection wallsNeedingRefabrication,
                                             IList<IWoodWall> wallsBelow, bool removeEntities, StructuralType structType,
                                             ref EntityCollection newBeamPockets, IJob job)
        {
            // Same order as the removal overload: the shared update step first, then beam handling
            // only for a pocket or a missing component.
            this.HandleUpdatedConnection(connObj, oldComponent, ref wallsNeedingRefabrication, wallsBelow, removeEntities);
            if (oldComponent == null || oldComponent is BeamPocket)
            {
                HandleBeamConnectionChanged(connObj, structType, oldComponent as BeamPocket, ref wallsNeedingRefabrication,
                                            ref newBeamPockets, wallsBelow, removeEntities, job);
            }
        }

        /// <summary>
        /// Builds a stud or pocket component for each beam connection that has a usable region
        /// inside the wall, merging with a matching existing pocket and with the connections of a
        /// pocket being replaced. It returns true if at least one component was built.
        /// </summary>
        private bool HandleNewBeamConnection(ConnectionObject connObj, StructuralType structType,
                                             IWoodWallComponent oldComponent,
                                             ref EntityCollection wallsNeedingRefabrication,
                                             ref EntityCollection newBeamPockets, IList<IWoodWall> wallsBelow,
                                             bool removeEntities, IJob job)
        {
            bool updated = false;

            PropertiesBase propToUse = null;
            ConnectionObjectList conns = new ConnectionObjectList();

            // Rafter connections are handled one at a time. Every other type gathers the related
            // connection list.
            if (structType == StructuralType.RoofRaftersToBearingWall)
            {
                conns.Add(connObj);
            }
            else
            {
                conns = GetConnectionObjectionList(connObj);
            }

            ConnectionObjectList remainingConns = null;
            PropertiesBase remainingConnProps = null;

            // When an old pocket is replaced, it is removed now. Its other connections are kept in
            // remainingConns, and a template copied from its properties is kept for the first of
            // them.
            if (removeEntities && oldComponent is BeamPocket)
            {
                BeamPocket priorBeamPocket = (BeamPocket)oldComponent;
                remainingConns = new ConnectionObjectList();
                this.RemoveEntity(oldComponent);
                foreach (ConnectionObject connInOldPocket in priorBeamPocket.ConnectionObjects)
                {
                    if (!connObj.Equal(connInOldPocket, Compare.Referential))
                    {
                        remainingConns.Add(connInOldPocket);
                        if (remainingConnProps == null)
                        {
                            remainingConnProps = new BeamPocketTemplate(priorBeamPocket.Properties);
                        }
                    }
                }
            }

            foreach (ConnectionObject connObjTemp in conns)
            {
                Type typeOfComponentProps;
                Region2D beamRegion;
                // Connections with no usable region inside the wall, or one of zero width, are
                // skipped.
                if (this.GetBeamConnectionComponentPropertiesType(connObjTemp, out typeOfComponentProps, out beamRegion))
                {
                    if (beamRegion != null)
                    {
                        if (typeOfComponentProps == typeof(AutoStudProperties))
                        {
                            // Stud components get a copy of the wall's auto stud settings.
                            propToUse = AutoStudProperties.New(properties.AutoStudProps);
                        }
                        else
                        {
                            float beamPocketWidth = Math.Abs(beamRegion.XEnd - beamRegion.XStart);
                            float maximumSizeForContinuouslySupportedPocket = properties.BeamPocketProps.GeneralProps.MaximumSizeForContinuouslySupportedPocket;
                            BeamPocketTemplateContainer librarySettingsContainer = job.CreateFromLibrary(typeof(DisplayLibraryBeamPocketTemplateContainer)) as BeamPocketTemplateContainer;

                            // Widths above the continuous-support maximum give end-support pocket
                            // settings, while equal or smaller widths give continuous ones.
                            // Example: with a maximum of 8, a width of 10 is end support and 6 is
                            // continuous.
                            if (beamPocketWidth.IsGreaterThan(maximumSizeForContinuouslySupportedPocket, Units.ToleranceDistance))
                            {
                                propToUse = new BeamPocketTemplate(properties.BeamPocketProps.AsEndSupportProperties(librarySettingsContainer));
                            }
                            else
                            {
                                propToUse = new BeamPocketTemplate(properties.BeamPocketProps.AsContinuousSupportProperties(librarySettingsContainer));
                            }
                        }
                        // Nothing is built for a member that fully covers the wall in height and
                        // plan.
                        if (this.RealisticBeamPocket(connObjTemp))
                        {
                            ConnectionObjectList allConnections = new ConnectionObjectList();
                            allConnections.Add(connObjTemp);
                            BeamPocket correspondingBeamPocket = this.FindExistingBeamPocket(connObjTemp, beamRegion);

                            // If the matching pocket holds any connection other than this one, all
                            // of its connections are added to the group.
                            if (correspondingBeamPocket != null)
                            {
                                foreach (ConnectionObject connObj2 in correspondingBeamPocket.ConnectionObjects)
                                {
                                    if (!connObjTemp.Equal(connObj2, Compare.Referential))
                                    {
                                        allConnections.AddRange(correspondingBeamPocket.ConnectionObjects);
                                        break;
                                    }
                                }
                            }
                            // Connections left over from a replaced pocket are merged into the
                            // group. remainingConns is null when no pocket was replaced.
                            this.AddUniqConnectionToList(allConnections, remainingConns);
                            if (allConnections.Count > 1)
                            {
                                // A group of several connections is split into beam regions, and
                                // one component is built for each region.
                                foreach (KeyValuePair<Region2D, ConnectionObjectList> pair in this.GetBeamRegionFromMultipleConnection(allConnections))
                                {
                                    // remainingConnProps is set only together with an entry in
                                    // remainingConns, so index 0 exists here. A group holding that
                                    // connection keeps the old pocket's properties when the new
                                    // choice was studs.
                                    if (propToUse is AutoStudProperties && remainingConnProps != null && pair.Value.Contains(remainingConns[0]))
                                    {
                                        // Presever the critical studs property of the old beampocket.
                                        CreateBeamConnectionComponent(pair.Value, pair.Key, remainingConnProps,
                                                                      correspondingBeamPocket, structType, wallsBelow,
                                                                      ref wallsNeedingRefabrication,
                                                                      ref newBeamPockets);
                                    }
                                    else
                                    {
                                        CreateBeamConnectionComponent(pair.Value, pair.Key, propToUse,
                                                                      correspondingBeamPocket, structType, wallsBelow,
                                                                      ref wallsNeedingRefabrication,
                                                                      ref newBeamPockets);
                                    }
                                }
                            }
                            else
                            {
                                // A single connection passes oldComponent rather than the matched
                                // pocket.
                                this.CreateBeamConnectionComponent(allConnections, beamRegion, propToUse, oldComponent, structType,
                                                                   wallsBelow, ref wallsNeedingRefabrication,
                                                                   ref newBeamPockets);
                            }
                            updated = true;
                        }
                    }
                }
            }
            return updated;
        }

        #endregion

        #endregion

    }
}
