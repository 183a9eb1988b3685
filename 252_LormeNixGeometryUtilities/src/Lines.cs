/*
 * Static helpers for the implicit 2D line A·x + B·y + C = 0. They build lines from points, angles,
 * offsets and intersections of other lines, normalize and project, measure distances, and test
 * whether lines are parallel, perpendicular or colinear. Most builders come in pairs: a wrapper
 * that returns a value forwards to an out-parameter version, which does the work and signals
 * failure with -1 or false. Normalize is the shared normal form: it rescales (A, B) to unit length
 * with B negative, and rewrites near-axis lines as -x + C = 0 or -y + C = 0 so that C holds the
 * coordinate. Normalize rewrites the Line object it receives, so lines passed to CalcLineAbove,
 * CalcLineDivision or the normalize wrappers are changed for the caller too.
 * CalcLinePointPointSquare chains the point-point, offset and perpendicular builders in an
 * iterative loop, steered by the two private angle helpers at the end.
 */
using System;
using System.Linq;
using LormeNix.Foundation.Units;

#pragma warning disable
namespace LormeNix.Geometry.Utilities
{
    /// <summary>
    /// Every member is static; methods taking "this Line" can also be called as extension methods
    /// on a line.
    /// </summary>
    public static class Lines
    {
        /// <summary>
        /// Compare If two lines are same.
        /// </summary>
        /// <param name="ln1"></param>
        /// <param name="ln2"></param>
        /// <returns></returns>
        public static Boolean AreSame(this Line ln1, Line ln2)
        {
            if (ln1 == null && ln2 == null)
                return true;
            if (ln1 == null || ln2 == null)
                return false;
            // Coefficients are compared one by one: A and B against the angle tolerance, C against
            // the distance tolerance. Only lines with the same scale and sign can match, so 2x - y
            // + 1 = 0 and 4x - 2y + 2 = 0 describe one line but fail here; normalize both first.
            if (Math.Abs(ln1.A - ln2.A) > Tolerance.Angle)
                return false;
            if (Math.Abs(ln1.B - ln2.B) > Tolerance.Angle)
                return false;
            if (Math.Abs(ln1.C - ln2.C) > Tolerance.Distance)
                return false;
            return true;
        }

        /// <summary>
        /// Calculates Y on the line ax+by+c=0 for the given X.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="line"></param>
        /// <returns></returns>
        public static float GetY(float x, Line line)
        {
            // The extra-small angle tolerance is the cutoff below which B counts as zero.
            return GetY(x, line, Tolerance.ExtraSmallAngle);
        }

        /// <summary>
        /// for the line passed in GetY calclulates the Y point when X is passed with tolerance. 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="line"></param>
        /// <param name="tolerance">tolarance minimum difference to zero False - there is difference, True there is'n difference</param>
        /// <returns></returns>
        public static float GetY(float x, Line line, float tolerance)
        {

            float Y = 0.0f;

            // A vertical line (B near zero) has no single y for a given x, and the method then
            // returns 0, so a result of 0 is ambiguous. For 2x - y + 1 = 0 (A = 2, B = -1, C = 1)
            // and x = 3, Y = (-1 - 6) / -1 = 7.
            if (!Tolerance.IsNearZero(line.B, tolerance))
            {
                Y = (-line.C - line.A * x) / line.B;
            }
            return Y;
        }

        public static float GetX(float y, Line line)
        {
            return GetX(y, line, Tolerance.ExtraSmallAngle);
        }
        public static float GetX(float y, Line line, float tolerance)
        {
            float z = 0;

            // Mirror of GetY that solves for x; a horizontal line (A near zero) yields 0. For 2x -
            // y + 1 = 0 and y = 7, z = (-7 * -1 - 1) / 2 = 3.
            if (!Tolerance.IsNearZero(line.A, tolerance))
            {
                z = (-y * line.B - line.C) / line.A;
            }

            return z;
        }

        /// <summary>
        /// Rewrites the given Line object in place and returns nothing, so every holder of that
        /// reference sees the new coefficients.
        /// </summary>
        public static void Normalize(Line line)
        {
            Normalize(line, Tolerance.SmallAngle);
        }
        public static void Normalize(Line line, float angleTolerance)
        {
            float d = line.A * line.A + line.B * line.B;
            // epsilon scales the angle tolerance by the length of (A, B). The axis tests below
            // therefore compare the ratio |B| / |(A, B)| rather than the raw coefficient, which
            // keeps them independent of how the line was scaled.
            float epsilon = (float)Math.Sqrt(d) * angleTolerance;

            // horizontal?
            if (Math.Abs(line.B) <= epsilon && Math.Abs(line.A) > epsilon)
            {
                // B is negligible here, so the line is x = -C/A. It is rewritten as -x + C = 0
                // with C holding that x. Example: 2x - 6 = 0 gives C = -6 / -2 = 3, so -x + 3 = 0,
                // i.e. x = 3.
                line.C /= -line.A;
                line.B = 0;
                line.A = -1;
                return;
            }

            // vertical?
            if (Math.Abs(line.A) <= epsilon && Math.Abs(line.B) > epsilon)
            {
                // A is negligible here, so the line is y = -C/B, rewritten as -y + C = 0. Example:
                // 4y + 8 = 0 gives C = 8 / -4 = -2, so -y - 2 = 0, i.e. y = -2.
                line.C /= -line.B;
                line.B = -1;
                line.A = 0;
                return;
            }

            // In the general case the sign factor makes the final B negative whatever its input
            // sign, which matches the -1 used by the two axis forms above.
            int sign = line.B < 0 ? 1 : -1;
            // The line is rescaled only when its squared length differs from 1 by more than
            // 0.0001. A squared length at or below angleTolerance counts as degenerate and is left
            // unscaled, so only the sign flip applies.
            if (d > 1.0001f || (d < 0.9999f && d > angleTolerance))
            {
                d = (float)Math.Sqrt(d);
            }
            else
            {
                d = 1.0f;
            }

            // Example: 3x + 4y - 10 = 0 has d = 25 and sign = -1 (B > 0), and its length is 5. The
            // multiplier is -0.2 and the result is (-0.6, -0.8, 2); C = 2 is then the distance
            // from the origin to the line.
            float denominator = 1.0f / d * sign;
            line.A *= denominator;
            line.B *= denominator;
            line.C *= denominator;
        }

        /// <summary>
        /// Scales to unit length without Normalize's sign choice or axis rewrite, so the
        /// orientation is kept: 3x + 4y - 10 = 0 becomes (0.6, 0.8, -2).
        /// </summary>
        public static void NormalizeD(Line line)
        {
            NormalizeD(line, Tolerance.SmallAngle);
        }
        public static void NormalizeD(Line line, float angleTolerance)
        {
            float d = line.A * line.A + line.B * line.B;

            if (d > 1.0001f || (d < 0.9999f && d > angleTolerance))
            {
                d = (float)Math.Sqrt(d);
            }
            else
            {
                d = 1.0f;
            }

            float denominator = 1.0f / d;
            line.A *= denominator;
            line.B *= denominator;
            line.C *= denominator;
        }

        /// <summary>
        /// Vertical means B is close to zero (x fixed). The raw coefficient is tested, so the
        /// tolerance behaves as intended only on normalized lines.
        /// </summary>
        public static Boolean IsVertical(Line line)
        {
            return Tolerance.IsNearZero(line.B, Tolerance.Angle);
        }

        public static Boolean IsVertical(Line line, float tolerance)
        {
            return Tolerance.IsNearZero(line.B, tolerance);
        }

        /// <summary>
        /// Horizontal means A is close to zero (y fixed), tested on the raw coefficient as in
        /// IsVertical.
        /// </summary>
        public static Boolean IsHorizontal(Line line)
        {
            return Tolerance.IsNearZero(line.A, Tolerance.Angle);
        }

        public static Boolean IsHorizontal(Line line, float tolerance)
        {
            return Tolerance.IsNearZero(line.A, tolerance);
        }

        public static float GetAngle(this Line line)
        {
            return GetAngle(line, Tolerance.SmallAngle);
        }
        public static float GetAngle(Line line, float smallAngleTolerance)
        {
            // Returns the slope angle in radians within (-pi/2, pi/2]: pi/2 for a near-vertical
            // line, 0 for a near-horizontal one, otherwise atan of the slope -A/B. Example: (-0.6,
            // -0.8, 2) gives atan(-0.75), about -0.6435. Both tolerance tests are absolute on A
            // and B.
            if (Math.Abs(line.B) < smallAngleTolerance)
            {
                return (float)Math.PI / 2;
            }
            else if (Math.Abs(line.A) < smallAngleTolerance)
            {
                return 0;
            }
            else
            {
                return (float)Math.Atan(-line.A / line.B);
            }
        }


        #region New_functions

        public static bool SameLine(Line line1, Line line2)
        {
            return SameLine(line1, line2, Tolerance.Angle, Tolerance.Distance);
        }
        public static bool SameLine(Line line1, Line line2, float angleTol, float distTol)
        {
            if (line1 == null && line2 == null)
                return true;
            if (line1 == null || line2 == null)
                return false;
            // Same coefficient-by-coefficient test as AreSame but with caller-supplied tolerances,
            // so the lines must share scale and sign to match.
            if (Math.Abs(line1.A - line2.A) > angleTol)
                return false;
            if (Math.Abs(line1.B - line2.B) > angleTol)
                return false;
            if (Math.Abs(line1.C - line2.C) > distTol)
                return false;
            return true;
        }

        public static float DistanceToPoint(Line line, Point2D Point2)
        {
            // dRho is the squared length of (A, B); when it is zero the method returns 0 instead
            // of dividing by zero.
            double dRho = (line.A * line.A + line.B * line.B);
            if (dRho == 0.0f)
            {
                return 0;
            }

            double dPhi = (line.A * Point2.X + line.B * Point2.Y + line.C);
            // sqrt(phi^2 / rho) equals |A x + B y + C| / |(A, B)|, the unsigned perpendicular
            // distance, whatever the line's scaling. Example: 3x + 4y - 10 = 0 and the origin give
            // sqrt(100 / 25) = 2.
            return (float)Math.Sqrt((dPhi * dPhi) / dRho);
        }

