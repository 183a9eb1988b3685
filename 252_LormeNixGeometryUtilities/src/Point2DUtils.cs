/*
 * Static helpers for 2D points and for lines held as the coefficients A, B, C of Ax + By + C = 0.
 * They cover comparisons, distances, rotation, reflection, the angle of a direction, line and
 * segment intersection, and projection of a plan point onto a 3D profile. Most intersection
 * helpers build line coefficients from points, solve the pair with IntersectLines by Cramer's
 * rule, and then test the result against segment bounds through LineSeg2DUtils. ProjectToProfile
 * relies on SegmentAtPoint to find the profile span under a point and then interpolates its
 * height. Tolerances come from the Tolerance class and differ from method to method.
 */
using LormeNix.Foundation.Units;
using System;


namespace LormeNix.Geometry.Utilities
{
    public static class Point2DUtils
    {
        public static readonly Point2D Origin = new Point2D(0.0f, 0.0f);

        /// <summary>
        /// Calculates the whether a point is above another given point
        /// </summary>
        public static bool IsAbove(Point2D p1, Point2D p2)
        {
            // This is a strict comparison of y with no tolerance, so points at equal height are
            // neither above nor below each other.
            return ( p1.y > p2.y );
        }

        /// <summary>
        /// Calculates the whether a point is below  another given point
        /// </summary>
        public static bool IsBelow(Point2D p1, Point2D p2)
        {
            return ( p1.y < p2.y );
        }

        /// <summary>
        /// Calculates the whether a point is left of another given point
        /// </summary>
        public static bool IsLeft(Point2D p1, Point2D p2)
        {
            // This is a strict x comparison with no tolerance, like the vertical tests.
            return (p1.x < p2.x);
        }

        /// <summary>
        /// Calculates the whether a point is right of another given point
        /// </summary>
        public static bool IsRight(Point2D p1, Point2D p2)
        {
            return (p1.x > p2.x);
        }

        /// <summary>
        /// Returns a vale indicating whether the point is within the bounding rectangle of the two corner points. P0 is Test point.
        /// </summary>
        public static bool IsBetween(Point2D p0, Point2D p1, Point2D p2)
        {
            // p1 must be the lower-left corner and p2 the upper-right one. If p1 has a larger X or
            // Y than p2, the result is false for every point. Points on the edges count as inside.
            return ((p0.X >= p1.X && p0.X <= p2.X) && (p0.Y >= p1.Y && p0.Y <= p2.Y));
        }

        /// <summary>
        /// Moves the point to the new point given
        /// </summary>
        public static void MoveTo(ref Point2D point, float xVal, float yVal)
        {
            Point2D newPoint = new Point2D(xVal, yVal);
            // The new coordinates are applied through Copy on the existing point instead of
            // assigning a new one.
            point.Copy(newPoint);
        }

        /// <summary>
        /// Swaps the points
        /// </summary>
        public static void Swap(ref Point2D p1, ref Point2D p2)
        {
            Point2D temp = p1;
            p1 = p2;
            p2 = temp;
        }

        /// <summary>
        /// Returns a Boolean value indicating whether the two points are close approximately to their radial distance
        /// </summary>
        public static bool IsNearTo(Point2D p1, Point2D p2, float r)
        {
            double dx = p2.x - p1.x;
            double dy = p2.y - p1.y;

            dx *= dx;
            dy *= dy;
            r *= r;

            // Squared distance is compared with r squared, which avoids a square root. The
            // boundary counts as near: (0,0) and (3,4) with r = 5 give 25 - 25 = 0, so the result
            // is true. Squaring also makes a negative r behave like its absolute value.
            return (dx + dy - r > 0) ? false : true;
        }

        /// <summary>
        /// Gets the distance between two points
        /// </summary>
        public static float GetDistPoint(Point2D Point1, Point2D Point2)
		{
			// When the x values match within ExtraSmallDistance, the distance is taken as |dy|
			// alone and the square root is skipped. The y test below does the same for horizontal
			// pairs, so a tiny offset on the other axis is ignored.
			if ( Tolerance.IsNearEqual( Point1.x, Point2.X, Tolerance.ExtraSmallDistance) )
			{
				return Math.Abs( Point1.y - Point2.Y );
			}
			if ( Tolerance.IsNearEqual( Point1.y, Point2.Y, Tolerance.ExtraSmallDistance ) )
			{
				return Math.Abs( Point1.x - Point2.X );
			}
            
            return (float) Math.Sqrt((Point1.x - Point2.X) * (Point1.x - Point2.X) + (Point1.y - Point2.Y) * (Point1.y - Point2.Y));
		}

