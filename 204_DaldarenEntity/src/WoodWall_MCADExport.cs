/*
 * Builds the MCAD export data for a wood wall and supplies the geometry and weight data used for
 * brickwork contact and panel lifting. GetMCADExportArgs turns the wall outline into a coloured
 * mesh. It then appends each exportable component, a single group of panel obstructions and each
 * lifting point. A failing part is recorded as an error on the export args and the export carries
 * on. The contact-surface members build surfaces from the automatic brickwork, classify them by
 * face against the wall's reference and cladding planes, and merge them with the wall's own
 * surfaces. Weight, centre of gravity and the plan/elevation transforms feed the lifting entities
 * added through AddPanelLiftingEntity.
 */
using LormeNix.Foundation.Utilities;
using Daldaren.DataManagement;
using Daldaren.DisplayProperties;
using Daldaren.Entity.ComplexComponents;
using Daldaren.Entity.NonCoreStructure;
using Daldaren.Framing.Configuration;
using Daldaren.Framing.Configuration.Design;
using Daldaren.Framing.Model;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ModeledWall;
using Daldaren.ModeledWall.Utilities;
using Daldaren.Ram.ServiceInterfaces;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.Array;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.CommonWallJunction;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.MCADExporter;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceManager;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.Settings.Issues;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.EngineeringErrorsAndWarnings;
using Daldaren.Woodwall.Utilities;
using Daldaren.Shared.ExtensionMethods;
using Daldaren.Entity.SheetZones;
using Daldaren.Ram.ServiceInterfaces.Panel;
using Daldaren.Framing.Encloser;
using Daldaren.Buildingcode;
using Daldaren.EntityCommonWall;
using System.Linq;
using Daldaren.EntityCommonwallUtilities;
using Daldaren.Shared.ExtensionMethods;
using LormeNix.Foundation.Units;
using Daldaren.DataManagement;
using Daldaren.EntityWoodWallUtilities;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.MemberProblem;
using Daldaren.ModeledWall;
using Daldaren.ModeledWall.Utilities;
using Daldaren.PropertiesCommonWall;
using Daldaren.PropertiesWoodWall;
using Daldaren.Ram.DesignParameters;
using Daldaren.Ram.Design;
using Daldaren.Ram.ServiceInterfaces;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.Array;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.CommonWallJunction;
using Daldaren.ServiceInterfaces.Extensions;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceInterfaces.UndoRedo;
using Daldaren.ServiceManager.PanelLifting;
using Daldaren.Settings.Issues;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.EngineeringErrorsAndWarnings;
using Daldaren.Shared.GeometryMasks;
using Daldaren.Woodwall.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.ServiceInterfaces.ProductionNotes;
using Daldaren.Entity.Link_to_Entity;
using Daldaren.EntityCommonWall.Interfaces;
using Daldaren.EntityCommonWall.Utilities;
using Daldaren.LocalizedStrings;
using Daldaren.MaterialManagement.Business;
using Daldaren.MaterialManagement.BusinessInterface;
using Daldaren.MaterialManagement.Interface;
using Daldaren.ModeledTruss.Interface;
using Daldaren.Ram.DesignParameters;
using Daldaren.ServiceInterfaces.CleanupExt;
using Daldaren.ServiceInterfaces.ConstructExtensions;
using Daldaren.ServiceInterfaces.ElementExtensions;
using Daldaren.ServiceInterfaces.Extensions;
using Daldaren.ServiceInterfaces.FramingEngineering;
using Daldaren.ServiceInterfaces.PanelExtensions;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.ServiceInterfaces.UndoRedo;
using Utilities;
using Daldaren.Shared.ExtensionMethods;