        /// <summary>
        /// The start point is projected onto the line, and a perpendicular through that foot is
        /// moved by ParallelDis; where the moved perpendicular crosses the line is the end point.
        /// Example: y = 0 as (0, -1, 0), start (2, 5), length 3: the foot is (2, 0), the
        /// perpendicular x - 2 = 0 moves to x = 5, and the end is (5, 0). Direction follows
        /// ParallelDis's positive side, so a negative length runs the other way.
        /// </summary>
        public static LineSeg2D GetASegment(this Line line, Point2D start, float length)
        {
            //project point
            Point2D _start = Project(line, start);
            //find perpendicular line to pass through start
            Line perp = Perpendicular(line, _start);
            //shift perp line length
            Line shifted = ParallelDis(perp, length);
            //find intersection point = end;
            Point2D? intersect = Point2DUtils.IntersectLines(line, shifted);
            // When IntersectLines yields no value the method returns null instead of a segment.
            if (intersect.HasValue)
            {
                return new LineSeg2D(_start, intersect.Value);
            }

            return null;
        }

        /// <summary>
        /// Returns a new line parallel to this one at perpendicular distance dist; the input line
        /// is left as it was.
        /// </summary>
        public static Line ParallelDis(this Line line, float dist)
        {
            //find the positive direction of shifting
            float direction;
            // direction picks which side counts as positive. For non-vertical lines it is the side
            // of increasing y (the sign of B); for near-vertical ones it is the side of increasing
            // x (the sign of A). A line whose A and B are both small gets direction 0 and comes
            // back unshifted.
            if (Math.Abs(line.B) <= Tolerance.SmallDistance)
            {
                if (Math.Abs(line.A) <= Tolerance.SmallDistance)
                {   //both X, Y direction small, something wrong, return 0
                    direction = 0;
                }
                else
                {   // only X not small, in positive direction, if hor.
                    direction = (float)(line.A / Math.Abs(line.A));
                }
            }
            else
            {
                if (line.B < 0)    // not X not Y, in pos direction, following Profile Processing
                {
                    direction = -1;
                }
                else
                {
                    direction = 1;
                }
            }

            //start shifting
            float c = line.C - (float)(dist * direction * Math.Sqrt(line.A * line.A + line.B * line.B));
            return new Line(line.A, line.B, c);
        }

        public static float Evaluate(this Line line, Point2D point)
        {
            // The signed value is zero on the line and its sign tells the side; it equals the
            // signed distance only when (A, B) has unit length.
            return line.A * point.X + line.B * point.Y + line.C;
        }


        /// <summary>
        /// Project
        /// Calculates the projection of point PT onto the line LN, and returns it in P.
        /// </summary>
        /// <param name="line"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static Point2D Project(this Line line, Point2D point)
        {
            // The foot of the perpendicular comes in closed form. fNumerator is the point's
            // coordinate along the line direction (B, -A), and the two numerators combine it with
            // C over A^2 + B^2, so the result does not depend on scaling. A and B both zero give
            // non-finite coordinates from the float division.
            float fDenominator = line.A * line.A + line.B * line.B;
            float fNumerator = line.B * point.X - line.A * point.Y;

            float fNumerator_X = line.B * fNumerator - line.A * line.C;
            // Example: y = 0 as (0, -1, 0) and point (2, 5): the denominator is 1 and fNumerator =
            // -2, so fX = (-1 * -2 - 0) / 1 = 2 and fY = 0, and the projection is (2, 0).
            float fX = (fNumerator_X) / fDenominator;

            float fNumerator_Y = (-line.A * fNumerator) - line.B * line.C;
            float fY = (fNumerator_Y) / fDenominator;

            return new Point2D(fX, fY);
        }


        /// <summary>
        /// Perpendicular
        /// Calculates an implicit line perpendicular to another that 
        /// passes through a point
        /// </summary>
        /// <param name="line"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static Line Perpendicular(this Line line, Point2D point)
        {
            // Swapping A and B with one sign change turns the old normal into the new line's
            // direction, and C makes -B * x + A * y + C zero at the point. Example: y = 0 as (0,
            // -1, 0) through (2, 0) gives (1, 0, -2), i.e. x = 2. The result is not normalized.
            return new Line(-line.B, line.A, -(-line.B * point.X + line.A * point.Y));
        }

        /// <summary>
        /// Fsign
        /// returns +1 is the vertiex is located to the right of the straight
        /// line, -1 if it is to the left and 0 if it is on the line.
        /// </summary>
        /// <param name="line"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static float Fsign(this Line line, Point2D point)
        {
            float sign;   // determines the positive direction

            float fB = line.B;
            // A B within 0.001 of zero is snapped to 0, so near-vertical lines take the A-based
            // orientation below.
            if (Math.Abs(line.B) <= 0.001)
            {
                fB = 0.0f;
            }

            // sign records the orientation: -1 when B is negative, the sign of A when B was
            // snapped to zero (0 when A is also 0), and +1 otherwise.
            if (fB < 0.0)    //specifies that the positive direction in negative Y
            {
                sign = -1.0f;
            }
            else if (Math.Abs(fB) <= 0.0001)
            {
                //specifies that the positive direction in negative X
                sign = line.A / (float)((Math.Abs(line.A) == 0.0) ? 1.0 : Math.Abs(line.A));
            }
            else
            {
                //specifies that the positive direction in positive Y
                sign = 1.0f;
            }

            // The raw value of A x + B y + C is divided by sign times the normal length, so the
            // result is the side relative to that orientation. That is +1 above a non-vertical
            // line or on the +x side of a vertical one, and -1 opposite. Example: y = 0 as (0, -1,
            // 0) and point (0, 5) give pDys = -5 and sign = -1, so the result is +1.
            double pDys = line.A * point.X + fB * point.Y + line.C;

            // A point whose raw value is within 0.0001 of zero counts as on the line and gives 0;
            // this threshold is not scaled by |(A, B)|.
            if (Math.Abs(pDys) > 0.0001)
            {
                pDys /= sign * Math.Sqrt(line.A * line.A + fB * fB);
                sign = (float)(pDys / Math.Abs(pDys));
            }
            else
            {
                sign = 0.0f;
            }

            return sign;
        }

        #endregion


        #region Old_functions


        /******************************* Old functions **********************************/

        public static void NormalizeLine(ref Line line)
        {
            // Forwards to Normalize, which rewrites the Line object itself.
            Normalize(line);
        }

        public static void NormalizeLineD(ref Line line)
        {
            // Forwards to NormalizeD: unit length, orientation kept.
            NormalizeD(line);
        }

        /// <summary>
        /// These old-name wrappers forward unchanged to IsVertical, IsHorizontal and GetAngle with
        /// the same default tolerances.
        /// </summary>
        public static Boolean IsLineVertical(Line line)
        {
            return IsVertical(line);
        }

        public static Boolean IsLineVertical(Line line, float tolerance)
        {
            return IsVertical(line, tolerance);
        }


        public static Boolean IsLineHorizontal(Line line)
        {
            return IsHorizontal(line);
        }

        public static Boolean IsLineHorizontal(Line line, float tolerance)
        {
            return IsHorizontal(line, tolerance);
        }

        public static float GetLineAngle(Line line)
        {
            return GetAngle(line);
        }


        /// <summary>
        /// Returns the shifted line; the input line is normalized along the way.
        /// </summary>
        public static Line CalcLineAbove(Line ln_old, float dist)
        {
            Line ln = new Line();
            CalcLineAbove(out ln, ln_old, dist);
            return ln;
        }
        public static void CalcLineAbove(out Line ln_new, Line ln_old, float dist)
        {
            ln_new = new Line();

            // ln_old is normalized in place, so the caller's Line object is rewritten too. After
            // normalization B is negative or the line reads -x + C = 0, so adding dist to C moves
            // the line perpendicularly by dist toward larger y, or toward larger x for a vertical
            // line.
            NormalizeLine(ref ln_old);

            ln_new.A = ln_old.A;
            ln_new.B = ln_old.B;
            // Example: 2y - 2 = 0 normalizes to -y + 1 = 0, and dist 0.5 gives C = 1.5, the line y
            // = 1.5.
            ln_new.C = ln_old.C + dist;

            return;
        }

        /// <summary>
        /// The status code is dropped, so a failed build returns the Line exactly as new Line()
        /// made it.
        /// </summary>
        public static Line CalcLinePointPoint(Point2D pt_1, Point2D pt_2, float offset = 0.0f)
        {
            Line ln_pp = new Line();
            iCalcLinePointPoint(out ln_pp, pt_1, pt_2, offset);
            return ln_pp;
        }
        /// <summary>
        /// Builds a line through pt_1 whose distance from pt_2 equals |offset|; with offset 0 it is
        /// the line through both points. Returns -1 when the points coincide, or when pt_2 is
        /// nearer to pt_1 than |offset|. Otherwise it returns 1 with a normalized line.
        /// </summary>
        public static int iCalcLinePointPoint(out Line ln_pp, Point2D pt_1, Point2D pt_2, float offset)
        {
            ln_pp = new Line();

            float dx = pt_2.X - pt_1.X;
            float dy = pt_2.Y - pt_1.Y;
            // d2 is the squared distance between the points; it is compared directly with
            // ExtraSmallDistance to detect coincident points.
            float d2 = dx * dx + dy * dy;
            float offset2 = offset * offset;
            float fRem = d2 - offset2;

            if (d2 < Tolerance.ExtraSmallDistance)
            {
                return -1;
            }
            else if (offset2 > Tolerance.ExtraSmallDistance)
            {
                // No line through pt_1 can stay |offset| away from pt_2 when the points are closer
                // together than |offset|, so fRem clearly below zero is a failure.
                if (fRem < -Tolerance.ExtraSmallDistance)
                {
                    return -1;
                }

                float denom = 1.0f / d2;
                // fRem near zero means the points are exactly |offset| apart. The line is then
                // perpendicular to pt_1->pt_2, with unit normal -offset * (dx, dy) / d2.
                if (fRem < Tolerance.ExtraSmallDistance)
                {
                    ln_pp.A = -offset * dx * denom;
                    ln_pp.B = -offset * dy * denom;
                }
                else
                {
                    // r = sqrt(d2 - offset^2) is the other leg of the right triangle with
                    // hypotenuse pt_1->pt_2 and one leg |offset|. The resulting normal has unit
                    // length, and pt_2 evaluates to the original offset. Example: pt_1 (0, 0),
                    // pt_2 (5, 0), offset 3 give r = 4, A = 15 / 25 = 0.6, B = 20 / 25 = 0.8 and C
                    // = 0, and 0.6 * 5 = 3.
                    fRem = (float)Math.Sqrt(fRem);
                    offset = -offset;

                    ln_pp.A = (-dy * fRem - offset * dx) * denom;

                    ln_pp.B = (dx * fRem - offset * dy) * denom;
                }

                // In both offset branches, C makes the line pass through pt_1.
                ln_pp.C = -(ln_pp.A * pt_1.X + ln_pp.B * pt_1.Y);
            }
            else
            {
                // Without an offset the normal is (-dy, dx), and C = y2 x1 - y1 x2 makes both
                // points evaluate to zero. Example: (0, 1) and (4, 1) give (0, 4, -4), which
                // Normalize turns into -y + 1 = 0.
                ln_pp.A = -dy;
                ln_pp.B = dx;
                ln_pp.C = ((pt_2.Y * pt_1.X) - (pt_1.Y * pt_2.X));
            }

            NormalizeLine(ref ln_pp);
            // For axis-aligned results, C is the coordinate itself (-y + C = 0 or -x + C = 0). It
            // is overwritten with the mean of the two points' coordinates on that axis.
            if (IsLineHorizontal(ln_pp, Tolerance.SmallAngle))
            {
                ln_pp.C = (pt_1.Y + pt_2.Y) / 2.0f;
            }
            else if (IsLineVertical(ln_pp, Tolerance.SmallAngle))
            {
                ln_pp.C = (pt_1.X + pt_2.X) / 2.0f;
            }

            return 1;
        }