        /// <summary>
        /// Calculates the squared distance between two points
        /// </summary>
        public static float GetDistanceSquare(Point2D Point1, Point2D Point2)
        {
            double dist = 0.0;       

            // This uses the same axis shortcut as GetDistPoint but with the wider SmallDistance
            // tolerance. Points nearly aligned on one axis return only the squared difference on
            // the other axis.
            if (Tolerance.IsNearEqual(Point1.X, Point2.X, Tolerance.SmallDistance))
            {
                dist = Math.Abs(Point1.y - Point2.Y);
                dist *= dist;
            }
            else if (Tolerance.IsNearEqual(Point1.y, Point2.Y, Tolerance.SmallDistance))
            {
                dist = Math.Abs(Point1.x - Point2.X);
                dist *= dist;
            }
            else
            {
                dist = (Point1.x - Point2.X) * (Point1.x - Point2.X) + (Point1.y - Point2.Y) * (Point1.y - Point2.Y);  
            }

            // The sum is built in double and clamped to float.MaxValue, so very distant points
            // give a finite float instead of infinity.
            if (dist > float.MaxValue)
                dist = float.MaxValue;
            else if (dist < -float.MaxValue)
                dist = 0;

            return (float)dist;
        }

        /// <summary>
        /// Tol applies to each axis separately, so the accepted region is a square of half-width
        /// Tol around Point1, not a circle.
        /// </summary>
        public static bool AreSame(Point2D Point1, Point2D Point2, float Tol)
		{
			return Tolerance.IsNearEqual( Point1.X, Point2.X, Tol ) && Tolerance.IsNearEqual( Point1.Y, Point2.Y, Tol );
		}

		/// <summary>
		/// This overload uses the loose ExtraLargeDistance tolerance on each axis.
		/// </summary>
		public static bool AreSame(Point2D Point1, Point2D Point2)
		{
			return Tolerance.IsNearEqual( Point1.X, Point2.X, Tolerance.ExtraLargeDistance ) && Tolerance.IsNearEqual( Point1.Y, Point2.Y, Tolerance.ExtraLargeDistance );
		}

        public static bool IsToLeftOfVector(Point2D Point0, Point2D Point1, Point2D Point2)
        {
            // nXp - nXq is the z part of the cross product (Point2 - Point1) x (Point0 - Point1).
            // A positive value means Point0 lies left of the directed line from Point1 to Point2
            // with y up. For Point1 (0,0), Point2 (1,0) and Point0 (0,1), the value is 1*1 - 0*0 =
            // 1, so the result is true. Points on the line give false.
            float nXp = (Point2.X - Point1.X) * (Point0.Y - Point1.Y);
            float nXq = (Point2.Y - Point1.Y) * (Point0.X - Point1.X);

            return (nXp - nXq > 0);
        }

		/// <summary>
		/// RotationAngle is in radians, and positive values turn counter-clockwise with y up.
		/// Rotating (1,0) about (0,0) by pi/2 gives about (0,1).
		/// </summary>
		public static Point2D RotateAboutPoint(Point2D Point, Point2D CenterPoint, float RotationAngle)
		{
			float nCosD = (float) Math.Cos( RotationAngle );
			float nSinD = (float) Math.Sin( RotationAngle );

			float nPointX = Point.X - CenterPoint.X;
			float nPointY = Point.Y - CenterPoint.Y;

			float x = CenterPoint.X + nPointX * nCosD - nPointY * nSinD;
			float y = CenterPoint.Y + nPointX * nSinD + nPointY * nCosD;

            return new Point2D(x, y);
		}

		public static float GetDistPointPoint(Point2D Point1, Point2D Point2)
		{
			return GetDistPoint( Point1, Point2 );
		}

        public static float GetDistPointPoint2(Point2D Point1, Point2D Point2)
        {
            return GetDistanceSquare( Point1, Point2 );
        }

        public static bool AreSamePoint( Point2D Point1, Point2D Point2, float Tol)
		{
            return AreSame(Point1, Point2, Tol);
		}