namespace Daldaren.Entity
{
   internal partial class WoodWall : CommonWall, IWoodWall
   {
       public override MCADExportArgs GetMCADExportArgs()
       {
           GenerateElevationViewIdentifiers(true);
           // The base result must be a WallCollectionMCADExportArgs; any other type makes this
           // cast throw InvalidCastException before anything is exported.
           var wallMCADExportArgs = (WallCollectionMCADExportArgs)base.GetMCADExportArgs();

           // The outline primitives are collected into a low-detail group, and each of them then
           // becomes one face of the solid below.
           var wallBounds = new GroupPrimitive(EntityName, ID, Primitive.VisibilityCheckType.LowDetail);
           var componentMask = DrawingMaskCache.WoodWallOutline;
           this.AddOutlinePrimitives(ref wallBounds, componentMask, componentMask);

           var transformInv = wallMCADExportArgs.Transform.Inverse();
           var wallColor = RuntimeDrawingDataManager.GetColorLineStyle(this.ColorMask).FillColor.Color;

           var solid = new Solid3D(componentMask);
           // The foreach casts every primitive in the group to Polygon3D, so the outline mask must
           // produce only polygons; any other primitive throws here.
           foreach (Polygon3D polygon in wallBounds.Primitives)
           {
               solid.AddFace(polygon.GetPoints3D());
           }

           // The mesh is produced from the solid together with the inverse of the wall's export
           // transform, while components below receive the forward transform itself.
           wallMCADExportArgs.Mesh = MCADExportArgsUtilities.ProcessPrimitive(solid, transformInv);
           wallMCADExportArgs.Color = wallColor;

           // The plan-view junction labels are read once. GetEnds picks the labels at the wall's
           // start and end, and these are passed by ref so GetJunctionLabelMCAD can use up each
           // end label once.
           var junctionLabels = JunctionLabelUtilities.GetJunctionLabels(this.ContainingJob, this, ViewType.Plan);
           IJunctionLabel endAtWallStart;
           IJunctionLabel endAtWallEnd;
           JunctionLabelUtilities.GetEnds(this, junctionLabels, out endAtWallStart, out endAtWallEnd);

           // Each component is exported on its own. An MCADExportException is recorded against the
           // component, any other exception is recorded as InvalidMCADEntity with the wall and
           // component names, and the loop continues in both cases.
           foreach (IExportSubComponentMCAD component in Components.Filter(false, typeof(IExportSubComponentMCAD)))
           {
               try
               {
                   WallComponentMCADExportArgs componentMCADExportArgs = component.GetMCADExportArgs(wallMCADExportArgs.Transform);
                   if (component is Junction || component is OuterStudAssembly)
                   {
                       //Add If the component is of type Outer Stud Assembly or Junction component
                       string junctionLabelMCAD = GetJunctionLabelMCAD(component, junctionLabels, ref endAtWallStart, ref endAtWallEnd);
                       // For example, a component name "Outer Studs" with label "J3" becomes
                       // "Outer Studs J3". When no label is found, the name gains a trailing
                       // space.
                       componentMCADExportArgs.Name = string.Format("{0} {1}", componentMCADExportArgs.Name, junctionLabelMCAD);
                   }
                   wallMCADExportArgs.Add(componentMCADExportArgs);
               }
               catch (MCADExportException ex)
               {
                   wallMCADExportArgs.AddError((IEntity)component, ex);
               }
               catch
               {
                   wallMCADExportArgs.AddError(EntityTypeName, Label.Text, (component as IEntity).EntityTypeName, (component as IEntity).EntityName, MCADExceptionTypeEnum.InvalidMCADEntity);
               }
           }

           // Get IPanelObstruction
           if (this.Entities.Filter(false, typeof(IPanelObstruction)).Any())
           {
               // Obstructions share one container with a localized name and a fresh Guid. The
               // container is built only when at least one obstruction exists, so an empty group
               // is never exported.
               var panelObstructionArgs = new WallComponentMCADExportArgs(Strings.Text(Strings.ID.Entity_Wall_PanelObstructions), Guid.NewGuid(), null, null, null);
               foreach (IPanelObstruction panelMemberObstruction in this.Entities.Filter(false, typeof(IPanelObstruction)))
               {
                   try
                   {
                       // A failing obstruction is reported with an empty entity name, and the
                       // remaining obstructions still go into the container.
                       panelObstructionArgs.Add(panelMemberObstruction.PanelObstructionMCAD(wallMCADExportArgs.Transform));
                   }
                   catch
                   {
                       wallMCADExportArgs.AddError(EntityTypeName, Label.Text, (panelMemberObstruction as IEntity).EntityTypeName, "", MCADExceptionTypeEnum.InvalidMCADEntity);
                   }
               }
               wallMCADExportArgs.Add(panelObstructionArgs);
           }

           // Get Lifting Points
           if (this.Entities.Filter(false, typeof(ILiftingPoint)).Any())
           {
               foreach (ILiftingPoint liftingPoint in this.Entities.Filter(false, typeof(ILiftingPoint)))
               {
                   try
                   {
                       // Lifting points are added directly to the wall args rather than grouped. A
                       // lifting point that does not implement IExportSubComponentMCAD fails this
                       // cast, and the catch below reports it.
                       wallMCADExportArgs.Add(((IExportSubComponentMCAD)liftingPoint).GetMCADExportArgs(wallMCADExportArgs.Transform));
                   }
                   catch
                   {
                       wallMCADExportArgs.AddError(EntityTypeName, Label.Text, (liftingPoint as IEntity).EntityTypeName, "", MCADExceptionTypeEnum.InvalidMCADEntity);
                   }
               }
           }

           return wallMCADExportArgs;
       }

