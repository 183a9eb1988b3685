/*
 * Shows a single wall member that is still a template as translucent blobs in elevation view, and
 * turns it into a real wall member when asked. The template's fabricated simulator polygons drive
 * drawing, hit testing, the bounding box and the used regions. FabricateMembers stores the
 * primary-side flag in a field that CreateSingleMember reads later, so it must run first. It
 * shifts the template's reference line by the material width according to justification and member
 * reference side. It mirrors the lines for walls that start at the right end, trims the member
 * between the matching top and bottom lines, and adds it to the parent. The parent is expected to
 * be a CustomComponent and entity container with an IWoodWall ancestor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Member;
using LormeNix.Settings;
using Daldaren.Common;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Member;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.DisplayProperties;
using Daldaren.Materials;
using Daldaren.Woodwall.Utilities;
using LormeNix.BuildingCode;
using LormeNix.Material.ModelAccess;

namespace Daldaren.Entity
{
   [Serializable]
   public class CustomComponentSingleMember : EntityBase, IDraw, ISelectable, IPersist, ISerializable, ICustomComponentElevationBlob
   {
      /// <summary>
      /// Read straight from the template's component properties, so it works even when those
      /// properties are not the single member type.
      /// </summary>
      public string MemberName => templateBeingBuilt.ComponentProperties.ComponentName;

      /// <summary>
      /// The as-cast gives null when the template holds another properties type, and every member
      /// that dereferences Properties would then throw.
      /// </summary>
      private CustomComponentSingleMemberProperties Properties
      {
         get
         {
            return templateBeingBuilt.ComponentProperties as CustomComponentSingleMemberProperties;
         }
      }
      /// <summary>
      /// Only the public constructor assigns this; the parameterless constructor leaves it null.
      /// </summary>
      private readonly ComponentTemplateSingleMember templateBeingBuilt;
      /// <summary>
      /// Looked up through the parent chain on every access rather than cached, so it follows
      /// reparenting but costs a walk each time.
      /// </summary>
      private IWoodWall ParentWall { get { return FindParent<IWoodWall>(); } }
      /// <summary>
      /// Gathers all four corners of every fabricated polygon and takes their bounding box; e.g.
      /// rectangles spanning (0,0)-(2,4) and (5,1)-(6,3) give a box from x 0 to 6 and y 0 to 4.
      /// </summary>
      private Polygon4 BoundingPoly
      {
         get
         {
            PolygonN totalBlobPoly = new PolygonN();
            foreach (Polygon4 blobInstance in templateBeingBuilt.FabricatedSimulatorPolys)
            {
               totalBlobPoly.AddPoint(blobInstance.TopLeft());
               totalBlobPoly.AddPoint(blobInstance.TopRight());
               totalBlobPoly.AddPoint(blobInstance.BottomRight());
               totalBlobPoly.AddPoint(blobInstance.BottomLeft());
            }
            PolygonN boundingPolyN = totalBlobPoly.BoundingBox();
            return new Polygon4(boundingPolyN[0], boundingPolyN[1], boundingPolyN[2], boundingPolyN[3]);
         }
      }

      /// <summary>
      /// Excluded from serialization; the initializer runs in every constructor, so it reads true
      /// until FabricateMembers overwrites it.
      /// </summary>
      [NonSerialized] bool fabricateOnPrimary = true;  

      public CustomComponentSingleMember(ComponentTemplateSingleMember memberBeingBuilt)
      {
         templateBeingBuilt = memberBeingBuilt;
      }
      private CustomComponentSingleMember()
      {
      }

      #region EntityBase implementation
      public override string EntityName => Properties.ComponentName;

      public override string EntityTypeName => LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.faber_customcomponent_singlemember_id);

      public override bool RegisterLocalMaskEnums()
      {

         ServiceInterfaces.Types.RegisterEntityEnum(FamilyType.Custom, typeof(BuilderLineID));
         // Alpha 85 of 255 makes the blob fill roughly one third opaque so members behind stay
         // visible.
         Color elevationBlobColor = Color.FromArgb(85, Color.Brown);
         ServiceInterfaces.Types.RegisterDefaultColorStyle(FamilyType.Custom, BuilderLineID.SingleMember, Color.Black, elevationBlobColor, null);
         return true;
      }

      /// <summary>
      /// Only elevation view produces output; each simulator polygon becomes a polyline grouped
      /// under this entity's ID, outlined on the blob mask and filled with the template's colour
      /// line ID.
      /// </summary>
      public override DrawingBuffer GetDrawingBuffer(ViewType viewType, ServiceInterfaces.DrawingBufferArgs args)
      {
         DrawingBuffer drawingBuffer = new DrawingBuffer();

         if (viewType == ViewType.Elevation)
         {
            GroupPrimitive blobPrim = new GroupPrimitive(ID, Primitive.VisibilityCheckType.DoNotCheckVisibility);
            foreach (var simPoly in templateBeingBuilt.FabricatedSimulatorPolys)
            {
               PolyLine blobInstance = new PolyLine(ServiceInterfaces.Types.MaskDetail(FamilyType.Custom, BuilderLineID.ElevationBlobs), new PolygonN(simPoly));
               blobInstance.ColorMask = blobInstance.FillMask = ServiceInterfaces.Types.MaskDetail(FamilyType.Custom, templateBeingBuilt.ColorLineID);
               blobInstance.DrawOrderHint = Primitive.DrawingOrderHint.Normal;
               blobPrim.Primitives.Add(blobInstance);
            }
            drawingBuffer.Add(blobPrim);
         }

         return drawingBuffer;
      }

      /// <summary>
      /// Returns float.MaxValue unless, in elevation, the last drawn buffer's closest hit is a blob
      /// closer than the distance already held in detail before this test.
      /// </summary>
      public float HitTest(ref ServiceInterfaces.HitTestDetail detail)
      {
         // Captured before HitTestLastDrawnPrimitiveBuffer runs because that call takes detail by
         // ref and the comparison must use the earlier best distance.
         float closestDistanceSq = detail.ClosestDistance,
            distanceSq = float.MaxValue;
         if (detail.ViewType == ViewType.Elevation)
         {
            float polyDis = HitTestLastDrawnPrimitiveBuffer(ref detail);
            if (detail.ClosestTypeMask == Daldaren.ServiceInterfaces.Types.MaskDetail(BuilderLineID.ElevationBlobs) && polyDis < closestDistanceSq)
            {
               distanceSq = polyDis;
            }
         }
         return distanceSq;

      }
      public ServiceInterfaces.HitTestConstraintType HitTestConstraint { get { return ServiceInterfaces.HitTestConstraintType.None; } }

      /// <summary>
      /// Counts as a hit only with a parent, in elevation, when the line crosses the last drawn
      /// buffer and the closest item there is a blob.
      /// </summary>
      public bool HitTestLine(ref ServiceInterfaces.HitTestDetail detail, LineSeg lineSegment)
      {
         bool hitResult = false;
         if (Parent != null && detail.ViewType == ViewType.Elevation
            && LineTestLastDrawnPrimitiveBuffer(ref detail, lineSegment)
            && detail.ClosestTypeMask == Daldaren.ServiceInterfaces.Types.MaskDetail(BuilderLineID.ElevationBlobs))
         {
            hitResult = true;
         }
         return hitResult;
      }
      /// <summary>
      /// Same conditions as the line test; onlyInside is passed through to decide whether the
      /// rectangle must fully contain the blob.
      /// </summary>
      public bool HitTestRectangle(ref ServiceInterfaces.HitTestDetail detail, FRect rectangle, bool onlyInside)
      {
         bool hitResult = false;
         if (Parent != null && detail.ViewType == ViewType.Elevation
            && RectangleHitTestLastDrawn(ref detail, rectangle, onlyInside)
            && detail.ClosestTypeMask == Daldaren.ServiceInterfaces.Types.MaskDetail(BuilderLineID.ElevationBlobs))
         {
            hitResult = true;
         }
         return hitResult;
      }
      /// <summary>
      /// Ignores entitySegment and returns a zero-length segment at the blob bounding box centre
      /// with z set to -1; with no polygons it returns a default segment.
      /// </summary>
      public LineSeg3D LineSegment(ServiceInterfaces.EntitySegment entitySegment)
      {
         if (templateBeingBuilt.FabricatedSimulatorPolys != null && templateBeingBuilt.FabricatedSimulatorPolys.Count > 0)
         {
            FPoint centerPt = BoundingPoly.Centre();
            return new LineSeg3D(new Point3D(centerPt, -1f), new Point3D(centerPt, -1f));
         }
         return new LineSeg3D();
      }
      public void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         SerializeHelper.DataOut(this, info, context);
      }
      CustomComponentSingleMember(SerializationInfo info, StreamingContext context)
      {
         SerializeHelper.DataIn(this, info, context);
      }
      #endregion

      #region ICustomComponentElevationBlob implementation
      /// <summary>
      /// Returns a single polygon, the bounding box of all blob corners, not the individual blobs;
      /// unlike LineSegment there is no null check on the polygon list.
      /// </summary>
      public List<PolygonN> BlobPolys
      {
         get
         {
            List<PolygonN> returnPolyList = new  List<PolygonN>();
            PolygonN totalBlobPoly = new PolygonN();
            foreach (Polygon4 blobInstance in templateBeingBuilt.FabricatedSimulatorPolys)
            {
               totalBlobPoly.AddPoint(blobInstance.TopLeft());
               totalBlobPoly.AddPoint(blobInstance.TopRight());
               totalBlobPoly.AddPoint(blobInstance.BottomRight());
               totalBlobPoly.AddPoint(blobInstance.BottomLeft());
            }
            returnPolyList.Add(totalBlobPoly.BoundingBox());
            return returnPolyList;
         }
      }

      /// <summary>
      /// For walls starting at the right end each blob box is mirrored through the wall first.
      /// </summary>
      public Region2DCollection UsedRegions
      {
         get
         {
            Region2DCollection regColl = new Region2DCollection();
            foreach (PolygonN bPoly in BlobPolys)
            {
               PolygonN newPoly = bPoly;
               if (ParentWall.StartsAtRightEnd)
               {
                  newPoly = ParentWall.MirrorElevation(bPoly);
               }
               regColl.Add(new Region2DCollection(newPoly));
            }
            return regColl;
         }
      }

      #endregion

      #region ICustomComponentElevationBlob Members

      public LormeNix.DisplayProperties.DisplayPropertiesBase BlobDisplayProperties
      {
         // Builds a new display wrapper on each read, so edits to it only take effect when
         // assigned back through the setter.
         get => new DisplayCustomComponentSingleMemberProperties(Properties,false,false);
         set
         {
            // The incoming properties are read as single member properties; if they are some other type,
            // the cast gives null.
            CustomComponentSingleMemberProperties crippleProps = value.GetBaseProperties() as CustomComponentSingleMemberProperties;
            // Equivalent properties are a no-op, which avoids replacing the template's properties
            // and notifying the parent component again.
            if (templateBeingBuilt.ComponentProperties.EquivalentProperties(crippleProps) == false)
            {
               templateBeingBuilt.ComponentProperties = crippleProps;
               (Parent as CustomComponent).PropertiesChanged(crippleProps);
            }
         }
      }

      public bool EquivalentProperties(LormeNix.DisplayProperties.PropertiesBase propsToCompare)
      {
         bool retFlag = false;
         // A null or differently typed argument fails the is-check and yields false.
         if (propsToCompare is CustomComponentSingleMemberProperties)
         {
            retFlag = Properties.EquivalentProperties(propsToCompare as CustomComponentSingleMemberProperties);
         }
         return retFlag;
      }

      public bool FabricateMembers(bool fabricateOnPrimary)
      {
         this.fabricateOnPrimary = fabricateOnPrimary;
         LineEq refLine;
         List<LineSeg> topLines, bottomLines;
         // Supplies the unshifted reference line and the candidate top and bottom boundary
         // segments.
         templateBeingBuilt.GetLinkInformation(out refLine, out topLines, out bottomLines);

         // The member type's reference side tells which edge of the member the line marks, and so
         // how far it must move.
         CommonWallMember.MemberReferenceSide memberSide = CommonWallMember.ReferenceSide(Properties.SingleMemberType);

         switch (Properties.Justification)
         {
            case SingleMemberJustification.Left:
               if (memberSide == CommonWallMember.MemberReferenceSide.Top)
               {
                  refLine = refLine.ParallelDis(Properties.Material.SelectedInstanceMaterial.ActualWidth);
               }
               else if (memberSide == CommonWallMember.MemberReferenceSide.Middle)
               {
                  refLine = refLine.ParallelDis(Properties.Material.SelectedInstanceMaterial.ActualWidth / 2);
               }
               else if ((ParentWall.StartsAtRightEnd && refLine.IsVertical()) || (ParentWall.StartsAtRightEnd == false && refLine.IsVertical() == false))
               {
                  refLine = refLine.ParallelDis(Properties.Material.SelectedInstanceMaterial.ActualWidth);
               }
               break;
            case SingleMemberJustification.Right:
               if (memberSide == CommonWallMember.MemberReferenceSide.Bottom)
               {
                  if ((ParentWall.StartsAtRightEnd == false && refLine.IsVertical()) || (ParentWall.StartsAtRightEnd && refLine.IsVertical() == false))
                  {
                     refLine = refLine.ParallelDis(-Properties.Material.SelectedInstanceMaterial.ActualWidth);
                  }
               }
               else if (memberSide == CommonWallMember.MemberReferenceSide.Middle)
               {
                  refLine = refLine.ParallelDis(-Properties.Material.SelectedInstanceMaterial.ActualWidth / 2);
               }
               break;
            case SingleMemberJustification.Centered:
               if (memberSide == CommonWallMember.MemberReferenceSide.Top)
               {
                  refLine = refLine.ParallelDis(Properties.Material.SelectedInstanceMaterial.ActualWidth / 2);
               }
               else if (memberSide == CommonWallMember.MemberReferenceSide.Bottom)
               {
                  if ((ParentWall.StartsAtRightEnd == false && refLine.IsVertical() == false) || (ParentWall.StartsAtRightEnd && refLine.IsVertical()))
                  {
                     refLine = refLine.ParallelDis(Properties.Material.SelectedInstanceMaterial.ActualWidth / 2);
                  }
                  else
                  {
                     refLine = refLine.ParallelDis(-Properties.Material.SelectedInstanceMaterial.ActualWidth / 2);
                  }
               }
               break;
            default:
               break;
         }
         // Mirroring happens after justification, so the offsets above are worked out in
         // unmirrored coordinates.
         if (ParentWall.StartsAtRightEnd)
         {
            refLine = new LineEq(ParentWall.MirrorElevation(refLine.GetASegment()));
            // Copies are taken before clearing because the same lists are refilled with the
            // mirrored segments.
            List<LineSeg> newTopLines = new List<LineSeg>(topLines);
            List<LineSeg> newBottomLines = new List<LineSeg>(bottomLines);
            topLines.Clear();
            foreach (LineSeg ls in newTopLines)
            {
               topLines.Add(ParentWall.MirrorElevation(ls));
            }
            bottomLines.Clear();
            foreach (LineSeg ls in newBottomLines)
            {
               bottomLines.Add(ParentWall.MirrorElevation(ls));
            }
         }
         CreateSingleMember(refLine, topLines, bottomLines);
         // Returns true even when CreateSingleMember finds no boundary and adds nothing.
         return true;
      }

      void CreateSingleMember(LineEq refLine, List<LineSeg> topLines, List<LineSeg> bottomLines)
      {
         // Assumes the parent is a CustomComponent; any other parent makes this a null
         // dereference.
         WallMemberProductionStyle prodStlye = (Parent as CustomComponent).GetWallMemberProductionStyle(Properties.SingleMemberType);

         WallMemberProperties memberProps = WallMemberProperties.NewInstance(Properties.Material,
                                                                     Properties.SingleMemberType,
                                                                     MemberReduction.None,
                                                                     fabricateOnPrimary,
                                                                     0,
                                                                     OrientationModification.Portrait,
                                                                     prodStlye,
                                                                     Properties.Material.SelectedInstanceMaterial.ActualDepth,
                                                                     Properties.Material.SelectedInstanceMaterial.ActualWidth,
                                                                     ThinDepthFixedSideType.Right,
                                                                     ThinWidthFixedSideType.Left,
                                                                     0,
                                                                     Attachment.None,
                                                                     false);
         LineEq topEq, bottomEq;
         // If no top boundary is found the bottom search is skipped and no member is created.
         if (FindEqIntersect(topLines, refLine, out topEq) && FindEqIntersect(bottomLines, refLine, out bottomEq))
         {
            IWoodWallMember newMember = WoodWallMemberFactory.NewIMemberInstance(Parent as IEntityContainer, refLine, topEq, bottomEq, memberProps);
            (Parent as IEntityContainer).AddEntity(newMember);
         }
      }

      /// <summary>
      /// The first pass takes the first segment that the reference line intersects. Otherwise every
      /// segment is extended to a full line and the one whose intersection point lies nearest the
      /// segment is used. For example, segment (0,10)-(4,10) against the line x=6 meets at (6,10),
      /// a squared distance of 4.
      /// </summary>
      bool FindEqIntersect(IEnumerable<LineSeg> segs, LineEq sideEq, out LineEq intersectEq)
      {
         intersectEq = null;
         FPoint intersectPt = null;
         foreach (LineSeg side in segs)
         {
            if (sideEq.Intersect(side, out intersectPt))
            {
               intersectEq = new LineEq(side);
               break;
            }
         }

         if (intersectEq == null)
         {
            // If we do not find a direct intersection maybe we are trying to intersect with a wall plywood edge,
            // find the closes one and use it.
            float closestDistSq = float.MaxValue;
            foreach (LineSeg side in segs)
            {
               LineEq lineEq = new LineEq(side);
               if(sideEq.Intersect(lineEq, out intersectPt))
               {
                  float distSq = side.DistanceSq(intersectPt);
                  // Strict less-than keeps the earlier segment on ties; parallel lines report no
                  // intersection and are skipped.
                  if (distSq < closestDistSq)
                  {
                     intersectEq = new LineEq(side);
                     closestDistSq = distSq;
                  }
               }
            }
         }
         // An empty or all-parallel segment list leaves the result null and returns false.
         return intersectEq != null;
      }
      #endregion
   }
}
