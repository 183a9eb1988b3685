namespace LormeNix.Production.Output.BTL
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.Text.RegularExpressions;
   using LormeNix.Foundation.Units;
   using LormeNix.ProductionShared.CommonUtilities;
   using LormeNix.ProductionShared.CommonUtilities.Extensions;
   using LormeNix.ProductionShared.DriverControlInterfaces;
   using DIUtils = LormeNix.ProductionShared.DriverControlInterfaces.Utils;
   using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
   using LormeNix.ProductionShared.DriverControlInterfaces.Common;
   using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;
   using LormeNix.ProductionShared.DriverControlInterfaces.Extension;
   using LormeNix.ProductionShared.DriverControlInterfaces.Utils;
   using LormeNix.ProductionShared.Geometry;
   using LormeNix.ProductionShared.DriverControlImplementations;
   using LormeNix.Production.Output.d2mBTL.Helpers;

   /// <summary>
   /// Helper methods for conversion and calculation
   /// </summary>
   public class BTLHelpers
   {
      /// <summary>
      /// Pattern to remove trademark symbol from string
      /// </summary>
      private const string TRADEMARK_SYMBOL_REGEX = "[®™©]";

      /// <summary>
      /// Character width in internal value
      /// </summary>
      private float MEMBER_LABEL_CHAR_WIDTH;

      /// <summary>
      /// Holds the design units
      /// </summary>
      private DesignUnits _designUnits;

      /// <summary>
      /// The scheme
      /// </summary>
      private BTLScheme _scheme;

      /// <summary>
      /// List of AssemblyType that is to exclude subcomponents
      /// </summary>
      public List<OutputAssemblyType> ExcludeSubcomponentTypes = new List<OutputAssemblyType>()
      {
                OutputAssemblyType.WallPanel,
                OutputAssemblyType.PortalFrame,
                OutputAssemblyType.Gable,
                OutputAssemblyType.Corner,
                OutputAssemblyType.MonoTruss,
                OutputAssemblyType.Truss,
                OutputAssemblyType.FloorPanel
      };

      /// <summary>
      /// Setting used to specify which member types are considered top or bottom plate members
      /// </summary>
      public List<OutputMemberType> WallTopOrBottomPlates = new List<OutputMemberType>
      {
                // A bottom plate is member type 59
                OutputMemberType.BottomPlate,
                // A top plate is member type 58
                OutputMemberType.TopPlate
      };

      /// <summary>
      /// Output marking char height limit
      /// </summary>
      private readonly double MarkingCharHeightLimit = OutputUnits.GetInternalValue(20.5f, LengthMeasurementUnit.Millimeter);

      /// <summary>
      /// Output marking spacing
      /// </summary>
      private readonly double MarkingSpacing = OutputUnits.GetInternalValue(8.0f, LengthMeasurementUnit.Millimeter);

      /// <summary>
      /// Initializes a new instance of the <see cref="BTLHelpers"/> class.
      /// </summary>
      /// <param name="designUnits">The design units</param>
      /// <param name="scheme">The BTL scheme</param>
      public BTLHelpers(DesignUnits designUnits, BTLScheme scheme)
      {
         this._designUnits = designUnits;
         this._scheme = scheme;
         this.MEMBER_LABEL_CHAR_WIDTH = OutputUnits.GetInternalValue(15f, LengthMeasurementUnit.Millimeter);
      }

      /// <summary>
      /// Gets the scheme
      /// </summary>
      public BTLScheme Scheme
      {
         get { return this._scheme; }
      }

      /// <summary>
      /// Make the value inside a double quotation
      /// </summary>
      /// <param name="value">The value</param>
      /// <returns>Value inside quotation</returns>
      public string PutIntoQuotes(string value)
      {
         if (string.IsNullOrEmpty(value))
         {
            value = string.Empty;
         }

         return '"' + value + '"';
      }

      /// <summary>
      /// Scale the value to output design units
      /// </summary>
      /// <param name="value">The value</param>
      /// <param name="scaleUnit">
      /// The scale unit. Scale to the input unit if scaleUnit is zero.
      /// Scale to power 10 if scaleUnit is greater than 0, if scaleUnit is less than 0 no scale applied
      /// </param>
      /// <returns>Scaled value</returns>
      public string ScaleNumber(double value, int scaleUnit)
      {
         // Convert Inches to Millimeter if output unit is millimeter
         if (this._designUnits == DesignUnits.Imperial)
         {
            // Inch input is converted to millimetres, so with scaleUnit 1 a value of 2 inches
            // becomes 50.8 * 10 = 508, written as "00000508".
            value *= 25.4;
         }

         // A zero or negative scaleUnit leaves the value unscaled; both behave the same here.
         if (scaleUnit > 0)
         {
            value *= Math.Pow(10, scaleUnit);
         }

         // Truncates toward zero rather than rounding, so 12.7 becomes 12 and -0.5 becomes 0;
         // negative results are padded to eight digits after the minus sign.
         int intValue = (int)value;
         return string.Format("{0:D8}", intValue);
      }

      /// <summary>
      /// Scale the angle value to a integer
      /// </summary>
      /// <param name="value">The value</param>
      /// <param name="scaleUnit">
      /// The scale unit.
      /// No scale applied if scaleUnit is less than or equal to 0,
      /// The value will be scaled to power 10 if the scaleUnit is greater than 0
      /// </param>
      /// <returns>Scaled value</returns>
      public string ScaleAngle(double value, int scaleUnit)
      {
         if (scaleUnit > 0)
         {
            value *= Math.Pow(10, scaleUnit);
         }

         // Truncates toward zero, so 45.67 with scaleUnit 1 gives 456.7, written as "00000456".
         int intValue = (int)value;
         return string.Format("{0:D8}", intValue);
      }

      /// <summary>
      /// Scale the value to output design units
      /// </summary>
      /// <param name="value">The value</param>
      /// <param name="scaleUnit">
      /// The scale unit. Scale to the input unit if scaleUnit is zero.
      /// Scale to power 10 if scaleUnit is greater than 0, if scaleUnit is less than 0 no scale applied
      /// </param>
      /// <returns>Scaled value</returns>
      public string ScaleNumber(int value, int scaleUnit)
      {
         if (scaleUnit > 0)
         {
            // Integer multiplication is unchecked by default, so a large value or scaleUnit can
            // overflow silently and wrap to a negative number.
            value *= (int)Math.Pow(10, scaleUnit);
         }
         
         int intValue = value;
         return string.Format("{0:D8}", intValue);
      }

      /// <summary>
      /// Read input angle in radian and scale to output value as a string
      /// </summary>
      /// <param name="value">The value</param>
      /// <returns>Scaled value as a string (e.g. 17.5956 to "000175956")</returns>
      public string ScaleDirection(double value)
      {
         // Rounding to four places before scaling avoids truncating 1.99995 to 19999; it becomes
         // 2.0 and then 20000.
         value = Math.Round(value, 4);
         value *= 10000;

         int intValue = (int)value;

         // The fixed "000" prefix plus five digits gives eight characters only while the scaled
         // value is below 100000; a larger value widens the string.
         return string.Format("000{0:D5}", intValue);
      }

      /// <summary>
      /// True if the member is a sheathing member, otherwise false
      /// </summary>
      /// <param name="memberRecord">The member record</param>
      /// <returns>True if the member is a sheathing member, otherwise false</returns>
      public static bool IsSheathing(IOutputMemberRecord memberRecord)
      {
         var sheathingTypes = new List<OutputMemberType>()
         {
            OutputMemberType.WallSheathingFront,
            OutputMemberType.WallSheathingBack,
            OutputMemberType.SheathingPiece,
         };

         return memberRecord.MemberIsOfType(sheathingTypes);
      }

      /// <summary>
      /// Check if the list is null or empty
      /// </summary>
      /// <typeparam name="T">The generic list</typeparam>
      /// <param name="list">The generic list</param>
      /// <returns>True if the list is null or empty, otherwise false</returns>
      public static bool IsNullOrEmpty<T>(IEnumerable<T> list)
      {
         // Count() enumerates the whole sequence when it is not a collection; it is only used to
         // test for emptiness.
         return list == null || list.Count() == 0;
      }

      /// <summary>
      /// Get list of floor member objects intersecting
      /// </summary>
      /// <param name="member">Member record</param>
      /// <param name="outputMarkList">Mark list</param>
      /// <returns>List of floor member objects intersecting</returns>
      public List<BTLIntersectingObject> GetFloorMemberIntersectingToMark(IOutputMemberRecord member, IEnumerable<IOutputMark> outputMarkList)
      {
         double currentDistance = 0d;
         double memberLength = member.OverallLength;
         // Marks are ordered by edge distance so the line-up merge below only needs to look at the
         // following marks.
         outputMarkList = outputMarkList.OrderBy(m => m.EdgeDistance);
         var intersectingObjectsList = new List<BTLIntersectingObject>();
         // The ordered query is re-evaluated by each Count() and ElementAt() call, so every pass
         // re-sorts the marks.
         for (int i = 0; i < outputMarkList.Count(); i++)
         {
            IOutputMark outputMark = outputMarkList.ElementAt(i);

            // Only accept top and bottom mark
            if (outputMark.Face == PieceFace.Top || outputMark.Face == PieceFace.Bottom)
            {
               // Distance start from (position + mark width)
               double markDistance = outputMark.EdgeDistance - currentDistance;
               double width = outputMark.Width;
               int combinedCount = 1;
               bool isReverse = false;

               // Calculate the new distance and new width if current distance less than 0
               if (markDistance.IsLessThan(currentDistance, Tolerance.Distance))
               {
                  markDistance = currentDistance;
                  width = outputMark.EdgeDistance + outputMark.Width - currentDistance;
               }

               // Check width is not 0 and width doesn't equal to tolerance
               if (!width.IsZero(Tolerance.Distance) && !(width - Tolerance.Distance).IsZero(Tolerance.Distance))
               {
                  // Combined if next mark line up with this mark
                  for (int j = i + 1; j < outputMarkList.Count(); j++)
                  {
                     IOutputMark combineOutputMark = outputMarkList.ElementAt(j);

                     if (combineOutputMark.Face == PieceFace.Top || combineOutputMark.Face == PieceFace.Bottom)
                     {
                        // Only marks that touch end to start and share the same text merge; the
                        // first gap or text change stops the merge.
                        if (!(markDistance + width).IsEqual(combineOutputMark.EdgeDistance - currentDistance, Tolerance.Distance) || outputMark.Text != combineOutputMark.Text)
                        {
                           break;
                        }

                        // Increase the width for combined mark
                        width += combineOutputMark.Width;
                        combinedCount++;
                        // Advancing the outer index skips the marks already merged so they are not
                        // emitted a second time.
                        i = j;
                     }
                  }

                  // Check if mark width greater than member length
                  if ((markDistance + width).IsGreaterThan(memberLength, Tolerance.Distance))
                  {
                     // Trims the mark at the member end: a mark at 2950 with width 100 on a 3000
                     // member gets width 50.
                     width = memberLength - (markDistance - currentDistance);
                  }

                  intersectingObjectsList.Add(new BTLIntersectingObject(markDistance, width, outputMark.Text, combinedCount, isReverse));
               }
            }
         }

         // The label pass runs after all marks are built because each label needs the start of the
         // next mark.
         for (int i = 0; i < intersectingObjectsList.Count; i++)
         {
            var intersectingObject = intersectingObjectsList[i];
            // Label length is estimated at a fixed character width, so a label of 3 characters
            // takes 3 * 15 mm.
            double intersectingLabelLength = intersectingObject.FullLabel.Length * this.MEMBER_LABEL_CHAR_WIDTH;
            double endDistance = intersectingObject.Distance + intersectingObject.Width + intersectingLabelLength;
            if (i < intersectingObjectsList.Count - 1)
            {
               // If not the last one and the end of this mark is greater than the start of next one, the label should be empty
               var next = intersectingObjectsList[i + 1];
               // When a label would run into the next mark, the label is cleared but the mark
               // itself is kept.
               if (endDistance.IsGreaterThan(next.Distance, Tolerance.Distance))
               {
                  intersectingObject.Label = string.Empty;
               }
            }
            else if (endDistance.IsGreaterThan(memberLength, Tolerance.Distance))
            {
               // If it is the last and end of this mark is greater than member length, reverse this mark
               if (i > 0)
               {
                  // Check if the previous mark end + reverse label length less or equal to this mark start
                  var previous = intersectingObjectsList[i - 1];
                  double previousEndDistance = previous.Distance + previous.Width + (previous.FullLabel.Length * this.MEMBER_LABEL_CHAR_WIDTH);
                  // The reversed label fits only if the gap after the previous mark, including its
                  // label, is at least this label's length.
                  if ((intersectingObject.Distance - previousEndDistance).IsGreaterThanOrEqual(intersectingLabelLength, Tolerance.Distance))
                  {
                     intersectingObject.IsReverse = true;
                  }
                  else
                  {
                     // No space for reverse label, set label empty
                     intersectingObject.Label = string.Empty;
                  }
               }
               else
               {
                  // A single overrunning mark has nothing before it, so it is always reversed.
                  intersectingObject.IsReverse = true;
               }
            }
         }

         return intersectingObjectsList;
      }

      /// <summary>
      /// Get list of wall member objects intersecting
      /// </summary>
      /// <param name="member">Member record</param>
      /// <param name="assemblyRecord">Assembly record</param>
      /// <param name="outputMarkList">Mark list</param>
      /// <param name="scheme">Scheme</param>
      /// <returns>List of floor member objects intersecting</returns>
      public List<BTLIntersectingObject> GetWallMemberIntersectingToMark(IOutputMemberRecord member, IOutputAssemblyRecord assemblyRecord, IEnumerable<IOutputMark> outputMarkList, BTLScheme scheme)
      {
         double currentDistance = 0d;
         double memberLength = member.OverallLength;
         outputMarkList = outputMarkList.OrderBy(m => m.EdgeDistance);
         // The member list is materialised once because it is searched for every mark.
         var allMembersInWalls = assemblyRecord.GetAssemblyAllMemberList().ToList();
         var intersectingObjectsList = new List<BTLIntersectingObject>();
         for (int i = 0; i < outputMarkList.Count(); i++)
         {
            IOutputMark outputMark = outputMarkList.ElementAt(i);

            var intersectingMember = allMembersInWalls.FirstOrDefault(m => m.MemberRecordId == outputMark.MatchingId);

            // Skips marks with no matching member, marks that match this member itself, and
            // members lying at the same assembly angle, such as parallel members.
            if (intersectingMember != null && intersectingMember.MemberRecordId != member.MemberRecordId && !intersectingMember.AssemblyPositionAngle.IsEqual(member.AssemblyPositionAngle, Tolerance.Angle))
            {
               var parentAssembly = intersectingMember.GetSubassemblyParent(assemblyRecord);
               PartDefinition part = PartDefinition.GetPartDefinition(intersectingMember, parentAssembly, scheme.PartDefinitionList);
               // Only part definitions flagged to mark intersections produce a mark; members with
               // no matching definition are skipped.
               if (part != null && part.MarkIntersection)
               {
                  // Distance start from (position + mark width)
                  double markDistance = outputMark.EdgeDistance - currentDistance;
                  double width = outputMark.Width;
                  int combinedCount = 1;
                  bool isReverse = false;

                  // Calculate the new distance and new width if current distance less than 0
                  if (markDistance.IsLessThan(currentDistance, Tolerance.Distance))
                  {
                     markDistance = currentDistance;
                     width = outputMark.EdgeDistance + outputMark.Width - currentDistance;
                  }

                  // Check if mark width greater than member length
                  if ((markDistance + width).IsGreaterThan(memberLength, Tolerance.Distance))
                  {
                     width = memberLength - (markDistance - currentDistance);
                  }

                  string label = part.MarkingSymbol;
                  double textHeight = 0d;

                  // If there is any line up with this mark
                  var linedUpMarks = intersectingObjectsList.Where(o => o.Distance.IsEqual(markDistance, Tolerance.Distance) || o.EndDistance.IsEqual(markDistance + width, Tolerance.Distance));
                  if (linedUpMarks.Any(o => !string.IsNullOrEmpty(o.Label)))
                  {
                     // Only a lined-up mark that still carries a label takes the merge.
                     var linedUpMark = linedUpMarks.FirstOrDefault(o => !string.IsNullOrEmpty(o.Label));
                     // The wider mark carries the combined label, and the other mark's label is
                     // cleared so the text is drawn only once.
                     if (linedUpMark.Width.IsGreaterThan(width, Tolerance.Distance))
                     {
                        // Add current label to lined up mark label if lined up width is greater than current
                        label = linedUpMark.Label + "/" + label;
                        linedUpMark.Label = string.Empty;
                        if (label.Length > 1)
                        {
                           // Character height is the width left after spacing, divided by the
                           // character count, capped at 20.5 mm: a width of 100 mm and 4
                           // characters gives (100 - 8) / 4 = 23, capped to 20.5.
                           double newCharHeight = (width - this.MarkingSpacing) / label.Length;
                           textHeight = newCharHeight.IsGreaterThan(this.MarkingCharHeightLimit, Tolerance.Distance) ? this.MarkingCharHeightLimit : newCharHeight;
                        }
                     }
                     else
                     {
                        // Add current label to lined up mark label
                        linedUpMark.Label = linedUpMark.Label + "/" + label;
                        label = string.Empty;

                        // Recalculate the text height of the lined up mark
                        if (linedUpMark.Label.Length > 1)
                        {
                           double newCharHeight = (linedUpMark.Width - this.MarkingSpacing) / linedUpMark.Label.Length;
                           linedUpMark.TextHeight = newCharHeight.IsGreaterThan(this.MarkingCharHeightLimit, Tolerance.Distance) ? this.MarkingCharHeightLimit : newCharHeight;
                        }
                     }
                  }

                  // The mark is added even when its label moved to a lined-up mark, so the cut
                  // width is still exported.
                  intersectingObjectsList.Add(new BTLIntersectingObject(markDistance, width, label, combinedCount, isReverse, true, textHeight));
               }
            }
         }

         return intersectingObjectsList;
      }

      /// <summary>
      /// Correct the chord cut angle to pass the validation rule
      /// Sample:
      /// This validation checks that the sum of the BevelStartDegree and BevelEndDegree are not 90 and that the sum of the BevelStartDegree and BevelEndDegree complement angles is not 90.
      /// The complement angle is negative if the corresponding bevel is negative
      /// </summary>
      /// <param name="degreeAngle">The degree angle</param>
      /// <param name="maxAngle">Max angle to set</param>
      /// <returns>New angle</returns>
      public double SetDegreeAngleToMax(double degreeAngle, double maxAngle)
      {
         // Subtracts maxAngle repeatedly, so with a max of 90, 200 gives 110 and then 20; negative
         // angles are returned unchanged.
         if (degreeAngle.IsGreaterThan(maxAngle, Tolerance.Angle))
         {
            return this.SetDegreeAngleToMax(degreeAngle - maxAngle, maxAngle);
         }

         return degreeAngle;
      }

      /// <summary>
      /// Correct the obstruction angle to pass the valid angle rule.
      /// Pi radian or 180 degree is max for one side (+90 for another). Zero is minimum.
      /// </summary>
      /// <param name="angle">Input angle</param>
      /// <param name="isRadian">True for radian, false for degree. True as default</param>
      /// <returns>New angle</returns>
      public double GetObstructionValidAngle(double angle, bool isRadian = true)
      {
         double maxAngle = isRadian ? Math.PI : 180d;

         // Out-of-range angles are folded back recursively, so 200 degrees gives 20.
         if (angle.IsGreaterThan(maxAngle, Tolerance.Angle))
         {
            return this.GetObstructionValidAngle(angle - maxAngle, isRadian);
         }
         else if (angle.IsLessThan(0d, Tolerance.Angle))
         {
            // A negative angle is reflected, so -30 degrees gives 210 and then 30.
            return this.GetObstructionValidAngle(maxAngle - angle, isRadian);
         }

         return angle;
      }

      /// <summary>
      /// Get member rotation angle in radian relative to horizontal line
      /// </summary>
      /// <param name="memberPolygon">Member polygon</param>
      /// <returns>Rotation angle</returns>
      public float GetMemberAngleToHorizontal(PolygonN memberPolygon)
      {
         // The longest side is taken as the member axis, so its angle is the member's rotation.
         var memberLeftSeg = memberPolygon.Side(memberPolygon.iIndexStartOfLongestSide());
         return memberLeftSeg.FindAngleToHorizontal();
      }

      /// <summary>
      /// Remove ® or ™ from input string
      /// </summary>
      /// <param name="input">Input</param>
      /// <returns>Output string</returns>
      public string RemoveTrademarkSymbol(string input)
      {
         return Regex.Replace(input, TRADEMARK_SYMBOL_REGEX, string.Empty);
      }

      /// <summary>
      /// Get max z of truss
      /// </summary>
      /// <param name="trussRecord">Truss record</param>
      /// <returns>Max z</returns>
      public double GetTrussMaxZ(IOutputMemberRecord trussRecord)
      {
         PolygonN memberPolygon = MemberUtils.GetMemberPolygon(trussRecord, true);
         Transform transform = new Transform();
         // Rotating by the negative assembly angle brings the truss back to its local axes before
         // its height is measured.
         transform.Rotate((float)-trussRecord.AssemblyPositionAngle);
         PolygonN rotatedPolygon = transform.TransformPolygon(memberPolygon);
         // When the rotated height equals the thickness, the member lies flat, so the width is
         // used as the side-view height.
         if (((double)(rotatedPolygon.Top() - rotatedPolygon.Bottom())).IsEqual(trussRecord.Thickness, Tolerance.Distance))
         {
            return trussRecord.Width;
         }

         return trussRecord.Thickness;
      }

      /// <summary>
      /// Get transform truss record. Transform the point 3, so every truss is valid in top and front view
      /// </summary>
      /// <param name="baseRecord">Base record</param>
      /// <returns>Member record</returns>
      public IOutputMemberRecord GetTransformTrussRecord(IOutputMemberRecord baseRecord)
      {
         // Works on a clone so the caller's record keeps its own side views.
         var memberRecord = baseRecord.Clone() as OutputMemberRecord;
         var sideViews = memberRecord.SideViews.ToList();
         // A record that already has a face 1 side view is returned unchanged.
         if (sideViews.Any(v => v.Face == 1))
         {
            return memberRecord;
         }

         // Set side view
         var points = memberRecord.Points.ToList();
         double minX = points.Min(p => p.X);
         double maxX = points.Max(p => p.X);
         double bottomZ = 0;
         double maxZ = GetTrussMaxZ(memberRecord);
         // The side view is a rectangle from the plan's X extent, with Z running from 0 up to the
         // truss depth.
         List<Point2> newPointList = new List<Point2>
         {
            new Point2(minX, bottomZ),
            new Point2(minX, maxZ),
            new Point2(maxX, maxZ),
            new Point2(maxX, bottomZ)
         };

         OutputSideView newSideView = new OutputSideView();
         newSideView.Face = 1;
         newSideView.PointList = newPointList;
         sideViews.Add(newSideView);
         memberRecord.SideViews = sideViews;
         return memberRecord;
      }

      /// <summary>
      /// Determines reference side based on left side of polygon
      /// </summary>
      /// <param name="memberPolygon">Member polygon</param>
      /// <param name="memberSide">Side</param>
      /// <returns>RS4 if the side is the longest side of the polygon, otherwise RS2.</returns>
      public static BTLReferenceSide GetReferenceSide(PolygonN memberPolygon, LineSeg memberSide)
      {
         var leftSeg = memberPolygon.Side(memberPolygon.iIndexStartOfLongestSide());
         // Both segments are set to point down so that equality does not depend on point order.
         leftSeg.SetDirection(LineSeg.Direction.RightAboveToLeftBelow);
         memberSide.SetDirection(LineSeg.Direction.RightAboveToLeftBelow);

         // Any side other than the longest side, including a parallel opposite side, maps to RS2.
         if (memberSide == leftSeg)
         {
            return BTLReferenceSide.RS4;
         }
         else
         {
            return BTLReferenceSide.RS2;
         }
      }

      /// <summary>
      /// Check if the subcomponent can be excluded
      /// </summary>
      /// <param name="assemblyRecord">Assembly record</param>
      /// <param name="scheme">Scheme</param>
      /// <returns>True if the subcomponent can be excluded, otherwise false</returns>
      public bool CanSubcomponentBeExcluded(IOutputAssemblyRecord assemblyRecord, BTLScheme scheme)
      {
         // With the multi-ply exclusion enabled, a multi-ply stud can be excluded only when it has
         // more than one ply, whatever else it contains.
         if (scheme.IsExcludeMultiPlyStuds && assemblyRecord.AssemblyType == OutputAssemblyType.MutiPlyStud)
         {
            return assemblyRecord.NumberOfPlies > 1;
         }
         else
         {
            if (!this.ExcludeSubcomponentTypes.Contains(assemblyRecord.AssemblyType))
            {
               return false;
            }

            // A subcomponent with one included member or fewer is kept, because excluding it would
            // drop that member.
            if (assemblyRecord.GetAssemblyAllMemberList().Where(m => m.MemberIsOfType(scheme.IncludedMemberList)).Count() <= 1)
            {
               return false;
            }
         }

         return true;
      }

      /// <summary>
      /// Get opposite ReferenceSide
      /// </summary>
      /// <param name="currentSide">Current reference Side</param>
      /// <returns>Opposite reference Side</returns>
      public BTLReferenceSide GetOppositeReferenceSide(BTLReferenceSide currentSide)
      {
         switch (currentSide)
         {
            case BTLReferenceSide.RS1:
               return BTLReferenceSide.RS3;
            case BTLReferenceSide.RS2:
               return BTLReferenceSide.RS4;
            case BTLReferenceSide.RS3:
               return BTLReferenceSide.RS1;
            case BTLReferenceSide.RS4:
               return BTLReferenceSide.RS2;
            default:
               // Values outside RS1 to RS4, including RS0, map to RS0.
               return BTLReferenceSide.RS0;
         }
      }

      /// <summary>
      /// Check if the member is flat or not
      /// </summary>
      /// <param name="memberRecord">The member record</param>
      /// <returns>True if the member is flat, otherwise false</returns>
      public bool IsFlat(IOutputMemberRecord memberRecord)
      {
         if (memberRecord == null)
         {
            return false;
         }
         else if (memberRecord.MemberType == OutputMemberType.CrossBridging || memberRecord.MemberType == OutputMemberType.PermanentWebBracing)
         {
            // Cross bridging and permanent web bracing should not be flat even if it is on the top theoretically.
            return false;
         }
         else if (memberRecord.IsFlat)
         {
            // A flag set on the record is accepted without checking the geometry.
            return memberRecord.IsFlat;
         }

         var memberPolygon = CommonUtils.GetRotatedPolygon(CommonUtils.GetMemberPolygon(memberRecord, true), -memberRecord.AssemblyPositionAngle);
         double maxXMapped = memberPolygon.Top() - memberPolygon.Bottom();
         var truePolygon = memberRecord.GetMemberPolygon(false);
         double maxY = truePolygon.Top() - truePolygon.Bottom();
         double tol = Tolerance.Distance;

         // When both measured heights match, the tolerance is halved so a square section is less
         // likely to count as flat.
         if (maxXMapped.IsEqual(maxY, Tolerance.Distance))
         {
            tol = Tolerance.Distance / 2;
         }

         // The member counts as flat when its rotated height matches the width, or its true height
         // matches the thickness.
         return (maxXMapped.IsEqual(memberRecord.Width, tol) || maxY.IsEqual(memberRecord.Thickness, tol));
      }

      /// <summary>
      /// Limit angle between
      /// </summary>
      /// <param name="angleValue">Angle in radian</param>
      /// <param name="min">Angle in radian, min value</param>
      /// <param name="max">Angle in radian, max value</param>
      /// <returns>Valid angle value</returns>
      public double LimitAngle(double angleValue, float min, float max)
      {
         // The comparison uses the distance tolerance although the values are angles.
         while (angleValue.IsLessThan(min, Tolerance.Distance))
         {
            // Steps are quarter turns, so an angle is moved into range without changing its axis:
            // -0.1 rad with min 0 becomes about 1.47.
            angleValue += (Math.PI / 2);
         }

         while (angleValue.IsGreaterThan(max, Tolerance.Distance))
         {
            angleValue -= (Math.PI / 2);
         }

         return angleValue;
      }

      /// <summary>
      /// Determine if the member should be included or excluded by checking the cost category and if it has precuts
      /// </summary>
      /// <param name="cuttingMember">Cutting member</param>
      /// <param name="scheme">Scheme</param>
      /// <returns>True if the member should be included, otherwise false</returns>
      public bool IsMemberIncludedByCostCategory(IOutputCuttingMember cuttingMember, BTLScheme scheme)
      {
         if (scheme.SelectedCostCategory == "None")
         {
            return true;
         }

         // Material ids are compared as strings, so the record id is converted with ToString.
         var materialCosting = scheme.MaterialCosts.FirstOrDefault(l => l.MaterialId == cuttingMember.MemberRecord.MaterialId.ToString());

         // Members with no costing entry for their material are always included.
         if (materialCosting == null)
         {
            return true;
         }

         var stockLength = materialCosting.StockLengths.FirstOrDefault(sl => ((double)sl.Length).IsEqual(cuttingMember.MemberRecord.OverallLength, Tolerance.Distance) && sl.IsPrecut);
         bool anglesAreZero = true;

         // Any cut with a bevel or miter means the member is not a plain precut.
         foreach (var cutFeature in cuttingMember.MemberRecord.PieceFeatures.OfType<OutputCutFeature>())
         {
            if (cutFeature.Bevel.IsNotZero(Tolerance.Angle) || cutFeature.Miter.IsNotZero(Tolerance.Angle))
            {
               anglesAreZero = false;
            }
         }

         // Only a square-cut member of exactly a precut stock length is governed by the precut
         // setting.
         if ((stockLength != null) && anglesAreZero)
         {
            // This means the member is precut and has right and left angles of zero
            return scheme.IncludePrecuts;
         }
         else
         {
            // Otherwise the member needs a non-precut stock at least as long as itself; the
            // shortest match is picked.
            var stockLengthWithMinLength = materialCosting.StockLengths.OrderBy(sl => sl.Length).FirstOrDefault(sl => ((double)sl.Length).IsGreaterThanOrEqual(cuttingMember.MemberRecord.OverallLength, Tolerance.Distance) && !sl.IsPrecut);
            if (stockLengthWithMinLength == null)
            {
               // Entire stock was selected but no stock was available
               return false;
            }
         }

         return true;
      }

      /// <summary>
      /// Get relative distance with side
      /// </summary>
      /// <param name="memberElevPoly">Member elevation polygon</param>
      /// <param name="intersectLine">Intersect line</param>
      /// <param name="assemblyType">The assembly type</param>
      /// <param name="refIndex">The reference side index</param>
      /// <param name="memberSide">Member side</param>
      /// <param name="memberAngleToHorizontal">Member angle to horizontal</param>
      /// <returns>Relative distance</returns>
      public double GetRelativeDistanceWithSide(PolygonN memberElevPoly, LineSeg intersectLine, OutputAssemblyType assemblyType, int refIndex, out LineSeg memberSide, double memberAngleToHorizontal)
      {
         // Extending the line by a tolerance at each end keeps intersections that touch the side
         // exactly at an end point.
         LineSeg modifiedIntersect = intersectLine.ExtendStartByLength(Tolerance.Distance).ExtendEndByLength(Tolerance.Distance);
         // GetRefSideSegment can return null when no side matches the reference index, and the
         // SetDirection and Intersect calls below then throw.
         LineSeg rotatedSide = this.GetRefSideSegment(memberElevPoly, (float)memberAngleToHorizontal, refIndex);
         if (assemblyType == OutputAssemblyType.Truss)
         {
            // Truss eave is in lower left area, treat right direction as up to check the side
            rotatedSide.SetDirection(LineSeg.Direction.RightAboveToLeftBelow, Tolerance.Distance);
         }

         FPoint point;
         // When the line misses the reference side, memberSide comes back null and the distance is
         // 0, so callers must check memberSide.
         if (rotatedSide.Intersect(modifiedIntersect, out point, false))
         {
            memberSide = rotatedSide;
            // The distance is measured from the start point of the reference side after any
            // direction change.
            return rotatedSide.StartPoint.Distance(point);
         }
         else
         {
            memberSide = null;
            return 0;
         }
      }

      /// <summary>
      /// Get the reference side segment
      /// </summary>
      /// <param name="polygon">The polygon</param>
      /// <param name="rotateZAngle">Rotate z angle in radian</param>
      /// <param name="refIndex">The reference side index</param>
      /// <returns>Reference side line segment</returns>
      private LineSeg GetRefSideSegment(PolygonN polygon, float rotateZAngle, int refIndex)
      {
         // This call reorders the caller's polygon in place.
         polygon.MakeClockwiseOrAntiClockwise(true);
         Transform transform = new Transform();
         // Rotating by the negative member angle aligns the member with the axes, so reference
         // sides can be found by their extreme X or Y value.
         transform.Rotate(polygon.Centre(), -rotateZAngle);
         PolygonN originPolygon = transform.TransformPolygon(polygon);
         int originIndex = GetRefIndexInOrigin(originPolygon, refIndex);
         // A negative index means no side lies on the requested extreme.
         if (originIndex < 0 || originIndex >= polygon.NumberOfSides)
         {
            return null;
         }

         LineSeg originRefSide = originPolygon.Side(originIndex);

         // Find the refSide on the rotated origin
         LineSeg srcSeg;
         if (originRefSide.StartPoint.X.IsEqual(originRefSide.EndPoint.X, Tolerance.Distance))
         {
            // Projecting every point onto a vertical side gives the full extent of the member
            // along that side, not just the side's own length.
            var points = originPolygon.Points.Select(p => originRefSide.PerpPoint(p)).OrderBy(p => p.Y);
            // The original side direction sets the order of the projected ends, so the result runs
            // the same way as the side.
            if (originRefSide.StartPoint.Y.IsLessThan(originRefSide.MidPoint.Y, Tolerance.Distance))
            {
               srcSeg = new LineSeg(points.First(), points.Last());
            }
            else
            {
               srcSeg = new LineSeg(points.Last(), points.First());
            }
         }
         else
         {
            var points = originPolygon.Points.Select(p => originRefSide.PerpPoint(p)).OrderBy(p => p.X);
            if (originRefSide.StartPoint.Y.IsLessThan(originRefSide.MidPoint.Y, Tolerance.Distance))
            {
               srcSeg = new LineSeg(points.First(), points.Last());
            }
            else
            {
               srcSeg = new LineSeg(points.Last(), points.First());
            }
         }

         // Rotate back the side
         Transform backTransform = new Transform();
         // Rotating back restores the segment to the member's real orientation.
         backTransform.Rotate(polygon.Centre(), rotateZAngle);
         return backTransform.TransformLineSeg(srcSeg);
      }

      /// <summary>
      /// Check if the side is valid in origin polygon
      /// </summary>
      /// <param name="origin">Origin polygon</param>
      /// <param name="side">Side to check</param>
      /// <param name="refIndex">Reference index</param>
      /// <returns>True if the test side located in the origin ref side, otherwise false.</returns>
      private bool ValidSideInOrigin(PolygonN origin, LineSeg side, int refIndex)
      {
         // Indices 1 to 4 are the left, bottom, right and top extremes of the aligned polygon; any
         // other value matches no side.
         switch (refIndex)
         {
            case 1:
               var value = origin.Left();
               return side.StartPoint.X.IsEqual(value, Tolerance.Distance) && side.EndPoint.X.IsEqual(value, Tolerance.Distance);
            case 2:
               value = origin.Bottom();
               return side.StartPoint.Y.IsEqual(value, Tolerance.Distance) && side.EndPoint.Y.IsEqual(value, Tolerance.Distance);
            case 3:
               value = origin.Right();
               return side.StartPoint.X.IsEqual(value, Tolerance.Distance) && side.EndPoint.X.IsEqual(value, Tolerance.Distance);
            case 4:
               value = origin.Top();
               return side.StartPoint.Y.IsEqual(value, Tolerance.Distance) && side.EndPoint.Y.IsEqual(value, Tolerance.Distance);
            default:
               return false;
         }
      }

      /// <summary>
      /// Get reference side index in origin
      /// </summary>
      /// <param name="origin">Origin polygon</param>
      /// <param name="refIndex">Reference index</param>
      /// <returns>Reference side index</returns>
      private int GetRefIndexInOrigin(PolygonN origin, int refIndex)
      {
         int refSide = -1;

         for (int i = 0; i < origin.NumberOfSides; i++)
         {
            var seg = origin.Side(i);
            if (this.ValidSideInOrigin(origin, seg, refIndex))
            {
               // The first matching side is taken when several lie on the same extreme.
               refSide = i;
               break;
            }
         }

         return refSide;
      }

      /// <summary>
      /// Get member width by relative to thickness.
      /// If IsFlat is true, swap value between width and thickness, because for output, the actual thickness of flat is width
      /// </summary>
      /// <param name="memberRecord">Member record</param>
      /// <returns>Member width by relative to thickness</returns>
      public double GetMemberWidth(IOutputMemberRecord memberRecord)
      {
         return this.IsFlat(memberRecord) ? memberRecord.Width : memberRecord.Thickness;
      }

      /// <summary>
      /// Convert Line3 to LineSeg
      /// </summary>
      /// <param name="line">The Line3</param>
      /// <returns>Line seg</returns>
      public LineSeg ToLineSeg(Line3 line)
      {
         return new LineSeg(new FPoint((float)line.StartPoint.X, (float)line.StartPoint.Y), new FPoint((float)line.EndPoint.X, (float)line.EndPoint.Y));
      }

      /// <summary>
      /// Check vertical lineSeg or not.
      /// If angle to horizontal is 90 or 270, then we consider this line is vertical
      /// </summary>
      /// <param name="lineSeg">The lineSeg</param>
      /// <returns>True if the line is vertical, otherwise false</returns>
      public bool IsLineSegInclined(LineSeg lineSeg)
      {
         // Evaluates as (angle % PI) / 2, so the result is nonzero for any angle that is not a
         // multiple of PI, and a 90-degree line counts as inclined.
         return (lineSeg.FindAngleToHorizontal() % Math.PI / 2).IsNotZero(Tolerance.Distance);
      }

      /// <summary>
      /// Flip cut features list relative to horizontally mirror cutting position
      /// </summary>
      /// <param name="member">Member record</param>
      /// <param name="cutFeatures">CutFeature list</param>
      /// <returns>Cut feature list that has been applied to horizontally mirror.</returns>
      public List<OutputCutFeature> FlipHorizontallyCutFeatures(IOutputMemberRecord member, IEnumerable<OutputCutFeature> cutFeatures)
      {
         var newCutFeatures = new List<OutputCutFeature>();
         foreach (var cut in cutFeatures)
         {
            // Features are copied, so the input cut list is left unchanged.
            OutputCutFeature outputCut = new OutputCutFeature(cut);
            outputCut.Face = GetOppositeFace(outputCut.Face);
            // Mirroring along the length gives the new offset: a cut at 500 on a 3000 member moves
            // to 2500.
            outputCut.Offset = GetOffsetForYMirror(member.OverallLength, cut.Offset);
            outputCut.Miter = -cut.Miter;

            if (cut.Face == PieceFace.Front)
            {
               if (cut.Bevel.IsLessThanOrEqualZero(Tolerance.Angle))
               {
                  // On the mirrored side, a front cut with no positive bevel sits at the far end
                  // of the member.
                  outputCut.BevelOffset = member.OverallLength;
               }
               else
               {
                  // The offset is reduced by the bevel run across the thickness: a thickness of 45
                  // with a 45-degree bevel moves the offset 45 back from the end.
                  outputCut.BevelOffset = member.OverallLength - member.Thickness * Math.Tan(cut.Bevel);
               }
            }
            else
            {
               if (cut.Bevel.IsGreaterThanOrEqualZero(Tolerance.Angle))
               {
                  outputCut.BevelOffset = 0d;
               }
               else
               {
                  // A negative bevel on any other face gives a positive run of thickness times the
                  // tangent of its magnitude.
                  outputCut.BevelOffset = member.Thickness * Math.Tan(-cut.Bevel);
               }
            }

            newCutFeatures.Add(outputCut);
         }

         // The mirror reverses their order along the member, so the features are sorted by offset
         // again.
         return newCutFeatures.OrderBy(cut => cut.Offset).ToList();
      }

      /// <summary>
      /// Get Opposite Face
      /// </summary>
      /// <param name="face">Face of the cut</param>
      /// <returns>Opposite face</returns>
      private PieceFace GetOppositeFace(PieceFace face)
      {
         switch (face)
         {
            case PieceFace.Front:
               return PieceFace.Back;
            case PieceFace.Back:
               return PieceFace.Front;
            case PieceFace.Bottom:
               return PieceFace.Top;
            case PieceFace.Top:
               return PieceFace.Bottom;
            default:
               return PieceFace.None;
         }
      }

      /// <summary>
      /// Get offset for X mirror
      /// </summary>
      /// <param name="angle">The angle</param>
      /// <param name="height">The height</param>
      /// <param name="originalOffset">Original offset</param>
      /// <returns>The calculated offset</returns>
      private double GetOffsetForXMirror(double angle, double height, double originalOffset)
      {
         return Math.Tan(angle) * height + originalOffset;
      }

      /// <summary>
      /// Get offset for y mirror
      /// </summary>
      /// <param name="length">The length</param>
      /// <param name="originalOffset">Original offset</param>
      /// <returns>The calculated offset</returns>
      private double GetOffsetForYMirror(double length, double originalOffset)
      {
         return length - originalOffset;
      }

      /// <summary>
      /// Flip OutputMark list relative to horizontally
      /// </summary>
      /// <param name="markList">Mark list</param>
      /// <param name="memberRecord">Member record</param>
      /// <returns>List of flipped OutputMark</returns>
      public List<IOutputMark> FlipOutputMarksHorizontally(IEnumerable<IOutputMark> markList, IOutputMemberRecord memberRecord)
      {
         var flippedOutMarkList = new List<IOutputMark>();

         foreach (OutputMark mark in markList)
         {
            // The far edge of the mark becomes its new near edge: a mark at 100 with width 50 on a
            // 3000 member moves to 2850.
            double flippedPositionX = mark.EdgeDistance + mark.Width;
            double flippedPositionY = memberRecord.OverallLength - flippedPositionX;
            // The input mark objects are changed in place, not copied, and marks that are not
            // OutputMark make the cast throw.
            mark.EdgeDistance = flippedPositionY;
            flippedOutMarkList.Add(mark);
         }

         return flippedOutMarkList;
      }

      /// <summary>
      /// Gets the longest side with the given angle
      /// </summary>
      /// <param name="polygon">The polygon</param>
      /// <param name="angle">The angle</param>
      /// <returns>Line segment</returns>
      public LineSeg GetPolygonLongestSide(PolygonN polygon, double angle)
      {
         // Angles are compared modulo PI, so opposite directions count as the same angle.
         double angleCompareValue = angle % Math.PI;
         // First throws when no side has the given angle.
         LineSeg candidateSeg = polygon.Sides.First(s => (s.FindAngleToHorizontal() % Math.PI).IsEqual(angleCompareValue, Tolerance.Angle));

         // Of the sides parallel to the matching side, the longest is returned.
         return polygon.Sides.Where(s => s.IsParallel(candidateSeg)).OrderByDescending(s => s.Length()).First();
      }

      /// <summary>
      /// Get the rip bevel offset for pieces with rip cuts
      /// </summary>
      /// <param name="memberRecord">Member record</param>
      /// <param name="face">Piece face</param>
      /// <returns>Bevel offset. If no bevel, return 0</returns>
      public double GetRipBevelOffset(IOutputMemberRecord memberRecord, PieceFace face)
      {
         var cut = memberRecord.PieceFeatures.OfType<IOutputRipCut>().FirstOrDefault(c => c.Face == face);
         if (cut == null)
         {
            return 0.0;
         }

         // For a positive angle, the offset comes from the cut offset plus the run of the angled
         // rip across the thickness.
         if (cut.Angle.IsGreaterThan(0, Tolerance.Angle))
         {
            return memberRecord.Width - ((Math.Tan((Math.PI / 2) - cut.Angle) * memberRecord.Thickness) + (memberRecord.Width - cut.CutOffset));
         }

         // A rip cut with zero or negative angle keeps its plain cut offset.
         return cut.CutOffset;
      }

      /// <summary>
      /// Mirrors the polygon, horizontally (Y axis)
      /// </summary>
      /// <param name="polygon">The polygon</param>
      /// <param name="refSegment">The reference side segment</param>
      /// <returns>Mirrored polygon</returns>
      public static PolygonN MirrorY(PolygonN polygon, LineSeg refSegment)
      {
         PolygonN destPolygon = new PolygonN();
         var eq = new LineEq(refSegment.StartPoint, refSegment.EndPoint);
         foreach (var point in polygon.Points)
         {
            // Each point is reflected through its foot on the reference line, so its distance to
            // the line stays the same on the other side.
            var refPoint = refSegment.PerpPoint(point);
            // Points on the line are kept as they are, since a zero-length segment cannot be
            // extended.
            if (eq.IsPointOn(point))
            {
               destPolygon.AddPoint(point);
            }
            else
            {
               var seg = new LineSeg(point, refPoint);
               // Extending the point-to-foot segment by its own length puts the end point at the
               // reflection.
               var extendSeg = seg.ExtendEndByLength(seg.Length());
               destPolygon.AddPoint(extendSeg.EndPoint);
            }
         }

         return destPolygon;
      }

      /// <summary>
      /// Mirrors the polygon, horizontally (Y axis)
      /// </summary>
      /// <param name="polygon">The polygon</param>
      /// <returns>Mirrored polygon</returns>
      public static PolygonN MirrorY(PolygonN polygon)
      {
         float left = polygon.Points.Min(p => p.X);
         float right = polygon.Points.Max(p => p.X);
         float maxY = polygon.Points.Max(p => p.Y);
         float minY = polygon.Points.Min(p => p.Y);

         // The mirror line is horizontal through the middle of the bounding box, so the result
         // keeps the same extent: Y from 0 to 100 mirrors about 50.
         LineSeg refSegment = new LineSeg(new FPoint(left, ((maxY - minY) / 2) + minY), new FPoint(right, ((maxY - minY) / 2) + minY));

         PolygonN destPolygon = new PolygonN();
         var eq = new LineEq(refSegment.StartPoint, refSegment.EndPoint);
         foreach (var point in polygon.Points)
         {
            var refPoint = refSegment.PerpPoint(point);
            if (eq.IsPointOn(point))
            {
               destPolygon.AddPoint(point);
            }
            else
            {
               var seg = new LineSeg(point, refPoint);
               var extendSeg = seg.ExtendEndByLength(seg.Length());
               destPolygon.AddPoint(extendSeg.EndPoint);
            }
         }

         return destPolygon;
      }
   }
}
