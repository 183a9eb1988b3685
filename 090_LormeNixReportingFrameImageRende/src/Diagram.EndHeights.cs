/*
 * Adds dimension points for truss end heights, floor and ceiling to a Dimension, using geometry
 * from _mainShape, plus _annotations and _apex. Each method stops early for orientations at or
 * after Top in enum order and reads one option from dimensionInfo.PointOptions. It then locates
 * one or two points and sets up a DimPoint in the same sequence: tick lengths, InitialiseData,
 * angle in degrees, text orientation and text placement. Each point's original position is set
 * from the raw point before AlterCoordinate maps it to the coordinate position.
 */
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.SystemHelper.Logger;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using static LormeNix.Reporting.Utilities.MathHelper.Angle;
#nullable disable
namespace LormeNix.Reporting.FrameImageRenderer
{
  internal partial class Diagram : ILoggable
  {
    /// <summary>
    /// Returns true only when both end points were added. It measures along one long edge of the
    /// end vertical: from where a horizontal line through the bottom chord meets that edge, up to
    /// the top chord crossing with the smallest Y.
    /// </summary>
    private bool AddEndHeight2(Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      bool flag = false;
      if (dimension.Orientation >= DimensionOrientation.Top)
        return flag;
      // A missing "Side" option counts as Left, so the leftmost end vertical is used.
      ExtremityType extremity = dimensionInfo.PointOptions.GetEnumPropertyValue<FrameSide>("Side", FrameSide.Left) == FrameSide.Right ? ExtremityType.Rightmost : ExtremityType.Leftmost;
      Member endVertical;
      this._mainShape.FindEndVertical(extremity, out endVertical);
      if (endVertical == null)
        return flag;
      LineEquation2 edge1;
      LineEquation2 edge2;
      FindLongEdges(endVertical, out edge1, out edge2);
      LineEquation2 edge;
      // On the right end the edge with the larger Distance is taken, and on the left end the
      // smaller one.
      if (extremity == ExtremityType.Rightmost)
        edge = edge1.Distance > edge2.Distance ? edge1 : edge2;
      else
        edge = edge1.Distance > edge2.Distance ? edge2 : edge1;
      List<LineEquation2> chordLines = new List<LineEquation2>();
      // If no bottom chord is found at the joints, the horizontal line passes through _apex.
      Vector2 lowPoint = this._apex;
      List<Joint> joints = this._mainShape.FindJoints(endVertical);
      if (joints.Count == 0)
        return flag;
      bool found = false;
      LineEquation2 line = default(LineEquation2);
      foreach (Joint joint in joints)
      {
        for (int index = 0; index < joint.Polygons.Count; ++index)
        {
          Member member = joint.Polygons[index];
          // Each sloping top chord gives two candidate lines: first point to last point, and the
          // segment that ends at index End0Points. A line is kept only when CalcLinePointPoint
          // returns non-zero.
          if (member.MemberType == CutMemberType.TopChord && !member.IsVertical(false))
          {
            Vector2 start = member.Points[0];
            Vector2 end = member.Points[member.NumberOfPoints - 1];
            if (Legacy.CalcLinePointPoint(ref line, start, end, 0.0) != 0)
              chordLines.Add(line);
            start = member.Points[member.End0Points];
            end = member.Points[member.End0Points - 1];
            if (Legacy.CalcLinePointPoint(ref line, start, end, 0.0) != 0)
              chordLines.Add(line);
          }
          if (member.MemberType == CutMemberType.BottomChord)
          {
            Vector2 bottom = member.GetExtremity(ExtremityType.Bottommost, true);
            // The first bottom chord is always taken; after that, the bottommost extremity with
            // the largest Y wins.
            if (bottom.Y > lowPoint.Y || !found)
            {
              found = true;
              lowPoint = bottom;
            }
          }
        }
      }
      LineEquation2 horizontal = default(LineEquation2);
      Legacy.CalcLineHorz(ref horizontal, lowPoint.Y);
      Vector2 point1 = Vector2.Origin;
      Vector2 point2 = Vector2.Origin;
      // point1 is computed before the empty check below, but it is used only when at least one
      // chord line exists.
      Legacy.IntersectLines(ref point1, horizontal, edge);
      if (chordLines.Count == 0)
        return flag;
      bool first = true;
      Vector2 intersection = default(Vector2);
      foreach (LineEquation2 chordLine in chordLines)
      {
        Legacy.IntersectLines(ref intersection, chordLine, edge);
        // point2 ends at the chord intersection with the smallest Y.
        if (first)
        {
          first = false;
          point2 = intersection;
        }
        else if (intersection.Y < point2.Y)
          point2 = intersection;
      }
      DimPoint p = new DimPoint(dimensionInfo);
      this.UpdateTickLengths(dimension.Orientation, p);
      p.InitialiseData(dimensionInfo);
      p.UpdateAngle(RadiansToDegrees(dimension.DimensionLineAngle));
      p.HasGeometerStyleTextOrientation = this._options.GeometricStyleTextOrientation;
      // Outside text clears TextSpot and marks the first point Temporary. Otherwise TextSpot is
      // set and the first point is Original; the second point is always Alternate.
      if (dimensionInfo.DistanceTextLocation == DistanceLocation.Outside)
      {
        p.TextSpot = false;
        p.ToggleMidText = ToggleMidTexts.Temporary;
      }
      else
      {
        p.TextSpot = true;
        p.ToggleMidText = ToggleMidTexts.Original;
      }
      p.UpdateOriginalPosition(point1, true);
      point1 = Diagram.AlterCoordinate(dimension.Orientation, point1);
      p.UpdateCoordinatePosition(point1);
      // A clone is added so that changing p for the second point leaves the first point's settings
      // as they were.
      dimension.AddPoint(p.Clone() as DimPoint);
      p.ToggleMidText = ToggleMidTexts.Alternate;
      p.UpdateOriginalPosition(point2, true);
      point2 = Diagram.AlterCoordinate(dimension.Orientation, point2);
      p.UpdateCoordinatePosition(point2);
      dimension.AddPoint(p);
      flag = true;
      return flag;
    }

