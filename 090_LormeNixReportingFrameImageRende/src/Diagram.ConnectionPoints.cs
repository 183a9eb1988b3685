/*
 * Gathers dimension points for a frame diagram, one method per point kind: collars, a concrete
 * bottom chord, posi blocks, moment connectors, accident points, nail clusters, panel openings,
 * studs, full stud openings and heel points. Most methods read named options from
 * `dimensionInfo.PointOptions`, each with a fallback default. They check the dimension
 * orientation, query `_mainShape` or the member and opening lists, and hand the collected points
 * to `AddPointList`. `AddHeelTrussPoint` and `AddPoint` build single `DimPoint` entries
 * themselves. `AddPanelDiagonal` adds no points and appends a formatted text line to `_autoNotes`
 * instead.
 */
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.FrameImageRenderer.Properties;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.SystemHelper.Wpf;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.WPF;
using LormeNix.Reporting.Utilities.MathHelper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;

namespace LormeNix.Reporting.FrameImageRenderer
{
  internal partial class Diagram : ILoggable
  {
    #region Member Variables

    /// <summary>
    /// In AddCollarExtension this value is divided by the cosine of the collar line's angle before
    /// it is added to the line's distance term, so the perpendicular offset between the collar
    /// points and the shifted line stays at this size.
    /// </summary>
    private const double PANEL_DIAS_MARGIN = 200.0; // The normal distance above or below the maximum/minimum points to which the diagonal dimensions lines extend

    #endregion

    /// <summary>
    /// Only Attic dimensions get collar points. Top chord outer end points are gathered and then
    /// matched against collar joints, and the resulting list is split around the apex X. Each
    /// side's points are projected onto a copy of the line through that side's first and last
    /// points, shifted outward by the margin, and the dimension line takes that line's angle.
    /// </summary>
    private void AddCollarExtension(Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      DimensionOrientation orientation = dimension.Orientation;

      if (orientation == DimensionOrientation.Attic)
      {
        _mainShape.FindMemberEndPoints(
          true,
          false,
          MemberEndPoints.OuterEnds,
          false,
          true,
          2,
          false,
          false,
          out List<PointMember> memberEndPoints);

        _mainShape.FindJointPoints(
          memberEndPoints,
          CutMemberType.TopChord,
          2,
          JointType.Collar,
          JointPoint.CenterOfPlate,
          false,
          null,
          Shape.MemberTerminationCheck.NoCheck);

        // The side filter defaults to Both here, so both collar sides are processed unless the
        // options say otherwise.
        SideFilter sideFilter = dimensionInfo.PointOptions.GetEnumPropertyValue<SideFilter>("SideFilter", SideFilter.Both);

        // Left side collar

        if (sideFilter == SideFilter.Left || sideFilter == SideFilter.Both)
        {
          Vector2Collection collarPoints = new Vector2Collection();

          foreach (var member in memberEndPoints)
          {
            Vector2 pointPoint = member.Point;

            // Only points strictly left of the apex are taken, so a point exactly at the apex X
            // belongs to neither side.
            if (pointPoint.X < _apex.X)
            {
              collarPoints.Add(member.Point);
            }
          }

          LineEquation2 extendedLine = default(LineEquation2);

          // At least two points are needed to define the collar line, and the block only runs when
          // CalcLinePointPoint returns a nonzero result; otherwise this side adds nothing.
          if (collarPoints.Count > 1 && Legacy.CalcLinePointPoint(
            ref extendedLine,
            collarPoints[0],
            collarPoints[collarPoints.Count - 1]) != 0)
          {
            // sin(π/2 − θ) equals cos θ, so the projection grows as the line steepens. For θ = 0
            // the projection is 200. For θ = π/3, cos θ is 0.5 and the projection is 400.
            double adjacentSin = Math.Sin((Math.PI / 2.0) - Legacy.GetLineAngle(extendedLine));

            double projection = PANEL_DIAS_MARGIN / adjacentSin;

            extendedLine.Distance = extendedLine.Distance + projection;

            // Each collar point is replaced by its perpendicular foot on the shifted line. If the
            // intersection fails, that point keeps its original position.
            for (int i = 0; i < collarPoints.Count; i++)
            {
              Vector2 eachPoint = collarPoints[i];

              LineEquation2 perpendicularLine = default(LineEquation2);
              Legacy.CalcLinePerpPoint(ref perpendicularLine, extendedLine, eachPoint);
              Vector2 intersectionPoint = default(Vector2);
              if (Legacy.IntersectLines(ref intersectionPoint, perpendicularLine, extendedLine))
              {
                collarPoints[i] = intersectionPoint;
              }
            }

            // The dimension line is given the collar line's angle, so the ticks run parallel to
            // the collar rather than horizontally.
            dimension.DimensionLineAngle = Legacy.GetLineAngle(extendedLine);

            AddPointList(dimension, dimensionInfo, orientation, collarPoints, DistanceValue.LongestLength);
          }
        }

        // Right side collar

        if (sideFilter == SideFilter.Right || sideFilter == SideFilter.Both)
        {
          // Mirror of the left side, using points strictly right of the apex.
          Vector2Collection collarPoints = new Vector2Collection();

          foreach (var member in memberEndPoints)
          {
            Vector2 pointPoint = member.Point;

            if (pointPoint.X > _apex.X)
            {
              collarPoints.Add(member.Point);
            }
          }

          LineEquation2 extendedLine = default(LineEquation2);

          // The same two-point and nonzero-result rule as the left side applies here.
          if (collarPoints.Count > 1 && Legacy.CalcLinePointPoint(
            ref extendedLine,
            collarPoints[0],
            collarPoints[collarPoints.Count - 1]) != 0)
          {
            // The same cosine scaling of the margin as on the left side.
            double adjacentSin = Math.Sin((Math.PI / 2.0) - Legacy.GetLineAngle(extendedLine));

            double projection = PANEL_DIAS_MARGIN / adjacentSin;

            extendedLine.Distance = extendedLine.Distance + projection;

            for (int i = 0; i < collarPoints.Count; i++)
            {
              LineEquation2 perpendicularLine = default(LineEquation2);
              Legacy.CalcLinePerpPoint(ref perpendicularLine, extendedLine, collarPoints[i]);
              Vector2 intersectionPoint = default(Vector2);
              if (Legacy.IntersectLines(ref intersectionPoint, perpendicularLine, extendedLine))
              {
                collarPoints[i] = intersectionPoint;
              }
            }

            // When both sides run, this overwrites the angle set by the left side, so the
            // dimension ends up with the right collar's angle.
            dimension.DimensionLineAngle = Legacy.GetLineAngle(extendedLine);

            AddPointList(dimension, dimensionInfo, orientation, collarPoints, DistanceValue.LongestLength);
          }
        }
      }
    }

