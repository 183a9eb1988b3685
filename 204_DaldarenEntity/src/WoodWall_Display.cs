using System;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.Interfaces;
using Daldaren.Member;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.IconDrawing;
using Daldaren.Shared.Persistence;
using Daldaren.Wall.WallPanel;
using Daldaren.Geometry;
using Daldaren.Woodwall.Importers;
using Daldaren.Woodwall.Utilities;
using Line = Daldaren.Shared.DrawingPrimitives.Line;
using System.Linq;

namespace Daldaren.Entity
{
    partial class WoodWall : CommonWall, ISimpleWall
    {
        #region creation of leader + dimension text

        private Line CreateLeaderPrimitive(FPoint measureToPoint, LineEq leaderStartLine, MemberType plateType, Mask switchMask)
        {
            var leaderSeg = CreateLeaderSegment(measureToPoint, leaderStartLine, plateType);

            return new Line(switchMask, leaderSeg.StartPoint, leaderSeg.EndPoint)
            {
                ColorMask = DrawingMaskCache.HeaderLabelsColor,
                DrawOrderHint = Primitive.DrawingOrderHint.Label
            };
        }

        private LineSeg CreateLeaderSegment(FPoint measureToPoint, LineEq leaderStartLine, MemberType plateType)
        {
            var leaderLength = TickDimensionLeaderLength;
            // Bottom plate leaders go in the positive parallel direction and top plate leaders in
            // the negative one, so each leader points away from its plate.
            var offset = plateType == MemberType.cBottomPlate ? 1f : -1f; // offset leader connection point from measure to point, with the +1/-1 scale being arbitrary, just spreading points a bit so TB Print Worksheet leaders aren't logically "within" the wall

            // The start line is first moved off the plate by a small tolerance, so the leader
            // begins just outside the wall edge.
            leaderStartLine = leaderStartLine.ParallelDis(offset * Units.TolInchToInternal);
            // The end line is offset from the shifted start line, so the leader is exactly
            // TickDimensionLeaderLength long, measured perpendicular to the plate.
            var leaderEndLine = leaderStartLine.ParallelDis(offset * leaderLength);

            var leaderStartPoint = leaderStartLine.Project(measureToPoint);
            var leaderEndPoint = leaderEndLine.Project(measureToPoint);
            
            var leaderSeg = new LineSeg(leaderStartPoint, leaderEndPoint);
            return leaderSeg;
        }

        private static TextString CreateDimensionText(float distance, Line leader, MemberType plateType, WallAutoDimensionProperties properties, OptiFont tickFont)
        {
            var text = UnitsFactory.DefaultInstance.InternalToDisplayString(distance, Units.Type.Distance, true);
            // The location stays at the default until AdjustDimensionTextToLeader places it.
            var textLocation = default(PointF); // note: this may be overridden later
            var switchMask = leader.Mask;
            var tickFontSize = tickFont.Size;
            
            var dimensionText = new TextString(switchMask, tickFontSize, textLocation, text, 0f,
                FontStyle.Regular, TextJustificationStyles.Center) { UnitsType = TextString.OutputUnits.Inches, ColorMask = leader.ColorMask };
            dimensionText.FontFamily = tickFont.Name;
            dimensionText.DrawOrderHint = Primitive.DrawingOrderHint.Label;
            
            AdjustDimensionTextToLeader(leader, dimensionText, plateType);
            return dimensionText;
        }


