/*
 * Builds the dimension points for collar heights, room widths, attic walls, member variants and
 * joint positions on a frame diagram and adds them to a Dimension in drawing order. Each method
 * follows the same pattern. It creates one DimPoint from the options and sets its tick lengths,
 * data, angle and text orientation. It then fetches positions from _mainShape or
 * _atticRoomAnnotation, moves that one DimPoint to each position in turn and adds it, usually as a
 * clone. CalculateMidTextStatus decides mid-line text once per dimension (once per pair in
 * AddAtticWall), and that text is set only on points after the first.
 */
using System;
using System.Collections.Generic;

using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using Settings = LormeNix.Reporting.FrameImageHelper.Settings;

namespace LormeNix.Reporting.FrameImageRenderer
{
   partial class Diagram : ILoggable
   {
      /// <summary>
      /// Adds a two-point collar height dimension, and only for Top, Left or Right orientations;
      /// Bottom and Middle add nothing. The CollarHeight option picks the source of the points.
      /// Roof and Ceiling measure from the ceiling points to the shape apex. Ridge measures from
      /// the ridge point to the apex. RoofApex and every other value measure from one attic point
      /// along a perpendicular to the top chord.
      /// </summary>
      private void AddCollarHeight(Dimension dimension, DimensionPointOptions dimensionInfo)
      {
         DimensionOrientation orientation = dimension.Orientation;

         if (orientation == DimensionOrientation.Top ||
            orientation == DimensionOrientation.Left ||
            orientation == DimensionOrientation.Right)
         {
            bool hasPoints = false;
            DimPoint dimPoint = new DimPoint(dimensionInfo);
            Settings.CollarHeight collarHeightPoints;
            Vector2Collection locations;

            UpdateTickLengths(dimension.Orientation, dimPoint);
            dimPoint.InitialiseData(dimensionInfo);
            // Starts as a vertical dimension; the RoofApex and bracing branches later replace this
            // angle with the angle of the perpendicular they build.
            dimPoint.UpdateAngle(90.0);
            dimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

            // Roof is the default value passed for the lookup, so the truss branch is the one
            // taken when the option gives Roof.
            collarHeightPoints = dimensionInfo.PointOptions.GetEnumPropertyValue("CollarHeight", Settings.CollarHeight.Roof);

            // Set only for Roof and Ceiling; later it selects the branch that measures against
            // _mainShape.Apex instead of using locations as a pair.
            bool isTruss = false;

            if (collarHeightPoints == Settings.CollarHeight.Roof ||
               collarHeightPoints == Settings.CollarHeight.Ceiling)
            {
               isTruss = true;
               hasPoints = _mainShape.TryFindCeilingPoints(RoomHeightPoints.Ceiling, out locations);
            }
            else if (collarHeightPoints == Settings.CollarHeight.Ridge)
            {
               hasPoints = _atticRoomAnnotation.TryFindPoints(AtticPoint.Ridge, 0, out locations);
            }
            else if (collarHeightPoints == Settings.CollarHeight.RoofApex)
            {
               Vector2Collection higherLocation = null;
               Vector2Collection lowerLocation = null;

               // The && short-circuits, so lowerLocation is non-null only when all three lookups
               // ran and the first two returned true, which also means higherLocation is set.
               hasPoints = _atticRoomAnnotation.TryFindPoints(AtticPoint.AtticRoofL, 0, out locations) &&
                  _atticRoomAnnotation.TryFindPoints(AtticPoint.AtticRoofPeakLeft, 0, out higherLocation) &&
                  _atticRoomAnnotation.TryFindPoints(AtticPoint.AtticRoofPeakRight, 0, out lowerLocation);

               // Joins the peak-left points and the peak-right points into one list so the segment
               // below spans from the first left peak point to the last right peak point.
               if (lowerLocation != null)
               {
                  higherLocation.AddRange(lowerLocation);
               }

               if (hasPoints)
               {
                  LineSegment2 roofApex;
                  LineSegment2 result;
                  LineEquation2 roofApexZone = new LineEquation2();
                  LineEquation2 collarHeightRay = new LineEquation2();
                  Vector2 intersect2 = new Vector2();

                  // Serves only as a reference line for finding the top chord member that runs
                  // parallel to the roof apex.
                  roofApex = new LineSegment2(higherLocation[0], higherLocation[higherLocation.Count - 1]);

                  // Cleared so the branch succeeds only if the chord, its line, the perpendicular
                  // and the intersection are all found.
                  hasPoints = false;

                  // get topchord
                  if (_mainShape.TryFindParallelMemberSegment(CutMemberType.Top,
                     ObjectLine.LongTop, roofApex, true, out result))
                  {
                     // A return of -1 is treated as failure to build the line through the chord's
                     // start and end.
                     if (Legacy.CalcLinePointPoint(ref roofApexZone, result.Start, result.End, 0.0) != -1)
                     {
                        // Builds the line through the first AtticRoofL point perpendicular to the
                        // chord line; its foot on the chord becomes the second end of the
                        // dimension.
                        Legacy.CalcLinePerpPoint(ref collarHeightRay, roofApexZone, locations[0], 0.0);

                        if (Legacy.IntersectLines(ref intersect2, roofApexZone, collarHeightRay))
                        {
                           // The final block takes this branch only when locations holds exactly
                           // two points. That happens when AtticRoofL gave one point: one point
                           // plus the intersection makes 2, so the dimension is drawn. With two
                           // source points the count becomes 3 and nothing is added.
                           locations.Add(intersect2);
                           hasPoints = true;
                           // The dimension is drawn along the perpendicular, so its angle is taken
                           // from that ray and converted from radians to degrees.
                           dimPoint.UpdateAngle(Angle.RadiansToDegrees(Legacy.GetLineAngle(collarHeightRay)));
                        }
                     }
                  }
               }
            }
            else
            {
               // Same construction as RoofApex, but it starts from the bracing point and uses the
               // bracing roof-top points, with the right-hand points first and the left-hand
               // points appended.
               Vector2Collection roofApexRight = null;
               Vector2Collection roofApexLeft = null;

               hasPoints = _atticRoomAnnotation.TryFindPoints(AtticPoint.Bracing, 0, out locations) &&
                     _atticRoomAnnotation.TryFindPoints(AtticPoint.BracingBracingRoofTopRight, 0, out roofApexRight) &&
                     _atticRoomAnnotation.TryFindPoints(AtticPoint.BracingBracingRoofTopLeft, 0, out roofApexLeft);

               if (roofApexLeft != null)
               {
                  roofApexRight.AddRange(roofApexLeft);
               }

               if (hasPoints)
               {
                  hasPoints = false;

                  LineSegment2 roofApex = new LineSegment2(roofApexRight[0], roofApexRight[roofApexRight.Count - 1]);
                  LineSegment2 result;

                  if (_mainShape.TryFindParallelMemberSegment(CutMemberType.Top,
                     ObjectLine.LongTop, roofApex, true, out result))
                  {
                     LineEquation2 roofApexZone = new LineEquation2();

                     if (Legacy.CalcLinePointPoint(ref roofApexZone, result.Start, result.End, 0.0) != -1)
                     {
                        LineEquation2 collarHeightRay = new LineEquation2();

                        Legacy.CalcLinePerpPoint(ref collarHeightRay, roofApexZone, locations[0], 0.0);

                        Vector2 intersect2 = new Vector2();

                        if (Legacy.IntersectLines(ref intersect2, roofApexZone, collarHeightRay))
                        {
                           locations.Add(intersect2);
                           hasPoints = true;
                           dimPoint.UpdateAngle(Angle.RadiansToDegrees(Legacy.GetLineAngle(collarHeightRay)));
                        }
                     }
                  }
               }
            }

            // Nothing is added when any lookup or geometric step above failed.
            if (hasPoints)
            {
               if (isTruss || collarHeightPoints == Settings.CollarHeight.Ridge)
               {
                  // The dimension runs from the found point down to the shape apex; by default
                  // both keep their own X values.
                  Vector2 topPoint = locations[0];
                  Vector2 bottomPoint = _mainShape.Apex;

                  // With a Top orientation both ends are moved to the X of a lower plate point, so
                  // the dimension sits over the plate rather than at the apex.
                  if (orientation == DimensionOrientation.Top)
                  {
                     string text;
                     Settings.TrussPoint plateTopPointWhenDimensioningCeiling;
                     Settings.TrussPoint plateTopPointWhenDimensioningRoof;

                     // Ceiling uses the left lower plate points. Roof and Ridge use the right
                     // lower plate points.
                     if (collarHeightPoints == Settings.CollarHeight.Ceiling)
                     {
                        plateTopPointWhenDimensioningCeiling = Settings.TrussPoint.LeftLowerOutside;
                        plateTopPointWhenDimensioningRoof = Settings.TrussPoint.LeftLowerInside;
                     }
                     else
                     {
                        plateTopPointWhenDimensioningCeiling = Settings.TrussPoint.RightLowerOutside;
                        plateTopPointWhenDimensioningRoof = Settings.TrussPoint.RightLowerInside;
                     }

                     bool hasCeilingPoint = _mainShape.TryFindPoint(out Vector2 ceilingPoint, out text, plateTopPointWhenDimensioningCeiling, 0);
                     bool hasRoofPoint = _mainShape.TryFindPoint(out Vector2 roofPoint, out text, plateTopPointWhenDimensioningRoof, 0);

                     Vector2 repositionPoint;

                     if (hasRoofPoint && hasCeilingPoint)
                     {
                        // When both plate points exist, Roof keeps the roof point only if it lies
                        // left of the ceiling point, and Ceiling keeps it only if it lies right.
                        // For example, Roof with roofPoint.X 100 and ceilingPoint.X 120 uses X
                        // 100. Ridge matches neither test and always uses the ceiling point.
                        if ((collarHeightPoints == Settings.CollarHeight.Roof && roofPoint.X < ceilingPoint.X) ||
                           (collarHeightPoints == Settings.CollarHeight.Ceiling && roofPoint.X > ceilingPoint.X))
                        {
                           repositionPoint = roofPoint;
                        }
                        else
                        {
                           repositionPoint = ceilingPoint;
                        }
                     }
                     else if (hasRoofPoint)
                     {
                        repositionPoint = roofPoint;
                     }
                     else
                     {
                        repositionPoint = ceilingPoint;
                     }

                     // If neither plate point is found, repositionPoint is not used and both ends
                     // keep their X values.
                     if (hasRoofPoint || hasCeilingPoint)
                     {
                        topPoint.X = repositionPoint.X;
                        bottomPoint.X = repositionPoint.X;
                     }
                  }

                  bool showTextOnMidLine = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

                  // The bottom point goes in first and the top point second; only the second point
                  // carries the mid-line text flag.
                  dimPoint.UpdateCoordinatePosition(bottomPoint);
                  dimPoint.UpdateOriginalPosition(bottomPoint);
                  dimension.AddPoint(dimPoint.Clone() as DimPoint);

                  dimPoint.UpdateCoordinatePosition(topPoint);
                  dimPoint.UpdateOriginalPosition(topPoint);

                  if (showTextOnMidLine)
                  {
                     dimPoint.ToggleMidText = MidText.ShowBoth;
                  }

                  dimension.AddPoint(dimPoint.Clone() as DimPoint);
               }
               else if (locations.Count == 2)
               {
                  Vector2 topPoint = locations[0];
                  Vector2 bottomPoint = locations[locations.Count - 1];

                  bool showTextOnMidLine = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

                  dimPoint.UpdateCoordinatePosition(bottomPoint);
                  dimPoint.UpdateOriginalPosition(bottomPoint);
                  dimension.AddPoint(dimPoint.Clone() as DimPoint);

                  dimPoint.UpdateCoordinatePosition(topPoint);
                  dimPoint.UpdateOriginalPosition(topPoint);

                  if (showTextOnMidLine)
                  {
                     dimPoint.ToggleMidText = MidText.ShowBoth;
                  }

                  // This last point is added as the dimPoint instance itself instead of a clone,
                  // because dimPoint is not used again.
                  dimension.AddPoint(dimPoint);
               }
            }
         }
      }