    /// <summary>
    /// Applies only to Attic dimensions on trusses whose type equals "ATTCONC", ignoring case. For
    /// each requested side, the wall heights and the lowest wall point are collected and every
    /// point is moved to one X position a quarter of the way in from that side's end. This produces
    /// a vertical stack of heights measured with the shortest length rule.
    /// </summary>
    private void AddConcreteBottomChord(Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      DimensionOrientation orientation = dimension.Orientation;

      if (orientation == DimensionOrientation.Attic && string.Compare(_trussType, "ATTCONC", true) == 0)
      {
        // The side filter defaults to Left here, unlike the collar extension, so only the left
        // side is dimensioned unless the options say otherwise.
        SideFilter sideFilter = dimensionInfo.PointOptions.GetEnumPropertyValue<SideFilter>("SideFilter", SideFilter.Left);

        bool includePlateExtension = dimensionInfo.PointOptions.GetBoolPropertyValue("AddAnnotationPoint", false);

        bool includeLeftSide = (sideFilter == SideFilter.Left || sideFilter == SideFilter.Both);
        bool includeRightSide = (sideFilter == SideFilter.Right || sideFilter == SideFilter.Both);

        // π/2 makes the dimension line vertical, which suits points that differ only in Y.
        dimension.DimensionLineAngle = Math.PI / 2.0;

        Vector2Collection endMembers;
        Vector2Collection outsideMembers;
        Vector2Collection points = new Vector2Collection();
        Vector2 lowestLeftMemberPoint = Vector2.Origin;
        Vector2 lowestRightMemberPoint = Vector2.Origin;

        // The results of TryFindWallPoints are not checked. The leftmost point of the first wall
        // set and the rightmost point of the second set give the two ends used for the X
        // positions.
        _mainShape.TryFindWallPoints(false, out endMembers);
        Vector2 upperLeftEndMember = endMembers.FindExtremePoint(ExtremePoint.Leftmost);

        _mainShape.TryFindWallPoints(true, out endMembers);
        Vector2 upperRightEndMember = endMembers.FindExtremePoint(ExtremePoint.Rightmost);
        // The list is emptied so that, if the left side is skipped, the comparison in the right
        // side section runs against no left heights.
        endMembers.Clear();

        Vector2 annotationPoint = Vector2.Origin;

        // The annotation point is the topmost extremity of the first Dimension annotation. It
        // stays at the origin if there is none.
        if (includePlateExtension)
        {
          foreach (Annotation annotation in _annotations)
          {
            if (annotation.Type == AnnotationType.Dimension)
            {
              annotationPoint = annotation.FindExtremity(ExtremityType.Topmost);
              break;
            }
          }
        }

        // A RightMono shape has no left wall to dimension, so the left side is skipped even when
        // requested.
        if (includeLeftSide && _mainShape.ShapeDefinition != ShapeDefinition.RightMono)
        {
          _mainShape.CalculatesWallHeights(FrameSide.AtticLeft, true, out endMembers);
          _mainShape.TryFindPoint(out lowestLeftMemberPoint, out string _, TrussPoint.LowestLeftWallPoint, 0);

          double outsideExtreme;
          // For a Duo shape the far reference is the right wall's upper point. For other shapes it
          // is the whole shape's rightmost X.
          if (_mainShape.ShapeDefinition != ShapeDefinition.Duo)
          {
            outsideExtreme = _mainShape.FindExtremity(ExtremityType.Rightmost).X;
          }
          else
          {
            outsideExtreme = upperRightEndMember.X;
          }

          // Example: with the left end at X = 0 and the far reference at X = 8000, endExtreme = 0
          // + 8000 × 0.25 = 2000.
          double endExtreme = upperLeftEndMember.X + (outsideExtreme - upperLeftEndMember.X) * 0.25;

          if (includePlateExtension)
          {
            // The list is still empty here, so the annotation point becomes the first entry.
            points.Insert(0, annotationPoint);
          }

          points.AddRange(endMembers);

          points.Add(lowestLeftMemberPoint);

          // Every point is given the same X, so the vertical dimension measures only the
          // differences in height.
          for (int i = 0; i < points.Count; i++)
          {
            points[i] = new Vector2(endExtreme, points[i].Y);
          }

          AddPointList(dimension, dimensionInfo, orientation, points, DistanceValue.ShortestLength);
        }

        // The points list is reused for the right side. `endMembers` is kept because the duplicate
        // check below compares against it.
        points.Clear();

        // A LeftMono shape has no right wall, so the right side is skipped.
        if (includeRightSide && _mainShape.ShapeDefinition != ShapeDefinition.LeftMono)
        {
          _mainShape.CalculatesWallHeights(FrameSide.AtticRight, true, out outsideMembers);
          _mainShape.TryFindPoint(out lowestRightMemberPoint, out string _, TrussPoint.LowestRightWallPoint, 0);

          // Retrieve the outside member extremity

          double outsideExtreme;
          // For a Duo shape the far reference is the left wall's upper point. For other shapes it
          // is the shape's leftmost X.
          if (_mainShape.ShapeDefinition != ShapeDefinition.Duo)
          {
            outsideExtreme = _mainShape.FindExtremity(ExtremityType.Leftmost).X;
          }
          else
          {
            outsideExtreme = upperLeftEndMember.X;
          }

          // Generate the points

          double endExtreme = upperRightEndMember.X - (upperRightEndMember.X - outsideExtreme) * 0.25;

          // The right X is three quarters of the way from the far reference to the right end.
          // Example: right end 8000 and reference 0 give 8000 − 8000 × 0.25 = 6000.
          bool addMembers = true;

          // When both sides are requested, the right side is dropped if it would repeat the left.
          // It is kept only when the lowest points differ by more than 0.2 in Y, or when some
          // right wall height has no left height within 0.2. An empty right height set leaves
          // `hasHighLeftMember` true, so nothing is added.
          if (sideFilter == SideFilter.Both)
          {
            addMembers = false;

            if (Tolerance.IsNearEqual(lowestRightMemberPoint.Y, lowestLeftMemberPoint.Y, 0.2))
            {
              bool hasHighLeftMember = true;

              // The scan stops at the first right height that has no match on the left, because
              // one mismatch is enough to keep the right side.
              foreach (Vector2 eachRightPoint in outsideMembers)
              {
                hasHighLeftMember = false;

                foreach (Vector2 eachLeftPoint in endMembers)
                {
                  if (Tolerance.IsNearEqual(eachRightPoint.Y, eachLeftPoint.Y, 0.2))
                  {
                    hasHighLeftMember = true;
                    break;
                  }
                }

                if (!hasHighLeftMember)
                {
                  break;
                }
              }

              if (!hasHighLeftMember)
              {
                addMembers = true;
              }
            }
            else
            {
              addMembers = true;
            }
          }

          if (addMembers)
          {
            if (includePlateExtension)
            {
              points.Insert(0, annotationPoint);
            }

            points.AddRange(outsideMembers);

            points.Add(lowestRightMemberPoint);

            for (int i = 0; i < points.Count; i++)
            {
              points[i] = new Vector2(endExtreme, points[i].Y);
            }

            AddPointList(dimension, dimensionInfo, orientation, points, DistanceValue.ShortestLength);
          }
        }
      }
    }