		public static bool AreSamePoint(Point2D Point1, Point2D Point2)
		{
            return AreSame(Point1, Point2);
		}

		public static bool IsPointToLeftOfVector(Point2D Point, Point2D Point1, Point2D Point2)
		{
			return IsToLeftOfVector( Point, Point1, Point2 );
		}

		/// <summary>
		/// The rotated point is returned, and the ref argument is not assigned.
		/// </summary>
		public static Point2D RotatePointAboutPoint(ref Point2D Point, Point2D CenterPoint, float RotationAngle)
		{
            return RotateAboutPoint(Point, CenterPoint, RotationAngle);
		}

		public static void FlipPointAboutLine(ref Point2D fpfpt, Line lnp)
		{
			// This branch handles a nearly horizontal line, where A is close to zero as judged by
			// Tolerance.Angle. By + C = 0 gives y0 = -C/B, and the mirror 2*y0 - y is written here
			// as -(y + 2C/B).
			if ( Math.Abs( lnp.A ) < Tolerance.Angle )
			{
				Point2D fpfpt1 = new Point2D( fpfpt.x, (float)(-(fpfpt.y + 2.0 * lnp.C / lnp.B )) );
				fpfpt = fpfpt1;
			}
			else if ( Math.Abs( lnp.B ) < Tolerance.SmallAngle )
			{
				// This branch handles a nearly vertical line, where B is close to zero as judged
				// by Tolerance.SmallAngle. x is mirrored about x0 = -C/A in the same way.
				Point2D fpfpt2 = new Point2D ( (float)(-(fpfpt.x + 2.0 * lnp.C / lnp.A)), fpfpt.y );
				fpfpt =  fpfpt2;
			}
			else
			{
				// In the general case, a line offset from lnp by the distance found for the point
				// is intersected with the perpendicular to lnp through the point. If
				// IntersectLines reports no intersection, fpfpt keeps its original value.
				float fDist = Lines.GetLineDistAbovePoint( lnp, fpfpt );
				Line fLn;
				Lines.CalcLineAbove( out fLn, lnp, fDist );
				Line fLp;
				Lines.CalcLinePerpPoint( out fLp, lnp, fpfpt, 0.0f );
				Point2D fPtInt;
				if ( IntersectLines( out fPtInt, fLn, fLp ) )
				{
					fpfpt = fPtInt;
				}
			}
		}

		public static bool GetNextPointAlongLineSegment(Point2D lineStartPoint, Point2D lineEndPoint
			, Point2D currentPoint, float offsetDistance, ref Point2D newPoint)
		{
            Line line, pLineCurrent, pLineStart, pLineEnd;
			bool bReverse = false;

            // This is the line through the segment. currentPoint must lie on it within
            // ExtraLargeDistance, otherwise no point is produced.
            line = Lines.CalcLinePointPoint(lineStartPoint, lineEndPoint, 0.0f);

            if (!Lines.IsPointOnLine(currentPoint, line, Tolerance.ExtraLargeDistance))
                return false;

            // These are the perpendiculars through the start, current and end points, and their C
            // values are compared below as positions along the line.
            pLineStart = Lines.CalcLinePerpPoint(line, lineStartPoint, 0.0f);
            pLineCurrent = Lines.CalcLinePerpPoint(line, currentPoint, 0.0f);
            pLineEnd = Lines.CalcLinePerpPoint(line, lineEndPoint, 0.0f);

            // bReverse records that C decreases from start to end. In that case the offset is
            // subtracted, so the step still moves toward lineEndPoint.
            bReverse = pLineStart.C > pLineEnd.C;

			if ( bReverse )
				pLineCurrent.C -= offsetDistance;
			else
				pLineCurrent.C += offsetDistance;

			// The shifted C must stay within the C values of the start and end perpendiculars,
			// ends included. Otherwise false is returned and newPoint is left untouched.
			if ( bReverse )
			{
				if ( ( pLineCurrent.C > pLineStart.C ) ||
					 ( pLineCurrent.C < pLineEnd.C ) )
				{
					return false;
				}
			}
			if ( !bReverse )
			{
				if ( ( pLineCurrent.C < pLineStart.C ) ||
					 ( pLineCurrent.C > pLineEnd.C ) )
				{
					return false;
				}
			}

            // newPoint is set to where the shifted perpendicular meets the segment's line.
            IntersectLines(out newPoint, pLineCurrent, line);
			return true;
		}