        public static Line CalcLinePointPointLines(Line ln_1, Line ln_2, Line ln_3, Line ln_4, float offset)
        {
            Line ln_pp = new Line();
            iCalcLinePointPointLines(out ln_pp, ln_1, ln_2, ln_3, ln_4, offset);
            return ln_pp;
        }
        /// <summary>
        /// Intersects ln_1 with ln_2 and ln_3 with ln_4, then builds the offset line through those
        /// two corners. Returns -1 when either pair gives no intersection, or when both pairs name
        /// the same two lines in either order, which would yield one corner twice.
        /// </summary>
        public static int iCalcLinePointPointLines(out Line ln_pp, Line ln_1, Line ln_2, Line ln_3, Line ln_4, float offset)
        {
            ln_pp = new Line();
            Point2D pt_1;
            Point2D pt_2;

            if (!Point2DUtils.IntersectLines(out pt_1, ln_1, ln_2)) return -1;
            if (!Point2DUtils.IntersectLines(out pt_2, ln_3, ln_4)) return -1;

            if (ln_1 == ln_3 && ln_2 == ln_4) return -1;
            if (ln_1 == ln_4 && ln_2 == ln_3) return -1;

            return iCalcLinePointPoint(out ln_pp, pt_1, pt_2, offset);
        }