    /// <summary>
    /// Adds a pitch-point height pair at the chosen end. The top and bottom pitch points are used
    /// directly when they sit at the same joint, differ in Y by more than 0.01 and the bottom lies
    /// further out. Otherwise the top end is chosen from the outermost candidate and the bottom
    /// comes from the heel height at that X.
    /// </summary>
    private void AddEndHeight(Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      if (dimension.Orientation >= DimensionOrientation.Top)
        return;
      FrameSide enumPropertyValue = dimensionInfo.PointOptions.GetEnumPropertyValue<FrameSide>("Side", FrameSide.Left);
      TrussPoint topPoint;
      TrussPoint bottomPoint;
      TrussPoint heightPoint;
      if (enumPropertyValue == FrameSide.Left)
      {
        topPoint = TrussPoint.PitchPointLeftTop;
        bottomPoint = TrussPoint.PitchPointLeftBottom;
        heightPoint = TrussPoint.HeelPoint;
      }
      else
      {
        topPoint = TrussPoint.PitchPointRightTop;
        bottomPoint = TrussPoint.PitchPointRightBottom;
        heightPoint = TrussPoint.LeftTipPoint;
      }
      Vector2 point2;
      // num1, num2 and num3 are 1 when the height, top and bottom points are found, else 0.
      int num1 = this._mainShape.TryFindPoint(out point2, out string _, heightPoint, 0) ? 1 : 0;
      Vector2 point1;
      string memberId1;
      int num2 = this._mainShape.TryFindPoint(out point1, out memberId1, topPoint, 0) ? 1 : 0;
      Vector2 point3;
      string memberId3;
      int num3 = this._mainShape.TryFindPoint(out point3, out memberId3, bottomPoint, 0) ? 1 : 0;
      bool flag1 = false;
      if (num3 != 0 && num2 != 0)
      {
        int jointIndex1;
        int memberIndex1;
        int num4 = this._mainShape.JointFromPoint(point3, memberId3, out jointIndex1, out memberIndex1);
        int jointIndex2;
        int memberIndex2;
        int num5 = this._mainShape.JointFromPoint(point1, memberId1, out jointIndex2, out memberIndex2);
        // Outward means a smaller X on the left and a larger X on the right. Example: left side,
        // top (100, 50), bottom (80, 40) at the same joint gives a dimension between those two
        // points.
        if (num4 == num5 && !Tolerance.IsNearEqual(point3.Y, point1.Y, 0.01))
        {
          if (enumPropertyValue == FrameSide.Left)
          {
            if (point3.X < point1.X)
              flag1 = true;
          }
          else if (point3.X > point1.X)
            flag1 = true;
        }
      }
      if (!flag1)
      {
        // With only the bottom found, its point is moved to X = 0. Example: bottom (80, 40)
        // becomes (0, 40).
        if (num3 != 0 && num2 == 0)
        {
          point1 = point3;
          point1.X = 0.0;
          memberId1 = memberId3;
        }
        else if (enumPropertyValue == FrameSide.Left)
        {
          if (point3.X < point1.X)
          {
            point1 = point3;
            memberId1 = memberId3;
          }
        }
        else if (point3.X > point1.X)
        {
          point1 = point3;
          memberId1 = memberId3;
        }
        if (num1 != 0)
        {
          // The height point replaces the top when it lies further out, or when it is within 1.0
          // in X and has a greater Y.
          if (enumPropertyValue == FrameSide.Left && point2.X < point1.X || enumPropertyValue == FrameSide.Right && point2.X > point1.X || Tolerance.IsNearEqual(point2.X, point1.X, 1.0) && point2.Y > point1.Y)
            point1 = point2;
        }
        // point3 is replaced by the heel height found at the chosen X.
        this._mainShape.TryFindHeelHeight(point1.X, out point3);
      }
      // Nothing is added when the two ends are within 0.2 in Y, or when neither the top nor the
      // bottom point was found.
      if (Tolerance.IsNearEqual(point3.Y, point1.Y, 0.2) || (num3 | num2) == 0)
        return;
      DimPoint p = new DimPoint(dimensionInfo);
      this.UpdateTickLengths(dimension.Orientation, p);
      p.InitialiseData(dimensionInfo);
      p.UpdateAngle(RadiansToDegrees(dimension.DimensionLineAngle));
      p.HasGeometerStyleTextOrientation = this._options.GeometricStyleTextOrientation;
      if (dimensionInfo.DistanceTextLocation == DistanceLocation.Outside)
      {
        p.TextSpot = false;
        p.ToggleMidText = ToggleMidTexts.Temporary;
      }
      else
      {
        p.TextSpot = true;
        p.ToggleMidText = ToggleMidTexts.Original;
      }
      p.UpdateOriginalPosition(point1, true);
      point1 = Diagram.AlterCoordinate(dimension.Orientation, point1);
      p.UpdateCoordinatePosition(point1);
      // Each end carries the member id of the point it came from.
      p.MemberId = memberId1;
      dimension.AddPoint(p.Clone() as DimPoint);
      p.ToggleMidText = ToggleMidTexts.Alternate;
      p.UpdateOriginalPosition(point3, true);
      point3 = Diagram.AlterCoordinate(dimension.Orientation, point3);
      p.UpdateCoordinatePosition(point3);
      p.MemberId = memberId3;
      dimension.AddPoint(p);
    }