		public static float GetAngle(Point2D fPt1, Point2D fPt2, AngleUnit DegOrRad)
		{
			float nAngle = 0.0f;
            float x = 0.0f;
            float y = 0.0f;
            float t = 0.0f;

            x = fPt2.x - fPt1.x;
            y = fPt2.y - fPt1.y;

			// t is the absolute slope, so Atan(t) lies in [0, pi/2), and the quadrant is chosen
			// below from the signs of x and y.
			if ( x != 0 )
			{
                t = y / x;
                t = Math.Abs(t);
			}

			// The branches map the direction onto [0, 2*pi), counter-clockwise from +x. For
			// example, from (0,0) to (-1,-1) gives t = 1 in the third quadrant, so the angle is pi
			// + pi/4 = 5*pi/4, or 225 degrees. Coincident points match no branch and give 0.
			if ( x > 0 && y == 0 )
			{
				nAngle = 0.0f;
			}
            else if (x > 0 && y > 0)
			{
				nAngle = (float) Math.Atan(t);
			}
			else if ( x == 0 && y > 0 )
			{
				nAngle = (float) (Math.PI / 2.0);
			}
			else if ( x < 0 && y > 0 )
			{
				nAngle = (float) Math.PI - (float) Math.Atan(t);
			}
			else if ( x < 0 && y == 0 )
			{
				nAngle = (float) (Math.PI);
			}
			else if ( x < 0 && y < 0 )
			{
				nAngle = (float) Math.PI + (float) Math.Atan(t);
			}
			else if ( x == 0 && y < 0 )
			{
				nAngle = (float) (3.0 * Math.PI / 2.0);
			}
			else if ( x > 0 && y < 0 )
			{
				nAngle = (float) (2.0 * Math.PI) - (float) Math.Atan(t);
			}

			// The result stays in radians unless AngleUnit.Degrees is asked for.
			if ( DegOrRad == AngleUnit.Degrees )
				nAngle = Tolerance.RadiansToDegrees( nAngle );

			return (float) nAngle;
		}

		/// <summary>
		/// Returns null when the lines are parallel or either line is null, and otherwise returns
		/// the crossing point.
		/// </summary>
		public static Point2D? IntersectLines(this Line ln_1, Line ln_2)
		{
			Point2D pt;

			if (IntersectLines(out pt, ln_1, ln_2))
				return pt;

			return null;
		}

		public static bool IntersectLines(out Point2D pt_int, Line ln_1, Line ln_2)
		{
			if ((ln_1 != null) && (ln_2 != null))
			{
				// A is the determinant A1*B2 - A2*B1. If its magnitude is at or below SmallAngle,
				// the lines are treated as parallel and false is returned with a default point.
				float A = ((ln_1.A * ln_2.B) - (ln_2.A * ln_1.B));

				if (Math.Abs(A) <= Tolerance.SmallAngle)
				{
					pt_int = new Point2D();
					return false;
				}

				// This applies Cramer's rule to A1x + B1y = -C1 and A2x + B2y = -C2. For x = 1 as
				// (1, 0, -1) and y = 2 as (0, 1, -2), the determinant is 1, x = (0*-2 - 1*-1)/1 =
				// 1 and y = (-1*0 - -2*1)/1 = 2.
				pt_int = new Point2D((ln_1.B * ln_2.C - ln_2.B * ln_1.C) / A,
					(ln_1.C * ln_2.A - ln_2.C * ln_1.A) / A);

				return true;
			}

			pt_int = new Point2D();

			return false;
		}

        public static Point2D IntersectLineLseg(Point2D fpfpt1, Point2D fpfpt2, Line lnp)
        {
            Point2D fpfptIntersect = new Point2D();
            IntersectLineLseg(out fpfptIntersect, fpfpt1, fpfpt2, lnp);
            return fpfptIntersect;
        }