        /// <summary>
        /// Starts from the line joining the head corner (headref1 with headref2) and the tail
        /// corner (tailref1 with tailref2), with ln1_top and ln1_bot half the width to either side.
        /// Up to ten times it shifts one line of each pair by a computed distance and rebuilds the
        /// joining line through the shifted corners. Returns false only when a reference pair is
        /// parallel; otherwise it returns true with ln_pp as the last pass left it. The lines it
        /// shifts are normalized in place through CalcLineAbove.
        /// </summary>
        public static Boolean CalcLinePointPointSquare(out Line ln_pp, Line headref1, Line headref2, Line tailref1, Line tailref2, float fWidth)
        {

            Line ln1;
            Line ln2;

            Line ln1_top;
            Line ln1_bot;
            Line head_base;
            Line head_shift;
            Line tail_base;
            Line tail_shift;
            Line perp_head_top;
            Line perp_head_bot;
            Line perp_tail_top;
            Line perp_tail_bot;

            Line temp; // to swap lines

            float dist1 = 0.0f;
            float dist2 = 0.0f;

            float ans = 1.0f;

            Point2D pt1;
            Point2D pt2;
            Point2D pt1_shift;
            Point2D pt2_shift;
            Point2D pt_int;
            Point2D pt_head;
            Point2D head_top;
            Point2D head_bot;
            Point2D pt_tail;
            Point2D tail_top;
            Point2D tail_bot;

            float ang;
            float ang1;
            float ang2;
            float ang3;
            float ang4;
            float betta1;
            float betta2;
            float mod_betta;
            float lineDist1;
            float lineDist2;
            float hdist;
            float pi_2 = (float)Math.PI / 2;
            float fHalfWidth = .5f * fWidth;

            Boolean bHead = true;
            Boolean bTail = true;

            Boolean boo1 = true;
            Boolean boo2 = true;

            int iterate = 0;

            ln_pp = new Line();

            // Parallel lines within a pair have no corner, so there is nothing to join.
            if (AreLinesParallel(headref1, headref2, Tolerance.Angle) || AreLinesParallel(tailref1, tailref2, Tolerance.Angle))
            {
                return false;
            }

            //test intersection order
            iCalcLinePointPointLines(out ln_pp, headref1, headref2, tailref1, tailref2, 0);
            // ln1_top and ln1_bot are the initial joining line shifted half the width to each
            // side; each call first normalizes ln_pp in place.
            CalcLineAbove(out ln1_top, ln_pp, fHalfWidth);
            CalcLineAbove(out ln1_bot, ln_pp, fHalfWidth * -1);
            // pt_tail is where a tail line meets the top edge, with tailref2 as the fallback; it
            // is the reference point for ordering the head lines.
            if (!Point2DUtils.IntersectLines(out pt_tail, tailref1, ln1_top))
            {
                Point2DUtils.IntersectLines(out pt_tail, tailref2, ln1_top);
            }
            // When both head lines cross the top edge, the pair is swapped if needed so that
            // headref1's crossing is the one nearer pt_tail.
            if (Point2DUtils.IntersectLines(out head_top, headref1, ln1_top) && Point2DUtils.IntersectLines(out head_bot, headref2, ln1_top))
            {
                if (Math.Abs(Point2DUtils.GetDistPointPoint(head_top, pt_tail)) > Math.Abs(Point2DUtils.GetDistPointPoint(head_bot, pt_tail)))
                {
                    temp = headref1;
                    headref1 = headref2;
                    headref2 = temp;
                }
            }
            else
            {
                // If a head line misses the top edge, pt_tail is taken on the centre line instead,
                // and each head line's top and bottom crossings are measured against it. The pair
                // is swapped when headref1's top crossing is farther than its bottom one, or
                // headref2's top crossing is nearer.
                if (!Point2DUtils.IntersectLines(out pt_tail, tailref1, ln_pp))
                {
                    Point2DUtils.IntersectLines(out pt_tail, tailref2, ln_pp);
                }
                if (Point2DUtils.IntersectLines(out head_top, headref1, ln1_top) && Point2DUtils.IntersectLines(out head_bot, headref1, ln1_bot) && Math.Abs(Point2DUtils.GetDistPointPoint(head_top, pt_tail)) > Math.Abs(Point2DUtils.GetDistPointPoint(head_bot, pt_tail)))
                {
                    temp = headref1;
                    headref1 = headref2;
                    headref2 = temp;
                }
                if (Point2DUtils.IntersectLines(out head_top, headref2, ln1_top) && Point2DUtils.IntersectLines(out head_bot, headref2, ln1_bot) && Math.Abs(Point2DUtils.GetDistPointPoint(head_top, pt_tail)) < Math.Abs(Point2DUtils.GetDistPointPoint(head_bot, pt_tail)))
                {
                    temp = headref1;
                    headref1 = headref2;
                    headref2 = temp;
                }
            }

            // The same ordering is applied to the tail lines, measured against pt_head. The angle
            // steps below pair headref1 and tailref1 with the top edge and headref2 and tailref2
            // with the bottom edge.
            if (!Point2DUtils.IntersectLines(out pt_head, headref1, ln1_top))
            {
                Point2DUtils.IntersectLines(out pt_head, headref2, ln1_top);
            }
            if(Point2DUtils.IntersectLines(out tail_top, tailref1, ln1_top) && Point2DUtils.IntersectLines(out tail_bot, tailref2, ln1_top))
            {
                if (Math.Abs(Point2DUtils.GetDistPointPoint(tail_top, pt_head)) > Math.Abs(Point2DUtils.GetDistPointPoint(tail_bot, pt_head)))
                {
                    temp = tailref1;
                    tailref1 = tailref2;
                    tailref2 = temp;
                }
            }
            else
            {
                if(!Point2DUtils.IntersectLines(out pt_head, headref1, ln_pp))
                {
                    Point2DUtils.IntersectLines(out pt_head, headref2, ln_pp);
                }
                if (Point2DUtils.IntersectLines(out tail_top, tailref1, ln1_top)  && Point2DUtils.IntersectLines(out tail_bot, tailref1, ln1_bot) && Math.Abs(Point2DUtils.GetDistPointPoint(tail_top, pt_head)) > Math.Abs(Point2DUtils.GetDistPointPoint(tail_bot, pt_head)))
                {
                    temp = tailref1;
                    tailref1 = tailref2;
                    tailref2 = temp;
                }
                if (Point2DUtils.IntersectLines(out tail_top, tailref2, ln1_top) && Point2DUtils.IntersectLines(out tail_bot, tailref2, ln1_bot) && Math.Abs(Point2DUtils.GetDistPointPoint(tail_top, pt_head)) < Math.Abs(Point2DUtils.GetDistPointPoint(tail_bot, pt_head)))
                {
                    temp = tailref1;
                    tailref1 = tailref2;
                    tailref2 = temp;
                }
            }


            // pt1 and pt2 are the unshifted head and tail corners; pt1_shift and pt2_shift start
            // there and move as the loop shifts lines.
            Point2DUtils.IntersectLines(out pt1, headref1, headref2);
            Point2DUtils.IntersectLines(out pt2, tailref1, tailref2);

            pt1_shift = pt1;
            pt2_shift = pt2;

            // If the joining line runs parallel to a head line, no head shift is computed and
            // dist1 is forced to 0 in the loop; bTail does the same for the tail.
            if (AreLinesParallel(ln_pp, headref1, Tolerance.Angle) || AreLinesParallel(ln_pp, headref2, Tolerance.Angle))
            {
                bHead = false;
            }
            else
            {
                bHead = true;
            }
            if (AreLinesParallel(ln_pp, tailref1, Tolerance.Angle) || AreLinesParallel(ln_pp, tailref2, Tolerance.Angle))
            {
                bTail = false;
            }
            else
            {
                bTail = true;
            }

            // ang1 to ang4 are the directions, from each corner, toward where each reference line
            // meets its band edge; when a line misses its edge, the direction toward the other
            // corner is used instead. They are computed once and stay fixed for the whole loop.
            if (Point2DUtils.IntersectLines(out pt_int, headref1, ln1_top))
            {
                ang1 = Point2DUtils.GetAngle(pt1, pt_int, AngleUnit.Radians);
            }
            else
            {
                ang1 = Point2DUtils.GetAngle(pt1, pt2, AngleUnit.Radians);
            }

            if (Point2DUtils.IntersectLines(out pt_int, headref2, ln1_bot))
            {
                ang2 = Point2DUtils.GetAngle(pt1, pt_int, AngleUnit.Radians);
            }
            else
            {
                ang2 = Point2DUtils.GetAngle(pt1, pt2, AngleUnit.Radians);
            }

            if (Point2DUtils.IntersectLines(out pt_int, tailref1, ln1_top))
            {
                ang3 = Point2DUtils.GetAngle(pt2, pt_int, AngleUnit.Radians);
            }
            else
            {
                ang3 = Point2DUtils.GetAngle(pt2, pt1, AngleUnit.Radians);
            }

            if(Point2DUtils.IntersectLines(out pt_int, tailref2, ln1_bot))
            {
                ang4 = Point2DUtils.GetAngle(pt2, pt_int, AngleUnit.Radians);
            }
            else
            {
                ang4 = Point2DUtils.GetAngle(pt2, pt1, AngleUnit.Radians);
            }



            // Runs while either end still needs correcting, capped at ten passes.
            while ((boo1 || boo2) && iterate < 10)
            {
                //shift head
                ang = Point2DUtils.GetAngle(pt1_shift, pt2_shift, AngleUnit.Radians);

                // At each end, the reference line whose direction makes the smaller inside angle
                // with the current joining direction becomes the base, and the other becomes the
                // line to shift. betta1 and betta2 are those two angles and mod_betta is their
                // sum.
                if (GetInsideAngle(ang - ang1) <= GetInsideAngle(ang - ang2))
                {
                    betta1 = GetInsideAngle(ang - ang1);
                    betta2 = GetInsideAngle(ang - ang2);	//"other\" ang
                    mod_betta = betta1 + betta2;
                    head_base = headref1;
                    head_shift = headref2;

                    // ans is +1 or -1 from fCalcShiftPositive and sets which side of head_shift
                    // the shift goes to.
                    ans = fCalcShiftPositive(ang1, ang2);
                }
                else
                {
                    betta1 = GetInsideAngle(ang - ang2);
                    betta2 = GetInsideAngle(ang - ang1);	//"other\" ang
                    mod_betta = betta1 + betta2;
                    head_base = headref2;
                    head_shift = headref1;

                    ans = fCalcShiftPositive(ang2, ang1);
                }

                // dist1 comes from the half width and the two angles, with one formula per angle
                // case; cases matching none of the three keep dist1 from the previous pass.
                // Example: betta1 = pi/4, betta2 = pi/3 and half width 1 take the first formula:
                // (1 - 0.577) / (0.707 + 0.408) = 0.379.
                if (bHead)
                {
                    if (betta2 < pi_2 && (mod_betta < pi_2 || mod_betta > pi_2))
                    {
                        dist1 = (float)Math.Abs((fHalfWidth / Math.Tan(betta1) - fHalfWidth / Math.Tan(betta2)) / (Math.Cos(betta1) + Math.Sin(betta1) / Math.Tan(betta2)));
                    }
                    else if (mod_betta == pi_2 && betta2 < pi_2)
                    {
                        dist1 = (float)Math.Abs((fHalfWidth / Math.Tan(betta2) - fHalfWidth / Math.Tan(betta1)) * Math.Cos(betta1));
                    }
                    else if (mod_betta > pi_2 && betta2 >= pi_2)
                    {
                        dist1 = (float)Math.Abs(fHalfWidth / Math.Sin(betta1));
                    }
                }
                else
                {
                    dist1 = 0.0f;
                }

                // Unless the angles sum to a right angle, dist1 is scaled by cos(|pi/2 -
                // mod_betta|); in either case it is signed by ans. In the example mod_betta =
                // 7pi/12, so the factor is cos(pi/12) = 0.966 and dist1 becomes 0.366 * ans.
                if (Math.Abs(mod_betta - pi_2) < Tolerance.SmallAngle)
                {
                    dist1 = ans * dist1;
                }
                else
                {
                    dist1 = (float)(ans * dist1 * Math.Cos(Math.Abs(pi_2 - mod_betta)));
                }

                //shift tail
                ang = Point2DUtils.GetAngle(pt2_shift, pt1_shift, AngleUnit.Radians);

                // The tail follows the same steps with the reversed direction pt2_shift ->
                // pt1_shift and the angles ang3 and ang4, yielding dist2.
                if (GetInsideAngle(ang - ang3) <= GetInsideAngle(ang - ang4))
                {
                    betta1 = GetInsideAngle(ang - ang3);
                    betta2 = GetInsideAngle(ang - ang4);	//"other\" ang
                    mod_betta = betta1 + betta2;
                    tail_base = tailref1;
                    tail_shift = tailref2;

                    ans = fCalcShiftPositive(ang3, ang4);
                }
                else
                {
                    betta1 = GetInsideAngle(ang - ang4);
                    betta2 = GetInsideAngle(ang - ang3);	//"other\" ang
                    mod_betta = betta1 + betta2;
                    tail_base = tailref2;
                    tail_shift = tailref1;

                    ans = fCalcShiftPositive(ang4, ang3);
                }

                if (bTail)
                {
                    if (betta2 < pi_2 && (mod_betta < pi_2 || mod_betta > pi_2))
                    {
                        dist2 = (float)Math.Abs((fHalfWidth / Math.Tan(betta1) - fHalfWidth / Math.Tan(betta2)) / (Math.Cos(betta1) + Math.Sin(betta1) / Math.Tan(betta2)));
                    }
                    else if (mod_betta == pi_2 && betta2 < pi_2)
                    {
                        dist2 = (float)Math.Abs((fHalfWidth / Math.Tan(betta2) - fHalfWidth / Math.Tan(betta1)) * Math.Cos(betta1));
                    }
                    else if (mod_betta > pi_2 && betta2 >= pi_2)
                    {
                        dist2 = (float)Math.Abs(fHalfWidth / Math.Sin(betta1));
                    }
                }
                else
                {
                    dist2 = 0.0f;
                }

                if (Math.Abs(mod_betta - pi_2) < Tolerance.SmallAngle)
                {
                    dist2 = ans * dist2;
                }
                else
                {
                    dist2 = (float)(ans * dist2 * Math.Cos(Math.Abs(pi_2 - mod_betta)));
                }

                //test compleat
                if (dist1 == 0.0f && dist2 == 0.0f)
                {
                    // When neither end has anything left to shift, the loop ends before any line
                    // is touched.
                    break;
                }

                // The chosen lines are moved by CalcLineAbove, which normalizes them in place. The
                // new corners are where the moved lines meet the unmoved base lines.
                CalcLineAbove(out ln1, head_shift, dist1);
                CalcLineAbove(out ln2, tail_shift, dist2);

                Point2DUtils.IntersectLines(out pt1_shift, ln1, head_base);
                Point2DUtils.IntersectLines(out pt2_shift, ln2, tail_base);

                // The joining line is rebuilt through the new corners, and the band edges are
                // recomputed from it.
                iCalcLinePointPointLines(out ln_pp, head_base, ln1, tail_base, ln2, 0);
                CalcLineAbove(out ln1_top, ln_pp, .5f * fWidth);
                CalcLineAbove(out ln1_bot, ln_pp, (-.5f) * fWidth);
                // Each perpendicular passes through a reference line's crossing with a band edge.
                // Being normalized perpendiculars to parallel edges, they share A and B, so the C
                // difference in lineDist1 and lineDist2 is how far apart the two crossings lie
                // along the band.
                iCalcLinePerpLines(out perp_head_top, ln1_top, headref1, ln1_top, 0);
                iCalcLinePerpLines(out perp_head_bot, ln1_bot, headref2, ln1_bot, 0);
                iCalcLinePerpLines(out perp_tail_top, ln1_top, tailref1, ln1_top, 0);
                iCalcLinePerpLines(out perp_tail_bot, ln1_bot, tailref2, ln1_bot, 0);

                lineDist1 = Math.Abs(fGetLineDistAbove(perp_head_top, perp_head_bot));
                lineDist2 = Math.Abs(fGetLineDistAbove(perp_tail_top, perp_tail_bot));

                // hdist is the signed distance from the original head corner pt1 to the
                // perpendicular on the base line's edge.
                if (head_base == headref1)
                    hdist = Math.Abs(GetLineDistAbovePoint(perp_head_top, pt1));
                else
                    hdist = Math.Abs(GetLineDistAbovePoint(perp_head_bot, pt1));

                boo1 = true;
                boo2 = true;
                // An end is done once its two crossings line up within Tolerance.Distance, or once
                // the head corner lies on that perpendicular; the hdist test applies to both ends.
                if (lineDist1 < Tolerance.Distance || hdist < Tolerance.Distance)
                {
                    boo1 = false;
                }
                if (lineDist2 < Tolerance.Distance || hdist < Tolerance.Distance)
                {
                    boo2 = false;
                }

                iterate++;
            }

            return true;
        }

        /// <summary>
        /// Keeps ln's direction, moves the line to pass through pt, then normalizes it.
        /// </summary>
        public static Line CalcLineParallelPoint(Line ln, Point2D pt)
        {
            Line ln_parl = new Line();
            CalcLineParallelPoint(out ln_parl, ln, pt);
            return ln_parl;
        }

        public static void CalcLineParallelPoint(out Line ln_parl, Line ln, Point2D pt)
        {
            ln_parl = new Line();
            ln_parl.A = ln.A;
            ln_parl.B = ln.B;
            // Example: ln (3, 4, -10) and pt (1, 1) give C = -(3 + 4) = -7, which normalizes to
            // (-0.6, -0.8, 1.4).
            ln_parl.C = -(ln_parl.A * pt.X + ln_parl.B * pt.Y);
            NormalizeLine(ref ln_parl);
        }

        public static Line CalcLineParallelLines(Line ln1, Line ln2, Line ln3)
        {
            Line ln_parl = new Line();
            CalcLineParallelLines(out ln_parl, ln1, ln2, ln3);
            return ln_parl;
        }
        /// <summary>
        /// Parallel to ln1 through the crossing of ln2 and ln3, left unnormalized. When
        /// IntersectLines fails it returns false with the line as new Line() made it.
        /// </summary>
        public static Boolean CalcLineParallelLines(out Line ln_parl, Line ln1, Line ln2, Line ln3)
        {
            ln_parl = new Line();
            Point2D pt;
            Boolean ret = Point2DUtils.IntersectLines(out pt, ln2, ln3);

            if (ret)
            {
                ln_parl.A = ln1.A;
                ln_parl.B = ln1.B;
                ln_parl.C = -(ln_parl.A * pt.X + ln_parl.B * pt.Y);
            }

            return ret;
        }