    /// <summary>
    /// Posi block points are added for every orientation except Attic. The point choice defaults to
    /// Centre and the upper edge option defaults to false.
    /// </summary>
    private void AddPosiBlock(Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      DimensionOrientation orientation = dimension.Orientation;

      if (orientation != DimensionOrientation.Attic)
      {
        PosiBlockPoint posiBlockPoint = dimensionInfo.PointOptions.GetEnumPropertyValue<PosiBlockPoint>("PosiBlockPoint", PosiBlockPoint.Centre);

        bool useUpperEdge = dimensionInfo.PointOptions.GetBoolPropertyValue("UseUpperEdge", false);

        // Nothing is added when the shape reports no posi block points.
        if (_mainShape.TryFindPosiBlockPoints(posiBlockPoint, useUpperEdge, out SortedLabelledPoints posiBlockPoints))
        {
          AddPointList(dimension, dimensionInfo, orientation, posiBlockPoints);
        }
      }
    }

    /// <summary>
    /// Moment connector points are only added to BottomChord dimensions, and the connector point
    /// choice defaults to Mid.
    /// </summary>
    private void AddMomentConnectionPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      DimensionOrientation orientation = dimension.Orientation;

      if (orientation == DimensionOrientation.BottomChord)
      {
        MomentConnectorPoints momentConnectorPoints = dimensionInfo.PointOptions.GetEnumPropertyValue<MomentConnectorPoints>("MomentConnectorPoints", MomentConnectorPoints.Mid);

        if (_mainShape.TryFindMomentConnectionPoints(momentConnectorPoints, out SortedLabelledPoints points))
        {
          AddPointList(dimension, dimensionInfo, orientation, points);
        }
      }
    }

