using System;
using System.Collections.Generic;
using System.Linq;

using Daldaren.FabricatedItems.Interfaces;
using Daldaren.Foundation.Units;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;
using LormeNix.Settings;

namespace Daldaren.Entity
{
   /// <summary>
   /// Factory to create a FakeSheathing object.
   /// </summary>
   public class FakeSheathingFactory
   {
      /// <summary>
      /// Create a new interior wall fake sheathing input entity.
      /// </summary>
      /// <param name="inThickness">sheathing thickness.</param>
      /// <returns>FakeSheathing interface</returns>
      public static IFakeSheathing NewInstance(float inThickness)
      {
         return new FakeSheathing(inThickness);
      }
   }

   /// <summary>
   /// Fake sheathing input entity. This entity won't be used in a wall design.
   /// It is currently being used to provide the drawing of the wall's sheating
   /// when the secondary sheathing is on.
   /// </summary>
   [Serializable]
   internal class FakeSheathing: EntityBase, IFakeSheathing
   {
      /// <summary>
      /// The sheathing thickness.
      /// </summary>
      private float thickness;

      /// <summary>
      /// The immediate prior sheathing thickness.
      /// </summary>
      private float prevThickness;

      /// <summary>
      /// The current sheathing thickness.
      /// </summary>
      public float Thickness
      {
         get { return thickness; }
      }

      /// <summary>
      /// Get the immediate prior sheathing thickness.
      /// </summary>
      public float PrevThickness
      {
         get { return prevThickness; }
      }

      /// <summary>
      /// Update the sheathing thickness.
      /// </summary>
      /// <param name="inThickness">Updated sheathing thickness.</param>
      public void UpdateThickness(float inThickness)
      {
         // Keeps the previous value so callers can compare old and new thickness; calling this
         // twice with the same value makes both equal.
         prevThickness = thickness;
         thickness = inThickness;
      }

      /// <summary>
      /// Default constructor.
      /// </summary>
      protected FakeSheathing()
      {
      }

      /// <summary>
      /// Create a new interior wall fake sheathing input entity.
      /// </summary>
      /// <param name="inThickness">sheathing thickness.</param>
      public FakeSheathing(float inThickness)
      {
         // A new entity starts with no change history, so the previous thickness equals the
         // current one.
         thickness = inThickness;
         prevThickness = inThickness;
      }

      /// <summary>
      /// Copy constructor.
      /// </summary>
      /// <param name="source">FakeSheathing being copied.</param>
      protected FakeSheathing(FakeSheathing source) : base(source)
      {
         this.thickness = source.thickness;
         this.prevThickness = source.prevThickness;
      }

      #region SERIALIZATION

      /// <summary>
      /// Fields are filled from the serialization stream by the helper and not by the base
      /// constructor chain.
      /// </summary>
      private FakeSheathing(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      {
         Serialization.SerializeHelper.DataIn(this, info, context);
      }

      #endregion

      #region IEntity Members

      /// <summary>
      /// Overloaded ICloneable Interface method; returns a copy of the object.
      /// </summary>
      /// <returns>copy of IEntity</returns>
      public IEntity CreateCopy()
      {
         return new FakeSheathing(this);
      }

      /// <summary>
      /// Get the parent wall.
      /// </summary>
      public IWall ParentWall
      {
         get { return FindParent<IWall>(); }
      }

      /// <summary>
      /// Overloaded property - gets the product/instance name of the entity.
      /// </summary>
      public override string EntityName
      {
         get
         {
            IWall wall = this.ParentWall;

            if (wall != null)
            {
               // Without a parent wall, only the type name is returned.
               return string.Format("{0} {1}", this.EntityTypeName, wall.EntityName);
            }

            return this.EntityTypeName;
         }
      }

      /// <summary>
      /// Overloaded property - gets the entity type name of FakeSheathing.
      /// </summary>
      public override string EntityTypeName
      {
         get { return "Fake Sheathing"; }
      }

      /// <summary>
      /// Register the primitive mask enums used in this entity.
      /// </summary>
      public override bool RegisterLocalMaskEnums()
      {
         return false;
      }

      /// <summary>
      /// Not part of this wall's design.
      /// </summary>
      public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
      {
         // Custom detail views share one read-only empty buffer rather than getting a new one each
         // time.
         if (viewType == ViewType.CustomDetail)
         {
            return DrawingBuffer.ReadonlySingleton;
         }

         DrawingBuffer drawingBuffer = new DrawingBuffer();

         // Elevation, detail and any other view still return a group, but it holds no primitives.
         GroupPrimitive gp = new GroupPrimitive(this.ID, Primitive.VisibilityCheckType.Mask);

         switch (viewType)
         {
            case ViewType.Plan:
               AddPlanPrimitives(gp);
               break;
            case ViewType.Framing:
            case ViewType.MemberCutLayout:
               AddProjectionPrimitives(gp);
               break;
            case ViewType.Elevation:
               break;
            case ViewType.Detail:
               break;
         }
         // Sets the group's mask from the primitives added above, so it must run after they are
         // added.
         gp.SetMaskFromPrimitives();
         drawingBuffer.Add(gp);

         return drawingBuffer;
      }

      private Mask SecondarySheathingVisibilityMask
      {
         get
         {
            if (ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking))
            {
               // With panel stacking on, visibility depends only on whether the parent wall is
               // stacked; otherwise it depends on load bearing and field framing. Both branches
               // cast the parent wall, so a null or differently typed parent throws here.
               return (((IStackable)this.ParentWall).IsStacked) ?
                  DrawingMaskCache.StackedSheetZone : DrawingMaskCache.UnStackedSheetZone;
            }
            return DrawingMaskCache.SheetZoneVisibility(((ISimpleWall)this.ParentWall).IsLoadBearing, ((IWoodWall)this.ParentWall).IsFieldFramed);
         }
      }