        private static void AdjustDimensionTextToLeader(Line leader, TextString dimensionText, MemberType plateType)
        {
            var leaderUnitVector = new FPoint(leader.End.X - leader.Start.X, leader.End.Y - leader.Start.Y);
            leaderUnitVector = leaderUnitVector.NormalizedVector();

            
            // A vertical leader has X of zero; the slope becomes infinite and Atan returns 90
            // degrees, which still falls into one of the branches below.
            var slope = leaderUnitVector.Y / leaderUnitVector.X;
            dimensionText.Angle = Convert.ToSingle(Math.Atan(slope)) * 180f / Convert.ToSingle(Math.PI);
            // Which end the text is anchored to depends on the plate and the leader's slope sign,
            // so the text always reads outward from the wall.
            if ((plateType == MemberType.cBottomPlate && slope > 0) || plateType == MemberType.cTopPlate && slope < 0) 
            {
                // if text is going up from the leader line and plate is a bottom plate, place the text at the leader end point
                // if text is going down from the leader line and plate is a top plate, also place the text at the leader end point 
                dimensionText.SetLocation(leader.End);
                dimensionText.HorizontalAlignment = TextJustificationStyles.Left;
            }
            else if ((plateType == MemberType.cBottomPlate && slope < 0) || plateType == MemberType.cTopPlate && slope > 0)
            {
                // if text is going down from the leader line and plate is a bottom plate, place the text leaderEndPoint extended by the text length
                // if text is going up from the leader line and plate is a top plate, also place the text leaderEndPoint extended by the text length
                var textLength = dimensionText.TextSize.Width;
                // For the opposite slope the text is anchored past the leader end by its own width
                // and right-aligned, so its far edge lands at the leader end.
                var leaderExtension = new FPoint(leaderUnitVector.X * textLength, leaderUnitVector.Y * textLength);
                dimensionText.SetLocation(new PointF(leader.End.X + leaderExtension.X, leader.End.Y + leaderExtension.Y));
                dimensionText.HorizontalAlignment = TextJustificationStyles.Right;
            }
            else
            {
                // A slope of exactly zero places the text at the leader end, pointing away from the wall, and skips the half-height shift.
                dimensionText.SetLocation(leader.End);
                dimensionText.HorizontalAlignment = leaderUnitVector.X > 0 ? TextJustificationStyles.Left : TextJustificationStyles.Right;
                return; // Horizontal slopes will reach this point. Since the text will have a slope of 0, no perpendicular shift is applied.
            }

            // The distance argument is not used; ShiftTextUpwards always shifts by half the text
            // height.
            ShiftTextUpwards(dimensionText, leaderUnitVector, 0.5f * dimensionText.TextSize.Height); 
        }

        private static void ShiftTextUpwards(TextString text, FPoint leaderUnitVector, float distance)
        {
            var halfTextHeight = 0.5f * text.TextSize.Height;

            // The sign of the quarter turn depends on the leader's X direction, so the shift is
            // perpendicular to the leader and on the same side of the text whichever way the
            // leader runs.
            var angle = Convert.ToSingle(Math.PI) / 2f;
            if (leaderUnitVector.X > 0) 
            {
                angle *= -1;
            }
            
            var shiftVector = leaderUnitVector.Rotation(angle).NormalizedVector(); 
            shiftVector *= halfTextHeight;

            text.AdjustLocation(new PointF(shiftVector.X, shiftVector.Y));
        }
        #endregion

        #region overlapping collision fixes
        private void ResolveSlopedDimensionCollisions(List<SlopedDimension> slopedDimensions)
        {
            var height = TickDimensionFont.Size;
            // Only neighbouring pairs in list order are compared, so the list is expected to be
            // sorted along the plate.
            for (int i = 0; i < slopedDimensions.Count - 1; i++)
            {
                // note: this is only necessary to fix the easiest to trigger overlapping instance, which is moving the openings / braces perpendicular to the wall
                // because this solution is much simpler than resolving dimension collisions in the opposite direction along the plate to match customer expectations, 
                // I'm likely leaving a relatively large amount of potential collision instances, which will need to be resolved as they're discovered
                var firstDimension = slopedDimensions[i];
                var secondDimension = slopedDimensions[i + 1];
                var firstEnd = (FPoint) firstDimension.LeaderLine.End;
                var secondEnd = (FPoint) secondDimension.LeaderLine.End;
                var distance = firstEnd.Distance(secondEnd);
                if (distance < height)
                {
                    // The push direction comes from the leader starts, not the ends, so it follows
                    // the order of the measured points along the plate; the second label moves
                    // forward and the first moves back.
                    var direction = new FPoint(secondDimension.LeaderLine.Start.X - firstDimension.LeaderLine.Start.X, secondDimension.LeaderLine.Start.Y - firstDimension.LeaderLine.Start.Y);
                    direction = direction.NormalizedVector();

                    // Each label moves half the shortfall, so together they end exactly height
                    // apart plus twice the tolerance. For example, height 10 and distance 6 give a
                    // shift of 2 plus tolerance each way.
                    var shiftFactor = (0.5f * (height - distance)) + Units.ToleranceDistance;// note: add tolerance to keep bottom text from just touching top text
                    direction *= shiftFactor;
                    
                    secondDimension.DimensionText.AdjustLocation(direction);
                    // The leader end moves with its text so the leader still reaches the label
                    // after the shift.
                    secondDimension.LeaderLine.End = new PointF(secondDimension.LeaderLine.End.X + direction.X, secondDimension.LeaderLine.End.Y + direction.Y);

                    direction *= -1;
                    firstDimension.DimensionText.AdjustLocation(direction);
                    firstDimension.LeaderLine.End = new PointF(firstDimension.LeaderLine.End.X + direction.X, firstDimension.LeaderLine.End.Y + direction.Y);

                    // After a push the earlier pair may now overlap, so the scan steps back to
                    // recheck it; Math.Max keeps i at -1 or above so the loop's i++ restarts at 0.
                    i = Math.Max(i - 2, -1);
                }
            }
        }
        #endregion
    }
}