    /// <summary>
    /// Adds floor points according to the "FloorPoints" option, which defaults to Nominal. Nominal
    /// adds the top of the first trimmed floor line annotation, if there is one, and then
    /// FloorPoint. BelowTop adds only FloorPoint. ExtremePoints adds the trimmed line top or, when
    /// there is none, LongestPointOfFloor. Any other value adds only the trimmed line top.
    /// </summary>
    private void AddFloorPoint(Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      if (dimension.Orientation >= DimensionOrientation.Top)
        return;
      FloorPoints enumPropertyValue = dimensionInfo.PointOptions.GetEnumPropertyValue<FloorPoints>("FloorPoints", FloorPoints.Nominal);
      bool flag = false;
      DimPoint p = new DimPoint(dimensionInfo);
      this.UpdateTickLengths(dimension.Orientation, p);
      p.InitialiseData(dimensionInfo);
      p.UpdateAngle(RadiansToDegrees(dimension.DimensionLineAngle));
      p.HasGeometerStyleTextOrientation = this._options.GeometricStyleTextOrientation;
      if (dimensionInfo.DistanceTextLocation == DistanceLocation.Outside)
      {
        p.TextSpot = false;
        p.ToggleMidText = ToggleMidTexts.Temporary;
      }
      else
      {
        p.TextSpot = true;
        p.ToggleMidText = ToggleMidTexts.Original;
      }
      if (enumPropertyValue != FloorPoints.BelowTop)
      {
        Vector2 vector2 = Vector2.Origin;
        bool flag1 = false;
        // Only the first FloorLineTrimmed annotation is used.
        foreach (Annotation annotation in this._annotations)
        {
          if (annotation.Type == AnnotationType.FloorLineTrimmed)
          {
            vector2 = annotation.FindExtremity(ExtremityType.Topmost);
            flag1 = true;
            break;
          }
        }
        if (flag1)
        {
          // flag records that ExtremePoints already has its point, so the longest floor point
          // below is skipped.
          if (enumPropertyValue == FloorPoints.ExtremePoints)
            flag = true;
          p.UpdateOriginalPosition(vector2, true);
          vector2 = Diagram.AlterCoordinate(dimension.Orientation, vector2);
          p.UpdateCoordinatePosition(vector2);
          p.MemberId = string.Empty;
          dimension.AddPoint(p.Clone() as DimPoint);
        }
      }
      if (enumPropertyValue == FloorPoints.ExtremePoints && !flag)
      {
        Vector2 point;
        string memberId;
        // The result of TryFindPoint is not checked, so whatever point it returns is added.
        this._mainShape.TryFindPoint(out point, out memberId, TrussPoint.LongestPointOfFloor, 0);
        p.UpdateOriginalPosition(point, true);
        point = Diagram.AlterCoordinate(dimension.Orientation, point);
        p.UpdateCoordinatePosition(point);
        p.MemberId = memberId;
        // p itself is added only as the last point on each path; the earlier add uses a clone.
        dimension.AddPoint(p);
      }
      // ExtremePoints returns here, so it never gets FloorPoint.
      if (enumPropertyValue != FloorPoints.BelowTop && enumPropertyValue != FloorPoints.Nominal)
        return;
      Vector2 point1;
      string memberId1;
      this._mainShape.TryFindPoint(out point1, out memberId1, TrussPoint.FloorPoint, 0);
      p.UpdateOriginalPosition(point1, true);
      point1 = Diagram.AlterCoordinate(dimension.Orientation, point1);
      p.UpdateCoordinatePosition(point1);
      p.MemberId = memberId1;
      dimension.AddPoint(p);
    }