      /// <summary>
      /// Adds a horizontal room width dimension, and only for Top, Bottom or Middle orientations.
      /// The RoomWidthPoints option chooses the points: wall points for ShowTopChord, beam points
      /// for ShowRoomSpan and ShowTopChordAndPlates, and attic wall points at the useful height for
      /// ShowUsefulFloorSpace and any other value.
      /// </summary>
      private void AddRoomWidth(Dimension dimension, DimensionPointOptions dimensionInfo)
      {
         DimensionOrientation orientation = dimension.Orientation;
         RoomWidthPoints points = dimensionInfo.PointOptions.GetEnumPropertyValue("RoomWidthPoints", Settings.RoomWidthPoints.ShowTopChord);

         if (orientation == DimensionOrientation.Top ||
            orientation == DimensionOrientation.Bottom ||
            orientation == DimensionOrientation.Middle)
         {
            DimPoint dimPoint = new DimPoint(dimensionInfo);
            bool hasPoints = false;
            bool showTextOnMidLine = false;

            UpdateTickLengths(dimension.Orientation, dimPoint);
            dimPoint.InitialiseData(dimensionInfo);
            dimPoint.DisplayValue = DistanceValue.ActualValue;
            dimPoint.UpdateAngle(0.0);
            dimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

            // For useful floor space the dimension text shows the configured useful height instead
            // of the measured width. This text is set even when no points are found later.
            if (points == Settings.RoomWidthPoints.ShowUsefulFloorSpace)
            {
               string usefulHeightDistance = _options.OutputContext.FormatMeasurementValue(_options.AtticRoomAnnotationUsefulHeight,
                  MeasurementType.Actual, false, false, string.Empty);
               string formattedText;

               if (!String.IsNullOrWhiteSpace(_options.AtticRoomAnnotationUsefulHeightText))
               {
                  // The template first goes through ReplaceFormattingTokens with the UsefulHeight
                  // token name, then String.Format inserts the formatted height. A blank template
                  // shows the bare height.
                  formattedText = String.Format(ReplaceFormattingTokens(_options.AtticRoomAnnotationUsefulHeightText, new string[] { "UsefulHeight" }), usefulHeightDistance);
               }
               else
               {
                  formattedText = usefulHeightDistance;
               }

               dimension.FormatText = formattedText;
            }

            // Only ShowTopChordAndPlates widens the beam points out to the outer wall points.
            bool checkPlates = true;

            if (points != Settings.RoomWidthPoints.ShowTopChordAndPlates)
            {
               checkPlates = false;
            }

            Vector2Collection pointLocations;

            switch (points)
            {
               case RoomWidthPoints.ShowTopChord:
                  hasPoints = _mainShape.TryFindWallPoints(true, out pointLocations);
                  break;
               case RoomWidthPoints.ShowRoomSpan:
               case RoomWidthPoints.ShowTopChordAndPlates:
                  Vector2Collection temp2 = null;

                  // The right beam points are looked up only if the left lookup succeeds, and they
                  // are appended after the left ones.
                  hasPoints = _atticRoomAnnotation.TryFindPoints(AtticPoint.BeamsLeft, 0, out pointLocations) &&
                     _atticRoomAnnotation.TryFindPoints(AtticPoint.BeamsRight, 0, out temp2);

                  if (temp2 != null)
                  {
                     pointLocations.AddRange(temp2);
                  }
                  break;
               case RoomWidthPoints.ShowUsefulFloorSpace:
               default:
                  hasPoints = _atticRoomAnnotation.TryFindPoints(AtticPoint.Wall, _options.AtticRoomAnnotationUsefulHeight, out pointLocations);
                  break;
            }

            if (checkPlates && hasPoints)
            {
               if (_mainShape.TryFindWallPoints(true, out Vector2Collection wallPointLocations))
               {
                  if (wallPointLocations.Count > 0)
                  {
                     // The first wall point is put in front and the last wall point appended, so
                     // the dimension runs from plate to plate around the beam points. A single
                     // wall point is added only at the front.
                     pointLocations.Insert(0, wallPointLocations[0]);

                     if (wallPointLocations.Count > 1)
                     {
                        pointLocations.Add(wallPointLocations[wallPointLocations.Count - 1]);
                     }
                  }
               }
            }

            if (hasPoints)
            {
               // Finds the lowest and highest Y among all points, seeding both from the first
               // point.
               bool firstPoint = true;
               double minY = 0.0;
               double maxY = 0.0;

               foreach (Vector2 v in pointLocations)
               {
                  double newY = v.Y;

                  if (firstPoint)
                  {
                     firstPoint = false;
                     minY = newY;
                     maxY = newY;
                  }
                  else
                  {
                     minY = Math.Min(newY, minY);
                     maxY = Math.Max(newY, maxY);
                  }
               }

               // Midpoint of the Y range. For example, Y values 10 and 30 give (30 - 10) / 2 + 10
               // = 20.
               double middleY = ((maxY - minY) / 2.0) + minY;

               showTextOnMidLine = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

               firstPoint = true;

               // Every point is moved to the shared middle Y so the dimension is horizontal; X
               // values are kept and the points stay in list order.
               foreach (Vector2 v in pointLocations)
               {
                  Vector2 newPoint = new Vector2(v.X, middleY);

                  if (firstPoint)
                  {
                     firstPoint = false;
                     dimPoint.UpdateCoordinatePosition(newPoint);
                     dimPoint.UpdateOriginalPosition(newPoint);
                     dimension.AddPoint(dimPoint.Clone() as DimPoint);
                  }
                  else
                  {
                     dimPoint.UpdateCoordinatePosition(newPoint);
                     dimPoint.UpdateOriginalPosition(newPoint);

                     // ToggleMidText is never set back here, so once it is ShowBoth every later
                     // point also carries it.
                     if (showTextOnMidLine)
                     {
                        dimPoint.ToggleMidText = MidText.ShowBoth;
                     }

                     dimension.AddPoint(dimPoint.Clone() as DimPoint);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Adds one horizontal dimension for each pair of wall points, and only for Bottom or Middle
      /// orientations. The RightMostWall option, false when not set, is passed to
      /// TryFindWallPoints.
      /// </summary>
      private void AddAtticWall(Dimension dimension, DimensionPointOptions dimensionInfo)
      {
         DimensionOrientation orientation = dimension.Orientation;

         if (orientation == DimensionOrientation.Bottom ||
            orientation == DimensionOrientation.Middle)
         {
            DimPoint dimPoint = new DimPoint(dimensionInfo);
            bool findRightWalls = dimensionInfo.PointOptions.GetBoolPropertyValue("RightMostWall", false);

            UpdateTickLengths(dimension.Orientation, dimPoint);
            dimPoint.InitialiseData(dimensionInfo);
            dimPoint.DisplayValue = DistanceValue.ActualValue;
            dimPoint.UpdateAngle(0.0);
            dimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

            if (_mainShape.TryFindWallPoints(findRightWalls, out Vector2Collection pointLocations))
            {
               // Points are taken in consecutive pairs (0 and 1, 2 and 3, and so on). If the count
               // is odd, the last point is paired with itself, giving a zero-length segment.
               for (int i = 0; i < pointLocations.Count; i += 2)
               {
                  int terminatingMemberIndex = i + 1;

                  double newY = pointLocations[i].Y;
                  double minY = newY;
                  double maxY = newY;

                  if (terminatingMemberIndex < pointLocations.Count)
                  {
                     newY = pointLocations[terminatingMemberIndex].Y;
                     minY = Math.Min(newY, minY);
                     maxY = Math.Max(newY, maxY);
                  }

                  // Each pair is flattened to its own middle Y. For example, points at Y 10 and Y
                  // 30 both move to Y 20.
                  double middleY = ((maxY - minY) / 2.0) + minY;
                  Vector2 firstPoint = pointLocations[i];
                  Vector2 secondPoint;

                  if (terminatingMemberIndex < pointLocations.Count)
                  {
                     secondPoint = pointLocations[terminatingMemberIndex];
                  }
                  else
                  {
                     secondPoint = firstPoint;
                  }

                  firstPoint.Y = middleY;
                  secondPoint.Y = middleY;

                  // Worked out again for every pair, but ToggleMidText is not cleared between
                  // pairs, so a ShowBoth set on one pair stays on the first point of the next
                  // pair.
                  bool showTextOnMidLine = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

                  dimPoint.UpdateCoordinatePosition(firstPoint);
                  dimPoint.UpdateOriginalPosition(firstPoint);
                  dimension.AddPoint(dimPoint.Clone() as DimPoint);

                  dimPoint.UpdateCoordinatePosition(secondPoint);
                  dimPoint.UpdateOriginalPosition(secondPoint);

                  if (showTextOnMidLine)
                  {
                     dimPoint.ToggleMidText = MidText.ShowBoth;
                  }

                  dimension.AddPoint(dimPoint.Clone() as DimPoint);
               }
            }
         }
      }

      /// <summary>
      /// Adds a chain of dimension points at the variant positions of the given member type, with
      /// each point tagged with its terminating member id. terminatingMemberIds is indexed in step
      /// with pointLocations, so both lists must be the same length. Nothing is added when there
      /// are no points.
      /// </summary>
      private void AddVariants(Dimension dimension, CutMemberType memberType, DimensionPointOptions dimensionInfo)
      {
         DimPoint dimPoint = new DimPoint(dimensionInfo);

         UpdateTickLengths(dimension.Orientation, dimPoint);
         dimPoint.InitialiseData(dimensionInfo);
         // The dimension line's angle is in radians and is converted to degrees for the point.
         dimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
         dimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

         _mainShape.FindVariants(memberType, out Vector2Collection pointLocations, out List<string> terminatingMemberIds);

         if (pointLocations.Count > 0)
         {
            Vector2 point = pointLocations[0];

            // The original position keeps the raw location, while the drawn coordinate goes
            // through AlterCoordinate for the dimension's orientation.
            dimPoint.UpdateOriginalPosition(point);
            point = AlterCoordinate(dimension.Orientation, point);
            dimPoint.UpdateCoordinatePosition(point);

            dimPoint.MemberId = terminatingMemberIds[0];

            bool showTextOnMidLine = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

            // The comparison depends on the declared order of DimensionOrientation; only values up
            // to Middle use AlterCoordinate.
            if (dimension.Orientation <= DimensionOrientation.Middle)
            {
               string joint = String.Empty;

               // Each pass adds the current point and then loads the next one, so after the loop
               // the last point is loaded but not yet added.
               for (int i = 1; i < pointLocations.Count; i++)
               {
                  dimension.AddPoint(dimPoint.Clone() as DimPoint);

                  point = pointLocations[i];
                  joint = terminatingMemberIds[i];

                  dimPoint.MemberId = joint;
                  // Intermediate points have mid text cleared; the first point keeps whatever
                  // value InitialiseData gave it.
                  dimPoint.ToggleMidText = MidText.None;

                  dimPoint.UpdateOriginalPosition(point);
                  point = AlterCoordinate(dimension.Orientation, point);
                  dimPoint.UpdateCoordinatePosition(point);
               }

               // Mid-line text, when wanted, goes only on the last point of the chain.
               if (showTextOnMidLine)
               {
                  dimPoint.ToggleMidText = MidText.ShowBoth;
               }

               dimension.AddPoint(dimPoint.Clone() as DimPoint);
            }
            else
            {
               // For the other orientations the first point is set again from the raw location, so
               // AlterCoordinate is not applied to any point here.
               point = pointLocations[0];
               dimPoint.MemberId = terminatingMemberIds[0];
               dimPoint.UpdateCoordinatePosition(point);
               dimPoint.UpdateOriginalPosition(point);

               for (int i = 1; i < pointLocations.Count; i++)
               {
                  dimension.AddPoint(dimPoint.Clone() as DimPoint);
                  point = pointLocations[i];
                  dimPoint.ToggleMidText = MidText.None;
                  dimPoint.MemberId = terminatingMemberIds[i];
                  dimPoint.UpdateCoordinatePosition(point);
                  dimPoint.UpdateOriginalPosition(point);
               }

               if (showTextOnMidLine)
               {
                  dimPoint.ToggleMidText = MidText.ShowBoth;
               }

               dimension.AddPoint(dimPoint.Clone() as DimPoint);
            }
         }
      }

      /// <summary>
      /// Same chaining as AddVariants, but the positions come from the profile joint points of the
      /// member type, with no member termination check.
      /// </summary>
      private void AddProfileJointPoints(Dimension dimension, CutMemberType memberType, DimensionPointOptions dimensionInfo)
      {
         DimPoint dimPoint = new DimPoint(dimensionInfo);

         UpdateTickLengths(dimension.Orientation, dimPoint);
         dimPoint.InitialiseData(dimensionInfo);
         dimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
         dimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

         _mainShape.FindProfileJointPoints(memberType, Shape.MemberTerminationCheck.NoCheck, out Vector2Collection pointLocations, out List<string> terminatingMemberIds);

         if (pointLocations.Count > 0)
         {
            Vector2 point = pointLocations[0];

            dimPoint.UpdateOriginalPosition(point);
            point = AlterCoordinate(dimension.Orientation, point);
            dimPoint.UpdateCoordinatePosition(point);

            dimPoint.MemberId = terminatingMemberIds[0];

            bool showTextOnMidLine = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

            if (dimension.Orientation <= DimensionOrientation.Middle)
            {
               string joint = String.Empty;

               for (int i = 1; i < pointLocations.Count; i++)
               {
                  dimension.AddPoint(dimPoint.Clone() as DimPoint);

                  point = pointLocations[i];
                  joint = terminatingMemberIds[i];

                  dimPoint.MemberId = joint;
                  dimPoint.ToggleMidText = MidText.None;

                  dimPoint.UpdateOriginalPosition(point);
                  point = AlterCoordinate(dimension.Orientation, point);
                  dimPoint.UpdateCoordinatePosition(point);
               }

               if (showTextOnMidLine)
               {
                  dimPoint.ToggleMidText = MidText.ShowBoth;
               }

               dimension.AddPoint(dimPoint.Clone() as DimPoint);
            }
            else
            {
               point = pointLocations[0];
               dimPoint.MemberId = terminatingMemberIds[0];
               dimPoint.UpdateCoordinatePosition(point);
               dimPoint.UpdateOriginalPosition(point);

               for (int i = 1; i < pointLocations.Count; i++)
               {
                  dimension.AddPoint(dimPoint.Clone() as DimPoint);
                  point = pointLocations[i];
                  dimPoint.ToggleMidText = MidText.None;
                  dimPoint.MemberId = terminatingMemberIds[i];
                  dimPoint.UpdateCoordinatePosition(point);
                  dimPoint.UpdateOriginalPosition(point);
               }

               if (showTextOnMidLine)
               {
                  dimPoint.ToggleMidText = MidText.ShowBoth;
               }

               // The final point is added as the dimPoint instance itself, because dimPoint is not
               // used again.
               dimension.AddPoint(dimPoint);
            }
         }
      }

      /// <summary>
      /// Adds a chain of joint points of the given joint style for the member type, kept on one
      /// side of _apex. checkRightOfApex keeps the right-hand side and false keeps the left. The
      /// ProjectToBC option, false when not set, moves each point to the result of
      /// TryFindBottomChordIntersect at its X.
      /// </summary>
      private void AddWallJointPoints(Dimension dimension, JointType jointStyle, bool checkRightOfApex, CutMemberType memberType, DimensionPointOptions dimensionInfo)
      {
         DimPoint dimPoint = new DimPoint(dimensionInfo);

         bool projectToBC = dimensionInfo.PointOptions.GetBoolPropertyValue("ProjectToBC", false);

         UpdateTickLengths(dimension.Orientation, dimPoint);
         dimPoint.InitialiseData(dimensionInfo);
         dimPoint.UpdateAngle(Angle.RadiansToDegrees(dimension.DimensionLineAngle));
         dimPoint.HasGeometerStyleTextOrientation = _options.GeometricStyleTextOrientation;

         _mainShape.FindJointPoints(dimensionInfo, memberType, jointStyle, Shape.MemberTerminationCheck.NoCheck, out Vector2Collection pointLocations, out List<string> terminatingMemberIds);

         // Points left of the apex X are removed when checkRightOfApex is true, and points right
         // of it when it is false; a point exactly at the apex X is kept in both cases.
         if (!checkRightOfApex)
         {
            // The index moves on only when nothing is removed, because RemoveAt shifts the next
            // element into slot i. Ids are removed at the same index so both lists stay aligned.
            for (int i = 0; i < pointLocations.Count;)
            {
               if (pointLocations[i].X > _apex.X)
               {
                  pointLocations.RemoveAt(i);
                  terminatingMemberIds.RemoveAt(i);
               }
               else
               {
                  i++;
               }
            }
         }
         else
         {
            for (int i = 0; i < pointLocations.Count;)
            {
               if (pointLocations[i].X < _apex.X)
               {
                  pointLocations.RemoveAt(i);
                  terminatingMemberIds.RemoveAt(i);
               }
               else
               {
                  i++;
               }
            }
         }

         if (pointLocations.Count > 0)
         {
            Vector2 point = pointLocations[0];

            if (projectToBC)
            {
               // The Boolean result is ignored; whatever the call writes to its out value becomes
               // the point.
               _mainShape.TryFindBottomChordIntersect(
                  point.X,
                  false,
                  false,
                  out point);
            }

            // In this branch the projection happens before the original position is recorded, so
            // both positions use the projected point.
            dimPoint.UpdateOriginalPosition(point);

            point = AlterCoordinate(dimension.Orientation, point);
            dimPoint.UpdateCoordinatePosition(point);

            dimPoint.MemberId = terminatingMemberIds[0];

            bool showTextOnMidLine = CalculateMidTextStatus(dimensionInfo.DistanceTextLocation, dimPoint);

            if (dimension.Orientation <= DimensionOrientation.Middle)
            {
               string joint = String.Empty;

               for (int i = 1; i < pointLocations.Count; i++)
               {
                  dimension.AddPoint(dimPoint.Clone() as DimPoint);

                  point = pointLocations[i];
                  joint = terminatingMemberIds[i];

                  dimPoint.MemberId = joint;
                  dimPoint.ToggleMidText = MidText.None;

                  if (projectToBC)
                  {
                     _mainShape.TryFindBottomChordIntersect(
                        point.X,
                        false,
                        false,
                        out point);
                  }

                  dimPoint.UpdateOriginalPosition(point);
                  point = AlterCoordinate(dimension.Orientation, point);
                  dimPoint.UpdateCoordinatePosition(point);
               }

               if (showTextOnMidLine)
               {
                  dimPoint.ToggleMidText = MidText.ShowBoth;
               }

               dimension.AddPoint(dimPoint.Clone() as DimPoint);
            }
            else
            {
               point = pointLocations[0];
               dimPoint.MemberId = terminatingMemberIds[0];
               // Here the original position is recorded from the raw joint point before
               // projection, and only the drawn coordinate uses the projected point. The second
               // argument passed is true here, but false in the branch above.
               dimPoint.UpdateOriginalPosition(point);

               if (projectToBC)
               {
                  _mainShape.TryFindBottomChordIntersect(
                     point.X,
                     true,
                     false,
                     out point);
               }

               dimPoint.UpdateCoordinatePosition(point);

               for (int i = 1; i < pointLocations.Count; i++)
               {
                  dimension.AddPoint(dimPoint.Clone() as DimPoint);
                  point = pointLocations[i];
                  dimPoint.ToggleMidText = MidText.None;
                  dimPoint.MemberId = terminatingMemberIds[i];
                  dimPoint.UpdateOriginalPosition(point);

                  if (projectToBC)
                  {
                     _mainShape.TryFindBottomChordIntersect(
                        point.X,
                        true,
                        false,
                        out point);
                  }

                  dimPoint.UpdateCoordinatePosition(point);
               }

               if (showTextOnMidLine)
               {
                  dimPoint.ToggleMidText = MidText.ShowBoth;
               }

               dimension.AddPoint(dimPoint.Clone() as DimPoint);
            }
         }
      }

      #region Joint PositionPoints...
      /// <summary>
      /// Forwards to the full overload with no member termination check and no joint splice check.
      /// </summary>
      private void AddJointPoints(Dimension dimension, JointType jointStyle, CutMemberType memberType, DimensionPointOptions dimensionInfo)
      {
         AddJointPoints(dimension, jointStyle, memberType, dimensionInfo, Shape.MemberTerminationCheck.NoCheck, false);
      }

      /// <summary>
      /// Forwards with the given termination check and no joint splice check.
      /// </summary>
      private void AddJointPoints(Dimension dimension, JointType jointStyle, CutMemberType memberType, DimensionPointOptions dimensionInfo, Shape.MemberTerminationCheck terminationCheck)
      {
         AddJointPoints(dimension, jointStyle, memberType, dimensionInfo, terminationCheck, false);
      }

      /// <summary>
      /// Forwards with no member termination check and the given joint splice flag.
      /// </summary>
      private void AddJointPoints(Dimension dimension, JointType jointStyle, CutMemberType memberType, DimensionPointOptions dimensionInfo, bool jointSpliceCheck)
      {
         AddJointPoints(dimension, jointStyle, memberType, dimensionInfo, Shape.MemberTerminationCheck.NoCheck, jointSpliceCheck);
      }

      #endregion
   }
}
