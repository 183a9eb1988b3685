/*
 * Reacts to changes in the structural connections between this wood wall and beams or walls, and
 * projects connection intersection points into the wall's local frame. HandleBeamConnectionChanged
 * filters on connection status. For a beam pocket shared by several beams, it replays the
 * remaining beam through HandleNewBeamConnection. Otherwise it stretches the bottom or top height
 * to a single rake segment and drops the cached _regions2D. RemoveComponentByConnectionObject
 * matches components to a connection by id, clears and removes them, and reports whether
 * refabrication is needed; UpdateCriticalStudsBelow then rebuilds critical studs in the walls
 * below. The region helpers turn world points into local X and height extents through
 * PlanViewTransformer.Reverse, and merge overlapping beam regions.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using System.Drawing;
using System.Windows.Forms;

using Daldaren.ServiceInterfaces;
using LormeNix.Geometry.Utilities;
using Daldaren.Teklanets;
using Daldaren.ServiceManager.PanelLifting;

using Daldaren.Geometry;

using System.Collections;
using System.Drawing.Design;


using Daldaren.Woodwall.Utilities;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Utilities;
using Daldaren.Utilities;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.Shared.Magellan;
using Daldaren.Shared.SectionSpecificReportData;
using Daldaren.Common5;
using Daldaren.Interfaces;
using Daldaren.Common;
// there is a weird clash so we will explicitly identify Denim as below..
using Denim = Daldaren.Interfaces;

using Daldaren.Foundation.Utilities;


namespace Daldaren.Entity
{
    partial class WoodWall : CommonWall, ISelectableWithOthers, ISelectable, IWoodWall,
                     IWall, IEntityID, ILinearEntityLabel, IEntityParent, ISharedWall, IEntityContainer,
                     IMemberReportable, IExposesMemberProblem, IDesignTag, IDesignStatus, IEngErrorsAndWarnings, IParticipateInEngineering,
                     IOptionsEntity, ISelectableEx, IDraw, ILinearStructural, IStructural, ICommonWall, IDimensionContainer, ICheck3DInterior,
                     IElevationViewOffset, ILinearQuickLevelInput, IModify, IGeometricModifyBase, IElevationViewCommonWall,
                     IComparisonDataProvider, IWallEntityLabel, IExposesMemberProblemDesignSettable, ISimpleWall, IContainCreationTagData, IExportTBK, IMergeableWall, IStackableWallPanel, IDragDropMove, IAutoDimensionable,
                     IOptionableEntityHighlight, IWallGlobalStudReference, IProvideProductionNote, IWallPlanCheckerEntity, IPlanCheckerEntity, ILinkToEntity, ICanProvideCuttingList,
                     IPanelMaterialEntity, IRebuildWall, IAttachToLayer, IToolWindowDisplay, IReviewable, IModelDataProvider, IValidBOMLicensing, IBeamPocketLocation, IElevationViewDisplayer,
                     IModelDataComplexProvider, IModelDataSelectionProvider, IWoodWallShared, ICommonWallShared, IProvideAdditionalBuildingEnvelopeSurfaces, IExposesWeight, IPanelLifting,
                     IExposesEngineeredConstruct, IProvideNailingRegionComponents, IInteractiveWoodWall, IAutomationXmlWallOutput, IDrawOrthogonalConnections
    {
      // Invalid and tentative connections are ignored, and so is a live voluminous one. Otherwise
      // the method picks between two paths: replaying a beam pocket for the beam that remains, or
      // stretching the wall height toward a single rake segment.
      private void HandleBeamConnectionChanged(ConnectionObject connObj, StructuralType structType, BeamPocket oldBeamPocket,
                                ref EntityCollection wallsNeedingRefabrication, ref EntityCollection newBeamPockets,
                                IList<IWoodWall> wallsBelow, bool removeEntities, IJob job)
       {
           if (connObj.Status == ConnectionStatus.Invalid || connObj.Status == ConnectionStatus.Tentative)
           {
               return;
           }

           // Removal is the only status that lets a voluminous connection through the next check.
           bool fConnectionRemoved = (connObj.Status == ConnectionStatus.Removed);

           if (!fConnectionRemoved && connObj.IsVoluminous())
           {
               return;
           }

           // check Beampocket / CriticalStud for main logic.
           bool fSkipBeamPocketRemodelingCheck = true;
           // With no previous pocket, height adjustment runs only when the far end of the
           // connection is a beam. That far end is whichever of Supporter or Supported is not this
           // wall.
           if (oldBeamPocket == null)
           {
               // was not a beam pocket
               IStructural other = (this == connObj.Supported) ? connObj.Supporter : connObj.Supported;
               fSkipBeamPocketRemodelingCheck = (null != other) && other.IsBeam();
           }
           else if (oldBeamPocket.ConnectionObjects.Count > 1)
           {
               // A pocket that held more than one connection is not height-adjusted here. On
               // removal, one of the surviving beams is re-handled instead, so the pocket can be
               // rebuilt around it.
               fSkipBeamPocketRemodelingCheck = false;
               if (fConnectionRemoved)
               {
                   ConnectionObject otherBeamConn = null;

                   // get the other beam
                   foreach (ConnectionObject connInPocket in oldBeamPocket.ConnectionObjects)
                   {
                       // This is a reference comparison, so the first connection object in the
                       // pocket other than this exact instance is taken.
                       if (connInPocket != connObj)
                       {
                           otherBeamConn = connInPocket;
                           break;
                       }
                   }
                   // handle the other beam - this would consider this beam pocket to be a candidate
                   if (otherBeamConn != null)
                   {
                       // Passing null as the old pocket makes HandleNewBeamConnection treat the
                       // surviving beam as a fresh candidate, not as an existing pocket.
                       HandleNewBeamConnection(otherBeamConn, structType, null, ref wallsNeedingRefabrication, ref newBeamPockets, wallsBelow, removeEntities, job);
                   }
               }
           }

           if (fSkipBeamPocketRemodelingCheck)
           {
               // Update Header height
               Region2D beamRegion2d = GetXZLocalIntersectionEnhanced(connObj.WorldIntersectionObject());

               // This flag stops the top-height adjustment from also running once the bottom
               // height has been changed in the same call.
               bool xyPlaneOk = true;

               // bottom rake, horizontal top
               if (BottomRakeSegments.Count == 1)
               {
                   // With exactly one bottom rake segment, the wall's bottom is lowered to the
                   // segment's lowest end. This happens only while the beam top sits at or below
                   // the current bottom. Example: endpoints at Y 10 and 30, BottomHeight 40, beam
                   // top 35. Then 10 < 40 and 35 ≤ 40, so BottomHeight becomes 10.
                   LineSeg ls = BottomRakeSegments[0] as LineSeg;
                   float wallHeight = Math.Min(ls[0].Y, ls[1].Y);
                   if (wallHeight < Properties.BottomHeight && beamRegion2d.YTop.IsLessThanOrEqual(Properties.BottomHeight, Units.ToleranceDistance))
                   {
                       Properties.BottomHeight = wallHeight;
                       // Clearing the cached regions forces them to be recomputed from the new
                       // height on next use.
                       _regions2D = null;
                       xyPlaneOk = false;
                   }
               }

               // top rake, horizontal bottom
               if (xyPlaneOk && TopRakeSegments.Count == 1)
               {
                   LineSeg ls = TopRakeSegments[0] as LineSeg;
                   // This mirrors the bottom case: TopHeight is raised to the segment's highest
                   // end only if the beam's bottom is at or above the current top, within
                   // tolerance.
                   float wallHeight = Math.Max(ls[0].Y, ls[1].Y);
                   if (wallHeight > Properties.TopHeight && beamRegion2d.YBtm.IsGreaterThanOrEqual(Properties.TopHeight, Units.ToleranceDistance))
                   {
                       Properties.TopHeight = wallHeight;
                       _regions2D = null;
                   }
               }
           }
       }

       /// <summary>
       /// Creates critical studs in the walls below, under the critical studs or beam pocket above.
       /// </summary>
       /// <param name="wallsBelow">Walls below this wall.</param>
       private void UpdateCriticalStudsBelow(IList<IWoodWall> wallsBelow, ConnectionObject connObj, ConnectionObjectList conns, StructuralType structureType,
                                                ref EntityCollection wallsNeedingRefabrication, CriticalStuds csAbove, BeamPocket bpAbove)
       {
           // Without a polygon from the stud or pocket above, both X bounds stay 0 when passed to
           // CreateAutoCriticalStud.
           float xStudRegionTopLeft = 0;
           float xStudRegionTopRight = 0;
           // The critical studs above take precedence when both are supplied. Only a beam pocket
           // switches the creation type to Beampocket, which also selects which ply setting is
           // read below.
           CriticalStudsCreationType createFrom = CriticalStudsCreationType.Beam;
           Polygon4 polygon = null;

           if (csAbove != null)
           {
               polygon = new Polygon4(csAbove.PlanPolygon());
           }
           else if (bpAbove != null)
           {
               polygon = new Polygon4(bpAbove.PlanPolygon());
               createFrom = CriticalStudsCreationType.Beampocket;
           }

           // Begin with this wall since the one above is valid, so update will end when a really good one is checked
           WoodWall lastUpdatedWall = this;

           // Walls are visited in list order, so the list is expected to run from nearest to
           // farthest below.
           foreach (WoodWall aWoodWall in wallsBelow)
           {
               // Remove the component associated with this beam, and add to list.
               bool isRefabNeeded = false;

               // The component is looked up before removal so it can still be handed to
               // CreateAutoCriticalStud as the one being replaced.
               IWoodWallComponent component = aWoodWall.GetComponentByConnectionObject(connObj);
               isRefabNeeded |= aWoodWall.RemoveComponentByConnectionObject(connObj);

               if (polygon != null)
               {
                   Polygon4 poly = new Polygon4();
                   for (int i = 0; i < 4; i++)
                   {
                       // Each corner of the plan polygon is mapped into this lower wall's local
                       // plan coordinates; its left and right extents give the stud region.
                       poly[i] = (FPoint)aWoodWall.PlanViewTransformer.Reverse((PointF)polygon[i]);
                   }

                   xStudRegionTopLeft = poly.Left();
                   xStudRegionTopRight = poly.Right();
               }

               // The ply count comes from the lower wall's own settings. It uses
               // PlyUnderBeampocket for pockets and PlyUnderLoadTransferStud otherwise.
               CriticalStudProperties.CriticalStudPlies plyUnderRoute = (createFrom == CriticalStudsCreationType.Beampocket)
                                                                         ? aWoodWall.Properties.AutoStudProps.PlyUnderBeampocket
                                                                         : aWoodWall.Properties.AutoStudProps.PlyUnderLoadTransferStud;

               // Removed connections and a ply count of zero skip stud creation. The old component
               // is still removed above, so the wall can still be marked for refabrication.
               if (connObj.Status != ConnectionStatus.Removed && (int)plyUnderRoute > 0)
               {
                   // Create two critical studs
                   foreach (ConnectionObject conn in conns)
                   {
                       // Check wall height.
                       if (lastUpdatedWall.BottomHeight - aWoodWall.TopHeight <= aWoodWall.Properties.AutoStudProps.MaximumDepth)
                       {
                           // Creation is gated on the vertical gap staying within MaximumDepth.
                           // Example: last updated bottom 100, this wall's top 96, MaximumDepth 6.
                           // The gap is 4 ≤ 6, so studs are attempted.
                           bool placementCropped = false;
                           CriticalStuds newCriticalStud;
                           if (aWoodWall.CreateAutoCriticalStud(conn, false, structureType, component, createFrom,
                                                                xStudRegionTopLeft, xStudRegionTopRight, out newCriticalStud,
                                                                ref wallsNeedingRefabrication, out placementCropped))
                           {
                               // A cropped placement does not become the new reference wall, so
                               // the next wall's depth is still measured from the previous one.
                               if (!placementCropped)
                               {
                                   lastUpdatedWall = aWoodWall;
                                   if (aWoodWall.HandleComponentsBelowCriticalCripple(newCriticalStud, ref wallsNeedingRefabrication, wallsBelow, conn))
                                   {
                                       // This break leaves only the loop over connections. The
                                       // outer loop still processes the remaining walls below.
                                       break;
                                   }
                               }
                           }
                       }
                   }
               }

               // Each wall is added to the refabrication list at most once.
               if (isRefabNeeded && !wallsNeedingRefabrication.Contains(aWoodWall))
               {
                   wallsNeedingRefabrication.Add(aWoodWall);
               }
           }
       }

       // Returns copies of the valid islands when the connection has them; otherwise it returns a
       // one-item list holding the connection object itself, not a copy.
       private ConnectionObjectList GetConnectionObjectionList(ConnectionObject connObj)
       {
           ConnectionObjectList list;
           if (ConnectionUtility.HasValidIslands(connObj))
           {
               list = new ConnectionObjectList();
               foreach (IConnection current in connObj.Islands)
               {
                   // Each island is stored as a FullyPersistableCopy, not as the island object.
                   list.Add(((IConnectionObject)current).FullyPersistableCopy());
               }
           }
           else
           {
               list = new ConnectionObjectList();
               list.Add(connObj);
           }
           return list;
       }

       // Collects every component entity that has a connection whose id matches connObj. Each one
       // is cleared or detached and then removed, and the method returns whether any removal needs
       // the wall refabricated. It returns false when nothing matched.
       public override bool RemoveComponentByConnectionObject(ConnectionObject connObj)
       {
           ConnectionObjectList connList = GetConnectionObjectionList(connObj);
           EntityCollection componentsToRemove = new EntityCollection();

           // Components are found through GetAllEntitiesOfType on this wall, unlike
           // GetComponentByConnectionObject, which walks Components.
           foreach (WoodWallComponentEntity wwce in EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(WoodWallComponentEntity), false))
           {
               if (wwce is BeamPocket)
               {
                   // A shared pocket that includes connObj replaces connList with the pocket's own
                   // connections. The template check later then considers every beam in that
                   // pocket.
                   if (wwce.ConnectionObjects.Count > 1)
                   {
                       bool exist = false;
                       for (int i = 0; i < wwce.ConnectionObjects.Count; i++)
                       {
                           if (wwce.ConnectionObjects[i].Equal(connObj, Compare.Id))
                           {
                               exist = true;
                               break;
                           }
                       }
                       if (exist)
                       {
                           connList = wwce.ConnectionObjects;
                       }
                   }
               }
               
               // Matching is by id, so a copied connection object still finds its component.
               foreach (ConnectionObject conn in wwce.ConnectionObjects)
               {
                   if (conn.Equal(connObj, Compare.Id))
                   {
                       componentsToRemove.Add(wwce);
                       break;
                   }
               }
           }

           if (componentsToRemove.Count > 0)
           {
               bool refabricationNeeded = false;
               bool clearComponents = true;

               foreach (IWoodWallComponent wwc in componentsToRemove)
               {
                   var cs = wwc as CriticalStuds;
                   bool isCS = (null != cs);
                   // Critical studs need refabrication only when they have plies; every other
                   // component type counts as needing it.
                   refabricationNeeded |= isCS ? cs.Properties.Plies != 0 : true;

                   // For critical studs that are created from deleted opening, ensure that the critical studs no longer exist if User does not want them.
                   if (isCS && cs.CreatedFrom == CriticalStudsCreationType.Opening && cs.OpeningAbove != null)
                   {
                       // Opening-derived studs are removed entirely when the opening's rough width
                       // no longer qualifies. Otherwise they stay and only lose their link to the
                       // connection.
                       if (!this.Properties.AutoStudProps.CreateCriticalStudsBelowOpeningOfWidth(cs.OpeningAbove.ContainedRoughOpening.Properties.RoughOpeningWidth))
                       {
                           RemoveCriticalStudsBelowComponent(cs.OpeningAbove);
                       }
                       else
                       {
                           cs.ConnectionObjects.Clear();
                       }
                   }
                   else
                   {
                       if (wwc is BeamPocket)
                       {
                           BeamPocket beamPocketToRemove = (BeamPocket)wwc;
                           // Pocket connections that carry user-modified designable entities are
                           // kept in designableBeamConnections before the pocket is removed.
                           if (wwc.UserModifiedDesignableEntitiesExist() && beamPocketToRemove.ConnectionObjects != null && beamPocketToRemove.ConnectionObjects.Count() > 0)
                           {
                               designableBeamConnections.Add(beamPocketToRemove.ConnectionObjects);
                           }

                           Type delType =  typeof(BeamPocketTemplate);
                           foreach (ConnectionObject beamToRemove in connList)
                           {
                               Type propertiesType;
                               Region2D beamRegion2d;
                               // Only the first beam whose component properties type is
                               // BeamPocketTemplate is checked. The pocket's contents are kept,
                               // not cleared, when its region already equals that beam's region.
                               if (GetBeamConnectionComponentPropertiesType(beamToRemove, out propertiesType, out beamRegion2d))
                               {
                                   if (propertiesType == delType)
                                   {
                                       clearComponents = !beamPocketToRemove.RegionEquals(beamRegion2d);
                                       break;
                                   }
                               }
                           }
                       }
                       // Otherwise remove the component attached to the connection wall (this is only intended to catch critical studs, which occur in 2 instances).
                       // Then dispose of the connection link.
                       else if (wwc is CriticalStuds)
                       {
                           // As with pockets, user-modified critical studs have their connections
                           // recorded before removal.
                           if (wwc.UserModifiedDesignableEntitiesExist() && ((CriticalStuds)wwc).ConnectionObjects != null && ((CriticalStuds)wwc).ConnectionObjects.Count() > 0)
                           {
                               designableBeamConnections.Add(((CriticalStuds)wwc).ConnectionObjects);
                           }

                           // Critical studs are cleared only when they are not user-modified and
                           // the connection has become invalid.
                           clearComponents = (!wwc.UserModified && connObj.Status == ConnectionStatus.Invalid);
                       }

                       if (clearComponents)
                       {
                           // Clearing happens before RemoveEntity, while the component is still
                           // attached to this wall.
                           wwc.Clear();
                       }

                       this.RemoveEntity(wwc);

                       // NOTE - WE DO NOT REBUILD A RAKED WALL WITH CHANGE WITH CommonWallProperties.FrameAboveBeam'
                       var beamPocket = wwc as BeamPocket;
                       // The AreaChanged notification is raised only for pockets that do not frame
                       // above the beam.
                       if (beamPocket != null && !beamPocket.Properties.FrameAboveBeam)
                       {
                           // Notify others that beam pocket has been removed.
                           this.EntityChanged(this, EntityChangeType.AreaChanged);
                       }
                   }
               }

               EntityCollection additionalWalls = new EntityCollection();
               // Removing the outer plate attribute tied to this connection can also require
               // refabrication, so its result is OR-ed in.
               refabricationNeeded |= RemoveOuterPlateAttribute(connObj, ref additionalWalls);

               return refabricationNeeded;
           }
           return false;
       }

       // Appends each connection in toAdd that is not already present by Equals. Because origList
       // grows during the loop, duplicates within toAdd are also added only once. A null list on
       // either side makes this a no-op.
       private void AddUniqConnectionToList(ConnectionObjectList origList, ConnectionObjectList toAdd)
       {
           if (origList == null || toAdd == null)
           {
               return;
           }

           foreach (ConnectionObject newConnObj in toAdd)
           {
               bool hasAddedConnectionBefore = false;
               foreach (ConnectionObject origConnObj in origList)
               {
                   if (newConnObj.Equals(origConnObj))
                   {
                       hasAddedConnectionBefore = true;
                       break;
                   }
               }
               if (!hasAddedConnectionBefore)
               {
                   origList.Add(newConnObj);
               }
           }
       }

       // Returns the first component in Components with a connection whose id matches, or null
       // when none does.
       private IWoodWallComponent GetComponentByConnectionObject(ConnectionObject connObj)
       {
           foreach (WoodWallComponentEntity wwce in Components)
           {
               foreach (ConnectionObject conn in wwce.ConnectionObjects)
               {
                   if ( conn.Equal(connObj, Compare.Id))
                   {
                       return wwce;
                   }
               }
           }

           return null;
       }

       // Delegates to WoodWallStructuralHelper with this wall as the reference frame.
       private Region2D GetXZLocalIntersection(Point3DArray intersectionPoints)
       {
           return WoodWallStructuralHelper.GetXZLocalIntersection(intersectionPoints, this);
       }

       // Builds an elevation-view region: local X against height above the wall's level. The
       // points are reduced to their convex hull without collinear points before the bounding
       // region is taken.
       private Region2D GetXZLocalIntersectionEnhanced(Point3DArray intersectionPoints)
       {
           float levelHeight = this.LevelHeight;

           // convert to local coordinates
           Point3DArray localIntxnPoints = this.PlanViewTransformer.Reverse(intersectionPoints);
           
           FPointArray vertices = new FPointArray();
           foreach (Point3D pt in localIntxnPoints)
           {
               // Height is local Z minus LevelHeight. Example: a point at local Z equal to
               // LevelHeight plus 8 becomes Y 8.
               vertices.Add(new FPoint(pt.X, pt.Z - this.LevelHeight));
           }

           // The convex hull uses daldaren xy with y being height.  use localIntxnPoints
           PolygonN polygon = new PolygonN(vertices.ConvexHull(Units.ToleranceDistance, false));
           polygon.RemoveCollinearPoints(Units.ToleranceDistance);

           // The result is the axis-aligned bounding region of the hull, so sloped beam sections
           // become rectangles.
           return Region2D.CreateBoundingRegion(polygon);
        }

       // Groups connections whose elevation regions overlap, returning one combined region per
       // group together with its connections. It indexes the first sorted region, so the input
       // list must not be empty.
       private Dictionary<Region2D, ConnectionObjectList> GetBeamRegionFromMultipleConnection(ConnectionObjectList connections)
       {
           Dictionary<Region2D, ConnectionObjectList> allRegions = new Dictionary<Region2D, ConnectionObjectList>();

           // Order regions from left to right.
           Dictionary<Region2D, ConnectionObject> orderedRegions = new Dictionary<Region2D, ConnectionObject>();

           foreach (ConnectionObject conn in connections)
           {
               Region2D region = this.GetXZLocalIntersectionEnhanced(conn.WorldIntersectionObject());
               orderedRegions.Add(region, conn);
           }

           // Regions are sorted by XStart so overlaps can be found in a single left-to-right
           // sweep.
           List<Region2D> listOfRegion2d = orderedRegions.Keys.ToList();
           listOfRegion2d.Sort(delegate(Region2D region1, Region2D region2)
           {
               return region1.XStart.CompareTo(region2.XStart);
           });

           // Iterate through list. Combine Region2d that overlaps and store to return value.
           // First one is automatically added to list
           float xEnd   = listOfRegion2d[0].XEnd;
           // The running extents start from the leftmost region. On the first pass that region
           // tests as overlapping itself (when it is wider than tolerance) and joins the group.
           float xStart = listOfRegion2d[0].XStart;
           float yStart = listOfRegion2d[0].YBtm;
           float yEnd   = listOfRegion2d[0].YTop;
           List<Region2D> collectionOfRegion = new List<Region2D>();

           foreach (Region2D region in listOfRegion2d)
           {
               // A region joins the group only if it starts more than tolerance before the running
               // end and its bottom matches the group's bottom within tolerance. Example: [0,4]
               // and [3,6], both with bottom 10, merge to [0,6]; a following [5,8] would also
               // join, while [7,9] would start a new group.
               bool xOverlap = region.XStart + Units.ToleranceDistance < xEnd;   
               bool yOver = Math.Abs(yStart - region.YBtm) < Units.ToleranceDistance;
               if (xOverlap && yOver)
               {
                   collectionOfRegion.Add(region);
                   xEnd = Math.Max(xEnd, region.XEnd);
                   yStart = Math.Min(yStart, region.YBtm);
                   yEnd = Math.Max(yEnd, region.YTop);
               }
               else 
               {
                   // Save region to return
                   ConnectionObjectList overlapConnections = new ConnectionObjectList();   
                   foreach (Region2D regionOfNewEntity in collectionOfRegion)
                   {
                          overlapConnections.Add(orderedRegions[regionOfNewEntity]);
                   }

                   // The finished group is stored as a rectangle built from the running X start
                   // and end and the bottom and top heights.
                   Region2D combined = new Region2D(xStart,yStart,yEnd,xEnd,yStart,yEnd);
                   allRegions.Add(combined, new ConnectionObjectList(overlapConnections));                

                   // reset
                   collectionOfRegion.Clear();
                   // The current region seeds the next group, with its own extents as the new
                   // running values.
                   xEnd = region.XEnd;
                   xStart = region.XStart;
                   yStart = region.YBtm;
                   yEnd = region.YTop;
                   collectionOfRegion.Add(region);
               }

               // save the last region
               if (listOfRegion2d.Last() == region)
               {
                   ConnectionObjectList overlapConnections = new ConnectionObjectList();
                   foreach (Region2D regionOfNewEntity in collectionOfRegion)
                   {
                       overlapConnections.Add(orderedRegions[regionOfNewEntity]);
                   }
                   Region2D combined = new Region2D(xStart, yStart, yEnd, xEnd, yStart, yEnd);
                   allRegions.Add(combined, new ConnectionObjectList(overlapConnections));
                   collectionOfRegion.Clear();
               }
           }
           return allRegions;
       }

       // Unions the elevation regions of every beam in the pocket into one rectangle. It returns
       // null for a pocket with no connections.
       private Region2D GetBeamsRegionForBeamPocket(BeamPocket pocket)
       {
           Region2D returnRegion = null;
           foreach (ConnectionObject conn in pocket.ConnectionObjects)
           {
               Region2D region = this.GetXZLocalIntersectionEnhanced(conn.WorldIntersectionObject());
               if (returnRegion != null)
               {
                   // Each new region widens the running one: minimum start X, minimum bottom,
                   // maximum top, maximum end X.
                   returnRegion = new Region2D(Math.Min(returnRegion.TopStartPt.X, region.TopStartPt.X),
                                                Math.Min(returnRegion.BtmStartPt.Y, region.BtmStartPt.Y),
                                                Math.Max(returnRegion.TopStartPt.Y, region.TopStartPt.Y),
                                                Math.Max(returnRegion.TopEndPt.X, region.TopEndPt.X),
                                                Math.Min(returnRegion.BtmEndPt.Y, region.BtmEndPt.Y),
                                                Math.Max(returnRegion.TopEndPt.Y, region.TopEndPt.Y));
               }
               else
               {
                   returnRegion = region;
               }
           }

           return returnRegion;
       }

       // Computes plan-view extents in local X and Y. The smallest Y goes into topY and the
       // largest into bottmY; an empty point array leaves all four at infinity.
       private Region2D GetXYLocalIntersection(Point3DArray intersectionPoints)
       {
           // determine local extents
           float leftX = float.PositiveInfinity;
           float rightX = float.NegativeInfinity;
           float topY = float.PositiveInfinity;
           float bottmY = float.NegativeInfinity;


           // convert to local coordinates
           Point3DArray localIntxnPoints = this.PlanViewTransformer.Reverse(intersectionPoints);

           foreach (Point3D pt in localIntxnPoints)
           {
               if ( pt.X < leftX )
               {
                   leftX = pt.X;
               }

               if ( pt.X > rightX )
               {
                   rightX = pt.X;
               }

               if ( pt.Y < topY )
               {
                   topY = pt.Y;
               }

               if ( pt.Y > bottmY )
               {
                   bottmY = pt.Y;
               }
           }

           return new Region2D(leftX, topY, bottmY, rightX, topY, bottmY);
       }

       /// <summary>
       /// Given beam intersection points, gets their local x range.
       /// </summary>
       /// <returns>true if a range was found; false otherwise</returns>
       public bool GetIntersectionRange(Point3DArray intersectionPoints, out float xLeft, out float xRight)
       {
           // determine local extents
           xLeft = float.PositiveInfinity;
           xRight = float.NegativeInfinity;

           // convert to local coordinates
           Point3DArray localIntxnPoints = this.PlanViewTransformer.Reverse(intersectionPoints);

           // Only local X is considered; Y and Z of the intersection points do not affect the
           // range.
           foreach (Point3D pt in localIntxnPoints)
           {
               if (pt.X < xLeft)
               {
                   xLeft = pt.X;
               }

               if (pt.X > xRight)
               {
                   xRight = pt.X;
               }
           }

           // False results only when no point updated the bounds, such as an empty point array,
           // leaving both at their infinite start values.
           if (xLeft < float.PositiveInfinity && xRight > float.NegativeInfinity)
               return true;
           else
               return false;
       }
    }
}
