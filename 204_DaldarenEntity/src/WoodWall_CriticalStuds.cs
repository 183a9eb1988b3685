/*
 * Turns structural connections on this wall into beam pockets and automatic critical studs, and
 * finds where common studding restarts next to another component. CreateBeamConnectionComponent
 * picks a path from the type of the component properties. A BeamPocketTemplate reuses, relocates
 * or creates a BeamPocket. AutoStudProperties tests whether the connection is planar and, if so,
 * goes through CreateAutoCriticalStud and CheckDistanceToExistingCriticalStuds. Both paths pass
 * the result down to walls below and add changed walls to a shared ref collection of walls needing
 * refabrication. The designableBeamConnections field is read while a component is built and
 * cleared once CreateBeamConnectionComponent finishes.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using LormeNix.DisplayProperties;

using Daldaren.Entity;

using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager;
using Daldaren.Shared;
using Daldaren.Shared.SystemSettings;
using Daldaren.Shared.Option;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Truss;

using Daldaren.Commonwall;
using Daldaren.Interfaces;

using Daldaren.Framing;
using Daldaren.Member;

using Daldaren.Commonwall.Utilities;
using Daldaren.Woodwall.Utilities;

using Daldaren.Commonwall.MemberProblems;
using Daldaren.CommonwallUtilities.MemberProblems;

using Daldaren.Geometry;
using Daldaren.Geometry.Utilities;

using Daldaren.ModeledTruss.Interfaces;
using Daldaren.ModeledWall.Interfaces;

using Daldaren.Materials;

using LateralPosition = Daldaren.Shared.DisplayProperties.ObjectJustification.LateralPosition;




namespace Daldaren.Entity
{
    internal partial class WoodWall : CommonWall, IWoodWall, IInteractiveWoodWall
    {
        /// <summary>
        /// Builds or updates the single component for one beam connection. Walls whose framing must
        /// be rebuilt are added to wallsNeedingRefabrication without duplicates. newBeamPockets
        /// receives only pockets that did not replace an existing BeamPocket component.
        /// </summary>
        private void CreateBeamConnectionComponent(ConnectionObjectList beamPocketConnection, Region2D beamRegion, PropertiesBase compProps,
            IWoodWallComponent oldComponent, StructuralType structType, IList<IWoodWall> wallsBelow, ref EntityCollection wallsNeedingRefabrication, ref EntityCollection newBeamPockets)
        {
            // Properties of any type other than these two create nothing; the designable
            // connection list is still cleared at the end.
            if (compProps is BeamPocketTemplate)
            {
                BeamPocketTemplate beamComp = (BeamPocketTemplate)compProps;
                BeamPocket beamPocketResult = null;
                // Starts as true so that a new or relocated pocket always flags this wall. Only a
                // pocket reused at the same region can turn this off.
                bool wallBelowPocketChanged = true;

                if (oldComponent is BeamPocket)
                {
                    BeamPocket oldBeamPocket = oldComponent as BeamPocket;
                    // When a pocket already exists, its own properties replace compProps, so
                    // settings held on the existing pocket carry over.
                    beamComp = oldBeamPocket.Properties;
                    Region2D oldBeamRegion = oldBeamPocket.BeamRegion;

                    // The pocket is kept when its region matches. Its connection list is then
                    // replaced with the current connections rather than merged.
                    if (oldBeamPocket.RegionEquals(beamRegion))
                    {
                        //same location - This will either be a jointly shared beamRegion or a wall sole beamRegion
                        beamPocketResult = oldBeamPocket;
                        beamPocketResult.ConnectionObjects.Clear();
                        beamPocketResult.ConnectionObjects.AddRange(beamPocketConnection);

                        // Adjust location in case the earlier segment changed (e.g. adjusted offset).
                        float shiftDiff = beamRegion.XStart - oldBeamRegion.XStart;
                        // Example: a new XStart of 120 against an old XStart of 118 gives a
                        // shiftDiff of 2, so the pocket moves right by 2 and the wall is flagged
                        // because 2 exceeds the tolerance.
                        beamPocketResult.Shift(shiftDiff);
                        // The wall below the pocket may have also changed if the pocket moved or the connection is to multiple members
                        wallBelowPocketChanged = Math.Abs(shiftDiff) > Units.ToleranceDistance || beamPocketConnection.Count > 1;
                    }
                    else
                    {
                        //changed location. 
                        if (!oldBeamPocket.IsManuallyInputPocket)
                        {
                            // An automatic pocket at the old region is removed. A manually input
                            // pocket stays where it is. In both cases beamPocketResult stays null,
                            // so a new pocket is built at the new region below.
                            RemoveEntity(oldBeamPocket);
                        }
                    }
                }
                else
                {
                    // This is a new beam connection
                    beamComp = (BeamPocketTemplate)compProps;
                    // Only a template that still has the default template name is initialised from
                    // this wall's Properties. A template with any other name is used as given.
                    if (beamComp.IsDefaultTemplateName())
                        beamComp.InitializeFromWallProps(this.Properties);
                }

                // A null result here means either a brand-new connection or a pocket whose region
                // changed. The new pocket is laid out over the wall regions without the plates.
                if (beamPocketResult == null)
                {
                   //Changes the region of the beam pocket depending of the outer edge of the stud.
                   var regions = GetWallRegionsMinusPlates();

	               beamPocketResult = new BeamPocket(regions, beamPocketConnection, beamRegion, beamComp);
                }

                // Check if there is the designable 'other' supported beam connection without a relevant connection to this.
                if (this.designableBeamConnections.Count > 0)
                {
                    // found stays true only if every designable connection list shares at least
                    // one connection with this pocket, matched on supporters and supported. The
                    // first list without a match ends the search.
                    bool found = true;
                    foreach (ConnectionObjectList designableBeamConnection in designableBeamConnections)
                    {
                        bool foundRelevantConnectionToThis = false;
                        foreach (ConnectionObject csboOther in designableBeamConnection)
                        {
                            foreach (ConnectionObject csboThis in beamPocketResult.ConnectionObjects)
                            {
                                if (csboOther.Equal(csboThis, Compare.SupportersAndSupported))
                                {
                                    foundRelevantConnectionToThis = true;
                                    break;
                                }
                            }
                        }
                        if (!foundRelevantConnectionToThis)
                        {
                            found = false;
                            break;
                        }
                    }
                    // When all designable lists match, the job-level DesignWallBeamPocketStuds
                    // option decides the marker. With the option on, the user-modified designable
                    // marker is removed from the pocket; with it off, the marker is added.
                    if (found)
                    {
                        //Adds user modified designable entity by using the ConnectionObjectList.
                        if (this.ContainingJob.CreatePropertiesType<DisplayDesignMembersProperties>().ContainedProperties.DesignWallBeamPocketStuds)
                        {
                            beamPocketResult.RemoveUserModifiedDesignableEntity(null);
                        }
                        else
                        {
                            beamPocketResult.AddUserModifiedDesignableEntity(null);
                        }
                    }
                }

                // Reused and newly built pockets are both added here.
                AddEntity(beamPocketResult);

                // This test looks only at oldComponent's type. A pocket rebuilt after its old
                // BeamPocket moved is therefore not reported as created.
                bool isBeamPocketCreated = !(oldComponent is BeamPocket);
                if (isBeamPocketCreated)
                    newBeamPockets.Add(beamPocketResult);

                // The Contains check keeps this wall from appearing twice in the refabrication
                // collection. The same pattern is used wherever walls are added below.
                if (wallBelowPocketChanged && !wallsNeedingRefabrication.Contains(this))
                    wallsNeedingRefabrication.Add(this);

                // A crippled pocket has its supporting components below handled by the
                // cripple-specific routine instead of the critical-stud update.
                if (IsCrippledComponent(beamPocketResult, out _))
                {
                    // Special case if critical cippled below.
                    // Crippled components (Beam pocket) are not updated despite critical studs or other
                    // key components like pitch breaks etc. This is different to regular components,
                    // hence this extra handling.
                    HandleComponentsBelowCriticalCripple(beamPocketResult, ref wallsNeedingRefabrication, wallsBelow, beamPocketConnection[0]);
                }
                else
                {
                    float leftMargin = beamComp.MarginLeft + CommonWallUtilities.GetMaterialWidth(beamComp.LeftKingStudMaterialSelector.SelectedInstanceMaterial);
                    float rightMargin = beamComp.MarginRight + CommonWallUtilities.GetMaterialWidth(beamComp.RightKingStudMaterialSelector.SelectedInstanceMaterial);
                    float start = beamRegion.XStart - leftMargin;
                    float width = Math.Abs(beamRegion.XEnd + rightMargin - start);

                    // A separate list carrying the same connections is handed to the update below.
                    // beamPocketConnection[0] is used as the primary connection, so the list must
                    // not be empty.
                    ConnectionObjectList csConnList = new ConnectionObjectList();
                    csConnList.AddRange(beamPocketConnection);
                    UpdateCriticalStudsBelow(wallsBelow, beamPocketConnection[0], csConnList, structType,
                             ref wallsNeedingRefabrication, null, beamPocketResult);
                }

                // A pocket that does not frame above the beam raises an UpdateConnections change
                // for this wall.
                if(beamPocketResult != null && beamPocketResult.Properties.FrameAboveBeam == false)
                {
                    EntityChanged(this, EntityChangeType.UpdateConnections);
                }
            }
            else if (compProps is AutoStudProperties)
            {
                // 1. Validate connection.
                ConnectionObject connObj = beamPocketConnection[0];
                // Planar connection means a cripple. I.e. the supporter and the supported are linear parallel.
                ArrayList a = connObj.WorldIntersectionObject().GetPlanViewPoints();
                // isPlanar is decided only when the supporter is a wood wall and the supported
                // object is ISupported. Otherwise it stays false, no automatic critical stud is
                // made, and the connection's components are removed below.
                bool isPlanar = false;
                IWoodWall supporterWall = connObj.Supporter as IWoodWall;
                ISupported supportedWallEnt = connObj.Supported as ISupported;
                
                if (supporterWall != null && supportedWallEnt != null)
                {
                    // Parallel members count as planar only if the plan-view intersection has at
                    // least 4 points and their projected overlap is under 14 inches, converted to
                    // internal units. For example, an overlap of 20 inches is not planar.
                    // Non-parallel members count as planar with 4 or more points, or with exactly
                    // 2 points when connObj.IsPlanar() is true.
                    if (supporterWall.RefSegment.IsParallel(supportedWallEnt.SideLines()[0]))
                    {
                        float ldist = supporterWall.RefSegment.ProjectedOverlapDistance(supportedWallEnt.SideLines()[0]);
                        if (a.Count >= 4 && ldist < UnitsFactory.DefaultInstance.DistanceToInternal(14, Units.LengthUnits.Inches))
                        {
                            isPlanar = true;
                        }
                    }
                    else if (a.Count >= 4)
                    {
                        isPlanar = true;
                    }
                    else if (a.Count == 2 && connObj.IsPlanar())
                    {
                        isPlanar = true;
                    }
                }

                // When load transfer is judged direct by load magnitude, this branch neither
                // creates nor removes anything.
                if (!IsDirectLoadTransferByLoadMagnitude())
                {
                    // Only CreateAutoCriticalStud can set this to true, when it adopts an existing
                    // stud. If the short-circuit skips that call, it stays false.
                    bool studFromSeed = false;

                    CriticalStuds critcomp;
                    // The && chain runs CreateAutoCriticalStud only for planar connections that
                    // are suitable for a beam. CreateFromSpf with 0/0 makes it compute the stud
                    // range from the connection's intersection. Passing true requires this wall to
                    // be the connection's supporter.
                    if (isPlanar && IsConnectionSuitableForAutoCriticalStud(connObj, StructuralType.Beam) && CreateAutoCriticalStud(connObj, true, structType, oldComponent, CriticalStudsCreationType.CreateFromSpf, 0, 0, out critcomp,
                        ref wallsNeedingRefabrication, out studFromSeed))
                    {
                        // A crippled critical stud is handed to the cripple-specific routine, just
                        // as a crippled pocket is above.
                        if (this.IsCrippledComponent(critcomp, out _))
                        {
                            // Special case if critical cippled below.
                            // Crippled components (critical studs) are not updated despite critical studs or other
                            // key components like pitch breaks etc. This is different to regular components,
                            // hence this extra handling.
                            HandleComponentsBelowCriticalCripple(critcomp, ref wallsNeedingRefabrication, wallsBelow, connObj);
                        }
                        else
                        {
                            //Handle Critical Studs which should be placed below another Critical Stud.
                            ConnectionObjectList csConnList = new ConnectionObjectList();
                            // The update below receives a list holding only this one connection.
                            csConnList.Add(connObj);
                            UpdateCriticalStudsBelow(wallsBelow, connObj, csConnList, structType, ref wallsNeedingRefabrication, critcomp, null);
                        }
                    }
                    else if (!studFromSeed)
                    {
                        // Runs when no stud was created or adopted. Components tied to this
                        // connection are then removed, and oldComponent is overwritten through the
                        // out parameter.
                        RemoveComponentsByConnectionObject(out oldComponent, connObj, ref wallsNeedingRefabrication, wallsBelow);
                    }
                }
            }
            // Cleared after every call whatever branch ran, so designable connections only affect
            // the component built in this call.
            designableBeamConnections.Clear();
        }

        // Creates a CriticalStuds object that will carry load up to the supporter.
        private bool CreateAutoCriticalStud(ConnectionObject connObj, bool directlyBelowConnection, StructuralType structureType, IWoodWallComponent oldComponent,
             CriticalStudsCreationType creationType, float inLeft, float inRight, out CriticalStuds csComp, ref EntityCollection wallsNeedingRefabrication, out bool studFound)
        {
            studFound = false; //A flag indicating a user defined stud in the critical connection region.

            // Returns true only when a stud was kept or created, with csComp set. The adoption
            // path leaves the return as false but sets csComp and studFound.
            csComp = null;
            // Only load-bearing walls get automatic critical studs. When directlyBelowConnection
            // is true, this wall must also be the connection's supporter; when it is false, any
            // load-bearing wall qualifies.
            if (this.Properties.LoadBearing 
                && (this == connObj.Supporter || !directlyBelowConnection)) // Check critical studs match the connection.
            {
                // The entity that chooses plies and material is the supported entity when a wood
                // wall supports, and the supporter otherwise. supportedEnt is the same reference
                // under another name.
                IStructural supporterEnt;
                if (connObj.Supporter is IWoodWall)
                    supporterEnt = connObj.Supported;
                else
                    supporterEnt = connObj.Supporter;

                IStructural supportedEnt = supporterEnt;

                // Wall extents are read once here, before any components are removed or added.
                float maximalWallEdge = WallRegions.EndMostX;
                float minimalWallEdge = WallRegions.StartMostX;

                // First we will calculate where the critical studs should be
                bool regionsOverlap = true;
                int min;
                // min comes back from GetPlies and is passed on to the ply calculation along with
                // the stud material.
                CriticalStudProperties.CriticalStudPlies plyFinder = Properties.AutoStudProps.GetPlies(creationType, supportedEnt, out min);
                NonDesignMaterialSelection stud = Properties.AutoStudProps.GetStudMaterial(creationType, supportedEnt);
                // inLeft and inRight are used only for the seed, 3-ply and Fheta creation types.
                // All other types take the intersection range and clamp it to the wall. Example:
                // an intersection from 5 to 40 on a wall spanning 10 to 200 gives xStart 10 and
                // xEnd 40.
                float xStart = inLeft;
                float xEnd = inRight;

                switch (creationType)
                {
                    case CriticalStudsCreationType.CreateFromSpfFheta:
                    case CriticalStudsCreationType.CreateFrom3PlyStudWall:
                    case CriticalStudsCreationType.CreateFrom3PlyAnyWall:
                    case CriticalStudsCreationType.CreateFromSeed:
                    case CriticalStudsCreationType.CreateFromSeedFheta:
                    case CriticalStudsCreationType.CreateSeedFromBearingMaterial:
                        break;
                    default:
                        regionsOverlap = GetIntersectionRange(connObj.WorldIntersectionObject(), out xStart, out xEnd);

                        xStart = Math.Max(xStart, WallRegions.StartMostX);
                        xEnd = Math.Min(xEnd, WallRegions.EndMostX);
                        break;
                }
                // The ply count comes from the range width, here 40 - 10 = 30, before the overlap
                // and edge checks.
                int cplies = CriticalStudProperties.CalculateStudPly(Math.Abs(xEnd - xStart), plyFinder, min, stud);                

                // When there is no overlap, nothing is created and oldComponent is left untouched.
                if(!regionsOverlap)
                {
                    return false;
                }

                // A range lying wholly at or beyond either wall edge needs no stud.
                if (xStart >= maximalWallEdge || xEnd <= minimalWallEdge)
                {
                    // no critical studs need to be placed
                    return false;
                }

                // An existing critical stud is updated in place instead of being replaced by a new
                // one.
                if (oldComponent is CriticalStuds)
                {
                    CriticalStuds csRes = oldComponent as CriticalStuds;
                    // Designable critical studs are usually not user modified and built on the fly.
                    if (csRes.UserModified)
                    {
                        // A user-modified stud is removed from this wall, while a non-modified one
                        // has its connections reset to connObj alone. In both cases csRes still
                        // supplies the properties and is the object added back if the distance
                        // check passes.
                        this.RemoveEntity(csRes);
                    }
                    else
                    {
                        csRes.ConnectionObjects.Clear();
                        csRes.ConnectionObjects.Add(connObj);
                    }

                    CriticalStudProperties csProps = csRes.Properties;

                    // Check designable critical studs are applied to the system level options.
                    if (this.designableBeamConnections.Count > 0)
                    {
                        // Same all-lists-must-match search as for beam pockets, here applied with
                        // the DesignWallCriticalStuds job option.
                        bool found = true;
                        foreach (ConnectionObjectList designableBeamConnection in designableBeamConnections)
                        {
                            bool foundRelevantConnectionToThis = false;
                            foreach (ConnectionObject csboOther in designableBeamConnection)
                            {
                                foreach (ConnectionObject csboThis in csRes.ConnectionObjects)
                                {
                                    if (csboOther.Equal(csboThis, Compare.SupportersAndSupported))
                                    {
                                        foundRelevantConnectionToThis = true;
                                        break;
                                    }
                                }
                            }
                            if (!foundRelevantConnectionToThis)
                            {
                                found = false;
                                break;
                            }
                        }
                        if (found)
                        {
                            if (this.ContainingJob.CreatePropertiesType<DisplayDesignMembersProperties>().ContainedProperties.DesignWallCriticalStuds)
                            {
                                csRes.RemoveUserModifiedDesignableEntity(null);
                            }
                            else
                            {
                                csRes.AddUserModifiedDesignableEntity(null);
                            }
                        }
                    }

                    // These studs are starting off fresh with a new critical stud.
                    bool newCriticalStud = csRes.ResetStudIfNeccessary(Properties.AutoStudProps, cplies);
                    // The stud also counts as changed when its ply count differs from the one just
                    // computed.
                    newCriticalStud = newCriticalStud || csRes.Properties.Plies != cplies;

                    // If the offset of the existing critical stud is not zero.  Do not change
                    // the offset.  Justification and Location should reflect position from connection.
                    LateralPosition justPosition = csRes.Justification;
                    // The anchor follows the stud's justification: Left uses xEnd, Center uses the
                    // midpoint, and any other value uses xStart. Example: range 10 to 14,
                    // centered, location 11 gives loc 12 and a shift of 1.
                    float loc;
                    if (justPosition == LateralPosition.Left)
                        loc = xEnd;
                    else if (justPosition == LateralPosition.Center)
                        loc = (xStart + xEnd) / 2;
                    else
                        loc = xStart;

                    newCriticalStud = newCriticalStud || Math.Abs(loc - csRes.Location) > Units.ToleranceDistance;
                    // The stud is moved by the difference, so Location ends at loc.
                    csRes.Shift(loc - csRes.Location);

                    // The old offset is kept so the clamp below can be detected. An offset outside
                    // the range allowed between the wall edges is replaced by the nearer limit
                    // through new properties. Example: an allowed range of 0 to 3 with an offset
                    // of 5 becomes 3, and the change of 2 marks the stud as changed.
                    float offset = csProps.Offset;
                    float minval, maxval;
                    csRes.AllowedOffset(minimalWallEdge, maximalWallEdge, out minval, out maxval);
                    if (csProps.Offset < minval)
                        csRes.Properties = csProps = CriticalStudProperties.New(csProps, CriticalStudProperties.Property.Offset, minval);
                    else if (csProps.Offset > maxval)
                        csRes.Properties = csProps = CriticalStudProperties.New(csProps, CriticalStudProperties.Property.Offset, maxval);

                    newCriticalStud = newCriticalStud || Math.Abs(csProps.Offset - offset) > Units.ToleranceDistance;                 

                    // DistanceToExisting is the radius within which other critical studs decide
                    // whether this one may be placed.
                    float existingDistance = Properties.AutoStudProps.DistanceToExisting;

                    CriticalStuds existingStud = null;
                    // If another stud blocks placement, the method falls through to return false,
                    // and csComp stays null.
                    if (CheckDistanceToExistingCriticalStuds(csRes.Center, csProps.Plies, existingDistance, out existingStud))
                    {
                        csComp = csRes;
                        AddEntity(csComp);

                        // Records which creation type produced the stud kept here.
                        csComp.CreatedFrom = creationType;

                        if (newCriticalStud && !wallsNeedingRefabrication.Contains(this))
                            wallsNeedingRefabrication.Add(this);

                        return true;
                    }
                }
                else if (plyFinder > 0)
                {
                    // By default the new stud is centered on the midpoint of the connection range.
                    LateralPosition crpos = LateralPosition.Center;
                    float critcenter = (xStart + xEnd) / 2.0f;
                    float newstudcenter = critcenter;

                    CriticalStudProperties result = CriticalStudProperties.New(cplies, MemberType.CriticalStud, stud);
                    
                    // Where does the stud extend to, when setting a new 
                    // critical stud below the opening.
                    if (structureType == StructuralType.Beam ||
                        structureType == StructuralType.NeverLoadBearing)
                    {

                        // Should the critical stud be to the end of the wall or the end of the opening?
                        if (xEnd >= WallRegions.EndMostX || xStart <= WallRegions.StartMostX)
                        {
                            if (xEnd >= WallRegions.EndMostX)
                            {
                                critcenter = WallRegions.EndMostX;
                                crpos = LateralPosition.Left;
                                newstudcenter = critcenter - (result.StudWidth * result.Plies) / 2;
                            }
                            if (xStart <= WallRegions.StartMostX)
                            {
                                critcenter = WallRegions.StartMostX;
                                crpos = LateralPosition.Right;
                                newstudcenter = critcenter + (result.StudWidth * result.Plies) / 2;
                            }
                        }
                    }

                    // The distance check uses the adjusted stud center, while the stud itself is
                    // built at critcenter with crpos justification.
                    CriticalStuds csExistingStud = null;
                    if (CheckDistanceToExistingCriticalStuds(newstudcenter, cplies, Properties.AutoStudProps.DistanceToExisting, out csExistingStud))
                    {
                        csComp = new CriticalStuds(GetWallRegionsMinusPlates(), result, critcenter, crpos, connObj, Properties.AutoStudProps, supportedEnt, creationType);
                        AddEntity(csComp);

                        // A zero-ply stud is still added, but it does not flag the wall for
                        // refabrication.
                        if (!(result.Plies == 0 || wallsNeedingRefabrication.Contains(this)))
                            wallsNeedingRefabrication.Add(this);

                        return true;
                    }
                    // if this is a user modified stud that is within 1/2 stud width, then it should be kept and used in place of the auto stud
                    else if (KeepExistingCriticalStudAndConnection(csExistingStud))
                    {
                        // The replacement takes over the existing stud together with this
                        // connection. The old stud is deleted and detached from its container when
                        // it is in the job, then the replacement is added. studFound tells the
                        // caller not to remove components, even though false is returned.
                        csComp = new CriticalStuds(csExistingStud, connObj);
                        csExistingStud.Delete();

                        if (csExistingStud.ContainedInJob)
                        {
                            csExistingStud.RemoveFromParentContainer();
                        }

                        AddEntity(csComp);

                        studFound = true;

                        if (!wallsNeedingRefabrication.Contains(this))
                            wallsNeedingRefabrication.Add(this);
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// True only for a non-null stud whose supported entity AutoStudProps does not treat as a
        /// girder.
        /// </summary>
        private bool KeepExistingCriticalStudAndConnection(CriticalStuds stud)
        {
            return stud != null && !Properties.AutoStudProps.IsGirder(stud.SupportedEntity);
        }


        /// <summary>
        /// Returns true when a new stud of the given plies may be placed at center. Every critical
        /// stud in this wall closer than maxDistance (strict) is examined. A stud that is not
        /// auto-created, or an auto-created one with at least as many plies, blocks placement and
        /// returns false at once. existingStud holds the last auto-created stud met. Closer auto
        /// studs with fewer plies are collected for removal. Example: with maxDistance 6 and center
        /// 50, a 2-ply auto stud at 47 is removed when 3 plies are requested.
        /// </summary>
        private bool CheckDistanceToExistingCriticalStuds(float center, int plies, float maxDistance, out CriticalStuds existingStud)
        {
            existingStud = null;

            // This must not occur after opening shifts
            // 1. Gather the list of critical studs in this wall.
            // 2. Find any stud within a tolerance of the openings augmented on the left/right.
            //    a) If it is placed by user, then this CS is not needed.
            //    b) Otherwise, check the ply counts, and remove if we are replacing.  Do not add another stud.
            // 3. If it doesn't qualify then we need to add the critical stud.
            WoodWallComponentCollection csToDelete = new WoodWallComponentCollection();

            IEnumerable<IEntity> enumerable = EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(CriticalStuds), false);
            foreach (CriticalStuds csExisting in enumerable)
            {
                if (Math.Abs(csExisting.Center - center) < maxDistance)
                {
                    if (!csExisting.IsAutoCreated)
                        return false;

                    existingStud = csExisting;

                    if (csExisting.Properties.Plies >= plies)
                        return false;

                    csToDelete.Add(csExisting);
                }
            }
            foreach (IWoodWallComponent item in csToDelete)
            {
                RemoveEntity(item);
            }
            return true;
        }


        /// <summary>
        /// Keeps a component's connection list in step with a connection's status. New adds it,
        /// Updated removes and then re-adds it, Deleted removes it, and any other status changes
        /// nothing.
        /// </summary>
        private void UpdateComponentConnectionCollection(ConnectionObject connObj, WoodWallComponentEntity comp)
        {
            switch (connObj.Status)
            {
                case ConnectionStatus.New:
                    comp.AddConnectionObject(connObj);
                    return;
                case ConnectionStatus.Updated:
                    comp.RemoveConnectionObject(connObj);
                    comp.AddConnectionObject(connObj);
                    return;
                case ConnectionStatus.Deleted:
                    comp.RemoveConnectionObject(connObj);
                    return;
                default:
                    return;
            }
        }

        #region common studs

        /// <summary>
        /// The "as" cast yields null when the wall has no CommonStuds component. The three
        /// properties below read through it, so they need that component to exist.
        /// </summary>
        public CommonStuds CommonStudComponent
        {
            get { return GetComponentOfType(WoodWallComponent.CommonStuds) as CommonStuds; }
        }

        public CommonStudProperties.StudLayoutDirection StuddingDirection
        {
            get { return CommonStudComponent.LayoutDirection; }
        }

        public CommonStudProperties.StudLayout StudLayout
        {
            get { return CommonStudComponent.Layout; }
        }

        public bool RestudAfterWallBreak
        {
            get { return CommonStudComponent.RestudAfterWallBreak; }
        }

        /// <summary>
        /// Finds where studding in studArea starts, from the component bordering the side that
        /// studding begins from. Left-to-right uses the left component and XStart; otherwise the
        /// right component and XEnd are used. componentType is always set.
        /// validJunctionToRestudAfter becomes true only when a junction supplies a fabrication
        /// region.
        /// </summary>
        public float GetRestudPosition(CommonStudArea studArea, CommonStudProperties.StudLayoutDirection studdingDir
            , out WoodWallComponent componentType, CommonStudProperties.RestudAfterOpening restudAfterOpeningType,
           CommonStudProperties.RestudAfterJunction restudAfterJunctionType, out bool validJunctionToRestudAfter)
        {
            validJunctionToRestudAfter = false;
            float startpos;
            IWoodWallComponent component;

            // Assume we are looking for the start / end position of a commonstud component
            if (studdingDir == CommonStudProperties.StudLayoutDirection.LeftToRight)
            {
                componentType = studArea.LeftComponentType;
                component = studArea.LeftComponent;
                startpos = studArea.XStart;
            }
            else
            {
                componentType = studArea.RightComponentType;
                component = studArea.RightComponent;
                startpos = studArea.XEnd;
            }

            switch (componentType)
            {
                // A beam pocket moves the start outward by the width of its left king stud
                // material in both directions. Example: left-to-right from XStart 100 with a width
                // of 1.5 gives 98.5.
                case WoodWallComponent.BeamPocket:
                    {
                        float leftSide = CommonWallUtilities.GetMaterialWidth( ((BeamPocket)component).Properties.LeftKingStudMaterialSelector.SelectedInstanceMaterial);
                        startpos += studdingDir == CommonStudProperties.StudLayoutDirection.LeftToRight ? -leftSide : leftSide;
                        break;
                    }
                // A critical stud moves the start outward by one stud width, using the same sign
                // rule as the beam pocket.
                case WoodWallComponent.CriticalStud:
                    {
                        float width = ((CriticalStuds)component).Properties.StudWidth;
                        startpos += studdingDir == CommonStudProperties.StudLayoutDirection.LeftToRight ? -width : width;
                        break;
                    }
                // The start jumps to the pitch location only when the component really is a
                // PitchBreak.
                case WoodWallComponent.PitchBreak:
                    {
                        if (component is PitchBreak)
                            startpos = (component as PitchBreak).PitchLocation;
                        break;
                    }
                // Openings restart at the rough hole's far edge (right edge for left-to-right,
                // left edge otherwise) or at the bottom-most trim stud, depending on
                // restudAfterOpeningType. Any other type keeps the area edge. GetStudAreaStart can
                // still fall back to the area edge.
                case WoodWallComponent.Opening:
                    {
                        IOpeningAssembly openingAssembly = component as IOpeningAssembly;
                        // Restack the studs under this opening?
                        if (openingAssembly != null)
                        {
                            if (restudAfterOpeningType == CommonStudProperties.RestudAfterOpening.RoughOpeningArea)
                            {
                                Polygon4 roughHole = (openingAssembly).ContainedRoughOpening.CalcAbsoluteOpeningHoleExtents(this);
                                float val = (studdingDir == CommonStudProperties.StudLayoutDirection.LeftToRight ? roughHole.Right() : roughHole.Left());

                                startpos = GetStudAreaStart(studdingDir, studArea, startpos, val, openingAssembly);
                            }
                            else if (restudAfterOpeningType == CommonStudProperties.RestudAfterOpening.TrimStudLocation)
                            {

                                float bottomMostTrimPosition = GetRestudAfterTrimStudPosition(openingAssembly, studdingDir);
                                startpos = GetStudAreaStart(studdingDir, studArea, startpos, bottomMostTrimPosition, openingAssembly);
                            }
                        }
                        break;
                    }
                case WoodWallComponent.Junction:
                    {
                        // With NotSpecified, junctions leave the area edge unchanged.
                        if (restudAfterJunctionType == CommonStudProperties.RestudAfterJunction.NotSpecified)
                            break;

                        Junction junction = component as Junction;
                        if (junction != null)
                        {

                            Region2D fRegion;
                            // The choice picks which fabrication region to stud around. Values not
                            // listed fall back to the secondary wall region.
                            switch(restudAfterJunctionType)
                            {
                                case CommonStudProperties.RestudAfterJunction.FrameAround:
                                    fRegion = junction.FabricationAllRegion;
                                    break;
                                case CommonStudProperties.RestudAfterJunction.FrameAroundPrimaryWall:
                                    fRegion = junction.FabricationPrimaryRegion;
                                    break;
                                case CommonStudProperties.RestudAfterJunction.FrameAroundSecondaryWall:
                                default:
                                    fRegion = junction.FabricationSecondaryRegion;
                                    break;                                    
                            }

                            // A junction with no region for the chosen option leaves startpos
                            // unchanged and the flag false.
                            if (fRegion != null)
                            {
                                startpos = studdingDir == CommonStudProperties.StudLayoutDirection.LeftToRight ? fRegion.XEnd : fRegion.XStart;
                                validJunctionToRestudAfter = true;
                            }
                        }
                        break;
                    }
            }
            return startpos;
        }

        /// <summary>
        /// Check if we need to start the next studding region at the trimmed stud or to use the already calculated position
        /// </summary>
        private float GetStudAreaStart(CommonStudProperties.StudLayoutDirection studdingDir, CommonStudArea studArea , float startFrom,
            float newStartFrom, IOpeningAssembly openingAssembly)
        {
            // Without an extended header, the position computed from the opening is used directly.
            if (!(openingAssembly as OpeningAssembly).IsHeaderExtended())
                return newStartFrom;

            // With an extended header, one stud spacing is stepped from newStartFrom in the
            // studding direction. newStartFrom is kept only if that step still lands inside the
            // area, within tolerance; otherwise the original startFrom is returned. Example:
            // newStartFrom 40 with spacing 16 gives 56. An area of 30 to 100 keeps 40, while an
            // area of 30 to 50 returns startFrom.
            float preStudPosition = newStartFrom;

            if (studdingDir == CommonStudProperties.StudLayoutDirection.LeftToRight)
            {
                preStudPosition += properties.CommonStudProps.StudSpacing;
                if (
                    (preStudPosition).IsBetweenOrEqual(studArea.XStart, studArea.XEnd, Units.ToleranceDistance)
                    )
                {
                    return newStartFrom;
                }
            }
            else
            {
                preStudPosition -= properties.CommonStudProps.StudSpacing;
                if (
                    (preStudPosition).IsBetweenOrEqual(studArea.XStart, studArea.XEnd, Units.ToleranceDistance))
                {
                    return newStartFrom;
                }
            }


            return startFrom;
        }

        #endregion
    }
}
