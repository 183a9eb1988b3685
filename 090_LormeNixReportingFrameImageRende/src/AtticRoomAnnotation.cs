/*
 * Draws an attic room as up to six line segments (left wall, left slope, collar, right slope,
 * right wall, floor) with a label at its centre, finds the points that annotation leaders attach
 * to, and keeps the world bounds in step with the geometry. A new instance stays inert until
 * InitialiseData stores the segments. Until then, Draw and Transform do nothing and TryFindPoints
 * returns false. InitialiseData and Transform both end by calling RecalculateAtticBounds, which
 * rebuilds the bounds from the segment ends and moves WorldOrigin to the centre point. The one
 * AnnotationTextData object supplies the label's size and text and also the colour used for the
 * lines.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using Graphics = LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// Implements an annotation specific to an attic room shape.
    /// </summary>
    internal class AtticRoomAnnotation : Annotation
    {
        #region Fields

        /// <summary>
        /// Anchor for the label and the value given to WorldOrigin; the six segments below are in
        /// the same world coordinates and Transform moves all seven together.
        /// </summary>
        private Vector2 _centrePoint;
        private LineSegment2 _leftWall;
        private LineSegment2 _leftSlope;
        private LineSegment2 _collar;
        private LineSegment2 _rightSlope;
        private LineSegment2 _rightWall;
        private LineSegment2 _floor;

        private AnnotationTextData _textData;
        private AnnotationType _annotationType;

        private double _textGap;
        /// <summary>
        /// Set only by InitialiseData, and never cleared in the shown code; gates Draw,
        /// TryFindPoints and Transform.
        /// </summary>
        private bool _isInitialised;

        #endregion

        #region Properties

        public bool IsInitialised { get { return _isInitialised; } }

        #endregion

        #region Construction

        /// <summary>
        /// Constructs an uninitialised annotation with default text settings.
        /// </summary>
        public AtticRoomAnnotation()
                : base(Editable.MovementConstraint.Fixed, false, false)
        {
            _annotationType = AnnotationType.ObjectLengthAnnotation;
            // An empty font name makes AnnotationTextData fall back to its default font; size 12
            // matches the fallback that InitialiseData uses.
            _textData = new AnnotationTextData(12, string.Empty, string.Empty, new Colour(0, 0, 255));
            _textGap = 20;
            _isInitialised = false;
        }

        /// <summary>
        /// Initialises the attic room annotation.
        /// </summary>
        /// <param name="annotationType">The type of annotation.</param>
        /// <param name="centrePoint">The centre location of the attic room.</param>
        /// <param name="leftWall">The left wall joints.</param>
        /// <param name="leftSlope">The left slope joints.</param>
        /// <param name="collar">The collar joints.</param>
        /// <param name="rightSlope">The right slope joints.</param>
        /// <param name="rightWall">The right wall joints.</param>
        /// <param name="floor">The floor joints.</param>
        /// <param name="text">The text to be displayed in the room.</param>
        /// <param name="textSize">The display size of the text, in points.</param>
        /// <param name="colour">The line and text colour.</param>
        /// <param name="textGap">A minimum gap to leave between the end of the text and the edges of the room.</param>
        public void InitialiseData(AnnotationType annotationType, Vector2 centrePoint, LineSegment2 leftWall, LineSegment2 leftSlope,
                                LineSegment2 collar, LineSegment2 rightSlope, LineSegment2 rightWall, LineSegment2 floor,
                                String text, double textSize, Colour colour, double textGap)
        {
            _annotationType = annotationType;
            // Non-positive sizes fall back to 12, so the stored TextSize is always positive; e.g.
            // textSize -3 gives 12pt.
            _textData = new AnnotationTextData((textSize > 0.0) ? textSize : 12, string.Empty, text, colour);
            // Same rule for the gap: 0 or a negative value becomes 20.
            _textGap = (textGap > 0.0) ? textGap : 20;
            _centrePoint = centrePoint;
            _leftWall = leftWall;
            _leftSlope = leftSlope;
            _collar = collar;
            _rightSlope = rightSlope;
            _rightWall = rightWall;
            _floor = floor;
            _isInitialised = true;

            // Runs after every field is assigned, because RecalculateAtticBounds reads all six
            // segments and the centre point.
            RecalculateId();
            RecalculateAtticBounds();
        }

        #endregion

        #region Base class overrides

        /// <summary>
        /// Draws the attic room annotation.
        /// </summary>
        /// <param name="output">The graphics output object to draw to.</param>
        public override void Draw(OutputContext output)
        {
            // An uninitialised annotation draws nothing, not even an empty frame.
            if (_isInitialised)
            {
                UpdateZOrder(output);

                // A negative width from the pen list is clamped to 0 before the pen is built.
                double width = Math.Max(output.GetPenWidth(PenList.Main), 0.0);
                Graphics.Pen pen = output.CreatePen(width, _textData.TextColour, PenType.Cosmetic);
                pen.EndStyle = Graphics.PenEndCap.Round;
                pen.JoinStyle = Graphics.PenJoinCap.Round;
                output.CurrentPen = pen;

                // A segment is drawn only if Legacy.AreSamePoint does not treat its two ends as
                // the same point with tolerance 1.0, so a segment collapsed onto a joint gives no
                // dot. Each segment starts its own move-to, so the six lines need not join end to
                // end.
                if (!Legacy.AreSamePoint(_leftWall.Start, _leftWall.End, 1.0)) { output.MoveToWorldPosition(_leftWall.Start); output.DrawWorldLineTo(_leftWall.End); }
                if (!Legacy.AreSamePoint(_leftSlope.Start, _leftSlope.End, 1.0)) { output.MoveToWorldPosition(_leftSlope.Start); output.DrawWorldLineTo(_leftSlope.End); }
                if (!Legacy.AreSamePoint(_collar.Start, _collar.End, 1.0)) { output.MoveToWorldPosition(_collar.Start); output.DrawWorldLineTo(_collar.End); }
                if (!Legacy.AreSamePoint(_rightSlope.Start, _rightSlope.End, 1.0)) { output.MoveToWorldPosition(_rightSlope.Start); output.DrawWorldLineTo(_rightSlope.End); }
                if (!Legacy.AreSamePoint(_rightWall.Start, _rightWall.End, 1.0)) { output.MoveToWorldPosition(_rightWall.Start); output.DrawWorldLineTo(_rightWall.End); }
                if (!Legacy.AreSamePoint(_floor.Start, _floor.End, 1.0)) { output.MoveToWorldPosition(_floor.Start); output.DrawWorldLineTo(_floor.End); }

                if (!string.IsNullOrEmpty(_textData.Text))
                {
                    // Height in world units, used only when TextSize is not positive; it is
                    // converted to points for the font.
                    double usefulHeight = 100.0; 
                    Graphics.Font font;
                    output.GetFont(out font, FontList.Standard);
                    font.Height = output.ConvertWorldUnitsToPoints(usefulHeight);
                    // A positive TextSize, which InitialiseData and the constructor always give,
                    // replaces the converted height.
                    if (_textData.TextSize > 0.0)
                    {
                        font.Height = _textData.TextSize;
                        usefulHeight = _textData.TextSize;
                    }

                    output.CurrentFont = font;
                    // write text centred around the centre point.
                    output.TextAlign = (uint)Graphics.TextAlign.Center | (uint)Graphics.TextAlign.Baseline;
                    output.DrawLogicalText(_centrePoint.X, _centrePoint.Y, _textData.Text);
                }
            }
        }

        /// <summary>
        /// Finds the points on the attic room that will be connected to by the annotation leader.
        /// </summary>
        public bool TryFindPoints(AtticPoint atticPointType, double usefulHeight, out Vector2Collection points)
        {
            // Created before the initialisation check, so callers always get a non-null
            // collection, even when the method returns false.
            points = new Vector2Collection(2);

            // Returns false with an empty collection until InitialiseData has run.
            if (!_isInitialised)
            {
                return false;
            }

            // First resolve the line segment where the main point will be
            Vector2 start = _leftWall.Start;
            Vector2 end = _leftWall.End;
            int indexType = 0;

            // Picks the segment and a selector: 0 takes the end with the greater Y, 1 the
            // midpoint, 2 the end with the smaller Y. Cases not listed here keep the left wall
            // defaults.
            switch (atticPointType)
            {
                case AtticPoint.LeftWallBottom:
                    // start, end, index already correct.
                    break;
                case AtticPoint.LeftWallMiddle:
                    indexType = 1;
                    break;
                case AtticPoint.LeftWallTop:
                    indexType = 2;
                    break;
                case AtticPoint.LeftSlopeBottom:
                    start = _leftSlope.Start;
                    end = _leftSlope.End;
                    indexType = 0;
                    break;
                case AtticPoint.LeftSlopeMiddle:
                    start = _leftSlope.Start;
                    end = _leftSlope.End;
                    indexType = 1;
                    break;
                case AtticPoint.LeftSlopeTop:
                    start = _leftSlope.Start;
                    end = _leftSlope.End;
                    indexType = 2;
                    break;
                case AtticPoint.CollarBottom:
                    start = _collar.Start;
                    end = _collar.End;
                    indexType = 0;
                    break;
                case AtticPoint.CollarMiddle:
                    start = _collar.Start;
                    end = _collar.End;
                    indexType = 1;
                    break;
                case AtticPoint.CollarTop:
                    start = _collar.Start;
                    end = _collar.End;
                    indexType = 2;
                    break;
                case AtticPoint.RightSlopeBottom:
                    start = _rightSlope.Start;
                    end = _rightSlope.End;
                    indexType = 0;
                    break;
                case AtticPoint.RightSlopeMiddle:
                    start = _rightSlope.Start;
                    end = _rightSlope.End;
                    indexType = 1;
                    break;
                case AtticPoint.RightSlopeTop:
                    start = _rightSlope.Start;
                    end = _rightSlope.End;
                    indexType = 2;
                    break;
                case AtticPoint.RightWallBottom:
                    start = _rightWall.Start;
                    end = _rightWall.End;
                    indexType = 0;
                    break;
                case AtticPoint.RightWallMiddle:
                    start = _rightWall.Start;
                    end = _rightWall.End;
                    indexType = 1;
                    break;
                case AtticPoint.RightWallTop:
                    start = _rightWall.Start;
                    end = _rightWall.End;
                    indexType = 2;
                    break;
                case AtticPoint.FloorLeft:
                // ObjectLength starts from the same floor end as FloorLeft and is then widened
                // into two points below.
                case AtticPoint.ObjectLength:
                    start = _floor.Start;
                    end = _floor.End;
                    indexType = 0;
                    break;
                case AtticPoint.FloorMiddle:
                    start = _floor.Start;
                    end = _floor.End;
                    indexType = 1;
                    break;
                case AtticPoint.FloorRight:
                    start = _floor.Start;
                    end = _floor.End;
                    indexType = 2;
                    break;
                // Builds a temporary segment between the midpoints of the two slopes. The selector
                // stays 0, so the slope midpoint with the greater Y is used.
                case AtticPoint.Floor:
                    Legacy.CalcMidpoint(ref start, _leftSlope.Start, _leftSlope.End);
                    Legacy.CalcMidpoint(ref end, _rightSlope.Start, _rightSlope.End);
                    // index already correct.
                    break;
                // None and unknown values keep the left wall with selector 0, so they yield the
                // left wall end with the greater Y and return true.
                case AtticPoint.None:
                default:
                    break;
            }

            // Then determine the specific point on that line segment
            Vector2 point = start;
            // On equal Y the start wins; e.g. start (0,0), end (0,50) gives the end here and the
            // start for selector 2.
            if (indexType == 0)
            {
                point = (end.Y > start.Y) ? end : start;
            }
            else if (indexType == 2)
            {
                point = (end.Y < start.Y) ? end : start;
            }
            else
            {
                // A midpoint is refused when the ends are within 1.0 of each other (by
                // IsNearEqual), so a collapsed segment makes the method return false.
                if (!start.IsNearEqual(end, 1.0))
                {
                    Vector2 middle = new Vector2(0, 0);
                    Legacy.CalcMidpoint(ref middle, start, end);
                    point = middle;
                }
                else
                {
                    return false;
                }
            }

            // Finally, special case mod for the object length point on the floor - want to find a point which will
            // offset to the left and right by the specified distance.
            if (atticPointType == AtticPoint.ObjectLength)
            {
                // The horizontal line sits usefulHeight below the chosen floor point in Y; e.g.
                // point Y 1000 with usefulHeight 100 gives y = 900.
                double y = point.Y - usefulHeight;

                LineEquation2 line = default(LineEquation2);
                Legacy.CalcLineHorz(ref line, y);
                Vector2 intersection = default(Vector2);
                bool done1 = false, done2 = false;
                
                // Find leftmost extreme along line combining both left wall and slope.
                Vector2 leftmostExtreme = point;
                Vector2 rightmostExtreme = point;

                // The wall hit is written straight into the left extreme. The slope hit then
                // replaces it if the wall missed or if the slope hit has the greater X, so the
                // point nearest the room's inside is kept.
                done1 = Legacy.IntersectLineLseg(ref leftmostExtreme, _leftWall.Start, _leftWall.End, line);
                if (Legacy.IntersectLineLseg(ref intersection, _leftSlope.Start, _leftSlope.End, line))
                {
                    if (!done1 || intersection.X > leftmostExtreme.X)
                    {
                        leftmostExtreme = intersection;
                        done1 = true;
                    }
                }

                // Work out which side to assign leftmost and rightmost extremes to.
                done2 = Legacy.IntersectLineLseg(ref rightmostExtreme, _rightWall.Start, _rightWall.End, line);
                // Mirror of the left side: the right wall hit is kept unless the slope hit has the
                // smaller X. The same intersection variable is reused, and it is only read after a
                // successful intersection.
                if (Legacy.IntersectLineLseg(ref intersection, _rightSlope.Start, _rightSlope.End, line))
                {
                    if (!done2 || intersection.X < rightmostExtreme.X)
                    {
                        rightmostExtreme = intersection;
                        done2 = true;
                    }
                }

                // Both sides must be hit; if either misses, the method falls through and returns
                // false with nothing added.
                if (done1 && done2)
                {
                    // These two branches always add the smaller X first and then the larger. For
                    // example, walls at x 0 and 1000 with slopes hit at 120 and 880 give (120,900)
                    // then (880,900). On equal X, the right extreme is added before the left.
                    if (leftmostExtreme.X < rightmostExtreme.X)
                    {
                        points.Add(leftmostExtreme);
                    }
                    else
                    {
                        points.Add(rightmostExtreme);
                    }

                    if (rightmostExtreme.X > leftmostExtreme.X)
                    {
                        points.Add(rightmostExtreme);
                    }
                    else
                    {
                        points.Add(leftmostExtreme);
                    }

                    return true;
                }
            }
            else
            {
                points.Add(point);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies the supplied transform to the object's local coordinates.
        /// </summary>
        public override void Transform(Legacy.TransformationMatrix2 transform)
        {
            // Uninitialised segments are left untransformed and the bounds are not touched.
            if (_isInitialised)
            {
                _centrePoint = transform.Transform(_centrePoint);
                _leftWall = transform.Transform(_leftWall);
                _leftSlope = transform.Transform(_leftSlope);
                _collar = transform.Transform(_collar);
                _rightSlope = transform.Transform(_rightSlope);
                _rightWall = transform.Transform(_rightWall);
                _floor = transform.Transform(_floor);

                // Bounds must be rebuilt after the move, because they come from the transformed
                // segment ends.
                RecalculateAtticBounds();
            }
        }

        public override string ObjectType { get { return "Attic Room Annotation"; } }
        
        public override void DumpState(Log output)
        {
            output.WritePositionField("Centre", _centrePoint);
            output.WriteLineSegmentField("Left Wall", _leftWall);
            output.WriteLineSegmentField("Left Slope", _leftSlope);
            output.WriteLineSegmentField("Collar", _collar);
            output.WriteLineSegmentField("Right Slope", _rightSlope);
            output.WriteLineSegmentField("Right Wall", _rightWall);
            output.WriteLineSegmentField("Floor", _floor);
            // The geometry is always written; the text settings are added only in verbose mode.
            if (output.Options.IsVerbose)
            {
                output.WriteStringField("Text Data", _textData.ToString());
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Recalculates the bounding box if the user has moved the joints around.
        /// </summary>
        private void RecalculateAtticBounds()
        {
            // Room for both ends of all six segments.
            Vector2Collection corners = new Vector2Collection(12);
            
            // Segments with a squared length of 1.0 or less (length at most 1) add no corners,
            // just as Draw skips near-degenerate segments.
            if (_leftWall.LengthSquare > 1.0)
            {
                corners.Add(_leftWall.Start);
                corners.Add(_leftWall.End);
            }

            if (_leftSlope.LengthSquare > 1.0)
            {
                corners.Add(_leftSlope.Start);
                corners.Add(_leftSlope.End);
            }

            if (_collar.LengthSquare > 1.0)
            {
                corners.Add(_collar.Start);
                corners.Add(_collar.End);
            }

            if (_rightSlope.LengthSquare > 1.0)
            {
                corners.Add(_rightSlope.Start);
                corners.Add(_rightSlope.End);
            }

            if (_rightWall.LengthSquare > 1.0)
            {
                corners.Add(_rightWall.Start);
                corners.Add(_rightWall.End);
            }

            if (_floor.LengthSquare > 1.0)
            {
                corners.Add(_floor.Start);
                corners.Add(_floor.End);
            }

            // Shared joints give repeated points (e.g. the wall top that is also the slope
            // bottom). They are merged here at tolerance 0.001, so each corner counts once.
            corners.DeleteCoincidentPoints(0.001);

            // At least three distinct corners are needed to enclose an area; with fewer, the
            // previous bounds stay in place and only the origin is updated.
            if (corners.Count > 2)
            {
                Vector2 centre = corners.Centre;

                // Sort the points in clockwise order around the centre point.
                SortedDictionary<double, Vector2> sortedPoints = new SortedDictionary<double, Vector2>();
                foreach (Vector2 p in corners)
                {
                    // Atan2 gives angles in (-π, π], and the SortedDictionary orders the corners
                    // by ascending angle around their centroid, turning the unordered ends into a
                    // polygon outline.
                    double angle = Math.Atan2(p.Y - centre.Y, p.X - centre.X);
                    sortedPoints.Add(angle, p);
                }

                UpdateWorldBounds(sortedPoints.Values, false);
            }

            // Set even when the bounds were not updated, so the origin always follows the current
            // centre point.
            WorldOrigin = _centrePoint;
        }

        #endregion
    }
}