       /// <summary>
       /// Outer stud assemblies take the start label first and then the end label, each cleared
       /// once used. In component order, the first assembly gets the start label, the second gets
       /// the end label, and any later one gets an empty string. A Junction is matched through its
       /// first connection object instead. The method returns an empty string when nothing matches.
       /// </summary>
       private string GetJunctionLabelMCAD(IExportSubComponentMCAD component, List<IJunctionLabel> junctionLabels, ref IJunctionLabel endAtWallStart, ref IJunctionLabel endAtWallEnd)
       {
           string junction = string.Empty;
           if (component is OuterStudAssembly)
           {
               if (endAtWallStart != null)
               {
                   junction = endAtWallStart.Label.Text;
                   endAtWallStart = null;
               }
               else if (endAtWallEnd != null)
               {
                   junction = endAtWallEnd.Label.Text;
                   endAtWallEnd = null;
               }
           }
           else if (component is Junction)
           {
               // Only the first connection object is considered. A junction with none, or with a
               // missing supporter or supported entity, gets no label.
               ConnectionObject objec = (component as Junction).ConnectionObjects.FirstOrDefault();

               if (objec != null && objec.Supporter != null && objec.Supported != null)
               {
                   // Both ends are cast to IWall, so a non-wall end throws here; during export
                   // this is caught by the general catch in GetMCADExportArgs. The defining point
                   // is compared with == on PointF, so a label matches only on exactly equal
                   // coordinates, and the first match wins.
                   PointF definingPt = ((PointF)JunctionLabelUtilities.DefiningPoint((IWall)objec.Supporter, (IWall)objec.Supported));
                   foreach (IJunctionLabel label in junctionLabels)
                   {
                       if (label.DefiningPoint == definingPt)
                       {
                           junction = label.Label.Text;
                           break;
                       }
                   }
               }
           }


           return junction;
       }

       public List<Daldaren.Woodwall.Utilities.Region2D> BeamRegions
       {
           get
           {
               // A new list is built on every get, with one region for each BeamPocket that
               // Filter(true) returns.
               List<Daldaren.Woodwall.Utilities.Region2D> Beamregions = new List<Daldaren.Woodwall.Utilities.Region2D>();

               foreach (BeamPocket pocket in Entities.Filter<BeamPocket>(true))
               {
                   Beamregions.Add(pocket.BeamRegion);
               }

               return Beamregions;
           }
       }

       public ContactSurfaceCollection GetAdditionalContactSurfaces
       {
           get
           {
               // Without automatic brickwork there are no additional surfaces, and null is
               // returned instead of an empty collection.
               if (this.AutoBrickwork == null)
               {
                   return null;
               }
               ContactSurfaceCollection contactSurfaceCollection = new ContactSurfaceCollection();
               // Every Polygon3D in the brickwork's 3D drawing buffer becomes a candidate surface.
               // Surfaces with too few points are dropped before their faces are classified.
               foreach (Polygon3D polygon3D in ((IDraw)this.AutoBrickwork).GetDrawingBuffer(ViewType.Model3D, DrawingBufferArgs.Default).GetAllPrimitivesOfType<Polygon3D>(true).ToList<Polygon3D>())
               {
                   ContactSurface surface = new ContactSurface(polygon3D.GetPoints3D());
                   if (!surface.ContainsInsufficientPoints(false))
                       contactSurfaceCollection.Add(surface);
               }
               this.AssignContactFaceTypesToSurfaces(contactSurfaceCollection);
               return (ContactSurfaceCollection)contactSurfaceCollection;
           }
       }