		public static bool IntersectLineLseg(out Point2D fpfptIntersect, Point2D fpfpt1, Point2D fpfpt2, Line lnp)
		{
			bool bInter = false;
			float fdx = fpfpt2.X - fpfpt1.X;
			float fdy = fpfpt2.Y - fpfpt1.Y;
			// A segment shorter than ExtraSmallDistance on both axes has no direction, so the
			// method returns false with a default point.
			if ( Math.Abs( fdx ) < Tolerance.ExtraSmallDistance && Math.Abs( fdy ) < Tolerance.ExtraSmallDistance )
			{
				fpfptIntersect = new Point2D();
				return bInter;
			}
			Line fln = new Line();
			// These are the coefficients of the line through both points: A = -dy, B = dx and C =
			// y2*x1 - y1*x2. This equation evaluates to zero at each endpoint.
			fln.A = - fdy;
			fln.B = fdx;
			fln.C = fpfpt2.Y * fpfpt1.X - fpfpt1.Y * fpfpt2.X;
			if ( IntersectLines( out fpfptIntersect, lnp, fln ) )
			{
                // The crossing with the infinite line counts only if it lies on the segment within
                // twice Tolerance.Distance. Otherwise the out point is reset.
                if (LineSeg2DUtils.IsPointOnLseg2(fpfptIntersect, fpfpt1, fpfpt2, Tolerance.Distance * 2))
					bInter = true;
				else
					fpfptIntersect = new Point2D();
			}
			return bInter;
		}

        public static Point2D IntersectLsegLseg(Point2D fpfpt1, Point2D fpfpt2, Point2D fpfpt3, Point2D fpfpt4)
        {
            Point2D fpfptIntersect = new Point2D();
            IntersectLsegLseg(out fpfptIntersect, fpfpt1, fpfpt2, fpfpt3, fpfpt4);
            return fpfptIntersect;
        }

		public static bool IntersectLsegLseg(out Point2D pfptIntersect, Point2D fpfpt1, Point2D fpfpt2, Point2D fpfpt3, Point2D fpfpt4)
		{
			pfptIntersect = new Point2D();
			Line fLn1;
			Line fLn2;
			int iGood1 = Lines.iCalcLinePointPoint2( out fLn1, fpfpt1, fpfpt2 );
			int iGood2 = Lines.iCalcLinePointPoint2( out fLn2, fpfpt3, fpfpt4 );
			// iCalcLinePointPoint2 must report a positive value for both point pairs before the
			// lines are intersected.
			if ( iGood1 > 0 && iGood2 > 0 )
			{
				if ( IntersectLines( out pfptIntersect, fLn1, fLn2 ) )
				{
					// The crossing must lie on both segments within Tolerance.Distance.
					// bIntersectLsegLseg2 below does the same test with a tolerance supplied by
					// the caller.
					if ( LineSeg2DUtils.IsPointOnLseg( pfptIntersect, fpfpt1, fpfpt2, Tolerance.Distance ) &&
						LineSeg2DUtils.IsPointOnLseg( pfptIntersect, fpfpt3, fpfpt4, Tolerance.Distance ) )
					{
						return true;
					}
					pfptIntersect = new Point2D();
				}
			}
			return false;
		}

        public static bool bIntersectLsegLseg2(out Point2D pfptIntersect, Point2D fpfpt1, Point2D fpfpt2, Point2D fpfpt3, Point2D fpfpt4, float fTol)
        {
            pfptIntersect = new Point2D();
            Line fLn1;
            Line fLn2;
            int iGood1 = Lines.iCalcLinePointPoint2(out fLn1, fpfpt1, fpfpt2);
            int iGood2 = Lines.iCalcLinePointPoint2(out fLn2, fpfpt3, fpfpt4);
            if (iGood1 > 0 && iGood2 > 0)
            {
                if (IntersectLines(out pfptIntersect, fLn1, fLn2))
                {
                    if (LineSeg2DUtils.IsPointOnLseg(pfptIntersect, fpfpt1, fpfpt2, fTol) &&
                        LineSeg2DUtils.IsPointOnLseg(pfptIntersect, fpfpt3, fpfpt4, fTol))
                    {
                        return true;
                    }
                    pfptIntersect = new Point2D();
                }
            }
            return false;
        }

		public static Point2D CalcMidpoint(Point2D Point1, Point2D Point2)
		{
			// The coordinates are averaged into a new point, so neither argument is changed.
			Point2D point = new Point2D( Point1.X, Point1.Y );
			
			point.X += Point2.X;
			point.Y += Point2.Y;

			point.X /= 2;
			point.Y /= 2;

			return point;
		}