    /// <summary>
    /// Adds one ceiling point, the first point of the set returned for the "RoomHeightPoints"
    /// option, which defaults to Stability.
    /// </summary>
    private void AddCeilingPoint(Dimension dimension, DimensionPointOptions dimensionInfo)
    {
      if (dimension.Orientation >= DimensionOrientation.Top)
        return;
      DimPoint p = new DimPoint(dimensionInfo);
      this.UpdateTickLengths(dimension.Orientation, p);
      p.InitialiseData(dimensionInfo);
      p.HasGeometerStyleTextOrientation = this._options.GeometricStyleTextOrientation;
      Vector2Collection ceilingPoints;
      RoomHeightPoints enumPropertyValue = dimensionInfo.PointOptions.GetEnumPropertyValue<RoomHeightPoints>("RoomHeightPoints", RoomHeightPoints.Stability);
      int num = this._mainShape.TryFindCeilingPoints(enumPropertyValue, out ceilingPoints) ? 1 : 0;
      p.UpdateAngle(RadiansToDegrees(dimension.DimensionLineAngle));
      if (dimensionInfo.DistanceTextLocation == DistanceLocation.Outside)
      {
        p.TextSpot = false;
        p.ToggleMidText = ToggleMidTexts.Temporary;
      }
      else
      {
        p.TextSpot = true;
        p.ToggleMidText = ToggleMidTexts.Original;
      }
      // The text placement is set up before this check, but when no ceiling points are found the
      // method returns without adding anything.
      if (num == 0)
        return;
      // Any further ceiling points in the collection are ignored.
      Vector2 point = ceilingPoints[0];
      p.UpdateOriginalPosition(point, true);
      point = Diagram.AlterCoordinate(dimension.Orientation, point);
      p.UpdateCoordinatePosition(point);
      dimension.AddPoint(p);
    }
  }
}