       /// <summary>
       /// Classification runs in two passes. First, vertical surfaces parallel to the wall's
       /// reference plane become primary surfaces, marked Right when they are coincident with the
       /// cladding plane and Left otherwise. Vertical surfaces that are not parallel become Both
       /// and are not used as primaries. Second, every non-vertical surface is tested against the
       /// primaries to decide between Top and Bottom.
       /// </summary>
       private void AssignContactFaceTypesToSurfaces(ContactSurfaceCollection additionalSurfaces)
       {
           List<ContactSurface> primarySurfaces = new List<ContactSurface>();
           List<ContactSurface> secondarySurfaces = new List<ContactSurface>();


           // First create a list of the primary surfaces that our brickwork contacts

           // These have been provided by the wall
           Plane3D leftFacePlane = RefSegment.VerticalPlane();
           Plane3D rightFacePlane = CladdingLine.CreateVerticalPlane();

           foreach (ContactSurface surface in additionalSurfaces)
           {
               // Surface is vertical

               if (surface.Plane.IsVertical()) // then it is either a left or right face type
               {

                   // Get Paralell Planes
                   if (((Vector3D)surface.Plane).IsParallelTo((Vector3D)leftFacePlane))
                   {
                       primarySurfaces.Add(surface);


                       if (surface.Plane.IsCoincident(rightFacePlane))
                           surface.Face = ContactFaceType.Right;
                       else
                           surface.Face = ContactFaceType.Left;
                   }
                   // Add as both left and right
                   else
                   {
                       surface.Face = ContactFaceType.Both;
                   }

               }
               else // else it is another surface face type like a bottom or a top
               { // now we test them against the points that the face plane is touching, if any exist then we know what face type then to assign
                   // Non-vertical surfaces get no face type in this pass; they wait until all
                   // primary surfaces are known.
                   secondarySurfaces.Add(surface);
               }
           }


           // A secondary surface that has no edge parallel to the wall, or that touches no primary
           // surface, keeps whatever Face value it already had.
           foreach (ContactSurface surface in secondarySurfaces)
           {
               // now get a 3D line that is parallel to our wall
               LineSeg3D lineExample = null;
               // The walk starts with previousVertice set to the first vertex, so the first
               // iteration compares that vertex with itself and is skipped. Only edges between
               // consecutive vertices are tried, not the closing edge from the last vertex back to
               // the first.
               Point3D previousVertice = surface.Vertices[0];
               foreach (Point3D vertice in surface.Vertices)
               {
                   if (vertice != previousVertice)
                   {
                       LineSeg3D line3D = new LineSeg3D(previousVertice, vertice);
                       // Edges are compared in plan, so an edge counts as parallel to the wall if
                       // its 2D projection is parallel to RefSegment, whatever its slope.
                       if (line3D.LineSeg2D().IsParallel(this.RefSegment))
                       {
                           lineExample = line3D;
                           break;
                       }
                   }
                   previousVertice = vertice;
               }
               // once we have a 3D liner for reference generate two 3D points on a plane either above or below our line
              if (lineExample != null)
              {
                   Point3D lineMidpoint = lineExample.MidPoint;
                   // then test it against the primary serfaces above
                   Point3D[] tempPointAbove = new Point3D[] { new Point3D(lineMidpoint.X, lineMidpoint.Y, lineMidpoint.Z - Daldaren.Shared.Units.TolInchQuarterInchToInternal)};
                   // Despite their names, tempPointAbove sits TolInchQuarterInchToInternal below
                   // the edge midpoint and tempPointBelow sits the same distance above it.
                   Point3D[] tempPointBelow = new Point3D[] { new Point3D(lineMidpoint.X, lineMidpoint.Y, lineMidpoint.Z + Daldaren.Shared.Units.TolInchQuarterInchToInternal)};
                   foreach (ContactSurface primarySurface in primarySurfaces)
                   {
                       // For each primary surface, the lower point is tried first and gives
                       // Bottom, then the upper point gives Top. The first primary surface that
                       // contains either point decides the face.
                       if (primarySurface.ArePointsOnSurface(
                                    primarySurface.Plane,
                                    Daldaren.Shared.Units.ToleranceDistance,
                                    Daldaren.Shared.Units.ToleranceDistance,
                                    tempPointAbove))
                       {
                           surface.Face = ContactFaceType.Bottom;
                           break;
                       }
                       else if (primarySurface.ArePointsOnSurface(
                                    primarySurface.Plane,
                                    Daldaren.Shared.Units.ToleranceDistance,
                                    Daldaren.Shared.Units.ToleranceDistance,
                                    tempPointBelow))
                       {
                           surface.Face = ContactFaceType.Top;
                           break;
                       }
                   }//next surface
              }
           }
       }
       