        public static Line CalcLinePerpPoint(Line ln, Point2D pt, float offset)
        {
            Line ln_perp = new Line();
            CalcLinePerpPoint(out ln_perp, ln, pt, offset);
            return ln_perp;
        }
        /// <summary>
        /// Perpendicular to ln through pt. It is normalized before the offset is added, so offset
        /// moves it by exactly that distance, in the same sense as CalcLineAbove.
        /// </summary>
        public static void CalcLinePerpPoint(out Line ln_perp, Line ln, Point2D pt, float offset)
        {
            ln_perp = new Line();
            ln_perp.A = -ln.B;
            ln_perp.B = ln.A;
            ln_perp.C = (float)(- ( ln_perp.A * pt.X + ln_perp.B * pt.Y));
            NormalizeLine(ref ln_perp);
            ln_perp.C += offset;
        }

        public static Line CalcLinePerpPointD(Line ln, Point2D pt, float offset)
        {
            Line ln_perp = new Line();
            CalcLinePerpPointD(out ln_perp, ln, pt, offset);
            return ln_perp;
        }
        /// <summary>
        /// Unnormalized twin of CalcLinePerpPoint: the offset goes into C of (-B, A, ...) as is, so
        /// the line moves by offset / |(A, B)|. Example: ln with A = 3 and B = 4, pt (0, 0) and
        /// offset 5 give -4x + 3y + 5 = 0, one unit from the point.
        /// </summary>
        public static void CalcLinePerpPointD(out Line ln_perp, Line ln, Point2D pt, float offset)
        {
            ln_perp = new Line();
            ln_perp.A = -ln.B;
            ln_perp.B = ln.A;
            ln_perp.C = (float) (- ( ln_perp.A * pt.X + ln_perp.B * pt.Y));
            ln_perp.C += offset;
        }

        public static Line CalcLinePerpLines (Line ln_1, Line ln_2, Line ln, float offset)
        {
            Line ln_perp = new Line();
            iCalcLinePerpLines(out ln_perp, ln_1, ln_2, ln, offset);
            return ln_perp;
        }
        /// <summary>
        /// Perpendicular to ln through the crossing of ln_1 and ln_2. It is normalized, C is
        /// restated from the crossing point for axis-aligned results, and then the line is moved by
        /// offset. Returns false, with a default line, when IntersectLines fails.
        /// </summary>
        public static Boolean iCalcLinePerpLines(out Line ln_perp, Line ln_1, Line ln_2, Line ln, float offset)
        {
            ln_perp = new Line();
            Point2D pt;
            Boolean ret = Point2DUtils.IntersectLines(out pt, ln_1, ln_2);

            if (ret)
            {
                ln_perp.A = -ln.B;
                ln_perp.B = ln.A;
                ln_perp.C = -(ln_perp.A * pt.X + ln_perp.B * pt.Y);
                NormalizeLine(ref ln_perp);
                if (IsLineHorizontal(ln_perp, Tolerance.SmallAngle))
                {
                    ln_perp.C = pt.Y;
                }
                else if (IsLineVertical(ln_perp, Tolerance.SmallAngle))
                {
                    ln_perp.C = pt.X;
                }
                ln_perp.C += offset;
            }
            return ret;
        }

        public static Line CalcLineDivision(Line ln_1, Line ln_2, float pct )
        {
            Line ln_new = new Line();
            CalcLineDivision(out ln_new, ln_1, ln_2, pct);
            return ln_new;
        }
        /// <summary>
        /// Both inputs are normalized in place so that their C values are comparable offsets. The
        /// result keeps ln_1's direction with C interpolated by pct: C values 2 and 6 with pct 0.25
        /// give C = 3. The blend assumes the lines are parallel and normalize to the same A and B.
        /// </summary>
        public static void CalcLineDivision(out Line ln_new, Line ln_1, Line ln_2, float pct)
        {
            ln_new = new Line();

            NormalizeLine(ref ln_1);
            NormalizeLine(ref ln_2);

            float fDist = pct * (ln_2.C - ln_1.C);
            ln_new.C = ln_1.C + fDist;
            ln_new.A = ln_1.A;
            ln_new.B = ln_1.B;
        }

        /*
Function Input Parameters:
w------ width of post
ln_1-- metal 1
ln_2-- metal 2
ln_3-- metal 5
ln_4-- metal 6
*/
        public static Line iCalcLineScissorsPost(float w, Line ln_1, Line ln_2, Line ln_3, Line ln_4)
        {
            Line sci_post_line = new Line();
            iCalcLineScissorsPost(out sci_post_line, w, ln_1, ln_2, ln_3, ln_4);
            return sci_post_line;
        }
        /// <summary>
        /// Finds pt_1 where ln_1 meets ln_2 and pt_2 where ln_3 meets ln_4, then returns the line
        /// from pt_1 to pt_2 or to a point found near it. Returns -1, with a default line, when a
        /// pair has no intersection; otherwise it returns iCalcLinePointPoint2's code.
        /// </summary>
        public static int iCalcLineScissorsPost(out Line sci_post_line, float w, Line ln_1, Line ln_2, Line ln_3, Line ln_4)
        {
            Point2D pt_1;
            Point2D pt_2;
            float ty = 0;
            float tx = 0;
            // Starting 100 away from tx and ty makes the loop body run on the first pass.
            float ty_1 = 100;
            float tx_1 = 100;
            float r;
            float n2 = 1;
            float n1 = 1;
            float psi;
            Boolean f1 = false;
            Boolean f2 = false;

            int ret = 0;

            sci_post_line = new Line();

            if (Point2DUtils.IntersectLines(out pt_1, ln_1, ln_2) == false)
            {
                ret = -1;
            }
            else if (Point2DUtils.IntersectLines(out pt_2, ln_3, ln_4) == false)
            {
                ret = -1;
            }
            else if (Math.Abs(pt_1.X - pt_2.X) > Tolerance.SmallDistance && Math.Abs(pt_1.Y - pt_2.Y) > Tolerance.SmallDistance)
            {
                // n1 is the slope of ln_3 and n2 the negated slope of ln_4. f1 and f2 flag a line
                // whose B is exactly 0; that line's n stays at its initial 1.
                if (ln_3.B == 0)
                    f1 = true;
                else
                    n1 = -ln_3.A / ln_3.B;
                if (ln_4.B == 0)
                    f2 = true;
                else
                    n2 = ln_4.A / ln_4.B;
                float x = pt_2.x;
                float y = pt_2.y;

                // Iterates the offset point. psi is the angle of the line from the current point
                // to pt_1, r = w / sin(psi), and tx and ty are offsets from pt_2 picked by which
                // line is vertical or horizontal. The loop stops once either coordinate changes by
                // no more than SmallDistance between passes.
                while ((Math.Abs(tx_1 - tx) > Tolerance.SmallDistance) && (Math.Abs(ty_1 - ty) > Tolerance.SmallDistance))
                {
                    tx_1 = tx;
                    ty_1 = ty;

                    // A current point directly above or below pt_1 has no finite slope and ends
                    // the method with -1.
                    if (pt_1.X != x)
                        psi = (float)Math.Atan((pt_1.Y - y) / (pt_1.X - x));
                    else
                        return -1;

                    // Example: pt_1 (0, 10) and current point (10, 0) give psi = atan(10 / -10) =
                    // -pi/4, and r = w / -0.707, about -1.414 w.
                    r = w / (float)Math.Sin(psi);

                    if (f1)
                    {
                        ty = -r * n2;
                        tx = r / 2;
                    }
                    else
                        if (f2)
                        {
                            ty = -r * n1;
                            tx = -r / 2;
                        }
                        else
                            if (n1 == 0)
                            {
                                ty = 0;
                                tx = -r / 2;
                            }
                            else
                                if (n2 == 0)
                                {
                                    ty = 0;
                                    tx = r / 2;
                                }
                                else
                                {
                                    // General case with both slopes finite and nonzero: ty = -r /
                                    // (1/n1 + 1/n2), and tx is ty carried along slope n1 plus half
                                    // of r.
                                    ty = -r / (1 / n1 + 1 / n2);
                                    tx = r / 2 + ty / n1;
                                }


                    y = pt_2.Y + ty;
                    x = pt_2.X + tx;
                }

                Point2D pt_3 = new Point2D(x, y);

                ret = iCalcLinePointPoint2(out sci_post_line, pt_1, pt_3);
            }
            else
            {
                // When pt_1 and pt_2 share an X or a Y within SmallDistance, the line joins them
                // directly without iterating.
                ret = iCalcLinePointPoint2(out sci_post_line, pt_1, pt_2);
            }


            return ret;


        }

        /*
The following subroutines can be used to calculate derived lines from
lines and points. The derived line is returned in the first parameter,
all other parameters are input only.
*/


        /*
The following subroutines are available for calculations with lines:
float fGetLineDistAbove(Line ln_1, Line ln_2)
Calculates the vertical distance between two horizontal lines. Returns 0 if
one of the lines is null.
*/
        public static float fGetLineDistAbove(Line ln1, Line ln2)
        {
            // For two normalized lines with the same A and B, C1 - C2 is the signed offset between
            // them; for lines of different direction the value has no geometric meaning.
            if ((ln1 != null) && (ln2 != null))
            {
                return (ln1.C - ln2.C);
            }
            return 0;
        }

        /*
void CalcLineVert( Line * lnp, float fDist )
Calculates the implicit representation of a vertical line. Calling
iCalcLineVert( lnp, fDist ) is identical to calling
iCalcLinePointAngle( lnp, { fDist, 0.0 }, HLF_PO, 0, 0 ) .
EXAMPLE CALL:
CalcLineVert( &ln1, 5 );
*/
        public static Line CalcLineVert(float fDist)
        {
            Line lnp = new Line();
            CalcLineVert(out lnp, fDist);
            return lnp;
        }
        public static void CalcLineVert(out Line lnp, float fDist)
        {
            lnp = new Line();

            // -x + fDist = 0 is the form Normalize gives vertical lines, so C is the x value.
            lnp.A = -1;
            lnp.B = 0;
            lnp.C = fDist;
        }

        /*
void CalcLineHorz( Line * lnp, float fDist )
Calculates the implicit representation of a horizontal line. Calling
iCalcLineHorz( lnp, fDist ) is identical to calling
iCalcLinePointAngle( lnp, { 0.0, fDist }, PISD2, 0, 0 ).
EXAMPLE CALL:
CalcLineHorz( &ln1, 10 );
*/
        public static Line CalcLineHorz(float fDist)
        {
            Line lnp = new Line();
            CalcLineHorz(out lnp, fDist);
            return lnp;
        }
        public static void CalcLineHorz(out Line lnp, float fDist)
        {
            lnp = new Line();

            // -y + fDist = 0 matches Normalize's horizontal form, so C is the y value.
            lnp.A = 0;
            lnp.B = -1;
            lnp.C = fDist;
        }

