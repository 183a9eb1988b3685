using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Resources;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.FrameImageRenderer.Helpers;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
  /// <summary>
  /// This class is responsible for holding all of the rendering and drawing logic for the truss drawing diagram
  /// </summary>
  internal partial class Diagram : ILoggable
  {
    /// <summary>
    /// This function is used to sort the hanger data into their side format
    /// </summary>
    /// <param name="dimension">The dimension point we are including hangers for</param>
    /// <param name="dimensionInfo">This is data about the dimension point</param>
    /// <param name="originalDimPoint">This is the point about the hanger to draw in the overhang/setback</param>
    /// <param name="selectedHangers">These are the selected hangers for this operation</param>
    /// <param name="includeTypeLabel">This indicates if we should add the type name of the hanger associated with the dimension point</param>
    /// <param name="sideLabelKey">This is the lookup key to find the resource string to use for the hanger side</param>
    /// <param name="showLeftPoint">Indicates if we should display the left point</param>
    private void AddHangerPointToDimension(Dimension dimension, DimensionPointOptions dimensionInfo, DimPoint originalDimPoint, List<Hanger> selectedHangers, bool includeTypeLabel, string sideLabelKey, bool showLeftPoint)
    {
      //we must have hanger data to render this point!
      if (selectedHangers.Count > 0)
      {
        //Dont display the left hanger
        if (_mainShape.TryFindPoint(out Vector2 originalDimPointLocation, out string memberId, TrussPoint.TopLeft, 0))
        {
          // The hanger template is cloned so that changing the left point leaves the template used
          // for the hangers untouched.
          DimPoint hangerLeftPoint = originalDimPoint.Clone() as DimPoint;
          hangerLeftPoint.UpdateCoordinatePosition(originalDimPointLocation);
          hangerLeftPoint.UpdateOriginalPosition(originalDimPointLocation);
          hangerLeftPoint.MemberId = memberId;

          // When the left point is hidden it is still added, so the dimension keeps its position,
          // but it draws no text or tick and does not join to the first hanger.
          if (!showLeftPoint)
          {
            hangerLeftPoint.TextSpot = false;
            hangerLeftPoint.HasTickSpot = false;
            hangerLeftPoint.JoinStatus = false;
            // The template is reset too, so the first hanger point is not joined back to the
            // hidden left point. The join is switched back on after the first hanger has been
            // added.
            originalDimPoint.JoinStatus = false;
          }

          // The left point is added only when the top-left truss point is found. If it is missing,
          // the dimension starts at the first hanger.
          dimension.AddPoint(hangerLeftPoint);
        }

        // Each hanger may carry its own rotated type label, so the stacked collision handling is
        // switched on to keep these labels from overlapping.
        dimension.UseStackedCollisionAvoidance = true;

        //now we can add them
        selectedHangers.Sort(Hanger.CompareByAscendingLocation);
        // This is the group number given to each hanger point. It goes up by one for each type
        // label added, so a point shares a group with its own label. Without type labels, every
        // point stays in group 0.
        int ht = 0;
        foreach (Hanger hanger in selectedHangers)
        {
          if (includeTypeLabel)
          {
            //Draw the label just above the point so that you aligned the text on its center
            Label hangerLabel = new Label(dimension.DefinitionId, dimensionInfo)
            {
              IsPlateAngleVisible = false,
              DisplayPlateName = false,
              DisplayPlateSize = false,
              DisplayJointNumber = true,
              SimpleLabelText = hanger.Id,
              SimpleLabelAlignment = 0u,
              IsPlated = false,
              FontName = dimensionInfo.FontName,
              TextSize = dimensionInfo.FontSize,
              TextStyle = dimensionInfo.TextStyle,
              TextWeight = dimensionInfo.FontWeight,
              TextColour = dimensionInfo.TextColour,
              OrientationStyle = PlateOrientationStyle.Standard,
              PlateLabelLayoutMode = _options.PlateLabelLayoutMode,
              UseOpaqueBackground = dimension.IsOpaque,
              CircleValues = false,
              DrawBoxStatus = dimensionInfo.ShowBox,
              OutlineColour = dimensionInfo.BoxColour,
              DrawLeaderLine = false,
              SimpleLabelAngle = -90.0,
              LabelOrientation = RakedPosition.Outside
            };

            // The label is anchored at the hanger location and rotated by -90 degrees, so its text
            // runs vertically above the point.
            hangerLabel.UpdateOriginalLabelPosition(hanger.Location);
            dimension.AddLabel(hangerLabel);

            ++ht;
          }

          // The template is moved to each hanger in turn and a clone is added. Adding the template
          // itself would leave every added point referring to the same object, which ends at the
          // last hanger.
          originalDimPoint.UpdateCoordinatePosition(hanger.Location);
          originalDimPoint.UpdateOriginalPosition(hanger.Location);
          originalDimPoint.GroupId = ht;
          dimension.AddPoint(originalDimPoint.Clone() as DimPoint);
          // Every hanger after the first joins to the point before it. Only the first hanger can
          // be left unjoined, when the left point is hidden.
          originalDimPoint.JoinStatus = true;
        }

        if (includeTypeLabel)
        {
          //Add the labels for hangers

          //get the label
          string labelString = FrameImageResourceHelper.GetResourceString(sideLabelKey);

          // The side labels sit on either side of the run of points. The left label gets a
          // negative offset and the right label a positive one, each equal to the clip margin.
          double labelMargin = _clipMargin;
          Label tempLabel;

          if (showLeftPoint)
          {
            // When the left point is shown, the left side label is anchored at the first point in
            // the dimension; otherwise it is anchored at the leftmost hanger. Alignment 2 is used
            // for the left label and 0 for the right.
            tempLabel = DefineHangerDimensionLabel(dimension, dimension.Points[0].Position, labelString, 2u, dimensionInfo);
          }
          else
          {
            tempLabel = DefineHangerDimensionLabel(dimension, selectedHangers[0].Location, labelString, 2u, dimensionInfo);
          }

          tempLabel.Angle = dimension.DimensionLineAngle;
          tempLabel.SimpleLabelOffset = (labelMargin * -1);
          dimension.AddLabel(tempLabel);

          // The right side label always sits at the last hanger after the sort. With a single
          // hanger, both side labels share that hanger's location unless the left point is shown.
          tempLabel = DefineHangerDimensionLabel(dimension, selectedHangers[selectedHangers.Count - 1].Location, labelString, 0u, dimensionInfo);
          tempLabel.Angle = dimension.DimensionLineAngle;
          tempLabel.SimpleLabelOffset = labelMargin;
          dimension.AddLabel(tempLabel);
        }
      }
    }

    /// <summary>
    /// This function is responsible for handling the hold down points of the truss
    /// </summary>
    /// <param name="dimension">The specified dimension point</param>
    /// <param name="dimensionInfo">Settings for the current dimension </param>
    private void AddHoldDownPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      // Hold-downs are placed only along the horizontal-type dimensions. Left and Right
      // orientations add nothing here.
      DimensionOrientation dimensionOrientation = dimension.Orientation;

      //it doesnt make sense to show hold downs on the left or right points
      if ((dimensionOrientation == DimensionOrientation.Top) || (dimensionOrientation == DimensionOrientation.Bottom)
        || (dimensionOrientation == DimensionOrientation.Location) || (dimensionOrientation == DimensionOrientation.TopStacked)
        || (dimensionOrientation == DimensionOrientation.BottomStacked))
      {
        // Create a point to measure the hanger data
        DimPoint originalHangerPoint = new DimPoint(dimensionInfo);

        //fix up the tick lengths
        UpdateTickLengths(dimension.Orientation, originalHangerPoint);

        //run the standard processing
        originalHangerPoint.InitialiseData(dimensionInfo);
        // The dimension line angle is held in radians, while the point takes its angle in degrees.
        originalHangerPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
        originalHangerPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;
        originalHangerPoint.DistanceStyle = DistanceStyle.Hanger;

        //horizontal mode has reversed logic
        if (dimensionInfo.DistanceTextLocation != DistanceLocation.Horizontal)
        {
          // This is the text setting for non-horizontal modes, where the midpoint text follows the
          // orientation. Horizontal mode swaps it, turning TextSpot off and forcing the text
          // below.
          originalHangerPoint.TextSpot = true;
          originalHangerPoint.ToggleMidText = 0;      // orientation dependent
        }
        else
        {
          originalHangerPoint.TextSpot = false;
          originalHangerPoint.ToggleMidText = (int)DistanceLocation.Horizontal;      // always below
        }

        //get all the data about the hangers
        List<Hanger> drawableHangers = new List<Hanger>();
        // Only hangers that TryFindHanger resolves are used; any index it cannot resolve is
        // skipped.
        for (int hi = 0; hi < _hangerData.Size; ++hi)
        {
          if (_hangerData.TryFindHanger(hi, out Hanger hanger))
          {
            //do not display regular hangers
            if (hanger.IsHoldDown)
            {
              drawableHangers.Add(hanger);
              // This changes the shared hanger data, so every hold-down listed here is also
              // flagged for display on the elevation.
              hanger.ShowOnElevation = true;
            }
          }
        }

        //draw the hold downs
        AddHangerPointToDimension(dimension, dimensionInfo, originalHangerPoint, drawableHangers, true, "Label_HangerSelection_HoldDown", false);
      }
    }

    /// <summary>
    /// This function is responsible for handling the overhang points of the truss
    /// </summary>
    /// <param name="dimension">The specified dimension point</param>
    /// <param name="dimensionInfo">Settings for the current dimension </param>
    private void AddOverhangPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      DimPoint originalDimPoint = new DimPoint(dimensionInfo);

      _ = dimension.Orientation;

      //fix up the tick lengths
      UpdateTickLengths(dimension.Orientation, originalDimPoint);

      //run the standard processing
      originalDimPoint.InitialiseData(dimensionInfo);
      originalDimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
      originalDimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

      //horizontal mode has reversed logic
      if (dimensionInfo.DistanceTextLocation != DistanceLocation.Horizontal)
      {
        originalDimPoint.TextSpot = true;
        originalDimPoint.ToggleMidText = 0;      // orientation dependent
      }
      else
      {
        originalDimPoint.TextSpot = false;
        originalDimPoint.ToggleMidText = (int)DistanceLocation.Horizontal;      // always below
      }

      //work out all the overhang points
      PointPosition pointPosition = dimensionInfo.PointOptions.GetEnumPropertyValue<PointPosition>("PointPosition", PointPosition.Left);
      // The result holds either zero or three points: the inner point the overhang is traced to,
      // the outer end of the extreme member, and the inner point again, tagged with the outer
      // member's id.
      List<PointMember> overhangPoints = FindOverhangPoints(pointPosition);

      if ((overhangPoints != null) && (overhangPoints.Count > 0))
      {
        // The points are sorted so they are added to the dimension in a consistent order,
        // whichever side was searched.
        overhangPoints.Sort(Shape.PointMemberComparer);

        foreach (PointMember point in overhangPoints)
        {
          DimPoint overhangPoint = originalDimPoint.Clone() as DimPoint;
          // Each clone keeps the member id of its own point, so the duplicated inner point can be
          // told apart by member.
          overhangPoint.MemberId = point.Member.Id;
          overhangPoint.UpdateCoordinatePosition(point.Point);
          overhangPoint.UpdateOriginalPosition(point.Point);
          dimension.AddPoint(overhangPoint);
        }
      }
    }

    /// <summary>
    /// This function is responsible for finding all of the overhang points for the truss
    /// </summary>
    /// <param name="pointPosition">This indicates the vertical position of the overhang point we are looking for</param>
    private List<PointMember> FindOverhangPoints(PointPosition pointPosition)
    {
      List<PointMember> result = new List<PointMember>();
      double searchDistance;

      ShapeDefinition shapeDefinition = _mainShape.ShapeDefinition;
      // Mono shapes also accept plain vertical members as trace targets, as shown in the candidate
      // test below.
      bool isMonoShape = (shapeDefinition == ShapeDefinition.RightMono) || (shapeDefinition == ShapeDefinition.LeftMono);

      //find the left and rightmost members
      PointMember leftMember = null;
      PointMember rightMember = null;
      foreach (PolygonContainer container in _members)
      {
        Member member = container.Member;

        //only look for full length members
        if (member.MemberType == CutMemberType.FlatVertical)
        {
          // The ends of the first member line are put into left-to-right order before they are
          // compared. This way a member drawn right-to-left still reports its true left and right
          // ends.
          Vector2 left = member.MemberLines[0].Segment.Start;
          Vector2 right = member.MemberLines[0].Segment.End;

          if (left.X > right.X)
          {
            Vector2 swapper = right;
            right = left;
            left = swapper;
          }

          // Each extreme is taken from the flat member reaching furthest in that direction, so the
          // leftmost and rightmost ends may belong to different members.
          if ((leftMember is null) || (left.X < leftMember.X))
          {
            leftMember = new PointMember(left, member);
          }

          if ((rightMember is null) || (right.X > rightMember.X))
          {
            rightMember = new PointMember(right, member);
          }
        }
      }

      //now we locate members which we use to trace the overhang to
      PointMember targetPoint = null;
      Member sourceMember = null;
      if (pointPosition == PointPosition.Left)
      {
        if (leftMember != null)
        {
          sourceMember = leftMember.Member;
        }
      }
      else
      {
        if (rightMember != null)
        {
          sourceMember = rightMember.Member;
        }
      }

      if (sourceMember != null)
      {
        //get all of the additional members which are in the same overlap process
        List<Member> excludedMembers = _mainShape.FindAdditionalMembers(sourceMember);
        excludedMembers.Add(sourceMember);

        //now we find the nearest point which is on a member which is not on the exclusion list
        foreach (PolygonContainer container in _members)
        {
          Member member = container.Member;

          // For piggyback trusses, or when the member is itself a FlatVertical member, only
          // vertical members count. Otherwise overhang members count, and vertical members count
          // as well on mono shapes.
          bool isCandidate = ((_trussApplication == TrussApplicationType.Piggyback) || (member.MemberType == CutMemberType.FlatVertical))
            ? member.IsVertical(false)
            : (isMonoShape && member.IsVertical(false)) || (member.MemberType == CutMemberType.Overhang);

          if (isCandidate)
          {
            foreach (LineSegment2 segment in excludedMembers.Select(t => t.MemberLines[0].Segment))
            {
              foreach (Vector2 memberPoint in member.Points)
              {
                // A candidate point must lie on one of the excluded segments, within the near-zero
                // tolerance. Among such points, the one furthest toward the requested side wins.
                if (segment.IsPointOnSegment(memberPoint, Diagram._nearZeroScaleTolerance))
                {
                  if (targetPoint is null)
                  {
                    targetPoint = new PointMember(memberPoint, member);
                  }
                  else
                  {
                    if (pointPosition == PointPosition.Left)
                    {
                      if (memberPoint.X < targetPoint.X)
                      {
                        targetPoint = new PointMember(memberPoint, member);
                      }
                    }
                    else
                    {
                      if (memberPoint.X > targetPoint.X)
                      {
                        targetPoint = new PointMember(memberPoint, member);
                      }
                    }
                  }
                }
              }
            }
          }
        }

        Member targetMember;

        if (pointPosition == PointPosition.Left)
        {
          targetMember = leftMember?.Member;
        }
        else
        {
          targetMember = rightMember?.Member;
        }

        //horizontal members use farthest points so need to account for stacked overhang points
        if ((targetPoint != null) && (targetMember is { IsStacked: true }))
        {
          LineEquation2 parallelLine = default;
          Legacy.CalcLineVert(ref parallelLine, targetPoint.Point.X);

          LineSegment2 searchLine = targetMember.MemberLines[0].Segment;
          Vector2 intersectionPoint = default;
          if (searchLine.InfiniteIntersection(parallelLine, ref intersectionPoint))
          {
            targetPoint = new PointMember(intersectionPoint, targetPoint.Member);
          }
          else
          {
            targetPoint = null;
          }
        }

        if (targetPoint != null)
        {
          if (pointPosition == PointPosition.Left)
          {
            // The overhang is reported only when the extreme end lies strictly beyond the target.
            // For example, with the target at X 500 and the left end at X 200, the distance is 300
            // and the points are added; a distance of 0 or less adds nothing.
            searchDistance = targetPoint.X - leftMember.X;
            if (searchDistance > 0)
            {
              result.Add(targetPoint);
              result.Add(leftMember);
              result.Add(new PointMember(targetPoint.Point, leftMember.Member));
            }

          }
          else
          {
            searchDistance = rightMember.X - targetPoint.X;
            if (searchDistance > 0)
            {
              result.Add(targetPoint);
              result.Add(rightMember);
              result.Add(new PointMember(targetPoint.Point, rightMember.Member));
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// This function is responsible for handling the bevel points of the truss
    /// </summary>
    /// <param name="dimension">The specified dimension point</param>
    /// <param name="dimensionInfo">This holds information about the dimension such as layout, tick length and angle</param>
    private void AddBevelLabelPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      DimensionOrientation orientation = dimension.Orientation;
      // Bevel labels are produced only for the Left, Right and stacked orientations. Top, Bottom
      // and Location add nothing.
      if ((orientation == DimensionOrientation.Left) || (orientation == DimensionOrientation.Right) || (orientation == DimensionOrientation.TopStacked) || (orientation == DimensionOrientation.BottomStacked))
      {
        // This list holds the member end indices (0 or 1) that are labelled for the current
        // member. It is cleared for each member.
        List<int> requiredEnds = new List<int>(2);

        foreach (Member member in _mainShape.Members)
        {
          requiredEnds.Clear();

          if ((orientation == DimensionOrientation.Left) || (orientation == DimensionOrientation.Right))
          {
            if (member.IsVertical(false))
            {
              Vector2 leftEnd = member.GetExtremity(ExtremityType.Leftmost, false);
              Vector2 rightEnd = member.GetExtremity(ExtremityType.Rightmost, false);

              // A vertical member is labelled at both ends, but only when it lies wholly on the
              // side of the apex that matches the dimension. A member crossing the apex is
              // labelled on neither side.
              if (((leftEnd.X >= _apex.X) && (orientation == DimensionOrientation.Right))
                || ((rightEnd.X <= _apex.X) && (orientation == DimensionOrientation.Left)))
              {
                requiredEnds.Add(0);
                requiredEnds.Add(1);
              }
            }
            else
            {
              // A sloped member's direction is read from the two points around the End0Points
              // boundary. The end facing the dimension side is then chosen. Its index depends on
              // whether end 0 lies to the left or to the right.
              if (member.Points[member.End0Points - 1].X < member.Points[member.End0Points].X)
              {
                if (orientation == DimensionOrientation.Left)
                {
                  requiredEnds.Add(0);
                }
                else
                {
                  requiredEnds.Add(1);
                }
              }
              else
              {
                if (orientation == DimensionOrientation.Left)
                {
                  requiredEnds.Add(1);
                }
                else
                {
                  requiredEnds.Add(0);
                }
              }
            }
          }
          else if ((orientation == DimensionOrientation.TopStacked) || (orientation == DimensionOrientation.BottomStacked))
          {
            requiredEnds.Add(0);
            requiredEnds.Add(1);
          }

          // This reads whether the bevel angle value is added to the summary text.
          bool includeAngle = dimensionInfo.PointOptions.GetBoolPropertyValue("ShowAngleValue");

          //run through the required ends
          foreach (int end in requiredEnds)
          {
            // A label is added only for ends that TrySummariseBevels reports. Its text and anchor
            // point come from that call.
            if (member.TrySummariseBevels(end, includeAngle, out Vector2 point, out string text))
            {
              Label bevelLabel = new Label(dimension.DefinitionId, dimensionInfo);
              bevelLabel.UpdateOriginalLabelPosition(point);
              bevelLabel.IsPlateAngleVisible = false;
              bevelLabel.DisplayPlateName = false;
              bevelLabel.DisplayPlateSize = false;
              bevelLabel.DisplayJointNumber = true;
              bevelLabel.SimpleLabelText = text;
              bevelLabel.IsPlated = false;
              bevelLabel.FontName = dimensionInfo.FontName;
              bevelLabel.TextSize = dimensionInfo.FontSize;
              bevelLabel.TextWeight = dimensionInfo.FontWeight;
              bevelLabel.TextStyle = dimensionInfo.TextStyle;
              bevelLabel.TextColour = dimensionInfo.TextColour;
              bevelLabel.OrientationStyle = PlateOrientationStyle.Standard;
              bevelLabel.PlateLabelLayoutMode = _options.PlateLabelLayoutMode;
              bevelLabel.UseOpaqueBackground = dimension.IsOpaque;
              // The opaque setting is taken from the dimension and marked as overridden, so the
              // label uses the dimension's value.
              bevelLabel.IsOpaqueOverridden = true;
              bevelLabel.CircleValues = false;
              bevelLabel.DrawBoxStatus = dimensionInfo.ShowBox;
              bevelLabel.OutlineColour = dimensionInfo.BoxColour;
              bevelLabel.DrawLeaderLine = false;
              bevelLabel.MemberId = member.Id;
              bevelLabel.Member = member;
              bevelLabel.Angle = dimension.DimensionLineAngle;

              dimension.AddLabel(bevelLabel);
            }
          }
          requiredEnds.Clear();
        }
      }
    }

    /// <summary>
    /// This function is used to add start northlight overhang points
    /// </summary>
    /// <param name="dimension">The dimension we are adding points to</param>
    /// <param name="dimensionInfo">This is data about the dimension point</param>
    private void AddStartNorthlightOverhang(Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      // Create a point
      DimPoint dp = new DimPoint(dimensionInfo);

      //fix up the tick lengths
      UpdateTickLengths(dimension.Orientation, dp);

      //run the standard processing
      dp.InitialiseData(dimensionInfo);
      dp.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
      dp.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

      //horizontal mode has reversed logic
      if (dimensionInfo.DistanceTextLocation != DistanceLocation.Horizontal)
      {
        dp.TextSpot = true;
        dp.ToggleMidText = 0;      // orientation dependent
      }
      else
      {
        dp.TextSpot = false;
        dp.ToggleMidText = (int)DistanceLocation.Horizontal;      // always below
      }

      // Don't add northlights in the general scenario
      if (_mainShape.ShapeDefinition != ShapeDefinition.Duo)
      {
        return;

      }

      // In duo configuration, we need to find the start northlight member - it's the highest
      PointMember startNorthlight = null;
      bool isFirst = true;
      int northLightCount = 0;

      foreach (PolygonContainer container in _members)
      {
        Member member = container.Member;

        if (member.MemberType == CutMemberType.FlatVertical && !member.IsVertical(false) && !member.IsHorizontal())
        {
          // Smaller Y is treated as higher here, which is why the lowest Y is taken as the highest
          // northlight.
          Vector2 point = member.FindAbsoluteExtremity(ExtremityType.Topmost);

          if (isFirst)
          {
            startNorthlight = new PointMember(point, member);

            northLightCount = 1;

            isFirst = false;
          }
          else
          {
            // Sloped flat members at the same top height, within tolerance, are counted. A new
            // higher one resets the count to 1.
            if (Tolerance.IsNearEqual(point.Y, startNorthlight.Y, Diagram._nearZeroScaleTolerance))
            {
              // A pair of northlights exist - don't display overhang
              ++northLightCount;
            }
            else if (point.Y < startNorthlight.Y)
            {
              startNorthlight = new PointMember(point, member);
              northLightCount = 1;
            }
          }
        }
      }

      // Don't add overhang if no start or more than 1 northlight at the extreme height
      if (northLightCount != 1)
      {
        return;
      }

      // Now that we have the start northlight, work out the parallel upper points.
      // The vertical member will determine the overhang.
      PointMember upperPoint = null;
      PointMember leftParalleledPoint = null;
      bool verticalFirst = true;
      bool parallelledVerticalFirst = true;

      // Curved northlights are a bit more complicated. They are connected by 3 points.
      // We want to take the points either end that is farthest to the left
      Vector2 leftConectingCuve = startNorthlight.Member.FindLineEnd(0, true);
      Vector2 rightConectingCurve = startNorthlight.Member.FindLineEnd(1, true);
      foreach (PolygonContainer container in _members)
      {
        Member testMember = container.Member;
        Vector2 testPoint = testMember.FindAbsoluteExtremity(ExtremityType.Topmost);

        if (testMember.IsVertical(false))
        {
          // Among vertical members touching the northlight segment, the one with the highest top
          // (smallest Y) is kept. The first match is accepted without comparison.
          if (verticalFirst || testPoint.Y < upperPoint.Y)
          {
            //get the two points for this member
            Vector2 endBone = testMember.FindLineEnd(0, false);
            Vector2 startBone = testMember.FindLineEnd(1, false);

            //does lsegment (firstVertex,secondVertex) lie within lsegment (endBone,startBone)?
            if (Legacy.DoesLsegTouchLseg(leftConectingCuve, rightConectingCurve, endBone, startBone, Diagram._nearZeroScaleTolerance))
            {
              upperPoint = new PointMember(testPoint, testMember);
              verticalFirst = false;
            }
          }
        }
        else if (parallelledVerticalFirst || testPoint.Y < leftParalleledPoint.Y)
        {

          //get the two points for this member
          Vector2 leftEnd = testMember.FindLineEnd(0, false);
          Vector2 rightEnd = testMember.FindLineEnd(1, false);

          if (Legacy.DoesLsegTouchLseg(leftConectingCuve, rightConectingCurve, leftEnd, rightEnd, Diagram._nearZeroScaleTolerance))
          {
            leftParalleledPoint = new PointMember(testPoint, testMember);
            parallelledVerticalFirst = false;
          }
        }
      }

      // Now that we've found the points, create a point if the northlight is higher than the associated member
      if (upperPoint is not null)
      {
        // Don't draw if the member and northlight are on the same level
        bool drawPoint = true;
        // If a non-vertical member touching the northlight sits strictly higher than the vertical
        // member, no point is drawn. Equal heights within tolerance still allow the point.
        if (leftParalleledPoint != null && !Tolerance.IsNearEqual(leftParalleledPoint.Y, upperPoint.Y, Diagram._nearZeroScaleTolerance) && leftParalleledPoint.Y < upperPoint.Y)
        {
          //Don't calculate
          drawPoint = false;
        }
        else
        {
          switch (dimension.Orientation)
          {
            case DimensionOrientation.Top:
            case DimensionOrientation.TopStacked:
            case DimensionOrientation.BottomStacked:
              {
                //Check to see if it's the same value and exit
                if (Tolerance.IsNearEqual(startNorthlight.X, upperPoint.X, Diagram._nearZeroScaleTolerance))
                {
                  drawPoint = false;
                }

                break;
              }
          }
        }

        if (drawPoint)
        {
          DimPoint newPoint = dp.Clone() as DimPoint;
          newPoint.MemberId = startNorthlight.Member.Id;
          // The point is placed at the vertical member's top but tagged with the northlight
          // member's id.
          newPoint.UpdateCoordinatePosition(upperPoint.Point);
          newPoint.UpdateOriginalPosition(upperPoint.Point);
          dimension.AddPoint(newPoint);
        }
      }
    }

    /// <summary>
    /// This function is responsible for handling the pratch paths of the truss
    /// </summary>
    /// <param name="dimension">The specified dimension point</param>
    /// <param name="dimensionInfo">Settings for the current dimension </param>
    private void AddPratchSetbackPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      _ = dimension.Orientation;

      DimPoint originalDimPoint = new DimPoint(dimensionInfo);

      //fix up the tick lengths
      UpdateTickLengths(dimension.Orientation, originalDimPoint);

      //run the standard processing
      originalDimPoint.InitialiseData(dimensionInfo);
      originalDimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
      originalDimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

      //horizontal mode has reversed logic
      if (dimensionInfo.DistanceTextLocation != DistanceLocation.Horizontal)
      {
        originalDimPoint.TextSpot = true;
        originalDimPoint.ToggleMidText = 0;      // orientation dependent
      }
      else
      {
        originalDimPoint.TextSpot = false;
        originalDimPoint.ToggleMidText = (int)DistanceLocation.Horizontal;      // always below
      }

      //calc which side of the point we need to look at
      FrameSide side = dimensionInfo.PointOptions.GetEnumPropertyValue<FrameSide>("Side", FrameSide.Nearest);

      // Retrieve the points...
      List<PointMember> pratchPoints = FindPratchPoints(true, dimension.Apex, side == FrameSide.Nearest);

      // ...and if we have them, sort and include them
      if ((pratchPoints != null) && (pratchPoints.Count > 0))
      {
        pratchPoints.Sort(Shape.PointMemberComparer);

        foreach (PointMember point in pratchPoints)
        {
          DimPoint pratchPoint = originalDimPoint.Clone() as DimPoint;
          // Setback points are added without a member id. Length points set one.
          pratchPoint.UpdateCoordinatePosition(point.Point);
          pratchPoint.UpdateOriginalPosition(point.Point);
          dimension.AddPoint(pratchPoint);
        }
      }
    }

    /// <summary>
    /// This function is responsible for handling the pratch paths of the truss
    /// </summary>
    /// <param name="dimension">The specified dimension point</param>
    /// <param name="dimensionInfo">Settings for the current dimension </param>
    private void AddPratchLengthPoints(Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      _ = dimension.Orientation;

      DimPoint originalDimPoint = new DimPoint(dimensionInfo);

      //fix up the tick lengths
      UpdateTickLengths(dimension.Orientation, originalDimPoint);

      //run the standard processing
      originalDimPoint.InitialiseData(dimensionInfo);
      originalDimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
      originalDimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

      //horizontal mode has reversed logic
      if (dimensionInfo.DistanceTextLocation != DistanceLocation.Horizontal)
      {
        originalDimPoint.TextSpot = true;
        originalDimPoint.ToggleMidText = 0;      // orientation dependent
      }
      else
      {
        originalDimPoint.TextSpot = false;
        originalDimPoint.ToggleMidText = (int)DistanceLocation.Horizontal;      // always below
      }

      FrameSide side = dimensionInfo.PointOptions.GetEnumPropertyValue<FrameSide>("Side", FrameSide.Nearest);
      // Passing false asks for length points: the pratch end is tagged with the member below it.
      List<PointMember> pratchPoints = FindPratchPoints(false, dimension.Apex, side == FrameSide.Nearest);

      if ((pratchPoints != null) && (pratchPoints.Count > 0))
      {
        pratchPoints.Sort(Shape.PointMemberComparer);

        foreach (PointMember point in pratchPoints)
        {
          DimPoint pratchPoint = originalDimPoint.Clone() as DimPoint;
          pratchPoint.UpdateCoordinatePosition(point.Point);
          pratchPoint.UpdateOriginalPosition(point.Point);
          pratchPoint.MemberId = point.Member.Id;
          dimension.AddPoint(pratchPoint);
        }
      }
    }

    /// <summary>
    /// This returns the first point that lies strictly between the two given points in the
    /// collection's order. For example, in [A, P, B] it returns P. In [A, B, P] the search stops at
    /// B, so nothing is returned and the result is Origin.
    /// </summary>
    private bool TryFindPointBetween(Vector2 firstPoint, Vector2 secondPoint, Vector2Collection sortedPoints, out Vector2 internalPosition)
    {
      internalPosition = Vector2.Origin;

      //do we have any points?
      if ((sortedPoints != null) && (sortedPoints.Count > 0))
      {
        bool lookingForPoint = false;

        // Iterate until we find the start point
        foreach (Vector2 point in sortedPoints)
        {
          // Matching is by exact equality, so the bounds must be the same values found in the
          // collection.
          if (point == firstPoint || point == secondPoint)
          {
            // The first bound switches searching on and the second switches it off again, so only
            // points between the two bounds are considered.
            lookingForPoint = !lookingForPoint;
          }
          else if (lookingForPoint)
          {
            internalPosition = point;
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// This function is responsible for finding the pratch points
    /// </summary>
    /// <param name="findSetbackPoints">A flag indicating if we are looking for setback points or length points</param>
    /// <param name="apex">The apex of the truss</param>
    /// <param name="checkLeftSide">The check if the frame is to be evalauted left</param>
    private List<PointMember> FindPratchPoints(bool findSetbackPoints, Vector2 apex, bool checkLeftSide)
    {
      //constants
      const uint flagLeftFound = 1u;
      const uint flagRightFound = 2u;
      const uint flagDone = 0u;

      Vector2 centrePosition = _mainShape.FindTrussCentre();

      List<PointMember> result = new List<PointMember>();
      uint found = flagDone;

      //The define the upper most edge of the search area for pratches
      foreach (PolygonContainer container in _members)
      {
        Member member = container.Member;
        // Only horizontal flat members are treated as pratches.
        if (member.MemberType == CutMemberType.FlatVertical && member.IsHorizontal())
        {
          Vector2 startOfPratch = member.FindLineEnd(0, false);
          Vector2 endOfPratch = member.FindLineEnd(0, true);
          Vector2 parallelStartOfPratch = member.FindLineEnd(1, false);
          Vector2 parallelEndOfPratch = member.FindLineEnd(1, true);

          //NOTE: The above code does not respect bevels so the below corrects for them by using the bevel values to get the end points
          if (member.End0Points == 3)
          {
            if (TryFindPointBetween(startOfPratch, endOfPratch, member.Points, out Vector2 updatedPoint))
            {
              endOfPratch = updatedPoint;
            }

            if (TryFindPointBetween(parallelStartOfPratch, parallelEndOfPratch, member.Points, out updatedPoint))
            {
              parallelEndOfPratch = updatedPoint;
            }
          }

          var pratchLine = new LineSegment2(endOfPratch, startOfPratch);
          var parallelPratchLine = new LineSegment2(parallelEndOfPratch, parallelStartOfPratch);

          // The pratch is used only when it lies on the side being searched, judged against the
          // apex and the truss centre.
          if (IsPratchOnRequiredSide(startOfPratch.X, endOfPratch.X, parallelStartOfPratch.X, parallelEndOfPratch.X, apex.X, centrePosition.X, checkLeftSide))
          {
            //Look for a member under this member or near by
            foreach (PolygonContainer potentialContainer in _members)
            {
              Member potential = potentialContainer.Member;
              // The supporting member must be a different sloped FlatVertical member, neither
              // horizontal nor vertical.
              if ((potential != null) && (potential.Id != member.Id) && (potential.MemberType == CutMemberType.FlatVertical && !potential.IsHorizontal() && !potential.IsVertical(false)))
              {
                //We must now find the top member which we will use to intres3ct back to
                Vector2 endOfPotential = potential.FindLineEnd(0, true);
                Vector2 startOfPotential = potential.FindLineEnd(1, true);
                // The ends of the supporting member are ordered so that endOfPotential is the left
                // one.
                if (endOfPotential.X > startOfPotential.X)
                {
                  Vector2 swapper = endOfPotential;
                  endOfPotential = startOfPotential;
                  startOfPotential = swapper;
                }

                Vector2 upperXY = potential.GetExtremity(ExtremityType.Topmost, false);

                // Find the pratch paths - the pratch member could be either side of the truss
                if (checkLeftSide)
                {
                  //Left section of the truss
                  LineSegment2 potentialLine = new LineSegment2(upperXY, startOfPotential);

                  //we need to make sure that we dont mix up the member we are currently evaluating
                  if (!potentialLine.IsNearEqual(pratchLine, Diagram._nearZeroScaleTolerance) && Legacy.DoesLsegTouchLseg(endOfPotential, startOfPotential, endOfPratch, startOfPratch, Diagram._nearZeroScaleTolerance))
                  {
                    //Found it!
                    PointMember point = findSetbackPoints ? new PointMember(startOfPratch, member) : new PointMember(endOfPratch, potential);
                    result.Add(point);
                    result.Add(new PointMember(startOfPotential, potential));

                    found |= flagLeftFound;
                    break;
                  }
                }
                else
                {
                  //Right section of the truss
                  LineSegment2 potentialLine = new LineSegment2(upperXY, endOfPotential);

                  //we need to make sure that we dont mix up the member we are currently evaluating
                  if (!potentialLine.IsNearEqual(parallelPratchLine, Diagram._nearZeroScaleTolerance) && Legacy.DoesLsegTouchLseg(endOfPotential, startOfPotential, parallelStartOfPratch, parallelEndOfPratch, Diagram._nearZeroScaleTolerance))
                  {
                    //Found it!
                    PointMember point = findSetbackPoints ? new PointMember(parallelStartOfPratch, member) : new PointMember(parallelEndOfPratch, potential);
                    result.Add(point);
                    result.Add(new PointMember(endOfPotential, potential));

                    found |= flagRightFound;
                    break;
                  }
                }
              }
            }

            // The search ends after the first pratch found on the requested side, so at most two
            // points are returned.
            Boolean exitComparison = checkLeftSide ? found == flagLeftFound : found == flagRightFound;
            if (exitComparison)
            {
              break;
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// This function is used to test if the pratch is on the condition selected by the user
    /// </summary>
    private bool IsPratchOnRequiredSide(double leftTopX, double leftBottomX, double rightTopX, double rightBottomX, double apexX, double centreX, bool checkLeftSide)
    {
      // A side whose two X values are equal within tolerance is a square end. A square end on the
      // opposite side places the pratch on the requested side, and a square end on the requested
      // side places it away from it.
      bool leftIsVertical = Tolerance.IsNearEqual(leftTopX, leftBottomX, Diagram._nearZeroScaleTolerance);
      bool rightIsVertical = Tolerance.IsNearEqual(rightTopX, rightBottomX, Diagram._nearZeroScaleTolerance);

      if (checkLeftSide)
      {
        if (rightIsVertical)
        {
          return true;
        }

        if (leftIsVertical)
        {
          return false;
        }

        // If neither end is square, the left test accepts a pratch starting left of the apex or
        // the centre, or at the apex.
        return (leftTopX < apexX) || (leftTopX < centreX) || (Tolerance.IsNearEqual(leftTopX, apexX, Diagram._nearZeroScaleTolerance));
      }

      if (leftIsVertical)
      {
        return true;
      }

      if (rightIsVertical)
      {
        return false;
      }


      // The right test accepts a pratch starting at or beyond the apex, right of the centre, or at
      // the apex within tolerance.
      return (rightTopX >= apexX) || (rightTopX > centreX) || (Tolerance.IsNearEqual(rightTopX, apexX, Diagram._nearZeroScaleTolerance));
    }

    /// <summary>
    /// This function is used to write Hanger Dimension Labels on a dimension
    /// </summary>
    /// <param name="dimension">The Dimension we're writting the label to</param>
    /// <param name="position">The postion the Label should be written to</param>
    /// <param name="text">The text to be displayed in the Hanger Dimension Label</param>
    /// <param name="textAlignment">the Text Alignment used for the hanger dimension labels.</param>
    /// <param name="dimensionInfo">Contains additional information about the dimension we're writting the label to.</param>
    private Label DefineHangerDimensionLabel(Dimension dimension, Vector2 position, string text, uint textAlignment, DimensionPointOptions dimensionInfo)
    {
      // This builds a plain text label with no plate details and no leader line. The caller sets
      // the angle and offset.
      Label hangerLabel = new Label(dimension.DefinitionId, dimensionInfo)
      {
        IsPlateAngleVisible = false,
        DisplayPlateName = false,
        DisplayPlateSize = false,
        DisplayJointNumber = true,
        SimpleLabelText = text,
        SimpleLabelAlignment = textAlignment,
        IsPlated = false,
        FontName = dimensionInfo.FontName,
        TextSize = dimensionInfo.FontSize,
        TextStyle = dimensionInfo.TextStyle,
        TextWeight = dimensionInfo.FontWeight,
        TextColour = dimensionInfo.TextColour,
        OrientationStyle = PlateOrientationStyle.Standard,
        PlateLabelLayoutMode = _options.PlateLabelLayoutMode,
        UseOpaqueBackground = dimension.IsOpaque,
        CircleValues = false,
        DrawBoxStatus = dimensionInfo.ShowBox,
        OutlineColour = dimensionInfo.BoxColour,
        DrawLeaderLine = false,
      };

      hangerLabel.UpdateOriginalLabelPosition(position);
      return hangerLabel;
    }
  }
}