       public ContactSurfaceCollection GetCombinedContactSurfaces
       {
           get
           {
               // Without brickwork, the wall's own ContactSurfaces are returned as they are, not
               // copied.
               if (!this.HasAdditionalContactSurfaces)
                   return (ContactSurfaceCollection)(ContactSurfaceCollection)ContactSurfaces;
               // The new collection starts with the brickwork surfaces and then has the wall's own
               // surfaces appended, so additional surfaces come first in the combined order.
               ContactSurfaceCollection contactSurfaceCollection = new ContactSurfaceCollection(this.GetAdditionalContactSurfaces);
               foreach (ContactSurface contactSurface in ContactSurfaces)
                   contactSurfaceCollection.Add(contactSurface);
               return (ContactSurfaceCollection)contactSurfaceCollection;
           }
       }

       public bool HasAdditionalContactSurfaces
       {
           get
           {
               if ((this.AutoBrickwork != null))
                   return true;
               else return false;               
           }
       }

       /// <summary>
       /// The search is lazy: each connector on the containing level is tested only as the caller
       /// enumerates. A connector is yielded when its plan point lies inside the wall's plan
       /// polygon and its Z lies between BottomHeight and TopHeight within ToleranceDistance.
       /// </summary>
       public IEnumerable<IConnectorGeom> GetAllConnectorsWithinBounds()
       {
           EntityCollection allConnectorsInJob = this.ContainingLevel.GetAllEntitiesOfType(typeof(IConnectorGeom), true);
           foreach (IConnectorGeom connector in allConnectorsInJob)
           {
               if (EntityPlanPolygon.IsPointInside(connector.Location.Point2D()) &&
                   connector.Location.Z.IsBetween(this.BottomHeight, this.TopHeight, Daldaren.Shared.Units.ToleranceDistance))
               {
                   yield return connector;
               }
           }
       }

       public float GetActualWeight()
       {
           float weight = 0;

           // The connector query is materialised into a list first, so the level scan runs fully
           // before any weights are summed.
           List<IConnectorGeom> connectors = new List<IConnectorGeom>(this.GetAllConnectorsWithinBounds());
           foreach (IExposesWeight exposesWeight in this.InternalEntities.Filter(true, typeof(IExposesWeight)))
           {
               weight += exposesWeight.GetActualWeight();
           }

           foreach (IConnectorGeom connector in connectors)
           {
               // Every connector found within the bounds must implement IExposesWeight, or this
               // cast throws. For example, internal parts weighing 40 and 25 plus one connector
               // weighing 2 give 67.
               weight += ((IExposesWeight)connector).GetActualWeight();
           }

           return weight;
       }