		public static Point2D? ProjectPoint(this Line projLine, Point2D point, float offset = 0F)
		{
			Point2D? projPoint = null;

			if ( ( projLine != null ) && ( (object)point != null ) )
			{
				// The projection is the foot of the perpendicular from point to projLine. The
				// result is null if projLine is null or the two lines report no intersection.
				Line perpLine = Lines.CalcLinePerpPoint( projLine, point, 0F );
				projPoint = Point2DUtils.IntersectLines( perpLine, projLine );
			}

			return projPoint;
		}

		public static bool IsPointBetweenPoints(Point2D point, Point2D p1, Point2D p2, float fTol)
		{
			// A point within fTol of either endpoint on both axes counts as between, before any
			// line is built.
			if ( Math.Abs( point.x - p1.X ) < fTol && Math.Abs( point.y - p1.Y ) < fTol )
				return true;
			if ( Math.Abs( point.x - p2.X ) < fTol && Math.Abs( point.y - p2.Y ) < fTol )
				return true;
			Line TheLine;
			Lines.iCalcLinePointPoint( out TheLine, p1, p2, 0.0f );
			Line ln1;
			Line ln2;
			// The perpendiculars at p1 and p2 bound a strip across the segment. The point is
			// tested only against that strip, so its distance from the segment itself is not
			// checked.
			Lines.CalcLinePerpPoint( out ln1, TheLine, p1, 0.0f );
			Lines.CalcLinePerpPoint( out ln2, TheLine, p2, 0.0f );

			return IsPointBetweenLines( point, ln1, ln2 );
		}

		public static bool IsPointBetweenLines(Point2D point, Line ln1, Line ln2)
		{
			bool rval = false;
			// If either line is null, the result is false.
			if ( ( ln1 != null ) && ( ln2 != null ) )
			{
				// Putting the point into both line equations gives values of opposite sign between
				// the lines, so a product at or below SmallDistance counts as between. With lines
				// x = 0 and x = 2 (C = 0 and -2), x = 1 gives 1 * -1 = -1, which is true, and x =
				// 3 gives 3 * 1 = 3, which is false. The sign test relies on both lines having
				// their coefficients oriented the same way.
				if ( ( ln1.A * point.x + ln1.B * point.y + ln1.C ) * ( ln2.A * point.x + ln2.B * point.y + ln2.C ) <= Tolerance.SmallDistance )
					rval = true;
			}
			return rval;
		}

		public static Point2D CrossPnt(Line ln1, Line ln2)
		{
			Point2D point = new Point2D();
			if ( ( ln1 != null ) && ( ln2 != null ) )
			{
				// This is the same Cramer solution as IntersectLines. Parallel or null lines
				// return a default Point2D instead of a flag, and the parallel test uses
				// Tolerance.IsNearZero.
				float fDivisor = ln1.A * ln2.B - ln2.A * ln1.B;
				if ( !Tolerance.IsNearZero( fDivisor ) )
				{
					point = new Point2D( (ln1.B * ln2.C - ln2.B * ln1.C) / fDivisor,
						(ln1.C * ln2.A - ln2.C * ln1.A) / fDivisor );
				}
			}
			return point;
		}

		public static void ArrangePoints(ref Point2D fpt1, ref Point2D fpt2)
		{
			Point2D fptTemp;
			// The pair is ordered by x, then by y when the x values are exactly equal, so fpt1
			// ends up as the lower-left point. For example, (2,1),(1,5) becomes (1,5),(2,1).
			if ( fpt1.x > fpt2.x )
			{
				fptTemp = fpt2;
				fpt2 = fpt1;
				fpt1 = fptTemp;
			}
			if ( fpt1.x == fpt2.x )
			{
				if ( fpt1.y > fpt2.y )
				{
					fptTemp = fpt2;
					fpt2 = fpt1;
					fpt1 = fptTemp;
				}
			}
		}

		public static bool IsPointInRectangle(Point2D Point, Rect2D Rectangle)
		{
			// All comparisons are strict, so points on an edge are outside. bottom must be below
			// top for any point to be inside.
			return ( ( Point.X > Rectangle.left ) && ( Point.X < Rectangle.right ) && ( Point.Y > Rectangle.bottom ) && ( Point.Y < Rectangle.top ) );
		}