      private void AddPlanPrimitives(GroupPrimitive gp)
      {
         PolygonN PlanPaintArea = new PolygonN(this.PlanPolygon);
         PolyLine item = new PolyLine(this.SecondarySheathingVisibilityMask, PlanPaintArea);
         // A locked parent wall is shown in the locked member color in place of the sheet zone
         // color.
         item.ColorMask = item.FillMask = ((ISimpleWall)ParentWall).IsLocked ? DrawingMaskCache.WoodWallMemberLocked : DrawingMaskCache.SheetZonePlanColor(Attachment.None);
         item.DrawOrderHint = Primitive.DrawingOrderHint.Decking;
         gp.Primitives.Add(item);
         gp.DrawOrderHint = Primitive.DrawingOrderHint.Decking;
      }

      private void AddProjectionPrimitives(GroupPrimitive gp)
      {
         Mask mask1 = this.SecondarySheathingVisibilityMask;
         Mask mask2 = DrawingMaskCache.Wall(((ISimpleWall)this.ParentWall).IsLoadBearing, ((IWoodWall)this.ParentWall).IsFieldFramed);
         ContactSurfaceCollection contactUpSurfaces = this.ContactSurfaces;
         // Each contact surface becomes one face of a single solid; the surfaces are recomputed
         // from the parent wall on every read of the property.
         if (contactUpSurfaces != null)
         {
            Solid3D item = new Solid3D(mask1, mask2);
            foreach (ContactSurface contactUpSurface in contactUpSurfaces)
            {
               List<Point3D> vertices = new List<Point3D>();
               for (int index = 0; index < contactUpSurface.Length; ++index)
                  vertices.Add(new Point3D(contactUpSurface[index].X, contactUpSurface[index].Y, contactUpSurface[index].Z));
               item.AddFace(vertices);
            }
            gp.Primitives.Add(item);
         }
      }

      public virtual PrimitiveBuffer GetBottomPlateViewDrawingBuffer()
      {
         return new PrimitiveBuffer();
      }

      bool IStructural.CanProvideExternalCeilingSupport
      {
         get
         {
            return false;
         }
      }

      /// <summary>
      /// Get the label.
      /// </summary>
      /// <returns>The label product name.</returns>
      public string GetLabel()
      {
         return LabelProductName;
      }

      /// <summary>
      /// Gets the contact surfaces for this entity.
      /// </summary>
      public ContactSurfaceCollection ContactSurfaces
      {
         // Computed again on each call and never cached, so it always follows the parent wall's
         // current geometry and thickness.
         get { return CalcContactSurfaces(); }
      }