       public Daldaren.Geometry.Point3D CalculateCenterOfGravity()
       {
           // Walls that do not qualify for lifting points get null, which is different from the
           // default point returned when the total weight is zero.
           if (this.CheckToQualifyToHaveLiftingPoints())
           {
               float actualWeight = GetActualWeight();
               float weightOfAllChildren = 0f;
               float centerXofAll = 0f;
               float centerYofAll = 0f;
               float centerZofAll = 0f;
               // Get all the IExposes weigh entities and calculate the center point from each entity and the weight from them 
               foreach (IEntity entity in (IEnumerable<IEntity>)new EntityCollection(this.InternalEntities).GetAllEntitiesOfType(typeof(IExposesWeight), true))
               {
                   PrimitiveBuffer buffer = ((IDraw)entity).GetDrawingBuffer(ViewType.Model3D, DrawingBufferArgs.Default);
                   float weight = ((IExposesWeight)entity).GetActualWeight();
                   // Parts whose weight is within tolerance of zero are skipped, so they add
                   // nothing to the weighted sums. The mean of the primitive centres is taken as
                   // the entity's centre and adds once, times the entity's full weight.
                   if (!weight.IsZero(Daldaren.Shared.Units.ToleranceMass))
                   {
                       float sumX = 0f, sumY = 0f, sumZ = 0f;
                       int centreCount = 0;
                       foreach (Primitive primitive in buffer)
                       {
                           Daldaren.Geometry.Point3D point3D = PanelLiftingUtility.FindCenterFromPrimitive(primitive);
                           if (point3D != (Daldaren.Geometry.Point3D)null)
                           {
                               sumX += point3D.X;
                               sumY += point3D.Y;
                               sumZ += point3D.Z;
                               centreCount++;
                           }
                       }
                       if (centreCount > 0)
                       {
                           weightOfAllChildren += weight;
                           // For example, a part weighing 10 centred at x = 0 and a part weighing
                           // 30 centred at x = 4 give (0·10 + 4·30) / 40 = 3.
                           centerXofAll += sumX / centreCount * weight;
                           centerYofAll += sumY / centreCount * weight;
                           centerZofAll += sumZ / centreCount * weight;
                       }
                   }
               }
               // When the summed weight is within ToleranceMass of zero, a default Point3D is
               // returned instead of dividing by that total.
               if (!weightOfAllChildren.IsNotZero(Daldaren.Shared.Units.ToleranceMass))
                   return new Daldaren.Geometry.Point3D();
               return new Daldaren.Geometry.Point3D(centerXofAll / weightOfAllChildren, centerYofAll / weightOfAllChildren, centerZofAll / weightOfAllChildren);
           }
           else
               return (Daldaren.Geometry.Point3D)null;
       }

       public void AddPanelLiftingEntity(IPanelLiftingEntity entity)
       {
           // Centre-of-gravity entities keep their plan-projection Center and also get the
           // matching elevation point before being added, so both coordinate forms are stored on
           // the entity.
           if (entity is ICenterOfGravity centerOfGravity)
           {
               Daldaren.Geometry.Point3D matchingPoint = centerOfGravity.Center;
               centerOfGravity.ElevationCentrePoint = this.TranformProjectionPointToElevation(matchingPoint);
           }

           AddEntity((IEntity)entity);
       }

       public void DisassociateBlock(IEntity entity)
       {
           this.RemoveEntity(entity);
       }
       /// <summary>
       /// The plan X and Y are reversed through PlanViewTransformer to find the position along the
       /// wall; the second coordinate of that result is discarded. X is mirrored when the wall
       /// starts at its right end, and the elevation height is Z minus LevelHeight. For example, Z
       /// = 130 with LevelHeight = 10 gives 120.
       /// </summary>
       public Daldaren.Geometry.FPoint TranformProjectionPointToElevation(Daldaren.Geometry.Point3D point)
       {
           Daldaren.Geometry.FPoint fPoint = new Daldaren.Geometry.FPoint(point.X, point.Y);
           Daldaren.Geometry.FPoint elevatoinPoint = (Daldaren.Geometry.FPoint)this.PlanViewTransformer.Reverse((PointF)fPoint);
           return new Daldaren.Geometry.FPoint( (this.StartsAtRightEnd ? this.MirrorElevation(elevatoinPoint.X) : elevatoinPoint.X), (point.Z - this.LevelHeight));
       }

       /// <summary>
       /// This is the reverse of TranformProjectionPointToElevation. The input's X runs along the
       /// wall, its Z feeds the second plan coordinate before Move, and its Y is the height.
       /// Mirroring happens before Move, and LevelHeight is added back, so height 120 with
       /// LevelHeight 10 becomes Z = 130.
       /// </summary>
       public Daldaren.Geometry.Point3D TranformElevationPointToProjection(Daldaren.Geometry.Point3D point)
       {
           Daldaren.Geometry.FPoint fPoint = new Daldaren.Geometry.FPoint((this.StartsAtRightEnd ? this.MirrorElevation(point.X) : point.X), point.Z);
           Daldaren.Geometry.FPoint planeStyle = (Daldaren.Geometry.FPoint)this.PlanViewTransformer.Move((PointF)fPoint);
           return new Daldaren.Geometry.Point3D(planeStyle, point.Y + this.LevelHeight);
       }

       public void ClearLiftingPointData()
       {
           // Lifting entities are found with GetAllEntitiesOfType(…, false) and each one is
           // removed through RemoveEntity.
           foreach (IPanelLiftingEntity entity in this.Entities.GetAllEntitiesOfType(typeof(IPanelLiftingEntity), false))
               RemoveEntity((IEntity)entity);
       }
    }
}