        /*
float fGetLineDistAbovePoint( Line * ln, Point2D pt)
Calculates the vertical distance from point pt to the horizontal line ln . This
works also with slanted lines.
*/
        public static float GetLineDistAbovePoint(Line ln, Point2D pt)
        {
            // This is a plain evaluation and a true distance only for a unit (A, B). Example: y =
            // 3 as (0, -1, 3) and point (0, 1) give 2: the line lies 2 above the point.
            return (ln.A * pt.X + ln.B * pt.Y + ln.C);
        }

        /*
Boolean IsPointOnLine( Line * l, Point2D pt, float fTol )
The function fPointInLine tests whether the point pfpt is in the line ln ,
within the tolerance value fTol .
*/
        public static Boolean IsPointOnLine(Point2D pfpt, Line pLn)
        {
            return IsPointOnLine(pfpt, pLn, Tolerance.ExtraLargeDistance);
        }
        /// <summary>
        /// The test uses the raw value of A x + B y + C, so fTol acts as a distance only for
        /// normalized lines; the default tolerance is the extra-large distance.
        /// </summary>
        public static Boolean IsPointOnLine(Point2D pfpt, Line pLn, float fTol)
        {
            if (Math.Abs((pLn.A * pfpt.X + pLn.B * pfpt.Y + pLn.C)) < fTol)
            {
                return (true);
            }
            return false;
        }

        /*
void CalcLinePointAngle( Line * lnp, Point2D * fpfpt, float fAngle, float
fVertOffset )
The function iCalcLinePointAngle calculates a line represented by an angle and
a point. fVertOffset is a vertical offset to the point and can be "0" if it
isn't desired. The meaning of A, B and C is the same like in the subroutine
CalcLinePoint.
EXAMPLE CALL:
Point2D pt1 = { 1.0, 1.5 };
Line ln1;
CalcLinePointAngle( &ln1, &pt1, 3.14, 0.25 );
*/
        public static Line CalcLinePointAngle(Point2D fpfpt, float fAngle, float fVertOffset)
        {
            Line lnp = new Line();
            CalcLinePointAngle(out lnp, fpfpt, fAngle, fVertOffset);
            return lnp;
        }
        public static Line CalcLinePointAngle(Point2D fpfpt, float fAngle, float fVertOffset, float angleTol)
        {
            Line lnp = new Line();
            CalcLinePointAngle(out lnp, fpfpt, fAngle, fVertOffset, angleTol);
            return lnp;
        }
        public static void CalcLinePointAngle(out Line lnp, Point2D fpfpt, float fAngle, float fVertOffset)
        {

            CalcLinePointAngle(out lnp, fpfpt, fAngle, fVertOffset, Tolerance.Angle);
        }
        /// <summary>
        /// An angle within angleTol of +pi/2 or -pi/2 gives x = point.X directly, before tan
        /// reaches its pole.
        /// </summary>
        public static void CalcLinePointAngle(out Line lnp, Point2D fpfpt, float fAngle, float fVertOffset, float angleTol)
        {
            lnp = new Line();
            if (Math.Abs(Math.Abs(fAngle) - (float)Math.PI / 2) <= angleTol)
            {   /* vertical line */
                lnp.A = -1;
                lnp.B = 0;
                lnp.C = fpfpt.X;
                return;
            }

            // Otherwise the line is tan(angle) x - y + C = 0 through (x, y + fVertOffset).
            // Example: point (1, 1.5), angle pi/4 and offset 0 give A = 1, B = -1, C = 0.5,
            // normalized to (0.707, -0.707, 0.354).
            lnp.A = (float)Math.Tan(fAngle);
            lnp.B = -1;
            lnp.C = fpfpt.Y + fVertOffset - (lnp.A * fpfpt.X);
            NormalizeLine(ref lnp);

            // After normalization, an axis-aligned result has C restated from the point: y +
            // fVertOffset for horizontal, x for vertical. The vertical branch also catches angles
            // such as 3pi/2 that the first test does not.
            if (IsLineHorizontal(lnp, Tolerance.SmallAngle))
            {/* horizontal line */
                lnp.C = (fpfpt.Y + fVertOffset);
                return;
            }

            if (IsLineVertical(lnp, Tolerance.SmallAngle))
            {/* vertical line */
                lnp.C = fpfpt.X;
            }

        }

        /*
Boolean AreLinesParallel( Line * lnp_1, Line * lnp_2, float fTol )
The function AreLinesParallel tests whether the lines given as arguments are
parallel within the tolerance value fTol. Because of the acceptance of the
vertical and not-defined lines the "simple" acceptance of the slopes of these
lines cannot be used.
*/
        public static Boolean AreLinesParallel(Line lnp1, Line lnp2)
        {
            return AreLinesParallel(lnp1, lnp2, Tolerance.ExtraSmallAngle);
        }
        /// <summary>
        /// When either B is exactly zero, the lines count as parallel only if one B is zero and the
        /// other is near zero. Otherwise the slopes -A/B are compared, with fTol as an absolute
        /// slope difference rather than an angle. Example: slopes 2 and 2.0005 match under a
        /// tolerance of 0.001.
        /// </summary>
        public static Boolean AreLinesParallel(Line lnp1, Line lnp2, float fTol)
        {
            Double ang1, ang2;
            Boolean ret = false;

            if (lnp1.B == 0 || lnp2.B == 0)
            {   //is at least one of lines vertical
                ret = (lnp1.B == 0 && Tolerance.IsNearZero(lnp2.B, fTol) || (lnp2.B == 0 && Tolerance.IsNearZero(lnp1.B, fTol)));
            }
            else
            {
                ang1 = -lnp1.A / lnp1.B;
                ang2 = -lnp2.A / lnp2.B;
                ret = Tolerance.IsNearEqual(ang1, ang2, fTol);
            }

            return ret;
        }

        /*
Boolean AreLinesPerpendicular( Line * lnp_1, Line * lnp_2,
float fAngDegTolerance )
The function AreLinesPerpendicular tests whether the lines given as arguments are
orthogonal to each other within the tolerance value fAngleDegTol. 
*/

        public static Boolean AreLinesPerpendicular(Line lnp1, Line lnp2, float fAngleDegTol)
        {
            // Uses undirected angles: GetAngle's result in (-pi/2, pi/2] is folded into [0, pi),
            // and the difference is compared with pi/2 within the tolerance converted from
            // degrees. Example: -pi/4 becomes 3pi/4, which differs from pi/4 by pi/2, so the lines
            // are perpendicular. A null line gives false.
            Boolean ret = false;
            if (lnp1 != null && lnp2 != null)
            {
                float fRadTol = Tolerance.DegreesToRadians(fAngleDegTol);

                float fAngle1 = GetAngle(lnp1);
                float fAngle2 = GetAngle(lnp2);
                while (fAngle1 < 0)
                    fAngle1 += (float)Math.PI;
                while (fAngle1 >= Math.PI)
                    fAngle1 -= (float)Math.PI;
                while (fAngle2 < 0)
                    fAngle2 += (float)Math.PI;
                while (fAngle2 >= Math.PI)
                    fAngle2 -= (float)Math.PI;

                ret = Tolerance.IsNearEqual(Math.Abs(fAngle1 - fAngle2), (float)Math.PI / 2, fRadTol);
            }
            return ret;
        }

        /*
Boolean AreLinesColinear( Line * lnp_1, Line * lnp_2, float fTol )
The function AreLinesColinear tests whether the lines given as arguments are
colinear within the tolerance value fTol.
EXAMPLE CALL:
Line ln1={ 0.0, 1.0,-1.0};
if ( AreLinesColinear( &ln1, &ln1, Tolerance.Distance ) == TRUE )
{

}
*/
        public static Boolean AreLinesColinear(Line lnp1, Line lnp2)
        {
            return AreLinesColinear(lnp1, lnp2, Tolerance.Distance);
        }
        public static Boolean AreLinesColinear(Line lnp1, Line lnp2, float fTol)
        {

            Boolean ret = false;

            if (lnp1 != null && lnp2 != null)
            {
                // A and B are held to at most 0.01 and C to fTol. Since the test compares
                // coefficients, both lines must be normalized the same way.
                float smallDistanceTolerance = System.Math.Min(fTol, 0.01f);
                ret = Tolerance.IsNearEqual(lnp1.A, lnp2.A, smallDistanceTolerance) && Tolerance.IsNearEqual(lnp1.B, lnp2.B, smallDistanceTolerance) && Tolerance.IsNearEqual(lnp1.C, lnp2.C, fTol);
            }

            return ret;
        }

        public static Boolean AreLinesColinear2(Line lnp1, Line lnp2)
        {
            return AreLinesColinear2(lnp1, lnp2, Tolerance.SmallAngle, Tolerance.Distance);
        }
        public static Boolean AreLinesColinear2(Line lnp1, Line lnp2, float fTolAngle, float fTolDistance)
        {
            // Compares slope angles from fGetLineAngle and then raw C values; the C test needs the
            // lines to share scale and sign.
            if (Math.Abs(fGetLineAngle(lnp1) - fGetLineAngle(lnp2)) > fTolAngle)
            {
                return false;
            }
            if (Math.Abs(lnp1.C - lnp2.C) > fTolDistance)
            {
                return false;
            }
            return true;
        }

        public static float fGetLineAngle(Line lnp)
        {
            return fGetLineAngle(lnp, Tolerance.SmallAngle);
        }
        public static float fGetLineAngle(Line lnp, float smallDistTolerance)
        {
            // Same mapping as GetAngle: pi/2 for near-vertical, 0 for near-horizontal, otherwise
            // atan(-A/B).
            if (Math.Abs(lnp.B) < smallDistTolerance)
            {
                return (float)Math.PI / 2;
            }
            else if (Math.Abs(lnp.A) < smallDistTolerance)
            {
                return 0;
            }
            else
            {
                return (float)Math.Atan(-lnp.A / lnp.B);
            }
        }

        /*
Bool IsLineHorz( Line lnp );
Returns TRUE if line is horizontal.

Bool IsLineVert( Line lnp );
Returns TRUE if line is vertical.
*/
        public static Boolean IsLineHorz(Line lnp)
        {
            // Uses the extra-small angle tolerance, while IsHorizontal defaults to
            // Tolerance.Angle, so the two can disagree on the same line.
            return IsLineHorz(lnp, Tolerance.ExtraSmallAngle);
        }
        public static Boolean IsLineHorz(Line lnp, float fTol)
        {
            return Tolerance.IsNearZero(lnp.A, fTol);
        }