      /// <summary>
      /// Get the contact surfaces for this entity.
      /// </summary>
      private ContactSurfaceCollection CalcContactSurfaces()
      {
         ContactSurface outerSurface;
         ContactSurface innerSurface;

         // The side faces are built from the outer and inner surfaces before the outer surface is
         // reversed, so the outer surface must still be in its original order when they are built.
         GetOuterAndInnerContactSurfaces(out outerSurface, out innerSurface);

         ContactSurfaceCollection contactSurfaces = GetTopBottomStartEndSurfaces(outerSurface, innerSurface);
         AddOuterAndInnerContactSurfaces(ref contactSurfaces, outerSurface, innerSurface);

         return contactSurfaces;
      }

      /// <summary>
      /// Get the top, bottom, and end contact surfaces.
      /// </summary>
      /// <param name="outerSurface">Outer contact surface.</param>
      /// <param name="innerSurface">Inner contact surface.</param>
      /// <returns>Top, bottom and end contact surfaces collection.</returns>
      private ContactSurfaceCollection GetTopBottomStartEndSurfaces(ContactSurface outerSurface, ContactSurface innerSurface)
      {
         ContactSurfaceCollection contactSurfaces = new ContactSurfaceCollection();
         int length = outerSurface.Length;

         // Add the top, bottom, and ends surfaces.
         if (innerSurface.Length == length)
         {
            for (int i = 0; i < length; i++)
            {
               // Wraps the last vertex back to 0 so the closing edge of the outline also gets a
               // side face; a 4-point outline yields 4 faces (0-1, 1-2, 2-3, 3-0).
               int j = ((i < (length - 1)) ? (i + 1) : 0);
               Point3DArray contactVertices = new Point3DArray();
               // Each side quad pairs inner vertex i with outer vertex i, so both surfaces must
               // list their points in the same order; the length check above skips all side faces
               // when duplicate removal left the two surfaces with different counts.
               Point3D innerA = innerSurface[i];
               Point3D innerB = innerSurface[j];
               Point3D outerA = outerSurface[i];
               Point3D outerB = outerSurface[j];

               // Vertices go inner A, inner B, outer B, outer A so the quad is a closed loop
               // without crossing edges, and its winding sets the plane normal tested below.
               contactVertices.Add(innerA);
               contactVertices.Add(innerB);
               contactVertices.Add(outerB);
               contactVertices.Add(outerA);
               ContactSurface contactSurface = new ContactSurface(contactVertices);

               LineSeg3D lineSeg3D = new LineSeg3D(innerA, innerB);
               // A vertical inner edge means the face runs up a wall end; otherwise the sign of
               // the plane's Z component separates faces pointing up (top) from faces pointing
               // down (bottom).
               if (lineSeg3D.IsVertical())
               {
                  contactSurface.Face = ContactFaceType.Ends;
                  contactSurface.Weight = 0;
               }
               else if (contactSurface.Plane.C > 0)
               {
                  contactSurface.Face = ContactFaceType.Top;
                  contactSurface.Weight = 7;
               }
               else
               {
                  contactSurface.Face = ContactFaceType.Bottom;
                  contactSurface.Weight = -8;
               }
               contactSurfaces.Add(contactSurface);
            }
         }
         return contactSurfaces;
      }