    /// <summary>
    /// Unlike the posi block and moment connector methods, this one has no orientation check, so
    /// accident points go on any dimension that asks for them.
    /// </summary>
    private void AddAccidentPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      DimensionOrientation orientation = dimension.Orientation;

      if (_mainShape.TryFindAccidentPoints(out SortedLabelledPoints accidentalModPoints))
      {
        AddPointList(dimension, dimensionInfo, orientation, accidentalModPoints);
      }
    }

    /// <summary>
    /// Nail cluster points are added for any orientation whenever the shape finds some.
    /// </summary>
    private void AddNailClusterPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      DimensionOrientation orientation = dimension.Orientation;

      if (_mainShape.TryFindNailClusterPoints(out LabelledPointList nailClusterPoints))
      {
        AddPointList(dimension, dimensionInfo, orientation, nailClusterPoints);
      }
    }

    /// <summary>
    /// Reports the diagonal of the shape's bounding box as a text note rather than as dimension
    /// points. The corners are built from separate extremities, so they need not be points of the
    /// shape. Example: a width of 3000 and a height of 4000 give a diagonal of 5000.
    /// </summary>
    private void AddPanelDiagonal(DimensionOptions dimensionOptions, DimensionPointOptions dimensionInfo)
    {
      string outputText = FrameRenderer.GetResourceString("FrameImage_Diagram_DiagonalDistance");

      Vector2 topLeftPoint = new Vector2(_mainShape.FindExtremity(ExtremityType.Leftmost).X, _mainShape.FindExtremity(ExtremityType.Topmost).Y);
      Vector2 bottomRightPoint = new Vector2(_mainShape.FindExtremity(ExtremityType.Rightmost).X, _mainShape.FindExtremity(ExtremityType.Bottommost).Y);
      double diagonalDistance = Legacy.GetDistPointPoint(topLeftPoint, bottomRightPoint);

      string distanceHint = string.Empty;

      // The units hint is chosen to match the output unit system before the distance is formatted.
      if (_options.OutputContext.IsOutputUnitsImperial)
      {
        distanceHint = dimensionOptions.ImperialUnitsHint;
      }
      else
      {
        distanceHint = dimensionOptions.MetricUnitsHint;
      }

      string outputDistance = Units.FormatDistance(_options.OutputContext, diagonalDistance, distanceHint);

      // The text uses the current UI culture, in the form "label = distance".
      string diagonalString = string.Format(CultureInfo.CurrentUICulture, "{0} = {1}", outputText, outputDistance);

      _autoNotes.Add(diagonalString);
    }

    /// <summary>
    /// Adds one point per opening for the Left, Right, Top or Bottom options, or every vertex of
    /// each opening for AllCorners. All labels are empty. Any other option value adds nothing, and
    /// the possibly empty list is still passed on.
    /// </summary>
    private void AddPanelOpeningPoint(Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      // The capacity is set to the opening count. AllCorners can go past it, because each opening
      // adds all of its points.
      SortedLabelledPoints dimensionPoints = new SortedLabelledPoints(_panelOpenings.Count);

      PanelOpeningPoint panelOpeningPoint = dimensionInfo.PointOptions.GetEnumPropertyValue<PanelOpeningPoint>("PanelOpeningPoint", PanelOpeningPoint.Left);

      foreach (var opening in _panelOpenings)
      {
        switch (panelOpeningPoint)
        {
          case PanelOpeningPoint.Left:
            dimensionPoints.Add(opening.FindExtremity(ExtremityType.Leftmost), string.Empty);
            break;
          case PanelOpeningPoint.Right:
            dimensionPoints.Add(opening.FindExtremity(ExtremityType.Rightmost), string.Empty);
            break;
          case PanelOpeningPoint.Top:
            dimensionPoints.Add(opening.FindExtremity(ExtremityType.Topmost), string.Empty);
            break;
          case PanelOpeningPoint.Bottom:
            dimensionPoints.Add(opening.FindExtremity(ExtremityType.Bottommost), string.Empty);
            break;
          case PanelOpeningPoint.AllCorners:
            foreach (Vector2 eachOpeningPoint in opening.Points)
            {
              dimensionPoints.Add(eachOpeningPoint, string.Empty);
            }
            break;
        }
      }

      AddPointList(dimension, dimensionInfo, dimension.Orientation, dimensionPoints);
    }

    /// <summary>
    /// Stud points come from individual member polygons by default, or from stud clusters combined
    /// with the panel openings when UseStudClusters is set. The panel point choice defaults to
    /// Left.
    /// </summary>
    private void AddPanelStuds(Dimension dimension, CutMemberType memberType, DimensionPointOptions dimensionInfo)
    {
      // Option to use Panel Stud Clusters

      bool useStudClusters = dimensionInfo.PointOptions.GetBoolPropertyValue("UseStudClusters", false);

      SortedLabelledPoints studPoints;

      PanelPoint panelPoint = dimensionInfo.PointOptions.GetEnumPropertyValue<PanelPoint>("PanelPoint", PanelPoint.Left);

      if (!useStudClusters)
      {
        // The dimensioning member list takes priority whenever it has entries. The full member
        // list is used only when it is empty.
        if (_dimensioningMembers.Count > 0)
        {
          FindPolygonPoints(out studPoints, _dimensioningMembers, panelPoint, memberType);
        }
        else
        {
          FindPolygonPoints(out studPoints, _members, panelPoint, memberType);
        }
      }
      else
      {
        FindClusterPoints(out studPoints, _studClusters, _panelOpenings, panelPoint, memberType);
      }

      AddPointList(dimension, dimensionInfo, dimension.Orientation, studPoints);
    }

    /// <summary>
    /// Finds, for each panel opening, the short members fitted between a full stud above and a
    /// precut top plate below that lie nearest its left and right edges. One point is added for
    /// each such member, labelled with its Id.
    /// </summary>
    private void AddFullStudOpeningPoint(Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      DimensionOrientation orientation = dimension.Orientation;

      SortedLabelledPoints studPoints = new SortedLabelledPoints();

      List<Member> fullStuds = new List<Member>(_members.Count);
      List<Member> precutTopPlates = new List<Member>(_members.Count);

      // Special2 members are treated as full studs and Special3 members as precut top plates. A
      // member can only match one of the two types.
      foreach (var polygon in _members)
      {
        if (polygon.Member.MemberType == CutMemberType.Special2)
        {
          fullStuds.Add(polygon.Member);
        }
        if (polygon.Member.MemberType == CutMemberType.Special3)
        {
          precutTopPlates.Add(polygon.Member);
        }
      }

      // Both kinds are needed for any candidate to exist, so without them no points are added at
      // all.
      if (fullStuds.Count < 1 || precutTopPlates.Count < 1)
      {
        return;
      }

      List<Member> fullStudCandidates = new List<Member>();

      foreach (Diagram.PolygonContainer polygon in _members)
      {
        // The results of these TryFind calls are not checked; the out values are used directly.
        polygon.Member.TryFindBottomLeft(out Vector2 memberBottomLeft);
        polygon.Member.TryFindBottomRight(out Vector2 memberBottomRight);
        polygon.Member.TryFindTopLeft(out Vector2 memberTopLeft);
        polygon.Member.TryFindTopRight(out Vector2 memberTopRight);

        foreach (Member fullStud in fullStuds)
        {
          fullStud.TryFindBottomLeft(out Vector2 studBottomLeft);
          fullStud.TryFindBottomRight(out Vector2 studBottomRight);

          // A candidate's top corners must both lie within 0.05 of a full stud's bottom edge.
          if (Legacy.IsPointOnLseg(memberTopLeft, studBottomLeft, studBottomRight, 5.0e-02) &&
            Legacy.IsPointOnLseg(memberTopRight, studBottomLeft, studBottomRight, 5.0e-02))
          {
            foreach (Member precutTopPlate in precutTopPlates)
            {
              precutTopPlate.TryFindTopLeft(out Vector2 precutTopLeft);
              precutTopPlate.TryFindTopRight(out Vector2 precutTopRight);

              // The candidate's bottom corners must also lie on a precut top plate's top edge. The
              // break after a match keeps each member from being added twice.
              if (Legacy.IsPointOnLseg(memberBottomLeft, precutTopLeft, precutTopRight, 5.0e-02) &&
               Legacy.IsPointOnLseg(memberBottomRight, precutTopLeft, precutTopRight, 5.0e-02))
              {
                fullStudCandidates.Add(polygon.Member);
                break;
              }
            }

            // The search over studs ends at the first stud whose bottom edge matches, even if no
            // plate matched. Later studs are not tried for this member.
            break;
          }
        }
      }

      FullStudOpeningPoint openingPoint = dimensionInfo.PointOptions.GetEnumPropertyValue<FullStudOpeningPoint>("FullStudOpeningPoint", FullStudOpeningPoint.Left);

      foreach (var eachOpening in _panelOpenings)
      {
        double eachLeft = eachOpening.FindExtremity(ExtremityType.Leftmost).X;
        double eachRight = eachOpening.FindExtremity(ExtremityType.Rightmost).X;

        Member memberSide = null;
        Member memberOtherSide = null;

        // Both minimums start at MaxValue, so the first candidate that passes the side check
        // always becomes the initial pick.
        double minLeftDiff = double.MaxValue;
        double minRightDiff = double.MaxValue;

        foreach (Member eachCandidate in fullStudCandidates)
        {
          double eachMemberRight = eachCandidate.GetExtremity(ExtremityType.Rightmost, true).X;
          double eachLeftDiff = Math.Abs(eachLeft - eachMemberRight);
          // A candidate on the left must end no more than 0.5 past the opening's left edge.
          // Example: with the left edge at 1000, right edges of 950 and 1000.3 give differences of
          // 50 and 0.3, and 1000.3 wins. A right edge of 1001 fails the 1000.5 limit.
          if (eachLeftDiff < minLeftDiff && eachMemberRight <= eachLeft + 5.0e-1)
          {
            minLeftDiff = eachLeftDiff;
            memberSide = eachCandidate;
          }

          double eachMemberLeft = eachCandidate.GetExtremity(ExtremityType.Leftmost, true).X;
          double eachRightDiff = Math.Abs(eachRight - eachMemberLeft);
          // Mirror check: the candidate's left edge must be no more than 0.5 inside the opening's
          // right edge, and the nearest such candidate is kept.
          if (eachRightDiff < minRightDiff && eachMemberLeft >= eachRight - 5.0e-1)
          {
            minRightDiff = eachRightDiff;
            memberOtherSide = eachCandidate;
          }
        }

        if (memberSide != null)
        {
          switch (openingPoint)
          {
            case FullStudOpeningPoint.Left:
              studPoints.Add(memberSide.GetExtremity(ExtremityType.Leftmost, true), memberSide.Id);
              break;
            case FullStudOpeningPoint.Right:
              studPoints.Add(memberSide.GetExtremity(ExtremityType.Rightmost, true), memberSide.Id);
              break;
            // Centre is the midpoint of the member's bounding extremities, not a centroid of its
            // outline.
            case FullStudOpeningPoint.Centre:
              studPoints.Add(
                new Vector2(
                  (memberSide.GetExtremity(ExtremityType.Leftmost, true).X + memberSide.GetExtremity(ExtremityType.Rightmost, true).X) / 2.0,
                  (memberSide.GetExtremity(ExtremityType.Topmost, true).Y + memberSide.GetExtremity(ExtremityType.Bottommost, true).Y) / 2.0),
                memberSide.Id);
              break;
          }
        }

        if (memberOtherSide != null)
        {
          switch (openingPoint)
          {
            case FullStudOpeningPoint.Left:
              studPoints.Add(memberOtherSide.GetExtremity(ExtremityType.Leftmost, true), memberOtherSide.Id);
              break;
            case FullStudOpeningPoint.Right:
              studPoints.Add(memberOtherSide.GetExtremity(ExtremityType.Rightmost, true), memberOtherSide.Id);
              break;
            // Same point choices, applied to the member on the opening's right.
            case FullStudOpeningPoint.Centre:

              studPoints.Add(
                new Vector2(
                  (memberOtherSide.GetExtremity(ExtremityType.Leftmost, true).X + memberOtherSide.GetExtremity(ExtremityType.Rightmost, true).X) / 2.0,
                  (memberOtherSide.GetExtremity(ExtremityType.Topmost, true).Y + memberOtherSide.GetExtremity(ExtremityType.Bottommost, true).Y) / 2.0),
                memberOtherSide.Id);
              break;
          }
        }
      }

      // If no opening found a member on either side, an empty list is passed.
      AddPointList(dimension, dimensionInfo, orientation, studPoints);
    }

    /// <summary>
    /// There is an optional function to show the extended heel point using its explicit bottom chord in place of the implied position on the bottom chord.
    /// Flip the option with the parameter.
    /// </summary>
    /// <param name="pointInfo">A <see cref="DimensionPointOptions"/> object containing information about this heel point instance.</param>
    /// <param name="dimension">The <see cref="Dimension"/> that this heel point will be added to.</param>
    /// <param name="isLeft">Control over whether this should be a left or right heel point.</param>
    /// <param name="isTopChord">True if the heel point should be extended to the top chord, false for the bottom chord.</param>
    private void AddHeelTrussPoint(DimensionPointOptions pointInfo, Dimension dimension, bool isLeft, bool isTopChord)
    {
      Vector2 bottomMemberPoint = Vector2.Origin;
      Member bottomMemberPointMember = null;

      bool hasTopMemberPoint = _mainShape.TryFindExtremeMemberPoint(
        CutMemberType.TopChord,
        true,
        isLeft,
        false,
        out Vector2 topMemberPoint,
        out Member topMemberPointMember);

      // The bottom chord is only searched if a top chord point was found, so `bottomMemberPoint`
      // stays at the origin otherwise.
      bool hasBottomMemberPoint = hasTopMemberPoint && _mainShape.TryFindExtremeMemberPoint(
        CutMemberType.BottomChord,
        false,
        isLeft,
        false,
        out bottomMemberPoint,
        out bottomMemberPointMember);

      if (hasTopMemberPoint && hasBottomMemberPoint)
      {
        Vector2 heelPoint = Vector2.Origin;
        string memberId = string.Empty;
        bool pointFound = false;

        // When the two chord ends share an X within 1e-4, the requested chord's own end point is
        // the heel.
        if (Tolerance.IsNearEqual(topMemberPoint.X, bottomMemberPoint.X, 1.0e-4))
        {
          heelPoint = isTopChord ? topMemberPoint : bottomMemberPoint;
          memberId = isTopChord ? topMemberPointMember.Id : bottomMemberPointMember.Id;
          pointFound = true;
        }
        else
        {
          double extremeValue;
          bool traverseRight;
          if (isLeft)
          {
            // For a left heel, `traverseRight` is true when the top chord end lies left of the
            // bottom chord end. The larger X is the inner end.
            traverseRight = topMemberPoint.X < bottomMemberPoint.X;
            extremeValue = Math.Max(bottomMemberPoint.X, topMemberPoint.X);
          }
          else
          {
            traverseRight = topMemberPoint.X > bottomMemberPoint.X;
            extremeValue = Math.Min(bottomMemberPoint.X, topMemberPoint.X);
          }

          // An intersection is only needed when the requested chord extends past the other one.
          // Example: left heel, top X = −100, bottom X = 0, top chord requested: a vertical line
          // at X = 0 meets the top chord above the bottom chord's end. If the bottom chord is
          // requested instead, its end is already the inner one and is used as it is.
          if (traverseRight == isTopChord)
          {
            LineEquation2 verticalLine = LineEquation2.CreateVerticalLine(extremeValue);
            // If the vertical line misses the chord polygon, `pointFound` stays false and no heel
            // point is added.
            pointFound = _mainShape.TryFindPolygonIntersect(
                verticalLine,
                isTopChord ? CutMemberType.TopChord : CutMemberType.BottomChord,
                isTopChord,
                false,
                out heelPoint,
                out memberId);
          }
          else
          {
            pointFound = true;
            heelPoint = isTopChord ? topMemberPoint : bottomMemberPoint;
            memberId = isTopChord ? topMemberPointMember.Id : bottomMemberPointMember.Id;
          }
        }

        if (pointFound)
        {
          DimPoint pointEntry = new DimPoint(pointInfo);

          UpdateTickLengths(dimension.Orientation, pointEntry);

          pointEntry.InitialiseData(pointInfo);

          pointEntry.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));

          pointEntry.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

          // Any text location other than Inset puts the text at the point with mid text off. Inset
          // turns mid text on with toggle 1.
          if (pointInfo.DistanceTextLocation != DistanceLocation.Inset)
          {
            pointEntry.TextSpot = true;
            pointEntry.ToggleMidText = 0;
          }
          else
          {
            pointEntry.TextSpot = false;
            pointEntry.ToggleMidText = 1;
          }

          // The original position is recorded before AlterCoordinate changes the point, so it
          // keeps the raw heel geometry while the coordinate position gets the
          // orientation-adjusted value.
          pointEntry.UpdateOriginalPosition(heelPoint, true);

          heelPoint = AlterCoordinate(dimension.Orientation, heelPoint);

          pointEntry.UpdateCoordinatePosition(heelPoint);
          pointEntry.MemberId = memberId;

          dimension.AddPoint(pointEntry);
        }
      }
    }

    /// <summary>
    /// Builds one dimension point at the given coordinates. Unlike the heel point, both the
    /// coordinate and the original position are the unaltered point.
    /// </summary>
    private void AddPoint(
      Dimension dimension,
      DimensionPointOptions dimensionInfo,
      DimensionOrientation orientation,
      Vector2 point
      )
    {
      DimPoint pointEntry = new DimPoint(dimensionInfo);

      UpdateTickLengths(orientation, pointEntry);

      pointEntry.InitialiseData(dimensionInfo);

      pointEntry.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));

      pointEntry.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

      bool midTextStatus = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, pointEntry);

      pointEntry.UpdateCoordinatePosition(point);

      pointEntry.UpdateOriginalPosition(point, true);

      // When mid text applies, the entry is passed to the dimension twice, with ToggleMidText set
      // to 1 before the first call and to 2 before the second.
      if (midTextStatus)
      {
        pointEntry.ToggleMidText = 1;
        dimension.AddPoint(pointEntry);

        pointEntry.ToggleMidText = 2;
        dimension.AddPoint(pointEntry);
      }
      else
      {
        dimension.AddPoint(pointEntry);
      }
    }
  }
}