        public static Boolean IsLineVert(Line lnp)
        {
            return IsLineVert(lnp, Tolerance.ExtraSmallAngle);
        }
        public static Boolean IsLineVert(Line lnp, float fTol)
        {
            return Tolerance.IsNearZero(lnp.B, fTol);
        }

        /*
int iCalcLinePointPoint2( Line * ln_pp, Point2D pt_1, Point2D pt_2 );
Calculates the line ln_pp connecting the points pt_1 and pt_2 . Returns -1
if the points coincide.
*/
        public static Line CalcLinePointPoint2(Point2D pt_1, Point2D pt_2)
        {
            Line ln_pp = new Line();
            iCalcLinePointPoint2(out ln_pp, pt_1, pt_2);
            return ln_pp;
        }
        /// <summary>
        /// Builds the normalized line through two points, returning -1 for coincident points and 1
        /// otherwise; ln_pp stays (0, 0, 0) on failure.
        /// </summary>
        public static int iCalcLinePointPoint2(out Line ln_pp, Point2D pt_1, Point2D pt_2)
        {
            ln_pp = new Line(0, 0, 0);

            // scale calculation error

            float dDx = (Math.Abs(pt_2.X) >= Math.Abs(pt_1.X) ? Math.Abs(pt_2.X) : Math.Abs(pt_1.X)) / 1000000.0f;
            // dDx and dDy are one millionth of the larger absolute coordinate on each axis, a
            // bound relative to the coordinates' size. A difference counts as zero when it is
            // below either that bound or ExtraSmallDistance. Example: (1000, 0) and (1000.0005, 0)
            // give dDx = 0.001 > 0.0005 and dy = 0, so -1.
            float dDy = (Math.Abs(pt_2.Y) >= Math.Abs(pt_1.Y) ? Math.Abs(pt_2.Y) : Math.Abs(pt_1.Y)) / 1000000.0f;

            // calculate dx &dy

            float dOrigDx = pt_2.X - pt_1.X;
            float dOrigDy = pt_2.Y - pt_1.Y;

            // if dx == 0 and dy == 0 then
            if ((Math.Abs(dOrigDx) < dDx || Math.Abs(dOrigDx) < Tolerance.ExtraSmallDistance) &&
                 (Math.Abs(dOrigDy) < dDy || Math.Abs(dOrigDy) < Tolerance.ExtraSmallDistance))    // is calc error
            {
                return -1;
            }

            // The normal is (-dy, dx) with C through both points, as in CalcLinePointPoint without
            // an offset; the axis-aligned override below again sets C to the mean coordinate.
            ln_pp.A = (float)(-dOrigDy);
            ln_pp.B = (float)(dOrigDx);
            ln_pp.C = (float)((pt_2.Y * pt_1.X) - (pt_1.Y * pt_2.X));

            NormalizeLine(ref ln_pp);

            if (IsLineHorizontal(ln_pp, Tolerance.SmallAngle))
            {
                ln_pp.C = (pt_1.Y + pt_2.Y) / 2;
            }
            else if (IsLineVertical(ln_pp, Tolerance.SmallAngle))
            {
                ln_pp.C = (pt_1.X + pt_2.X) / 2;
            }

            return 1;
        }

        /*
Line * CalcLinePointPoint2D( Point2D pt_1, Point2D pt_2 );
Calculates the line ln_pp connecting the points pt_1 and pt_2 . Returns -1
if the points coincide.
*/
        public static Line CalcLinePointPoint2D(Point2D pt_1, Point2D pt_2)
        {
            Line ln_pp = new Line(0, 0, 0);
            iCalcLinePointPoint2D(out ln_pp, pt_1, pt_2);
            return ln_pp;
        }
        public static int iCalcLinePointPoint2D(out Line ln_pp, Point2D pt_1, Point2D pt_2)
        {
            return iCalcLinePointPoint2D(out ln_pp, pt_1, pt_2, Tolerance.ExtraSmallDistance);
        }
        /// <summary>
        /// Same coincidence test as iCalcLinePointPoint2 but with a caller tolerance. The line is
        /// only divided by the distance between the points, so the orientation is kept and no axis
        /// form or C override is applied. Example: (0, 0) and (3, 4) give (-4, 3, 0), scaled to
        /// (-0.8, 0.6, 0).
        /// </summary>
        public static int iCalcLinePointPoint2D(out Line ln_pp, Point2D pt_1, Point2D pt_2, float zeroTolerance)
        {
            ln_pp = new Line(0, 0, 0);
            // scale calculation error

            float dDx = (Math.Abs(pt_2.X) >= Math.Abs(pt_1.X) ? Math.Abs(pt_2.X) : Math.Abs(pt_1.X)) / 1000000.0f;
            float dDy = (Math.Abs(pt_2.Y) >= Math.Abs(pt_1.Y) ? Math.Abs(pt_2.Y) : Math.Abs(pt_1.Y)) / 1000000.0f;

            // calculate dx &dy
            float dOrigDx = pt_2.X - pt_1.X;
            float dOrigDy = pt_2.Y - pt_1.Y;

            // if dx == 0 and dy == 0 then
            if ((Math.Abs(dOrigDx) < dDx || Math.Abs(dOrigDx) < zeroTolerance) && (Math.Abs(dOrigDy) < dDy || Math.Abs(dOrigDy) < zeroTolerance))    // is calc error
            {
                return -1;
            }

            ln_pp.A = (float)(-dOrigDy);
            ln_pp.B = (float)(dOrigDx);
            ln_pp.C = (float)((pt_2.Y * pt_1.X) - (pt_1.Y * pt_2.X));

            // normalize d = 1.0 / sqrt( x*x+ y*y );
            float d = 1.0f / (float)Math.Sqrt(dOrigDx * dOrigDx + dOrigDy * dOrigDy);
            ln_pp.A *= d;
            ln_pp.B *= d;
            ln_pp.C *= d;

            return 1;
        }

        /// <summary>
        /// Same as iCalcLinePointPointLines without an offset, built through iCalcLinePointPoint2;
        /// here the identity checks run before the intersections.
        /// </summary>
        public static int iCalcLinePointPointLines2(out Line ln_pp, Line ln_1, Line ln_2, Line ln_3, Line ln_4)
        {

            ln_pp = new Line();

            if (ln_1 == ln_3 && ln_2 == ln_4) return -1;
            if (ln_1 == ln_4 && ln_2 == ln_3) return -1;
            Point2D pt_1;
            Point2D pt_2;

            if (!Point2DUtils.IntersectLines(out pt_1, ln_1, ln_2)) return -1;
            if (!Point2DUtils.IntersectLines(out pt_2, ln_3, ln_4)) return -1;

            return (iCalcLinePointPoint2(out ln_pp, pt_1, pt_2));
        }


        /*   ************************* Old functions (from Confidence) ********************************

void	plpt(float ax,float by,float x1,float y1,float *lpv);

Return the distance between a line and a point.

Math:
lpv = -(ax*x1+by*y1);

EXAMPLE CALL:
plpt(1.0f,-4.0f,2.1f,3.1f,&lpv);

---------------------------------------------------------------------------------

int		lineq(float x1,float y1,float x2,float y2,
float *lpax,float *lpby,float *lpc);

Calculate a line between two points.

Return FALSE if calc error.

calc:
lpax =  y2-y1;	    // normalizeLine
lpby = x1-x2;
lpc = -(lpax*x1+lpby*y1);

ATTENTION the length of vector A B IS NOT 1 !!!
EXAMPLE CALL:
lineq(0.1f,3.1f,1.3f,2.4f,&lpax,&lpby,&lpc);

---------------------------------------------------------------------------------

void	perpl(float ax,float by,float x1,float y1,
float *lpax1,float *lpby1,float *lpc1);

Calculate a line (ax1,by1,c1) point(x1,y1) to a line (ax,by,c) .  
calc:
lpax1 = -by;
lpby1 = ax;
plpt(lpax1,lpby1,x1,y1,lpc1);

EXAMPLE CALL:
perpl(0.2f,1.0f,10.3f,0.8f,&lpax2,&lpby,&lpc2);

*/

        public static Boolean lineq(float x1, float y1, float x2, float y2, out Line line)
        {
            return (lineq(x1, y1, x2, y2, out line, Tolerance.SmallDistance));
        }
        /// <summary>
        /// Packs the coefficients from the ref overload into a new Line; on false the line stays as
        /// new Line() made it.
        /// </summary>
        public static Boolean lineq(float x1, float y1, float x2, float y2, out Line line, float smallDistTolerance)
        {
            line = new Line();
            float ax = 0, by = 0, c = 0;
            if (lineq(x1, y1, x2, y2, ref ax, ref by, ref c, smallDistTolerance))
            {
                line.A = ax;
                line.B = by;
                line.C = c;
                return true;
            }

            return false;
        }
        public static Boolean lineq(float x1, float y1, float x2, float y2, ref float lpax, ref float lpby, ref float lpc)
        {
            return (lineq(x1, y1, x2, y2, ref lpax, ref lpby, ref lpc, Tolerance.SmallDistance));
        }
        /// <summary>
        /// Builds an unnormalized line through (x1, y1) and (x2, y2) with normal (y2 - y1, x1 -
        /// x2). Signs are arranged so that A is positive, or B is positive when A snaps to 0, and
        /// coefficients within smallDistTolerance of zero are set to exactly 0. Returns false when
        /// both differences are small, i.e. the points coincide.
        /// </summary>
        public static Boolean lineq(float x1, float y1, float x2, float y2, ref float lpax, ref float lpby, ref float lpc, float smallDistTolerance)
        {

            lpax = (y2 - y1);
            lpby = x1 - x2;


            // Horizontal case: C is set so that B y + C = 0 at y1, and B is flipped to positive
            // when negative. Example: (0, 2) and (5, 2) give A = 0 and B = -5, flipped to B = 5
            // with C = -10, i.e. y = 2.
            if (Math.Abs(lpax) < smallDistTolerance)
            {
                lpax = 0;
                if (Math.Abs(lpby) < smallDistTolerance)
                {
                    return (false);
                }
                if (lpby < smallDistTolerance)
                {
                    lpc = -(lpby * y1);

                    lpby = -lpby;
                    lpc = -lpc;
                }
                else
                {
                    lpc = -(lpby * y1);
                }
            }

            else if (lpax < smallDistTolerance)
            {

                if (Math.Abs(lpby) < smallDistTolerance)
                {
                    lpby = 0;
                    lpc = -(lpax * x1);

                    lpax = -lpax;
                    lpc = -lpc;
                }
                else
                {
                    // Example: (1, 2) and (3, 1) give A = -1, B = -2, C = 5, all negated to x + 2y
                    // - 5 = 0, which both points satisfy.
                    lpc = -(lpax * x1 + lpby * y1);
                    lpax = -lpax;
                    lpby = -lpby;
                    lpc = -lpc;
                }
            }
            else if (Math.Abs(lpby) < smallDistTolerance)
            {
                lpby = 0;
                lpc = (-(lpax * x1));
            }
            else
            {
                lpc = (-(lpax * x1 + lpby * y1));
            }

            return (true);
        }