      /// <summary>
      /// Get the outer and inner contact surfaces.
      /// </summary>
      /// <param name="outerSurface">Outer contact surface.</param>
      /// <param name="innerSurface">Inner contact surface.</param>
      private void GetOuterAndInnerContactSurfaces(out ContactSurface outerSurface, out ContactSurface innerSurface)
      {
         PlanViewTransformer transform = ((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer;
         PolygonN elevPoly = new PolygonN(this.ParentWall.GetWallFabricationPolygon(0));
         bool clockwise = elevPoly.IsClockwise();
         // Puts the elevation outline into one winding order that depends on which end the wall
         // starts at, so surfaces built from it wind consistently whichever way the wall was
         // drawn.
         if (((IElevationViewCommonWall)this.ParentWall).StartsAtRightEnd == clockwise)
         {
            elevPoly.Reverse();
         }

         // The plan polygon's points come from CalcPlanPolygon: 0 and 1 are the sheathing segment,
         // 3 and 2 are those points projected onto the secondary line.
         LineSeg outerLine = new LineSeg(this.PlanPolygon[3], this.PlanPolygon[2]);
         LineSeg innerLine = new LineSeg(this.PlanPolygon[0], this.PlanPolygon[1]);
         // The plan outer line maps to the elevation "inner" line and the plan inner line to the
         // elevation "outer" line; the Y values passed below follow this pairing, so changing one
         // side alone swaps the faces.
         LineSeg elevInnerLine = transform.Reverse(outerLine);
         LineSeg elevOuterLine = transform.Reverse(innerLine);

         Point3DArray outerPoints;
         Point3DArray innerPoints;
         // Only the Y of the first point of each mapped line is used as that face's depth, which
         // assumes each line has a constant Y after the reverse transform.
         GetSurfacePoints(elevOuterLine[0].Y, elevInnerLine[0].Y, elevPoly, transform, out outerPoints, out innerPoints);

         // An empty point list gives an empty surface instead of failing, and every later step
         // skips empty or too-short surfaces.
         if (outerPoints.Count > 0)
         {
            outerSurface = new ContactSurface(outerPoints);
         }
         else
         {
            outerSurface = new ContactSurface(0);
         }

         if (innerPoints.Count > 0)
         {
            innerSurface = new ContactSurface(innerPoints);
         }
         else
         {
            innerSurface = new ContactSurface(0);
         }
      }

      /// <summary>
      /// Get the outer and inner surface points.
      /// </summary>
      /// <param name="outerY">outer Y coordinate.</param>
      /// <param name="innerY">inner Y coordinate.</param>
      /// <param name="elevPoly">Elevation polygon.</param>
      /// <param name="transform">Plan view transformer.</param>
      /// <param name="outerSurfacePts">Returned outer surface points.</param>
      /// <param name="innerSurfacePts">Returned inner surface points.</param>
      private void GetSurfacePoints(float outerY, float innerY, PolygonN elevPoly, PlanViewTransformer transform, out Point3DArray outerSurfacePts, out Point3DArray innerSurfacePts)
      {
         outerSurfacePts = new Point3DArray();
         innerSurfacePts = new Point3DArray();
         Point3D lastOuterSurface = null;
         Point3D lastInnerSurface = null;
         // The same level height is used for both faces, so the inner and outer points for each
         // outline vertex share one Z.
         float levelHeight = ((CommonWall)this.ParentWall).LevelHeight;
         for (int i = 0; i < elevPoly.NumPoints; ++i)
         {
            // Elevation Y is a height above the level, so the level height is added to get an
            // absolute Z before moving the point into plan space.
            Point3D transformedOuterPt = transform.Move(new Point3D(elevPoly[i].X, outerY, elevPoly[i].Y + levelHeight));
            // Drops a point equal to the one just before it, so repeated outline corners do not
            // make zero-length edges; a repeat that is not adjacent is kept.
            if (lastOuterSurface == null || transformedOuterPt != lastOuterSurface)
            {
               outerSurfacePts.Add(transformedOuterPt);
            }
            lastOuterSurface = transformedOuterPt;

            Point3D transformedInnerPt = transform.Move(new Point3D(elevPoly[i].X, innerY, elevPoly[i].Y + levelHeight));
            if (lastInnerSurface == null || transformedInnerPt != lastInnerSurface)
            {
               innerSurfacePts.Add(transformedInnerPt);
            }
            lastInnerSurface = transformedInnerPt;
         }
      }

      /// <summary>
      /// Add the outer and inner contact surfaces.
      /// </summary>
      /// <param name="surfaces">Contact surface collection to add to.</param>
      /// <param name="outerSurface">Outer contact surface.</param>
      /// <param name="innerSurface">Inner contact surface.</param>
      private void AddOuterAndInnerContactSurfaces(ref ContactSurfaceCollection surfaces, ContactSurface outerSurface, ContactSurface innerSurface)
      {
         // Outer Surface.
         if (outerSurface.Length > 2)
         {
            Point3DArray verts = outerSurface.Vertices;
            Point3DArray reverseVerts = new Point3DArray();
            // The outer surface is built in the same vertex order as the inner one, so reversing
            // it flips its winding and makes its plane face the opposite way from the interior
            // face.
            for (int i = verts.Count - 1; i >= 0; --i)
            {
               reverseVerts.Add(verts[i]);
            }

            ContactSurface extContactSurface = new ContactSurface(reverseVerts);
            extContactSurface.Face = ContactFaceType.Exterior;
            extContactSurface.Weight = -3;
            surfaces.Add(extContactSurface);
         }

         // Inner Surface.
         if (innerSurface.Length > 2)
         {
            innerSurface.Face = ContactFaceType.Interior;
            innerSurface.Weight = 4;
            surfaces.Add(innerSurface);
         }
      }

      /// <summary>
      /// Gets the weight.
      /// </summary>
      public int Weight()
      {
         return 0;
      }

      /// <summary>
      /// Gets the earthed.
      /// </summary>
      public bool Earthed
      {
         get { return false; }
      }

      #endregion

      #region IIsolatedWallMemeber Members

      #region Private Members

      /// <summary>
      /// Calculate the 4-sided polygon of the plan view.
      /// </summary>
      private PolygonN CalcPlanPolygon()
      {
         PolygonN polygon = new PolygonN();

         polygon.AddPoint(this.ParentWall.SecondarySheathingSeg[0]);
         polygon.AddPoint(this.ParentWall.SecondarySheathingSeg[1]);
         // Points 2 and 3 are added in reverse order, so the four corners go around the quad
         // instead of crossing it.
         polygon.AddPoint(((ISimpleWall)this.ParentWall).SecondaryLine.Project(this.ParentWall.SecondarySheathingSeg[1]));
         polygon.AddPoint(((ISimpleWall)this.ParentWall).SecondaryLine.Project(this.ParentWall.SecondarySheathingSeg[0]));

         return polygon;
      }

      #endregion

      /// <summary>
      /// Gets the plan view polygon of the Fake Sheathing (Parent Wall - Projected Back).
      /// </summary>
      public Daldaren.Geometry.PolygonN PlanPolygon
      {
         get { return CalcPlanPolygon(); }
      }

      /// <summary>
      /// Gets the top height of the fake sheathing.
      /// </summary>
      public float TopHeight
      {
         get
         {
            // Elevation heights are relative to the level, so the level height is added to give an
            // absolute height.
            float top = ((ISimpleWall)this.ParentWall).GetWallElevPolygon(0).Top();
            return top + ((CommonWall)this.ParentWall).LevelHeight;
         }
      }

      /// <summary>
      /// Gets the bottom height of the fake sheathing.
      /// </summary>
      public float BottomHeight
      {
         get
         {
            float top = ((ISimpleWall)this.ParentWall).GetWallElevPolygon(0).Bottom();
            return top + ((CommonWall)this.ParentWall).LevelHeight;
         }
      }

      /// <summary>
      /// The top edge of the fake sheathing.
      /// </summary>
      public LineSeg3D ReferenceEdge
      {
         get
         {
            LineSeg lineseg = this.ParentWall.SecondarySheathingSeg;
            float topY = this.TopHeight;
            // The edge is the sheathing segment raised to the wall's top height.
            return new LineSeg3D(new Point3D(lineseg[0], topY), new Point3D(lineseg[1], topY));
         }
      }

      #endregion

      #region IStructural Members

      public StructuralType StructureType
      {
         get
         {
            return StructuralType.FakeSheathing;
         }
      }

      public StructuralSubTypeFlag StructureSubTypeFlags
      {
         get
         {
            return StructuralSubTypeFlag.Sheathing;
         }
      }

      public IAllowTrussInput AutoEndTrussInputEntity
      {
         get
         {
            return null;
         }
      }

      /// <summary>
      /// This method does not do anything.
      /// </summary>
      public bool BreakConnIntoIslands(Point3D[] poly, ContactSurface breakingFace,
         IStructural otherStructural, ContactSurface otherFace, out List<IslandData> islands)
      {
         // Produces no islands, so callers get false and a null list.
         islands = null;
         return false;
      }

      /// <summary>
      /// Property - gets the personality of this member.
      /// </summary>
      public Personality GetMyPersonality
      {
         get
         {
            return Personality.Topologic;
         }
      }

      /// <summary>
      /// Gets the personality with reference to another entity.
      /// For this class simply return the personality.
      /// </summary>
      /// <param name="otherEntity">The other entity'.</param>
      Personality IStructural.GetMyPersonalityWithRefernceToEntity(IEntity otherEntity)
      {
         return GetMyPersonality;
      }

      /// <summary>
      /// Property - gets whether or not the member is structural.
      /// </summary>
      public bool IsStructural
      {
         get { return false; }
      }

      #endregion

      #region IMaterial Members

      /// <summary>
      /// Gets the material.
      /// </summary>
      public IMaterial GetMaterial()
      {
         return null;
      }

      #endregion
   }
}
