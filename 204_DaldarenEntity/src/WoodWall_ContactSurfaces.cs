/*
 * Adds extra contact surfaces for wood wall headers and beam pockets, widens the wall's plan
 * outline where headers run past its ends, and updates studs, plates and tie plates when a wall
 * end is extended or trimmed. CalcContactSurfaces starts from the base collection and appends one
 * surface per item from two lazy iterators. The header iterator sorts header polygon vertices
 * against the wall's length and builds four-corner quads with GetHeaderContactSurfaceVertices.
 * PlanPolygon reuses that iterator with the cantilever test turned off, and enumerating it sets
 * ContainsExtendedHeaderSurface as a side effect. ExtendByLength and ExtendToLine run
 * UpdateComponentsWithTrim first, and its continueTrim flag decides whether the base extension
 * runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;

using Daldaren.Common;
using Daldaren.Entity.Connector;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Member;
using Daldaren.Roofs;
using Daldaren.ServiceInterfaces;
using static Daldaren.ServiceInterfaces.BuildingEnvelope;
using Daldaren.ServiceInterfaces.CommandStep;
using Daldaren.ServiceInterfaces.Entity;
using static Daldaren.ServiceInterfaces.HitTestDetail;
using Daldaren.ServiceInterfaces.Interfaces;
using Daldaren.ServiceInterfaces.Materials;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.LTS2;
using Daldaren.Woodwall.Services;
using Daldaren.Woodwall.Utilities;
using Urup.Drawing;

using LormeNix.Settings;

using Point = System.Drawing.Point;
using MessageSettings = Daldaren.Shared.CommandStep.MessageSettings;

namespace Daldaren.Entity
{
  internal partial class WoodWall
    : CommonWall, IWoodWall
  {

    #region Embedded Classes

    #region HeaderSurfaceData
    /// <summary>
    /// Header surface data.
    /// </summary>
    private struct HeaderSurfaceData
    {
      #region fields

      /// <summary>
      /// The surface points
      /// </summary>
      public readonly Point3DArray headerSurfacePoints;

      /// <summary>
      /// The weight
      /// </summary>
      public readonly float Weight;

      /// <summary>
      /// The face type
      /// </summary>
      public readonly ContactFaceType faceType;

      #endregion

      #region Constructors and Finalizers

      /// <summary>
      /// Constructor for on face contact
      /// </summary>
      public HeaderSurfaceData(Point3DArray headerSurfacePoints)
        : this(headerSurfacePoints, ContactFaceType.Bottom)
      { }

      /// <summary>
      /// Constructor for more specific contact detailed descriptions
      /// </summary>
      public HeaderSurfaceData(Point3DArray headerSurfacePoints, ContactFaceType faceType)
      {
        // With no explicit weight the surface gets weight 1.0, so the one-argument constructor
        // gives a Bottom face with weight 1.0 by chaining here.
        this.headerSurfacePoints = headerSurfacePoints;
        this.faceType = faceType;
        this.Weight = 1.0f;
      }

      /// <summary>
      /// Lets a caller choose the weight that CalcContactSurfaces later copies onto
      /// ContactSurface.Weight.
      /// </summary>
      public HeaderSurfaceData(Point3DArray headerSurfacePoints, ContactFaceType faceType, float weight)
      {
        this.headerSurfacePoints = headerSurfacePoints;
        this.faceType = faceType;
        this.Weight = weight;
      }

      #endregion

    }
    #endregion

    #region BeamPocketSurfaceData
    /// <summary>
    /// beam pocket surface data.
    /// </summary>
    private struct BeamPocketSurfaceData
    {
      #region fields

      /// <summary>
      /// The surface points
      /// </summary>
      public readonly Point3DArray beamPocketSurfacePoints;

      /// <summary>
      /// The weight
      /// </summary>
      public readonly float Weight;

      /// <summary>
      /// The face type
      /// </summary>
      public readonly ContactFaceType faceType;

      #endregion

      #region Constructors and Finalizers

      /// <summary>
      /// Constructor for on face contact
      /// </summary>
      public BeamPocketSurfaceData(Point3DArray beamPocketSurfacePoints)
        : this(beamPocketSurfacePoints, ContactFaceType.Bottom)
      { }

      /// <summary>
      /// Constructor for more specific contact detailed descriptions
      /// </summary>
      public BeamPocketSurfaceData(Point3DArray beamPocketSurfacePoints, ContactFaceType faceType)
      {
        // The weight defaults to 1.0 here, the same as for HeaderSurfaceData, and this is the
        // value the pocket iterator produces.
        this.beamPocketSurfacePoints = beamPocketSurfacePoints;
        this.faceType = faceType;
        this.Weight = 1.0f;
      }

      /// <summary>
      /// An explicit weight is stored as given and copied onto the ContactSurface by
      /// CalcContactSurfaces.
      /// </summary>
      public BeamPocketSurfaceData(Point3DArray beamPocketSurfacePoints, ContactFaceType faceType, float weight)
      {
        this.beamPocketSurfacePoints = beamPocketSurfacePoints;
        this.faceType = faceType;
        this.Weight = weight;
      }

      #endregion

    }
    #endregion

    #endregion

    #region Private/Protected Methods

    /// <summary>
    /// Determine which end (EndPoint or StartPoint) the point is closer to
    /// </summary>
    /// <param name="point">Point to find the closest to</param>
    /// <returns>Which End</returns>
    private End ClosesEndToPoint(FPoint point)
    {
      // Candidates are tested in the order Start, Center, End. A candidate replaces the current
      // one only when IsLessThan reports it as closer within tolerance, so a tie keeps the earlier
      // one. Example with a segment from 0 to 10: a point at 5 gives Center, since 0 beats 5; a
      // point at 2.5 is 2.5 from both Start and the middle, so it stays Start.
      float dist = RefSegment.StartPoint.Distance(point);
      End closestEnd = End.Start;

      float tempDist = RefSegment.MidPoint.Distance(point);
      if (tempDist.IsLessThan(dist, Units.ToleranceDistance))
      {
        dist = tempDist;
        closestEnd = End.Center;
      }

      tempDist = RefSegment.EndPoint.Distance(point);
      if (tempDist.IsLessThan(dist, Units.ToleranceDistance))
      {
        dist = tempDist;
        closestEnd = End.End;
      }

      return closestEnd;
    }

    #endregion

    #region Overrridden Base

    /// <summary>
    /// Gets the LineSegment (LineSeg3D) that corresponds to the EntityLineID
    /// </summary>
    /// <param name="detail"></param>
    /// <returns></returns>
    public override LineSeg3D LineSegment(EntitySegment detail)
    {
      // The structural helper is asked first. A null result means it does not handle this segment
      // id, so the base wall lookup is used instead.
      LineSeg3D ls = WoodWallStructuralHelper.LineSegment(detail, this);
      if (ls == null)
      {
        ls = base.LineSegment(detail);
      }

      return ls;
    }

    /// <summary>
    /// get line segment 
    /// </summary>
    /// <param name="detail"></param>
    /// <returns></returns>
    private LineSeg3D HandleComponentLineIDs(EntitySegment detail)
    {
      // Resolves component line ids through the same helper that LineSegment consults.
      return WoodWallStructuralHelper.HandleComponentLineIDs(detail, this);
    }

    public override Mask GetSelectableTrussLines()
    {
      // Returns the shared cached mask instead of building one for each call.
      return DrawingMaskCache.SelectableTrussLines;
    }

    public override StructuralType StructureType
    {
      get { return StructuralType.BuildingComponent; }
    }

    protected override ContactSurfaceCollection CalcContactSurfaces()
    {
      // The header surfaces are appended after the base surfaces, and the beam pocket surfaces
      // after those. Passing true lets a cantilevered header give one Cantilever face instead of
      // the Extended_Bottom and Extended_Top pair.
      ContactSurfaceCollection contactSurfaces = base.CalcContactSurfaces();
      foreach (HeaderSurfaceData headerData in AdditionalHeaderContactSurfaceVertices(true))
      {
        ContactSurface contactSurface = new ContactSurface(headerData.headerSurfacePoints);
        contactSurface.Weight = headerData.Weight;
        contactSurface.Face = headerData.faceType;
        contactSurfaces.Add(contactSurface);
      }
      
      foreach (BeamPocketSurfaceData beamPocketData in AdditionalBeamPocketContactSurfaceVertices())
      {
        ContactSurface contactSurface = new ContactSurface(beamPocketData.beamPocketSurfacePoints);
        contactSurface.Weight = beamPocketData.Weight;
        contactSurface.Face = beamPocketData.faceType;
        contactSurfaces.Add(contactSurface);
      }
      return contactSurfaces;
    }

    /// <summary>
    /// This determines if an opening should be considered as a possible extended header opening.
    /// </summary>
    private bool IsPossibleExtendedOrCantileveredHeader(OpeningAssembly opening)
    {
      // This is a quick filter applied before the more costly vertex tests. A user edit, or an
      // extension method on either end other than DoNotExtend, is enough to make the header a
      // candidate.
      if (opening.UserModified
        || opening.Properties.ExtendHeaderLeftEndMethod != ExtendHeaderEnum.DoNotExtend
        || opening.Properties.ExtendHeaderRightEndMethod != ExtendHeaderEnum.DoNotExtend
        )
      {
        return true;
      }

      // For a header that is not a WoodWallHeader, only the opening property tests above apply.
      WoodWallHeader header = opening.Header as WoodWallHeader;
      if (header != null)
      {
        if (header.LintelStartCutToSegs != null
          || header.LintelEndCutToSegs != null
          )
        {
          return true;
        }
      }

      return false;
    }

    private IEnumerable<BeamPocketSurfaceData> AdditionalBeamPocketContactSurfaceVertices()
    {
      // A wall outside a job yields no pocket surfaces.
      if (!ContainedInJob) { yield break; }

      PlanViewTransformer transform = PlanViewTransformer;
      // Heights are made relative to the level bottom, or to 0 when there is no level. Example:
      // level bottom 100 and TopHeight 197 give wallHeight 97.
      float levelHeight = ContainingLevel == null ? 0.0f : ContainingLevel.EntityBottomElevation;
      float wallHeight = TopHeight - levelHeight;

      foreach (BeamPocket pocket in Entities.OfType<BeamPocket>())
      {
        // The pocket bottom height is the starting value. Any member that is not POCKET and whose
        // top is above the wall top replaces it, and the last such member in enumeration order
        // wins.
        float pocketHeight = pocket.Properties.PocketBottomHeight;
        foreach (WoodWallMember member in pocket.Entities.OfType<WoodWallMember>())
        {
          if ((member.Type != MemberType.POCKET)
              && (member.TopHeight.IsGreaterThan(wallHeight, Units.ToleranceDistance)))
          {
            pocketHeight = member.TopHeight;
          }
        }

        // Only pockets that rise above the wall top make a surface. The height is then turned back
        // into an absolute elevation. In the example, 99 becomes 199.
        if(pocketHeight.IsGreaterThan(wallHeight, Units.ToleranceDistance))
        {
          pocketHeight += levelHeight;

          // The lines are brought into the plan-view local frame, where the pocket's x extents can
          // be projected onto the primary and secondary faces to give the four corners.
          LineEq primaryLine = transform.Reverse(PrimaryLine);
          LineEq secondaryLine = transform.Reverse(SecondaryLine);

          float x0, x1;
          pocket.Extents(out x0, out x1);
          FPoint p0 = primaryLine.Project(new FPoint(x0, 0.0f));
          FPoint p1 = primaryLine.Project(new FPoint(x1, 0.0f));
          FPoint p2 = secondaryLine.Project(new FPoint(x0, 0.0f));
          FPoint p3 = secondaryLine.Project(new FPoint(x1, 0.0f));
          Point3DArray surfacePoints = new Point3DArray();
          // The corner order depends on PrimarySide. For CCSide it starts on the primary line;
          // otherwise it starts on the secondary line. This matches the order used for header
          // quads.
          if (PrimarySide == WallPrimarySide.CCSide)
          {
            surfacePoints.Add(new Point3D(p0, pocketHeight));
            surfacePoints.Add(new Point3D(p1, pocketHeight));
            surfacePoints.Add(new Point3D(p3, pocketHeight));
            surfacePoints.Add(new Point3D(p2, pocketHeight));
          }
          else
          {
            surfacePoints.Add(new Point3D(p3, pocketHeight));
            surfacePoints.Add(new Point3D(p2, pocketHeight));
            surfacePoints.Add(new Point3D(p0, pocketHeight));
            surfacePoints.Add(new Point3D(p1, pocketHeight));
          }

          // The corners go back to world coordinates, and the quad is reported as the top face of
          // the extended area.
          surfacePoints = transform.Move(surfacePoints);
          yield return new BeamPocketSurfaceData(surfacePoints, ContactFaceType.Extended_Top);
        }
      }
    }

    private IEnumerable<HeaderSurfaceData> AdditionalHeaderContactSurfaceVertices(bool includeCantileveredHeader)
    {
      // Nothing is yielded unless the wall supports wall design. Only openings whose header has a
      // polygon and passes IsPossibleExtendedOrCantileveredHeader are checked.
      if (SupportsWallDesign)
      {
        foreach (OpeningAssembly opening in
                   Entities.OfType<OpeningAssembly>()
                     .Where(
                       o => o.Header != null && o.Header.HeaderPoly != null && IsPossibleExtendedOrCantileveredHeader(o)))
        {
          // The left plate segment in local coordinates gives the wall's span along its length,
          // from its lowest x to its highest x.
          var headerSegment = PlanViewTransformer.Reverse(LeftSegment);
          float headerSegLeftX = Math.Min(headerSegment.StartPoint.X, headerSegment.EndPoint.X);
          float headerSegRightX = Math.Max(headerSegment.StartPoint.X, headerSegment.EndPoint.X);

          var headerPolygon = opening.Header.HeaderPoly;

          bool verticesOnLeftSeg = false;
          bool verticesOnRightSeg = false;
          bool verticesOutsideLeftSeg = false;
          bool verticesOutsideRightSeg = false;
          // Because of the else-if chain, each vertex falls into at most one bucket, and left-side
          // tests come first. Example with a span of 0 to 120: a vertex at -3.5 is outside left,
          // one at 120 is on right, and one at 60 counts nowhere.
          foreach (var vert in headerPolygon)
          {
            if (vert.X.IsEqual(headerSegLeftX, Units.ToleranceDistance))
            {
              verticesOnLeftSeg = true;
            }
            else if (vert.X.IsLessThan(headerSegLeftX, Units.ToleranceDistance))
            {
              verticesOutsideLeftSeg = true;
            }
            else if (vert.X.IsEqual(headerSegRightX, Units.ToleranceDistance))
            {
              verticesOnRightSeg = true;
            }
            else if (vert.X.IsGreaterThan(headerSegRightX, Units.ToleranceDistance))
            {
              verticesOutsideRightSeg = true;
            }
          }

          // A header qualifies when any vertex lies at or beyond either end of the wall span.
          if (verticesOnLeftSeg || verticesOutsideLeftSeg || verticesOnRightSeg || verticesOutsideRightSeg)
          {
            // Passing false builds the quad at the highest polygon y, the header top. Passing true
            // builds it at the lowest y, the bottom.
            var topHeaderSurfacePoints = GetHeaderContactSurfaceVertices(opening, false);
            var headerSurfacePoints = GetHeaderContactSurfaceVertices(opening, true);
            // The cantilever case takes precedence. Without it, only vertices strictly beyond an
            // end give the extended pair. A header that only touches an end yields nothing.
            if (includeCantileveredHeader && HeaderSupportsHeaderAtCorner(opening, headerSurfacePoints))
            {
              // The flag is set only when enumeration reaches this point, and nothing in this
              // method sets it back to false.
              ContainsExtendedHeaderSurface = true;
              yield return new HeaderSurfaceData(headerSurfacePoints, ContactFaceType.Cantilever);
            }
            else if (verticesOutsideLeftSeg || verticesOutsideRightSeg)
            {
              ContainsExtendedHeaderSurface = true;
              yield return new HeaderSurfaceData(headerSurfacePoints, ContactFaceType.Extended_Bottom);
              yield return new HeaderSurfaceData(topHeaderSurfacePoints, ContactFaceType.Extended_Top);
            }
          }
        }
      }
    }
    private static bool HeaderSupportsHeaderAtCorner(OpeningAssembly opening, Point3DArray headerSurfacePoints)
    {
      // Returns true when this opening's cantilevered header overlaps, in plan and in height, a
      // header on a connecting wall whose opening has exactly one distinct header support. The
      // overlap is tested both ways: the other header's vertices inside this outline, or this
      // header's vertices inside the other outline.
      if (!opening.IsHeaderCantilevered()) { return false; }

      // The height range comes from the bottom quad of this opening and is computed once, outside
      // the loops over connecting walls.
      var extendedHeaderPoints = GetHeaderContactSurfaceVertices(opening, true); // extended header points, does NOT account for header support.
      // Do the z calculations first, so we can avoid them inside the loops
      var bottom = extendedHeaderPoints.Min(point => point.Z);
      var top = extendedHeaderPoints.Max(point => point.Z);

      var myOutline = new PolygonN(headerSurfacePoints);
      var tolerance = Units.ToleranceDistance;
      // Only walls connected to the opening's own parent wall are searched, along with their
      // openings that have a header polygon.
      foreach (IWall wall in opening.ParentWall.ConnectingWalls)
      {
        foreach (OpeningAssembly connectOpening in wall.Entities.OfType<OpeningAssembly>().Where(o => o.Header != null && o.Header.HeaderPoly != null))
        {
          var connectPoints = GetHeaderContactSurfaceVertices(connectOpening, true);

          // Do the easy check first. If their vertices are inside our footprint, most likely our header cantilevers around that opening corner
          foreach (Point3D point in connectPoints)
          {
            // The true argument together with the tolerance lets points on or near the outline
            // count as inside, going by the parameters passed.
            if (myOutline.IsPointInside(point.Point2D(), true, tolerance) &&
                point.Z.IsGreaterThanOrEqual(bottom, tolerance) && point.Z.IsLessThanOrEqual(top, tolerance) &&
                connectOpening.NumberOfDistinctHeaderSupports() == 1)
            {
              return true;
            }
          }
          // Do the slightly harder check. If their entire header fits inside our area then most likely the header cantilevers around that opening corner
          var connectArea = new PolygonN(connectPoints);
          // The other header's height range is worked out once per opening, before its points are
          // tested.
          var connectBottom = connectPoints.Min(point => point.Z);
          var connectTop = connectPoints.Max(point => point.Z);
          foreach (Point3D point in headerSurfacePoints)
          {
            if (connectArea.IsPointInside(point.Point2D(), true, tolerance) &&
                point.Z.IsGreaterThanOrEqual(connectBottom, tolerance) && point.Z.IsLessThanOrEqual(connectTop, tolerance) &&
                connectOpening.NumberOfDistinctHeaderSupports() == 1)
            {
              return true;
            }
          }
        }
      }
      // Neither test matched on any connecting wall, so this header is not treated as cantilevered
      // around a corner.
      return false;
    }

    private static Point3DArray GetHeaderContactSurfaceVertices(OpeningAssembly opening, bool isBottomExtendedFromEnd)
    {
      // The parent wall's transform and lines are used, so this also works for openings on
      // connecting walls and not only on this wall.
      PlanViewTransformer transform = opening.ParentWall.PlanViewTransformer;

      FPoint[] polygon = opening.Header.HeaderPoly;
      if (polygon == null)
      {
        return new Point3DArray();
      }

      // The polygon y values are heights within the wall, so the bottom quad uses their minimum
      // and the top quad their maximum. The wall's BottomHeight is then added. Example: y values
      // from 82 to 93.25 with BottomHeight 8 give 90 for the bottom and 101.25 for the top.
      float height = isBottomExtendedFromEnd ? float.MaxValue : float.MinValue;
      foreach (var point in polygon)
      {
        // height from plan units to z
        height = isBottomExtendedFromEnd ? Math.Min(height, point.Y) : Math.Max(height, point.Y);
      }
      height += opening.ParentWall.BottomHeight;

      Point3DArray headerSurfacePoints = new Point3DArray();

      // The header's plan outline is brought into local coordinates. Its longest side and the side
      // opposite are made to point the same way, so that their start points line up.
      var headerPolygon = transform.Reverse(((WoodWallHeader)opening.Header).PlanPolygon);
      int mLongestSideIndex = headerPolygon.iIndexStartOfLongestSide();
      LineSeg sideLongest = headerPolygon.Side(mLongestSideIndex);
      int nOppLongestSideIndex = headerPolygon.iIndexStartOfSideOppLongest();
      LineSeg sideOppLongest = headerPolygon.Side(nOppLongestSideIndex);
      sideLongest.MakeSegmentsTheSameDir(ref sideOppLongest);
      // Start points are compared by squared distance to the primary line, and the sides are
      // swapped if needed. After this, sideLongest is always the edge nearer the primary face.
      LineEq headerRefLine = transform.Reverse(opening.ParentWall.PrimaryLine);
      if (headerRefLine.DistanceSq(sideLongest.StartPoint) >
          headerRefLine.DistanceSq(sideOppLongest.StartPoint))
      {
        GenericUtilities.Swap(ref sideLongest, ref sideOppLongest);
      }

      // With CCSide, points 0 and 1 lie on the primary-face edge. Otherwise points 2 and 3 do.
      // PlanPolygon relies on edge 0 to 1 and edge 3 to 2.
      if (opening.ParentWall.PrimarySide == WallPrimarySide.CCSide) // CW
      {
        headerSurfacePoints.Add(new Point3D(sideLongest.StartPoint, height));
        headerSurfacePoints.Add(new Point3D(sideLongest.EndPoint, height));
        headerSurfacePoints.Add(new Point3D(sideOppLongest.EndPoint, height));
        headerSurfacePoints.Add(new Point3D(sideOppLongest.StartPoint, height));
      }
      else // CCW
      {
        headerSurfacePoints.Add(new Point3D(sideOppLongest.EndPoint, height));
        headerSurfacePoints.Add(new Point3D(sideOppLongest.StartPoint, height));
        headerSurfacePoints.Add(new Point3D(sideLongest.StartPoint, height));
        headerSurfacePoints.Add(new Point3D(sideLongest.EndPoint, height));
      }

      // The quad is returned in world coordinates, so it can be compared with quads from other
      // walls.
      return transform.Move(headerSurfacePoints);
    }

    /// <summary>
    /// Outline of wall ignoring plate frames, but including A/B extended header areas
    /// </summary>
    public override PolygonN PlanPolygon
    {
      get
      {
        // Passing false skips the cantilever test, so only Extended_Bottom and Extended_Top pairs
        // add to the outline. Enumerating the list also sets ContainsExtendedHeaderSurface.
        var extendedList = AdditionalHeaderContactSurfaceVertices(false).ToList();
        if (extendedList.Count == 0)
        {
          return base.PlanPolygon;
        }

        // Base the sides off the region marked by the plates
        var leftSideEnvelope = new LineSeg(LeftSegment);
        var rightSideEnvelope = new LineSeg(RightSegment);

        // Merge the extended area into the base region
        foreach (HeaderSurfaceData data in extendedList)
        {
          Point3DArray points = data.headerSurfacePoints;
          LineSeg header1 = new LineSeg(points[0].Point2D(), points[1].Point2D());
          LineSeg header2 = new LineSeg(points[3].Point2D(), points[2].Point2D());
          leftSideEnvelope.UnionLine(header1);
          rightSideEnvelope.UnionLine(header2);
        }

        // The right side runs forward and the left side backward, so the four corners close into
        // one loop.
        return new PolygonN(rightSideEnvelope[0], rightSideEnvelope[1], leftSideEnvelope[1], leftSideEnvelope[0]);
      }
    }


    public override bool ExtendByLength(int end, int otherEnd, float distance)
    {
      // End 0 is the start. A negative distance trims. Example for a length of 120: distance -6 at
      // the end gives trimLocation 114, and distance -6 at the start gives trimLocation 6.
      bool isStart = end == 0;
      float trimLocation = isStart ? -distance : this.RefSegment.Length() + distance;
      bool continueTrim = true;
      UpdateComponentsWithTrim(isStart, distance, trimLocation, ref continueTrim);
      // If the user declined the trim, the method returns true without calling the base extension.
      return !continueTrim || base.ExtendByLength(end, otherEnd, distance);
    }

    public override bool ExtendToLine(WallInputEnd wallEnd, LineEq line)
    {
      if (line == null)
      {
        return false;
      }

      // The new length comes from where the reference line meets the target line.
      LineEq currLine = new LineEq(line);
      LineEq refLine = new LineEq(RefSegment);
      FPoint intersectionPoint;
      refLine.Intersect(currLine, out intersectionPoint);

      bool isStart = (wallEnd == WallInputEnd.Start);

      float dist1 = RefSegment[0].Distance(intersectionPoint);
      float dist2 = RefSegment[1].Distance(intersectionPoint);
      float currLength = RefSegment.Length();

      float extendDist;
      if (isStart)
      {
        // The sign shows direction. With length 120 and the intersection 10 before the start,
        // dist2 is 130, which is more than 120, so the result is +10. With the intersection 10
        // inside the start, dist2 is 110, so the result is -10 and the wall is trimmed.
        extendDist = dist2 > currLength ? dist1 : -dist1;
      }
      else
      {
        extendDist = dist1 > currLength ? dist2 : -dist2;
      }

      // The trim location uses the same formula as ExtendByLength, so both paths pass the same
      // values to UpdateComponentsWithTrim.
      float trimLocation = isStart ? -extendDist : this.RefSegment.Length() + extendDist;
      bool continueTrim = true;
      UpdateComponentsWithTrim(isStart, extendDist, trimLocation, ref continueTrim);
      return !continueTrim || base.ExtendToLine(wallEnd, line);
    }

    private void UpdateComponentsWithTrim(bool trimStart, float trimDistance, float trimLocation, ref bool continueTrim)
    {
      // Only a trim can cut into studs. A user-placed critical stud is collected when the trim
      // crosses its near edge, which lies at half of StudWidth times Plies from its center.
      // Example: center 10, width 1.5 and 2 plies give an edge at 8.5, so a start trim at 9
      // collects it.
      if (trimDistance < 0.0f) // trimming
      {
        // handle critical stud collision.
        EntityCollection confirmDelete = new EntityCollection();
        IEnumerable<IEntity> studs = EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(CriticalStuds), false);
        foreach (CriticalStuds stud in studs)
        {
          if (stud.IsAutoCreated)
          {
            continue;
          }
          var criticalStudProperties = stud.Properties;
          if (trimStart)
          {
            if (trimLocation > stud.Center - criticalStudProperties.StudWidth * criticalStudProperties.Plies / 2.0f)
            {
              confirmDelete.Add(stud);
            }
          }
          else
          {
            if (trimLocation < stud.Center + criticalStudProperties.StudWidth * criticalStudProperties.Plies / 2.0f)
            {
              confirmDelete.Add(stud);
            }
          }
        }
        // The prompt is skipped while breaking or merging. In that case the collected studs are
        // left in place and the trim goes ahead.
        if (!IsBreakingOrMerging && confirmDelete.Count > 0)
        {
          // confirmation
          string title = Strings.Text(Strings.ID.System_Confirmation_Title);
          string message = Strings.Text(Strings.ID.UD_Warning_Confirm_Delete_criticalstuds);
          // The studs are removed only when the dialog result matches. Any other answer clears
          // continueTrim, and the callers then skip the base extension.
          if ((int)WoodWallMessaging.ShowMessage(WarningProperties.PriorityLevel.Warning, title, message, MessageSettings.MessageButtons.YesNo,
              Strings.ID.System_Confirmation_Title.ToString()) == (int)DialogResult.OK)
          {
            foreach (CriticalStuds stud in confirmDelete)
            {
              RemoveEntity(stud);
            }
          }
          else
          {
            continueTrim = false;
          }
        }
      }
      // Only a change at the start moves the local x origin. The genuine stud positions are
      // shifted by the same amount as the plate splits below.
      if (trimStart)
      {
        var comp = CommonStudsComponent;
        if (comp != null)
        {
          comp.LastGenuineStud.Position += trimDistance;
          comp.GenuineStud.Position += trimDistance;
        }
      }

      // handle plate splices
      IEnumerable<IEntity> plates = EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(IEditablePlates), false);
      foreach (IEditablePlates plate in plates)
      {
        if (trimStart)
        {
          // trim all plate splices by that amount.
          foreach (Plates.PlateSplit split in plate.AllPlateSplits)
          {
            // Both ends of every split move by the same amount, so each split keeps its length.
            split.XStart += trimDistance;
            split.XEnd += trimDistance;
          }

          // Check if trim goes past holdbacks for collinear connected
          if (plate.HasOuterPlate() && plate.OuterPlateEndHoldback.HeldToCollinearPlate && trimDistance < 0.0f)
          {
            float holdbackDist = WallRegions.EndMostX - plate.OuterPlateEndHoldback.Holdback;
            float locationDist = WallRegions.StartMostX - trimDistance;
            if (holdbackDist < locationDist)
            {
              // holdback is farther out than the end location
              plate.OuterPlateEndHoldback = Plates.HoldBack.Modify(plate.OuterPlateEndHoldback, -(locationDist - WallRegions.EndMostX),
                plate.OuterPlateEndHoldback.AngleHoldback, plate.OuterPlateEndHoldback.UserDefined);
              if (plate.OuterPlateEndHoldback.Connection != null)
              {
                IWoodWall support = plate.OuterPlateEndHoldback.Connection.Supporter as IWoodWall;
                IWoodWall supported = plate.OuterPlateEndHoldback.Connection.Supported as IWoodWall;
                // A tie plate is trimmed only when both walls use the same collinear connection
                // type, and not when this wall's top plate uses OverlapSolid.
                if(support.Properties.TopPlateProps.CollinearConnection == supported.Properties.TopPlateProps.CollinearConnection
                   && !(plate.IsTopPlate() && Properties.TopPlateProps.CollinearConnection == CollinearVTPConnection.OverlapSolid)
                  )
                { // only trim tie plates if the plates are the same type. Solid and Tie plates can combine if one is overlap double.
                  TrimTiePlate(holdbackDist, locationDist - holdbackDist, plate.OuterPlateEndHoldback.Connection);
                }
              }
            }
          }
        }
        else
        {
          // This mirrors the start case, using the start holdback measured from StartMostX for a
          // trim at the end.
          if (plate.HasOuterPlate() && plate.OuterPlateStartHoldback.HeldToCollinearPlate && trimDistance < 0.0f)
          {
            float holdbackDist = WallRegions.StartMostX + plate.OuterPlateStartHoldback.Holdback;
            float locationDist = WallRegions.EndMostX + trimDistance;
            if (holdbackDist > locationDist)
            {
              // holdback is farther out than the end location
              plate.OuterPlateStartHoldback = Plates.HoldBack.Modify(plate.OuterPlateStartHoldback, locationDist - WallRegions.StartMostX,
                plate.OuterPlateStartHoldback.AngleHoldback, plate.OuterPlateStartHoldback.UserDefined);
              if (plate.OuterPlateStartHoldback.Connection != null)
              {
                IWoodWall support = plate.OuterPlateStartHoldback.Connection.Supporter as IWoodWall;
                IWoodWall supported = plate.OuterPlateStartHoldback.Connection.Supported as IWoodWall;
                // The same tie plate rules apply here as for the start trim above.
                if (support.Properties.TopPlateProps.CollinearConnection == supported.Properties.TopPlateProps.CollinearConnection)
                {
                  if (!(plate.IsTopPlate() && Properties.TopPlateProps.CollinearConnection == CollinearVTPConnection.OverlapSolid))
                  { // only trim tie plates if the plates are the same type. Solid and Tie plates can combine if one is overlap double.
                    TrimTiePlate(holdbackDist, holdbackDist - locationDist, plate.OuterPlateStartHoldback.Connection);
                  }
                }
              }
            }
          }
        }
      }
    }

    private void TrimTiePlate(float location, float distance, ConnectionObject connObj)
    {
      // Tie plates are searched for across the whole job, so both the level and the job are
      // needed, and the method quietly returns without either.
      var level = ContainingLevel;
      if (level == null) { return; }

      var job = level.Parent as IJob;
      if (job == null) { return; }

      // The true argument is passed to the entity search here, where UpdateComponentsWithTrim
      // passes false for its plate and stud searches.
      EntityCollection ties = EntityEnumerableUtilities.GetAllEntitiesOfType(job, typeof(TiePlates), true);

      PlanViewTransformer transform = PlanViewTransformer;
      foreach (ITiePlates tie in ties)
      {
        foreach (ConnectionObject plateConn in tie.ConnectionObjects)
        {
          // The first connection that matches by geometry picks the tie. The break ends only the
          // search over that tie's connections, so other ties can still match.
          if (plateConn.Equal(connObj, Compare.Geometry))
          {
            LineSeg3D refSeg = new LineSeg3D(transform.Reverse(tie.RefSegment[0]), transform.Reverse(tie.RefSegment[1]));
            // The tie end nearer the trim location in this wall's local frame is the one moved.
            // Its x becomes plus or minus distance, depending on whether it was the lower-x end.
            // The segment is then moved back to world coordinates and the tie is rebuilt.
            if (Math.Abs(refSeg[0].X - location) < Math.Abs(refSeg[1].X - location))
            {
              // point 0 is trimmed
              refSeg[0] = new Point3D(refSeg[0].X < refSeg[1].X ? distance : -distance, refSeg[0].Y, refSeg[0].Z);
            }
            else
            {
              // point 1 is trimmed
              refSeg[1] = new Point3D(refSeg[1].X < refSeg[0].X ? distance : -distance, refSeg[1].Y, refSeg[1].Z);
            }
            tie.RefSegment = new LineSeg3D(transform.Move(refSeg[0]), transform.Move(refSeg[1]));
            tie.Fabricate();
            break;
          }
        }
      }
    }

    #endregion

    #region Computed Variables

    public bool ContainsPlateSplices
    {
      get
      {
        // The bottom plate is checked first and the top plate only if the bottom has no splits. A
        // missing plate component counts as having no splices.
        IEditablePlates bottomPlate = GetPlateComponent(true);
        if (bottomPlate != null && bottomPlate.AllPlateSplits.Count > 0)
        {
          return true;
        }
        IEditablePlates topPlate = GetPlateComponent(false);
        if (topPlate != null && topPlate.AllPlateSplits.Count > 0)
        {
          return true;
        }
        return false;
      }
    }
    #endregion
  }

}