		public static void Set(ref Point2D point, float x, float y)
		{
			point.X = x;
			point.Y = y;
		}

		public static Point2D Subtract(Point2D point, Vector2D rhs)
		{
			point.X -= rhs.X;
			point.Y -= rhs.Y;

			return point;
		}

		public static Vector2D Subtract(Point2D point1, Point2D point2)
		{
			return new Vector2D(point1.X - point2.X, point1.Y - point2.Y);
		}

		public static Point2D Add(Point2D point, Vector2D rhs)
		{
			point.X += rhs.X;
			point.Y += rhs.Y;

			return point;
		}

		public static float DistanceTo(Point2D point1, Point2D point2)
		{
			return (float)(point1 - point2).Length;
		}

		public static bool AreNotEqual(Point2D lhs, Point2D rhs)
		{
			return !AreEqual( lhs, rhs );
		}

		public static bool AreEqual(Point2D lhs, Point2D rhs)
		{
			// Two points are equal when Vector2DUtils.IsZeroLength accepts their difference
			// vector.
			return Vector2DUtils.IsZeroLength( lhs - rhs );
		}

		public static bool ProjectToProfile(Point2D Point2D, Point3D[] profile, out Point3D Point3D)
		{
			// profile must be non-null and non-empty. Its first and last points define the plan
			// chord used as the projection limits.
			if (profile == null)
				throw new ArgumentNullException("profile");

			bool projected = false;

			// The Point3D values are cast to Point2D so the test works in plan.
			LineSeg2D limits = new LineSeg2D( (Point2D)profile[0], (Point2D)profile[profile.Length - 1] );

			Point2D closest = LinearEntity2DUtils.ClosestPointTo( limits, Point2D );
			// The point is accepted if it lies on the chord, or if the line from its closest chord
			// point to it is perpendicular to the chord. Otherwise the out value is default and
			// false is returned.
			if ( Tolerance.IsNearZero( (double)LinearEntity2DUtils.DistanceTo( limits, Point2D ) ) || 
				 LinearEntity2DUtils.IsPerpendicularTo( limits, new LineSeg2D(closest, Point2D) ) )
			{
				// The closest plan point must fall on some profile segment. If none is found, the
				// call throws instead of returning false.
				LineSeg3D profileSegment = SegmentAtPoint( closest, profile );

				if (profileSegment == null)
					throw new System.InvalidOperationException( Resource.CantProjectProfile );

				LineSeg2D profileSegment2D = new LineSeg2D( profileSegment );
				float z0 = profileSegment.Start.Z;
				float dz = profileSegment.End.Z - z0;
				// Height is interpolated linearly by plan distance from the segment start. For
				// (0,0,10)-(4,0,18) and closest point (1,0), l0 = 4, l = 1 and dz = 8, so z = 10 +
				// 1/4*8 = 12. At the segment start, l is near zero and z stays z0.
				float l0 = profileSegment2D.Length;
				float l = Point2DUtils.DistanceTo( profileSegment2D.Start, closest );
				float ldz = 0.0f;
				if ( !Tolerance.IsNearZero( (double)l ) )
					ldz = l / l0 * dz;
				float zz = z0 + ldz;
				Point3D = new Point3D( closest.X, closest.Y, zz ); 
				projected = true;
			}
			else
			{
				Point3D = default(Point3D);
				projected = false;
			}

			return projected;
		}

        internal static LineSeg3D SegmentAtPoint(Point2D point, Point3D[] profile)
        {
            LineSeg3D profileSegment = null;

            if ( profile == null )
                throw new ArgumentNullException( "profile" );

            LineSeg2D current = null;

            // Returns the first segment in profile order that has non-zero plan length and
            // contains the point in plan. It returns null when no segment does or when the profile
            // has fewer than two points. Skipping zero-length spans keeps l0 non-zero in
            // ProjectToProfile.
            for ( int i = 0; i < profile.Length - 1; ++i )
            {
                current = new LineSeg2D( (Point2D)profile[i], (Point2D)profile[i + 1] );
                if ( !Tolerance.IsNearZero( (double)current.Length ) && LineSeg2DUtils.IsOn( current, point ) )
                {
                    profileSegment = new LineSeg3D( profile[i], profile[i + 1] );
                    break;
                }
            }

            return profileSegment;
        }
	}
}