        public static void plpt(float ax, float by, float x1, float y1, ref float lpv)
        {
            // Gives the C that puts the point on a line with normal (ax, by), so that ax x1 + by
            // y1 + C = 0.
            lpv = -(ax * x1 + by * y1);
        }

        public static void perpl(float ax, float by, float x1, float y1, out Line line)
        {
            line = new Line();
            float lpax1=0, lpby1=0, lpc1=0;
            perpl(ax, by, x1, y1, ref lpax1, ref lpby1, ref lpc1);
            line.A = lpax1;
            line.B = lpby1;
            line.C = lpc1;
        }

        public static void perpl(float ax, float by, float x1, float y1, ref float lpax1, ref float lpby1, ref float lpc1)
        {
            // The perpendicular of (ax, by) is (-by, ax), passed through (x1, y1) by plpt and left
            // unnormalized.
            lpax1 = -by;
            lpby1 = ax;
            plpt(lpax1, lpby1, x1, y1, ref lpc1);
        }

        public static Boolean AreLinesParallel1(Line lnp1, Line lnp2)
        {
            return AreLinesParallel1(lnp1, lnp2, Tolerance.ExtraSmallAngle);
        }
        public static Boolean AreLinesParallel1(Line lnp1, Line lnp2, float fTol)
        {
            // A line whose A and B are both below Tolerance.Angle has no direction, and such a
            // line is never reported parallel.
            if (Math.Abs(lnp1.A) < Tolerance.Angle && Math.Abs(lnp1.B) < Tolerance.Angle)
            {
                return false;
            }
            if (Math.Abs(lnp2.A) < Tolerance.Angle && Math.Abs(lnp2.B) < Tolerance.Angle)
            {
                return false;
            }

            // The cross term B1 A2 - B2 A1 is zero for parallel normals. It grows with the lines'
            // scale, so fTol suits normalized lines. Example: (1, -1) and (2, -2) give -2 - (-2) =
            // 0, parallel.
            Double test1 = lnp1.B * lnp2.A;
            Double test2 = lnp2.B * lnp1.A;
            if (Math.Abs(test1 - test2) > fTol)
            {
                //not parallel
                return false;
            }
            return true;
        }

        public static Boolean IsValid(Line line)
        {
            Boolean valid = (line != null);
            // A null line, or a normal whose squared length is near zero by IsNearZero's default
            // tolerance, is invalid.
            if (valid && Tolerance.IsNearZero(line.A * line.A + line.B * line.B))
            {
                valid = false;
            }
            return valid;
        }

        /// <summary>
        /// make a line pass onto point, normal to ln.
        /// </summary>
        /// <param name="ln"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static Line MakeNormalTo(Line ln, Point2D point)
        {
            // Same construction as Perpendicular, but a null ln gives a null result.
            Line newLn = null;

            if (ln != null)
            {
                float dA = -ln.B;
                float dB = ln.A;
                float dPhi = dA * point.x + dB * point.y;
                newLn = new Line(dA, dB, -dPhi);
            }
            return newLn;
        }

        /// <summary>
        /// Angle between two lines in radians, in the range 0 to pi/2.
        /// </summary>
        /// <param name="ln1"></param>
        /// <param name="ln2"></param>
        /// <returns></returns>
        public static float Angle(Line ln1, Line ln2)
        {
            float kln1, kln2, kk;

            // Uses slopes in tan(theta) = |(k2 - k1) / (1 + k1 k2)|. A line with B exactly 0 gets
            // slope -1E8 so that vertical lines fit the formula, and a zero denominator means
            // perpendicular lines.
            float kMax = (float)-1E8;

            kln1 = (ln1.B == 0.0) ? kMax : -ln1.A / ln1.B;
            kln2 = (ln2.B == 0.0) ? kMax : -ln2.A / ln2.B;

            kk = kln1 * kln2 + 1.0f;

            // Example: slopes 1 and 0 give kk = 1 and atan(1) = pi/4. A vertical line against
            // slope 1 gives |(1 + 1E8) / (1 - 1E8)|, about 1, so also pi/4.
            float f = (kk == 0.0) ? (float)(Math.PI / 2.0) : (float)(Math.Atan((float)(Math.Abs(((kln2 - kln1) / kk)))));

            if (f > (float)(Math.PI / 2.0))
            {
                f = (float)(Math.PI - f);
            }

            return f;
        }

        /* from Confidence implicit line - Ax + By + C = 0	*/
        private static float GetInsideAngle(float fAngle)
        {
            // Maps any angle difference to the unsigned inside angle in [0, pi]: take the
            // magnitude, reduce it modulo 2pi, and fold values above pi back. Example: -5 becomes
            // 5 and then 2pi - 5, about 1.283; 7 becomes 7 - 2pi, about 0.717.
            fAngle = (float)Math.Abs(fAngle);

            if (fAngle == (2 * (float)Math.PI))
            {
                fAngle = 0;
            }
            else if (fAngle > (2.0f * (float)Math.PI))
            {
                while (fAngle >= 2 * (float)Math.PI)
                {
                    fAngle -= 2 * (float)Math.PI;
                }
            }

            if (fAngle > Math.PI)
            {
                fAngle = (float)Math.PI * 2.0f - fAngle;
            }

            return fAngle;
        }

        /// <summary>
        /// Returns +1 or -1 to sign a shift from two reference-line directions, both expected in
        /// [0, 2pi). The branch follows the quarter that ref1 lies in; the result depends on where
        /// ref2 lies relative to ref1 and the quarter boundaries. Example: ref1 = 0 gives +1 with
        /// ref2 = 1.0 and -1 with ref2 = 2.0; ref1 = 1.0 gives -1 with ref2 = 0.5 and +1 with 1.2.
        /// ref1 exactly pi/2 or 3pi/2 settles the sign at once, and pairs that match no test get
        /// +1.
        /// </summary>
        private static float fCalcShiftPositive(float fAngle_ref1, float fAngle_ref2)
        {
            float pi_2 = (float)Math.PI * 0.5f; // pi_2   1.57079632679490
            float pi_1 = (float)Math.PI;        // pi_1   3.14159265358979
            float pi_3 = (float)Math.PI * 1.5f;  // pi_3   4.71238898038469

            if (fAngle_ref1 == 0)
            {
                if (fAngle_ref2 > 0 && fAngle_ref2 < pi_2)
                    return 1.0f;

                if (fAngle_ref2 >= pi_2 && fAngle_ref2 < pi_1)
                    return -1.0f;

                if (fAngle_ref2 > pi_1 && fAngle_ref2 < pi_3)
                    return 1.0f;

                if (fAngle_ref2 >= pi_3)
                    return -1.0f;
            }
            else if (fAngle_ref1 > 0 && fAngle_ref1 < pi_2)
            {
                if (fAngle_ref2 >= 0 && fAngle_ref2 < fAngle_ref1)
                    return -1.0f;

                if (fAngle_ref2 > fAngle_ref1 && fAngle_ref2 < pi_2)
                    return 1.0f;


                if (fAngle_ref2 >= pi_2 && fAngle_ref2 < fAngle_ref1 + pi_1)
                    return -1.0f;

                if (fAngle_ref2 > (fAngle_ref2 + pi_1) && fAngle_ref2 < pi_3)
                    return 1.0f;

                if (fAngle_ref2 >= pi_3)
                    return -1.0f;
            }
            else if (fAngle_ref1 == pi_2)
            {
                return -1.0f;
            }
            else if (fAngle_ref1 > pi_2 && fAngle_ref1 < pi_1)		// pi_2..pi_1
            {
                if (fAngle_ref2 >= 0 && fAngle_ref2 < pi_2)
                    return -1.0f;

                if (fAngle_ref2 >= pi_2 && fAngle_ref2 < fAngle_ref1)
                    return 1.0f;

                if (fAngle_ref2 > fAngle_ref1 && fAngle_ref2 < pi_3)
                    return -1.0f;

                if (fAngle_ref2 >= pi_3 && fAngle_ref2 < fAngle_ref1 + pi_1)
                    return 1.0f;

                if (fAngle_ref2 > (fAngle_ref1 + pi_1))
                    return -1.0f;
            }
            else if (fAngle_ref1 == pi_1)
            {
                if (fAngle_ref2 > 0 && fAngle_ref2 < pi_2)
                    return -1.0f;

                if (fAngle_ref2 >= pi_2 && fAngle_ref2 < pi_1)
                    return 1.0f;

                if (fAngle_ref2 > pi_1 && fAngle_ref2 < pi_3)
                    return -1.0f;

                return 1.0f;
            }
            else if (fAngle_ref1 > pi_1 && fAngle_ref1 < pi_3)		// pi_1..pi_3
            {
                if (fAngle_ref2 >= 0 && fAngle_ref2 < (fAngle_ref1 - pi_1))
                    return 1.0f;

                if (fAngle_ref2 < (fAngle_ref1 - pi_1) && fAngle_ref2 < pi_2)
                    return -1.0f;

                if (fAngle_ref2 >= pi_2 && fAngle_ref2 < fAngle_ref1)
                    return 1.0f;

                if (fAngle_ref2 < pi_3)
                    return -1.0f;

                return 1.0f;
            }
            else if (fAngle_ref1 == pi_3)
            {
                return 1.0f;
            }
            else if (fAngle_ref1 > pi_3)	// pi_3
            {
                if (fAngle_ref2 >= 0 && fAngle_ref2 < pi_2)
                    return 1.0f;

                if (fAngle_ref2 >= pi_2 && fAngle_ref2 < (fAngle_ref1 - pi_1))
                    return -1.0f;

                if (fAngle_ref2 > fAngle_ref1 - pi_1 && fAngle_ref2 < pi_3)
                    return 1.0f;

                if (fAngle_ref2 >= pi_3 && fAngle_ref2 < fAngle_ref1)
                    return -1.0f;

                return 1.0f;
            }

            return 1.0f;
        }

        #endregion

    }
}
