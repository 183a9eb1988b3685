using System;
using System.Diagnostics;
using System.Collections;
using LormeNix.Interfaces;
using LormeNix.Foundation.Units;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
namespace LormeNix.ProductionShared.Geometry
{

[DebuggerDisplay("({StartPoint}, {EndPoint})")]
	public partial class LineSeg
	{
		public enum Direction
		{
			LeftBelowToRightAbove,
			RightAboveToLeftBelow,

			// Other names for the two directions, as other callers spell them: RightToLeft
			// starts at the smaller X, LeftToRight at the larger.
			RightToLeft = LeftBelowToRightAbove,

			// The CDT writer's names: Left (and StartThenEnd) starts at the smaller X, Right at the larger.
			Left = LeftBelowToRightAbove,
			Right = RightAboveToLeftBelow,

			// The winding asked of an outline's points, as the wall transform takes it.
			Clockwise,
			CounterClockwise
		}

		[NonSerialized]
		private bool assertOnMods = false;

		[NonSerialized]
		private FPoint[] ptLineSeg = new FPoint[2];

		/// <summary>
		/// Used as a distance tolerance by the end tests in Intersect, PointOn, FindBearing, Shift
		/// and SetDirection.
		/// </summary>
		internal float InternalTolerance;

		public FPoint ConstrainPoint(FPoint point, bool toSegment)
		{
			LineEq laThisLine = new LineEq(this);
			// The projection is onto the infinite line. Only when toSegment is set is it pulled
			// back to the nearer end.
			FPoint laClosestPoint = laThisLine.Project(point);
			if (toSegment && !this.PointOn(laClosestPoint))
			{
				// When the projected point is equally far from both ends, end 0 is chosen.
				if (laClosestPoint.DistanceSq(this[0]) > laClosestPoint.DistanceSq(this[1])) 
				{						
					laClosestPoint = this[1];					
				}
				else
				{
					laClosestPoint = this[0];
				}
			}

			return laClosestPoint;
		}

		/// <summary>
		/// With Conditional("DEBUG"), calls to these methods and their argument evaluation are
		/// removed from non-DEBUG builds.
		/// </summary>
		[Conditional("DEBUG")]
		public void AssertOnModificationsToInstance()
		{
		}

		[Conditional("DEBUG")]
		public void AssertOnModificationsToInstance(bool value)
		{
			assertOnMods = value;
		}
		/// <summary>
		/// Returns the Point at index 0 of the Linesegment
		/// </summary>
		public FPoint StartPoint 
		{
			[DebuggerStepThrough]
			get
			{
				return this[0];
			}
		}

		/// <summary>
		/// Returns the Point at index 1 of the Linesegment
		/// </summary>
		public FPoint EndPoint 
		{
			[DebuggerStepThrough]
			get
			{
				return this[1];
			}
		}

		public FPoint LineDirection
		{
			get
			{
				FPoint direction = this.EndPoint - this.StartPoint;
				// A zero-length segment returns the zero vector rather than a unit vector.
				if (!direction.IsZeroVector())
				{
					direction = direction.NormalizedVector();
				}

				return direction;
			}
		}

		/// <summary>
		/// This constructor creates a new LineSeg with the x and y coordinates
		/// of Point 0 and 1 set to zero.
		/// </summary>
		public LineSeg() : this(new FPoint(0, 0), new FPoint(0, 0), 0.0001f)
		{
		}

		public LineSeg(float ax, float ay, float bx, float by, float aTol)
		{
			this.InternalTolerance = aTol;
			ptLineSeg[0] = new FPoint(ax, ay);
			ptLineSeg[1] = new FPoint(bx, by);
		}

		/// <summary>
		/// This constructor creates a new instance using the specified points.
		/// </summary>
		/// <param name="point1">The first point that makes up the LineSeg.</param>
		/// <param name="point2">The second point that makes up the LineSeg.</param>
		public LineSeg(FPoint point1, FPoint point2) : this(point1, point2, 0.0001f)
		{
		}

		/// <summary>
		/// This constructor creates a new instance using the specified points.
		/// </summary>
		/// <param name="point1">The first point that makes up the LineSeg.</param>
		/// <param name="point2">The second point that makes up the LineSeg.</param>
		/// <param name="aTol">The slope tolerance of this seg.</param>
		public LineSeg(FPoint point1, FPoint point2, float aTol)
		{
			this.InternalTolerance = aTol;
			ptLineSeg[0] = point1;
			ptLineSeg[1] = point2;
		}
        /// <summary>
        /// Copy constructor for a LineSeg.
        /// </summary>
        /// <param name="src">LineSeg to be copied.</param>
        public LineSeg(LineSeg src) : this(src[0], src[1], src.InternalTolerance)
		{
        }
        /// <summary>
        /// Computes the angle the current segment makes with the horizontal.  This is calculated positive 
        /// from the horizontal measuring in the counter clockwise direction.
        /// </summary>
        /// <returns>The angle from the segment to the horizontal.</returns>
        public float FindAngleToHorizontal()
		{
			float lfResult;
			// The result is not normalised to [0, 2*pi). Right-pointing vectors give (-pi/2,
			// pi/2), left-pointing ones (pi/2, 3*pi/2), and a zero vector gives 0.
			FPoint laVector = ptLineSeg[1] - ptLineSeg[0];
			
			if (System.Math.Abs(laVector.X) <= InternalTolerance)
			{
				if (System.Math.Abs(laVector.Y) <= InternalTolerance)
				{
					lfResult = 0;
				}
				else if (laVector.Y > InternalTolerance)
				{
					lfResult = (float) (System.Math.PI/2);
				}
				else
				{
					lfResult = (float)(3 * System.Math.PI/2);
				}
			}
			else if (laVector.X > 0)
			{
				lfResult = (float) System.Math.Atan(laVector.Y/laVector.X);
			}
			else
			{
				lfResult = (float) (System.Math.PI + System.Math.Atan(laVector.Y/laVector.X));
			}

			return lfResult;
		}

		public FPoint MidPoint
		{
			get
			{
				return new FPoint((this[0].X + this[1].X) / 2, (this[0].Y + this[1].Y) / 2);
			}
		}

		public float FindAngleToHorizontal(float lowLimit)
		{
			float angle = FindAngleToHorizontal();

			// The angle is folded by pi into (lowLimit, lowLimit + pi], with 1e-5 slack, so the
			// segment direction is ignored. Example: lowLimit 0 turns -pi/4 into 3*pi/4.
			while (angle + 1e-05f <= lowLimit)
			{
				angle += (float) Math.PI;
			}
			while (angle - 1e-05f > lowLimit + Math.PI)
			{
				angle -= (float) Math.PI;
			}

			return angle;
		}

		/// <summary>
		/// Computes the angle the current segment makes with a specified segment.  This is calculated positive 
		/// Always returns the Acute angle
		/// </summary>
		/// <param name="segRef">The LineSeg to compute the angle against.</param>
		/// <returns>The angle between the current segment and the specified segment.</returns>
		public float FindAngleToLine(LineSeg segRef)
		{
			return FindAngleToLine(segRef, true);
		}
		public float FindAngleToLine(LineSeg segRef, bool acute)
		{
			float laAngle = 0;
			float laSegAngle = this.FindAngleToHorizontal();
			float laRefSegAngle = segRef.FindAngleToHorizontal();

			// The difference is first folded into [0, pi]. Acute mode then reflects values above
			// pi/2 to pi - angle, and obtuse mode reflects values below pi/2, each with
			// Tolerance.Angle slack. Example: 30 and 150 degrees give 60 acute and 120 obtuse.
			laAngle = laSegAngle - laRefSegAngle;
			float lfModTheta = (float)Math.PI;
			while (laAngle < 0)
			{
				laAngle += lfModTheta;
			}

			while (laAngle > lfModTheta)
			{
				laAngle -= lfModTheta;
			}
			if ((acute && (laAngle - Tolerance.Angle > lfModTheta / 2)) || (!acute && (laAngle + Tolerance.Angle < lfModTheta / 2)))
			{
				laAngle = lfModTheta - laAngle;
			}


			return laAngle;
		}

		/// <summary>
		/// Determines the angle the segement makes with the horizontal. This
		/// function rotates the segment so that it passes through the starting
		/// point of the segment.   The rotation is about the first point.  CCW rotation is positive.
		/// </summary>
		/// <returns>Angle of wrt horizontal</returns>
		public float FindPerpAngleToHorizontal()
		{
			LineEq laLineEq = new LineEq(this);
			LineEq laPerp = new LineEq(laLineEq.Perpendicular(ptLineSeg[0]));
			return laPerp.FindAngleToHorizontal();
		}

		/// <summary>
		/// Finds the angle the segment makes with the horizontal in the
		/// direction from Point 0 to Point 1.
		/// </summary>
		/// <returns>The angle that the segment's Bearing makes with respect to the horizontal.</returns>
		public float FindBearing()
		{
			return this.FindBearing(false);
		}

		/// <summary>
		/// Finds the angle the segment makes with the horizontal in the
		/// direction from Point 0 to Point 1 or Point 1 to Point 0, depending
		/// on the value of aboutEnd2.
		/// </summary>
		/// <param name="aboutEnd2">
		/// Specifies whether to use Point 1 or Point 0 as the start of the segment when determining the angle.
		/// </param>
		/// <returns>The angle between the segment's bearing and the horizontal.</returns>
		public float FindBearing(bool aboutEnd2)
		{
			FPoint a, b;
			if(aboutEnd2)
			{
				a = ptLineSeg[1];
				b = ptLineSeg[0];
			}
			else
			{
				a = ptLineSeg[0];
				b = ptLineSeg[1];
			}
			FPoint laVector = b - a;
			float angle;

			// Near-axis vectors are snapped to exact multiples of pi/2 so that float noise cannot
			// push a bearing across 0 or 2*pi.
			if(Math.Abs(laVector.X) <= InternalTolerance)
			{
				if(Math.Abs(laVector.Y) <= InternalTolerance)
				{
					angle = 0;
				}
				else if(laVector.Y > InternalTolerance)
				{
					angle = (float) Math.PI/2;
				}
				else
				{
					angle = (float) (3*Math.PI/2);
				}
			}
			else if(Math.Abs(laVector.Y) <= InternalTolerance)
			{
				if(laVector.X > InternalTolerance)
				{
					angle = 0;
				}
				else
				{
					angle = (float) Math.PI;
				}
			}
			else
			{
				angle = (float) Math.Atan(laVector.Y/laVector.X);
				// Here |X| exceeds the tolerance, so X < InternalTolerance means X is negative.
				// Both branches add pi to move atan into the left half-plane.
				if(laVector.X < InternalTolerance && laVector.Y < InternalTolerance)
				{
					angle += (float)Math.PI;
				}
				else if(laVector.X < InternalTolerance && laVector.Y > InternalTolerance)
				{
					angle += (float)Math.PI;
				}
				// The result is normalised to [0, 2*pi). Example: (1,-1) gives -pi/4 + 2*pi =
				// 7*pi/4, and (-1,-1) gives 5*pi/4.
				if(angle < 0)
				{
					angle += (float)(2*Math.PI);
				}
			}
			return angle;
		}
		/// <summary>
		/// Computes a point that is a given number of parallel to this segment, and a given distance from one end.
		/// </summary>
		/// <param name="dist">the distance from the end point</param>
		/// <param name="end">the index (0 or 1) of the end to measure from</param>
		/// <returns>the new point</returns>
		public FPoint FindPointDistFromEnd(float dist, int end)
		{
			return FindPointDistFromEnd(dist, end, ptLineSeg[end]);
		}

		/// <summary>
		/// Computes a point that is a given number of parallel to this segment, and a given distance from the specified end point. Point has to be one of its ends.
		/// </summary>
		/// <param name="dist">the distance from the end point</param>
		/// <param name="end">the index (0 or 1) of the end to measure from</param>
		/// <param name="selectedPoint">the end point</param>
		/// <returns>the new point</returns>
		public FPoint FindPointDistFromEnd(float dist, int end, FPoint selectedPoint)
		{
			// Example: (0,0)-(10,0) with dist 3 and end 1 gives (7,0).
			float fDx = this[1].X - this[0].X;
			float fDy = this[1].Y - this[0].Y;

			float laMag = (float)System.Math.Sqrt(fDx*fDx+fDy*fDy);

			// The sign comes from end, not from selectedPoint, so a positive dist always moves
			// toward the opposite end. A zero-length segment returns selectedPoint unchanged.
			float fMult = (laMag==0)?0:((end==0)?(dist/laMag):(-dist/laMag));

			fDx *= fMult;
			fDy *= fMult;

			return new FPoint(selectedPoint.X+fDx,selectedPoint.Y+fDy);

		}

        /// <summary>
        /// Computes a point that is a given proportion from an end, moving towards
        /// the other end.
        /// </summary>
        /// <param name="prop">The proportion from the end to travel.</param>
        /// <returns>The new point.</returns>
        public FPoint FindPointProportionFromEnd(float prop)
		{
			return FindPointProportionFromEnd(prop,0);
		}
        /// <summary>
        /// Computes a point that is a given proportion from a specified end, 
        /// moving towards the other end.
        /// </summary>
        /// <param name="prop">The proportion from the end to travel.</param>
        /// <param name="end">
        /// The end moving from. 0 will create the new point based on a proportion of the
        /// distance from Point 0 to Point 1, any other value will create a new point based on the distance 
        /// between Point 1 and Point 0.
        /// </param>
        /// <returns>The new point.</returns>
        public FPoint FindPointProportionFromEnd(float prop, int end)
		{
			FPoint point;

			// prop is not clamped, so values outside [0, 1] land beyond the ends. Example:
			// (0,0)-(8,4) with prop 0.25 from end 1 gives (6,3).
			float ldX = (this[1].X - this[0].X)*prop;
			float ldY = (this[1].Y - this[0].Y)*prop;
			
			if(end == 0)
			{
				point = new FPoint(ptLineSeg[0].X + ldX, ptLineSeg[0].Y + ldY);
			}
			else
			{
				point = new FPoint(ptLineSeg[1].X - ldX, ptLineSeg[1].Y - ldY);
			}
			return point;
		}

        /// <summary>
        /// Computes if the point is on the current segment.
        /// </summary>
        /// <param name="pt">The point.</param>
        /// <returns>True if pt lies on the current segment.</returns>
        public bool PointOn(FPoint pt)
		{
			// The larger of the two tolerances wins, so a tiny InternalTolerance never tightens
			// the test below Tolerance.Distance.
			float tolerance = Math.Max(InternalTolerance, Tolerance.Distance);
			return this.PointOn(pt, tolerance);
		}

		public static bool PointOn(FPoint seg0, FPoint seg1, FPoint pt)
		{
			return PointOn(seg0, seg1, pt, Tolerance.Distance);
		}

        /// <summary>
        /// Computes if the point is on the current segment.
        /// </summary>
        /// <param name="pt">The point.</param>
        /// <param name="useTolerance">Indicates whether the tolerance set for 
        ///	this line segment should be used.</param>
        /// <returns>Entry exists if pt lies on the current segment.</returns>
        public bool PointOn(FPoint pt, bool useTolerance)
		{
			if(useTolerance)
			{
				// The threshold tol^2 + tol allows a distance of about sqrt(tol). With tol 0.0001
				// that is a limit near 0.01.
				return ( this.DistanceSq(pt) < InternalTolerance*InternalTolerance+InternalTolerance );
			}
			else
			{
				return this.PointOn(pt, InternalTolerance);
			}
		}
		
		public bool PointOn(FPoint pt, float t)
		{
			// Strict comparison: a point exactly t away is not on the segment.
			return ( this.DistanceSq(pt) < t*t);
		}

		public static bool PointOn(FPoint seg0, FPoint seg1, FPoint pt, float t)
		{
			return DistanceSq(seg0, seg1, pt) < t*t;
		}
		
		/// <summary>
		/// Provided a LineSeg, this method aligns the current segment such that its start
		/// and end points project perpendicularly onto the passed segment.  This is useful
		/// for aligning segments so that they increase in the same direction so that an Angle
		/// greater than Pi cannot be determined.
		/// </summary>
		/// <param name="other">The segment this segment must be aligned with.</param>
		public void AlignTo(LineSeg other)
		{
			// Both ends are replaced by their feet on the other segment's infinite line, so this
			// segment becomes collinear with other.
			ptLineSeg[0] = other.PerpPoint(ptLineSeg[0]);
			ptLineSeg[1] = other.PerpPoint(ptLineSeg[1]);
		}

		/// <summary>
		/// Computes the projection of a point onto the current segment.
		/// </summary>
		/// <param name="pt">The point.</param>
		/// <returns>The projection of pt onto the current segment.</returns>
		public FPoint PerpPoint(FPoint pt)
		{
			LineEq laLineEq = new LineEq(this);
			return laLineEq.Project(pt);
		}

		/// <summary>
		/// Computes a parallel segment a specified distance from the current segment.
		/// </summary>
		/// <param name="dist"> Distance from current segment to the new parallel segment.</param>
		/// <returns></returns>
		public LineSeg ParallelDis(float dist)
		{
			LineEq laLineEq = new LineEq(ptLineSeg[0], ptLineSeg[1]);
			laLineEq = laLineEq.ParallelDis(dist);
			// The new ends are the feet of the original ends on the offset line, so the result
			// keeps the original extent.
			LineEq laLineEqPoint0 = laLineEq.Perpendicular(ptLineSeg[0]);
			LineEq laLineEqPoint1 = laLineEq.Perpendicular(ptLineSeg[1]);
			LineSeg laNewSeg = new LineSeg(
				laLineEq.Intersect(laLineEqPoint0)
				,laLineEq.Intersect(laLineEqPoint1),
				InternalTolerance);
			return laNewSeg;
		}

		/// <summary>
		/// Computes a parallel segment a specified distance from the current segment.
		/// </summary>
		/// <param name="dist">
		/// Distance from current segment to the new parallel segment.  If positive the new segment is on the right
		/// If negative the new segment is on the left.
		/// </param>
		/// <returns></returns>
		public LineSeg ParallelVectorDis(float dist)
		{
			LineEq laLineEq = new LineEq(ptLineSeg[0], ptLineSeg[1]);
			laLineEq = laLineEq.ParallelVectorDis(dist);
			LineEq laLineEqPoint0 = laLineEq.Perpendicular(ptLineSeg[0]);
			LineEq laLineEqPoint1 = laLineEq.Perpendicular(ptLineSeg[1]);
			// Unlike ParallelDis, the result takes Tolerance.Distance rather than
			// InternalTolerance.
			LineSeg laNewSeg = new LineSeg(
				laLineEq.Intersect(laLineEqPoint0)
				,laLineEq.Intersect(laLineEqPoint1),
				Tolerance.Distance);
			return laNewSeg;
		}

		/// <summary>
		/// Computes a parallel segment a that passes through the given point.
		/// </summary>
		/// <param name="point">The point which the new segment will intersect</param>
		/// <returns></returns>
		public LineSeg ParallelPoint(FPoint point)
		{
			LineEq laLineEq1 = new LineEq(this);
			LineEq laLineEq2 = laLineEq1.ParallelPoint(point);
			return laLineEq2.Project(this);
		}

		/// <summary>
		/// Method for calculating the signed change of direction to go from the current line segment to the given
		/// segment.  A signed value representing the angle of one segment with rergards to the another.
		/// </summary>
		/// <param name="lineSeg">The LineSeg that we are angling to.</param>
		/// <param name="isValidLineSeg">Out parameter indicating whether this was a valid segment on which an angle could be computed.</param>
		/// <returns>The angle in radians between the two segments.</returns>
		public double Angle(LineSeg lineSeg, out bool isValidLineSeg)
		{
			// The dx and dy names are swapped, but the arithmetic is consistent. u = this end
			// minus this start, and w = lineSeg start minus lineSeg end, so lineSeg is taken
			// reversed.
			double dy = ptLineSeg[1].X - ptLineSeg[0].X;
			double dx = ptLineSeg[1].Y - ptLineSeg[0].Y;

			double dy2 = lineSeg.ptLineSeg[0].X - lineSeg.ptLineSeg[1].X;
			double dx2 = lineSeg.ptLineSeg[0].Y - lineSeg.ptLineSeg[1].Y;

			double dp = dy * dy2 + dx * dx2;

			double lfSinangle = dy * dx2 - dx * dy2;

			// Dot and cross are both exactly zero only when one vector has zero length. The result
			// is then 0 with isValidLineSeg false, and IsParallel and AngleBetweenSegments read
			// that 0 as an angle.
			if ((dp == 0) && (lfSinangle == 0))
			{
				isValidLineSeg = false;

				// Return zero as a dummy value because the isValidLineSeg
				// is being returned in the out parameter.
				return 0;
			}

			isValidLineSeg = true;

			// atan2(u x w, u . w) is the signed angle from u to w, in (-pi, pi].
			return System.Math.Atan2(lfSinangle, dp);
		}
		/// <summary>
		/// Determines if the specified LineSeg is perpendicular to the current seg.
		/// The LineSegs must intersect.
		/// </summary>
		/// <param name="lineSeg">The LineSeg to perform the test on.</param>
		/// <returns></returns>
		public bool IsPerpendicular(LineSeg lineSeg)
		{
			return IsPerpendicular(lineSeg, 0.0001f);
		}

		/// <summary>
		/// Computes the line on which the perpendicular on an lineSeg 
		/// passing through a given point.
		/// </summary>
		/// <param name="point">The given point.</param>
		/// <returns></returns>
		public LineEq Perpendicular(FPoint point)
		{

			// The normal coefficients come from the segment direction, so the returned line is
			// perpendicular to the segment.
			float A = (ptLineSeg[0].X - ptLineSeg[1].X);
			float B = (ptLineSeg[1].Y - ptLineSeg[0].Y);
			float C = -(-A * point.X + B * point.Y);

			return new LineEq(-A, B, C);
			}

		/// <summary>
		/// Determines if the specified LineSeg is perpendicular to the current seg.
		/// </summary>
		/// <param name="lineSeg">The LineSeg to perform the test on.</param>
		/// <param name="tol">The tolerance to use in the comparison.</param>
		/// <returns></returns>
		public bool IsPerpendicular(LineSeg lineSeg, float tol)
		{
			bool isValidLineSeg;
			double dAngle = Angle(lineSeg, out isValidLineSeg);
			// The validity flag is ignored. A degenerate pair gives angle 0, which is never within
			// tol of pi/2.
			return Math.Abs(Math.Abs(dAngle)- Math.PI/2) < tol;

		}

		/// <summary>
		/// Determines if the specified LineSeg is parallel to the current seg.
		/// </summary>
		/// <param name="lineSeg">The LineSen to perform the test on.</param>
		/// <returns></returns>
		public bool IsParallel(LineSeg lineSeg)
		{
			return IsParallel(lineSeg, Tolerance.Angle);
		}

		public bool IsParallel(LineSeg lineSeg, float tol)
		{
			bool isValidLineSeg;
			double lineSegAngle = Angle(lineSeg, out isValidLineSeg);
			// Both near 0 and near pi count, so segments running in opposite directions are
			// parallel. A zero-length segment makes Angle return 0 and therefore passes.
			return Math.Abs(lineSegAngle)<tol || Math.PI - Math.Abs(lineSegAngle)<tol; 
		}

        /// <summary>
        /// Calculates the intesection of the current segment with another specified segment.  Zero length lines will not intersect, while 
        /// a non-zero length line will intersect a zero length line when the current segment contains the zero length line.
        /// </summary>
        /// <param name="lineSeg">The segment to intersect with the current segment.</param>
        /// <param name="pt">The point of intersection to be returned by the method.</param>
        /// <returns>Entry indicates whether and intersection occurs.</returns>
        public bool Intersect(LineSeg lineSeg, out FPoint pt)
		{
			return Intersect(lineSeg, out pt, true);
		}
        /// <summary>
        /// Calculates the intersection of the current segment with another specified segment.  Zero length lines will not intersect, while 
        /// a non-zero length line will intersect a zero length line when the current segment contains the zero length line.
        /// </summary>
        /// <param name="lineSeg">The segment to intersect with the current segment.</param>
        /// <param name="pt">The point of intersection to be returned by the method.</param>
        /// <param name="doNotAcceptEndPoints">
        /// Specifies if a valid intersection requires X and Y to not be endpoints of one of the LineSegs if they equate 
        /// within the tolerance held by the LineSegs.
        /// </param>
        /// <returns>Entry indicates whether and intersection occurs.</returns>
        public bool IntersectOld(LineSeg lineSeg, out FPoint pt, bool doNotAcceptEndPoints)
		{
			LineEq	laThisLine = new LineEq(this);
			LineEq	laOtherLine = new LineEq(lineSeg);

			if(!laThisLine.Intersect(laOtherLine,out pt))
			{
				return false;
			}
			if(this.PointOn(pt) && lineSeg.PointOn(pt))
			{
				if(doNotAcceptEndPoints)
				{
					// End points are matched per axis within InternalTolerance, a box test rather
					// than a distance test.
					if (
						((Math.Abs(lineSeg.ptLineSeg[0].X - pt.X) < InternalTolerance && Math.Abs(lineSeg.ptLineSeg[0].Y - pt.Y) < InternalTolerance) ||
						(Math.Abs(lineSeg.ptLineSeg[1].X - pt.X) < InternalTolerance && Math.Abs(lineSeg.ptLineSeg[1].Y - pt.Y) < InternalTolerance)) ||
						((Math.Abs(ptLineSeg[0].X - pt.X) < InternalTolerance && Math.Abs(ptLineSeg[0].Y - pt.Y) < InternalTolerance) ||
						(Math.Abs(ptLineSeg[1].X - pt.X) < InternalTolerance && Math.Abs(ptLineSeg[1].Y - pt.Y) < InternalTolerance))
						)
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}
        /// <summary>
        /// Calculates the intersection of the current segment with another specified segment.  Zero length lines will not intersect, while 
        /// a non-zero length line will intersect a zero length line when the current segment contains the zero length line.
        /// </summary>
        /// <param name="lineSeg">The segment to intersect with the current segment.</param>
        /// <param name="pt">The point of intersection to be returned by the method.</param>
        /// <param name="doNotAcceptEndPoints">
        /// Specifies if a valid intersection requires X and Y to not be endpoints of one of the LineSegs if they equate 
        /// within the tolerance held by the LineSegs.
        /// </param>
        /// <returns>Entry indicates whether and intersection occurs.</returns>
		public bool Intersect(LineSeg lineSeg, out FPoint pt, bool doNotAcceptEndPoints)
		{
			// Any segment shorter than Tolerance.Distance makes this return false, with pt set to
			// a default point. That covers both this one and lineSeg, and it happens before any
			// other test.
			float lfLength0 = Length();
			float lfLength1 = lineSeg.Length();

			if ((Math.Abs(lfLength0) < Tolerance.Distance) || (Math.Abs(lfLength1) < Tolerance.Distance))
			{
				pt = new FPoint();
				return false;
			}

			float vx0 = ptLineSeg[1].X - ptLineSeg[0].X;
			float vy0 = ptLineSeg[1].Y - ptLineSeg[0].Y;
			float vx1 = lineSeg[1].X - lineSeg[0].X;
			float vy1 = lineSeg[1].Y - lineSeg[0].Y;

			// d is the 2D cross product of the two direction vectors. Dividing it by both lengths
			// gives the sine of the angle between them, so near-parallel pairs, including
			// collinear overlapping ones, report no intersection.
			float d = vy0 * vx1 - vy1 * vx0;
			if (Math.Abs(d)/lfLength0/lfLength1 < Tolerance.Angle)
			{
				pt = new FPoint();
				return false;
			}

			float ax = lineSeg[0].X - ptLineSeg[0].X;
			float ay = lineSeg[0].Y - ptLineSeg[0].Y;

			// Cramer's rule on start0 + t*v0 = start1 + t2*v1. t is the fraction along this
			// segment and t2 the fraction along lineSeg. Example: (0,0)-(10,0) against
			// (5,-5)-(5,5) gives d = -100, t = 0.5, t2 = 0.5 and the point (5,0).
			float t = (vx1 * ay - vy1 * ax) / d;
			float t2 = (vx0 * ay - vy0 * ax) / d;

			// Turning the fractions into distances from each start lets the end tests use
			// InternalTolerance in length units, whatever the segment lengths are.
			float lfPreLength = t * lfLength0;
			float lfPostLength = t2 * lfLength1;

			bool result = true;

			if (doNotAcceptEndPoints)
			{
				// With end points excluded, the crossing must lie more than InternalTolerance
				// inside both segments, so touching or T-junctions at an end return false.
				if ( (lfPreLength < InternalTolerance) || (lfPreLength > lfLength0 - InternalTolerance) || 
				(lfPostLength < InternalTolerance) || (lfPostLength > lfLength1 - InternalTolerance)) 
				{ 
					result = false; 
				}
			}
			else
			{
				// With end points accepted, the crossing may lie up to InternalTolerance beyond
				// either end of either segment.
				if ( (lfPreLength < -InternalTolerance) || (lfPreLength > lfLength0 + InternalTolerance) || 
				(lfPostLength < -InternalTolerance) || (lfPostLength > lfLength1 + InternalTolerance) ) 
				{ 
					result = false; 
				}
			}
			// pt is the crossing of the two infinite lines and is filled in even when the result
			// is false.
			pt = new FPoint(ptLineSeg[0].X + vx0 * t, ptLineSeg[0].Y + vy0 * t);
			return result;
		}

        /// <summary>
        /// Computes the intersection point of the LineSeg with the given LineEq.
        /// </summary>
        /// <param name="eq">The line to be intersected with.</param>
        /// <returns></returns>
        public bool Intersect(LineEq eq)
        {
            FPoint intersectPoint;

            return Intersect(eq, out intersectPoint);
        }
        /// <summary>
        /// Computes the intersection (if there is one) between the current segment and the given equation.
        /// </summary>
        /// <param name="eq">The equation to be intersected with the current segment.</param>
        /// <param name="ptIntersect">The point of intersection to be returned by the method.</param>
        /// <returns>Entry indicates whether the intersection occurred.</returns>
        public bool Intersect(LineEq eq, out FPoint ptIntersect)
		{
			return Intersect(eq, InternalTolerance, out ptIntersect);
		}
		/// <summary>
		/// Intersects a line with a segment, possibly in the ends of the segment.
		/// </summary>
		/// <param name="eq">The line (equation) to intersect with</param>
		/// <param name="allowedDistanceFromEnd">Positive number allows intersections in the ends of the segment.</param>
		/// <param name="ptIntersect">The intersection point.</param>
		/// <returns>Indicates of the line intersects the segment.</returns>
		public bool Intersect(LineEq eq, float allowedDistanceFromEnd, out FPoint ptIntersect)
		{
			// FPoint is a reference type here, and null marks "no crossing found" for the check
			// further down. Callers always receive a non-null point.
			ptIntersect = null;
			FPoint p1, p2;
			// An allowance of exactly zero uses the raw ends. Positive values lengthen the segment
			// at both ends and negative values shorten it.
			if(allowedDistanceFromEnd == 0)
			{
				p1 = this[0];
				p2 = this[1];
			}
			else
			{
                //The equation FindPointDistFromEnd() doesn't work for a dot and will return NaN.
                if (allowedDistanceFromEnd < 0 && this.Length()<= -2*allowedDistanceFromEnd)
                {
                    return false;
                }
				// Find points on the segment slightly outside of the end
				p1 = this.FindPointDistFromEnd(-allowedDistanceFromEnd, 0);
				p2 = this.FindPointDistFromEnd(-allowedDistanceFromEnd, 1);
			}
			float v1 = eq.Evaluate(p1);
			float v2 = eq.Evaluate(p2);
			// A strictly negative product means p1 and p2 lie on opposite sides of the line. An
			// end exactly on the line gives zero and counts as no crossing.
			if(v1*v2 < 0) // The segment and the line should intersect within this extended segment
			{
				// Find the perpendicular line to the segment (ptNew-> p1 and ptNew->p2)
				// First,find the "eqperpSeg" line
				float a = p2.Y - p1.Y;
				float b = p1.X - p2.X;
				float m = (float)Math.Sqrt(a*a + b*b);
				a /= m;
				b /= m;
				float c = -(a*p1.X + b*p1.Y);
				// Then, determine this perpendicular line to the segment
				float angle = a * eq.B - eq.A * b;
				if(Math.Abs(angle) > Tolerance.Angle)
				{
					ptIntersect = new FPoint((b*eq.C - eq.B*c)/angle, (c*eq.A - eq.C*a)/angle);
				}
				else // Line and Segment are parallel
				{
					// Near-parallel fallback: linear interpolation to where Evaluate reaches zero.
					// Example: v1 = 2 and v2 = -6 give relativeDistance 0.75, which is 0.75*p1 +
					// 0.25*p2, a quarter of the way from p1.
					float relativeDistance = Math.Abs(v2/(v1-v2));
					ptIntersect = p1*relativeDistance + p2*(1f - relativeDistance);
				}
			}
			if (ptIntersect == null)
			{
				ptIntersect = new FPoint();
				return false;
			}
			return true;
		}

		public void SetDirection(Direction direction, float tolerance)
		{
			switch(direction)
			{
				case Direction.LeftBelowToRightAbove:
					// The X order decides first. The Y order is used only when the segment is
					// vertical within the tolerance, giving left-to-right, then bottom-to-top.
					if(ptLineSeg[0].X - ptLineSeg[1].X > tolerance)
					{
						this.SwapEnds();
					}
					else if(this.IsVertical(tolerance) && ptLineSeg[0].Y - ptLineSeg[1].Y > tolerance)
					{
						this.SwapEnds();
					}
					break;
				case Direction.RightAboveToLeftBelow:
					if(ptLineSeg[1].X - ptLineSeg[0].X > tolerance)
					{
						this.SwapEnds();
					}
					else if(this.IsVertical(tolerance) && ptLineSeg[1].Y - ptLineSeg[0].Y > tolerance)
					{
						this.SwapEnds();
					}
					break;
				default: // Assume no direction changes
					break;
			}
		}
		public void SetDirection(Direction direction)
		{
			this.SetDirection(direction, InternalTolerance);
		}

		public static LineSeg operator+(LineSeg seg, FPoint point)
		{
			// The result gets the default tolerance 0.0001, not the InternalTolerance of seg.
			return new LineSeg(seg.ptLineSeg[0] + point, seg.ptLineSeg[1] + point);
		}

		public static LineSeg operator-(LineSeg seg, FPoint point)
		{
			return new LineSeg(seg.ptLineSeg[0] - point, seg.ptLineSeg[1] - point);
		}

		public override bool Equals(object obj)
		{
			if ( obj == null || GetType() != obj.GetType() )
			{
				return false;
			}
			LineSeg	seg = (LineSeg)obj;
			return (this == seg);
		}

		public override int GetHashCode()
		{
			return (ptLineSeg[0]?.GetHashCode() ?? 0) ^ ((ptLineSeg[1]?.GetHashCode() ?? 0) * 397);
		}

		/// <summary>
		/// This operator handles null pointers.
		/// </summary>
		/// <param name="seg1">The first LineSeg</param>
		/// <param name="seg2">The second LineSeg</param>
		/// <returns>Returns true if the two LineSegs have equivalent start 
		/// and en points.</returns>
		public static bool operator==(LineSeg seg1, LineSeg seg2)
		{
			bool result = false;
			if (Object.ReferenceEquals(seg1, seg2))
			{
				result = true;
			}
			else if (((object)seg1 != null) && ((object)seg2 != null) )
			{
				// The ends are compared in order, so a reversed copy is unequal. EquivalentSegment
				// accepts either order within a tolerance.
				result = ((seg1.ptLineSeg[0] == seg2.ptLineSeg[0]) && (seg1.ptLineSeg[1] == seg2.ptLineSeg[1]));
			}
			return result;
		}

		/// <summary>
		/// This function will examine two segments.  If they are the same segment within
		/// a tolerance but their two ends have been swapped, this function will also return
		/// true.
		/// <para>This differs from the equals method in that the equals method also requires
		/// that the ends be in the same order.</para>
		/// </summary>
		/// <param name="comparisonSeg"></param>
		/// <returns></returns>
		public bool EquivalentSegment(LineSeg comparisonSeg)
		{
			return this.EquivalentSegment(comparisonSeg, FPoint.TolFPoint);
		}
		/// <summary>
		/// This function will examine two segments.  If they are the same segment within
		/// a tolerance but their two ends have been swapped, this function will also return
		/// true.
		/// <para>This differs from the equals method in that the equals method also requires
		/// that the ends be in the same order.</para>
		/// </summary>
		/// <param name="comparisonSeg"></param>
		/// <returns></returns>
		public bool EquivalentSegment(LineSeg comparisonSeg, float tolerance)
		{
			bool result = false;
			// Same order first, then swapped order.
			result = ptLineSeg[0].Equal(comparisonSeg.ptLineSeg[0], tolerance) && ptLineSeg[1].Equal(comparisonSeg.ptLineSeg[1], tolerance);
			if(!result)
			{
				result = ptLineSeg[1].Equal(comparisonSeg.ptLineSeg[0], tolerance) && ptLineSeg[0].Equal(comparisonSeg.ptLineSeg[1], tolerance);
			}
			return result;
		}
		/// <summary>
		/// This operator handles null pointers.
		/// </summary>
		/// <param name="seg1">The first LineSeg</param>
		/// <param name="seg2">The second LineSeg</param>
		/// <returns>Returns true if the two LineSegs do not have equivalent start 
		/// and en points.</returns>
		public static bool operator!=(LineSeg seg1, LineSeg seg2)
		{
			return !(seg1 == seg2);
		}

		public void SwapEnds()
		{
			FPoint tempPoint = ptLineSeg[0];
			ptLineSeg[0]=ptLineSeg[1];
			ptLineSeg[1]=tempPoint;
		}

		public int RelativeSign(FPoint pntRef, FPoint pntTest)
		{
			LineEq laLineEq = new LineEq(this);
			// Sign of the end point against the perpendicular through the start, compared with the
			// sign of pntTest against the perpendicular through pntRef.
			float val = laLineEq.Perpendicular(ptLineSeg[0]).Evaluate(ptLineSeg[1]);

			int sign = 0;
			if (val >0)
			{
				sign = 1;
			}
			if (val < 0)
			{
				sign = -1;
			}
			// pntTest on the perpendicular through pntRef returns 0. A negative value flips the
			// sign.
			double dVal = laLineEq.Perpendicular(pntRef).Evaluate(pntTest);
			if ( dVal == 0)
			{
				sign = 0;
			}
			if ( dVal < 0)
			{
				sign = sign * -1;
			}
			return sign;
		}

		/// <summary>
		/// Computes the length of the LineSeg.
		/// </summary>
		/// <returns>float value of the length of the line.</returns>
		public float Length()
		{
			return ptLineSeg[0].Distance(ptLineSeg[1]);
		}

		/// <summary>
		/// Computes the squared length of the LineSeg.
		/// </summary>
		/// <returns>float value of the squared length of the LineSeg.</returns>
		public float LengthSq()
		{
			return ptLineSeg[0].DistanceSq(ptLineSeg[1]);
		}
		/// <summary>
		/// Computes a point inside the angle formed by this segment and the given segment.
		/// </summary>
		/// <param name="lnseg2"></param>
		/// <returns></returns>
		public FPoint FindPointInside(LineSeg lnseg2)
		{
			FPoint		pIntersection = new FPoint();
			FPoint		ptInside = new FPoint();
			LineEq	eq0 = new LineEq(this);
			LineEq	eq1 = new LineEq(lnseg2);

			if (!eq0.Intersect(eq1, out pIntersection))
			{
				return ptInside;
			}
			// Each leg is walked the same distance from its end nearer the corner. When the corner
			// is at those ends, the two perpendiculars meet on the angle bisector.
			float fLength = Math.Min(this.Length(), lnseg2.Length());

			bool bInverseSelf = (pIntersection.Distance(ptLineSeg[0]) < pIntersection.Distance(ptLineSeg[1]));
			bool bInverseOther = (pIntersection.Distance(lnseg2.ptLineSeg[0]) < pIntersection.Distance(lnseg2.ptLineSeg[1]));

			FPoint ptOnSelf = FindPointDistFromEnd(fLength, bInverseSelf ? 0 : 1);
			FPoint ptOnOther = lnseg2.FindPointDistFromEnd(fLength, bInverseOther ? 0 : 1);

			LineEq perpOnSelf = eq0.Perpendicular(ptOnSelf);
			LineEq perpOnOther = eq1.Perpendicular(ptOnOther);
			
			// Parallel legs never reach this point: the method returns a default point above.
			ptInside = perpOnSelf.Intersect(perpOnOther);
			
			return ptInside;
		}

		/// <summary>
		/// Computes if a LineSeg is inside or on a given rectangle.
		/// </summary>
		/// <param name="rect">The rectangle.</param>
		/// <returns></returns>
		public bool IsInsideRect(FRect rect)
		{
			return rect.PtInRect(ptLineSeg[0]) && rect.PtInRect(ptLineSeg[1]);
		}

		/// <summary>
		/// Finds out if the Segment intersects the given rectangle.
		/// </summary>
		/// <param name="rect">FRect to intersect the segment with.</param>
		/// <returns>True if the Segment Intersects the rectangle.</returns>
		public bool IntersectsRect(FRect rect)
		{
			FPoint intersectPt;
			// The default Intersect excludes end points, so only clean crossings of an edge count.
			// A segment lying wholly inside the rectangle returns false.
			if (this.Intersect(new LineSeg(rect.TopLeft, rect.TopRight), out intersectPt)) return true;
			if (this.Intersect(new LineSeg(rect.BottomLeft, rect.BottomRight), out intersectPt)) return true;
			if (this.Intersect(new LineSeg(rect.TopLeft, rect.BottomLeft), out intersectPt)) return true;
			if (this.Intersect(new LineSeg(rect.TopRight, rect.BottomRight), out intersectPt)) return true;

			return false;
		}

		/// <summary>
		/// Finds out if the Segment intersects the given rectangle.
		/// </summary>
		/// <param name="rect">FRect to intersect the segment with.</param>
		/// <param name="intersectionPts">All intersection points.</param>
		/// <returns>True if the Segment Intersects the rectangle.</returns>
		public bool IntersectsRect(FRect rect, out FPoint[] intersectionPts)
		{
			List<FPoint> pts = new List<FPoint>();
			Func<LineSeg, bool> intersectLine = (seg) =>
			{
				if (this.Intersect(seg, out FPoint intersectPt))
				{
					pts.Add(intersectPt);
					return true;
				}
				return false;
			};
			// The non-short-circuit | makes all four edges run so that every crossing is
			// collected.
			bool intersection = intersectLine(new LineSeg(rect.TopLeft, rect.TopRight)) |
			intersectLine(new LineSeg(rect.BottomLeft, rect.BottomRight))|
			intersectLine(new LineSeg(rect.TopLeft, rect.BottomLeft)) |
			intersectLine(new LineSeg(rect.TopRight, rect.BottomRight));

			intersectionPts = pts.ToArray();
			return intersection;
		}

		/// <summary>
		/// Returns the SQUARED distance from a point to a line segment.
		/// <para>
		/// LineSegments consisting of just one point will return
		/// the SQUARED distance from the point to that point.
		/// </para>
		/// </summary>
		/// <param name="point">The point to calculate the distance to</param>
		/// <returns></returns>
		public float DistanceSq(FPoint point)
		{
			return DistanceSq(ptLineSeg[0], ptLineSeg[1], point);
		}

		/// <summary>
		/// Returns the SQUARED distance from another segment to the current line segment.
		/// </summary>
		/// <param name="otherSeg">The other segment</param>
		/// <returns>Squared distance</returns>
		public float DistanceSq(LineSeg otherSeg)
		{
			FPoint intPoint;

            // Touching at ends counts as zero distance. Otherwise the ends of each segment are
            // measured against the other one.
            if (Intersect(otherSeg, out intPoint, false))
            {
                return 0;
            }

			float first = Math.Min(this.DistanceSq(otherSeg[0]), otherSeg.DistanceSq(this[0]));
			float second = Math.Min(this.DistanceSq(otherSeg[1]), otherSeg.DistanceSq(this[1]));
            float distSq;
			if (first <= second)
			{
				distSq = first;
			}
			else
			{
				distSq = second;
			}
			return distSq;
		}
		
		/// <summary>
		/// Static method to compute the SQUARED distance from a point to a line segment
		/// </summary>
		/// <param name="seg0"></param>
		/// <param name="seg1"></param>
		/// <param name="point"></param>
		/// <returns></returns>
		public static float DistanceSq(FPoint seg0, FPoint seg1, FPoint point)
		{
			float fDist;

			double dU, dV;
			
			double dV0 = seg0.X - point.X;
			double dV1 = seg0.Y - point.Y;
			
			double dU0 = seg1.X - seg0.X;
			double dU1 = seg1.Y - seg0.Y;

			// Squared length of the segment. Below Tolerance.Distance squared the segment is
			// treated as a single point at seg0.
			double dUDotU = dU0 * dU0 + dU1 * dU1;

			double dTolerance = Tolerance.Distance*Tolerance.Distance;

			if (dUDotU < dTolerance)
			{
				fDist = (float) (dV0 * dV0 + dV1 * dV1);
			}
			else
			{
				// dU is the projection parameter of point onto the segment, (point - seg0).U /
				// |U|^2. Clamping it to [0, 1] measures to the nearest end when the foot falls
				// outside.
				dU = -(dV0 * dU0 + dV1 * dU1) / dUDotU;

				if (dU > 1)
				{
					dU = 1;
				}
				else if (dU < 0)
				{
					dU = 0;
				}

				double dDist0 = dV0 + dU * dU0;
				dV = dV1 + dU * dU1;
				
				// Example: seg (0,0)-(10,0) and point (15,3) give dU = 1.5, clamped to 1, so the
				// result is 5^2 + 3^2 = 34.
				fDist = (float)(dDist0 * dDist0 + dV * dV);
			}

			return fDist;
		}

		public float Distance(FPoint point)
		{
			return ((float)System.Math.Sqrt(this.DistanceSq(point)));
		}

		public float Distance(LineSeg otherSeg)
		{
			return ((float)System.Math.Sqrt(this.DistanceSq(otherSeg)));
		}

		/// <summary>
		/// Provides and equation of the plane produced by extruding the current segment perpendicularly.
		/// </summary>
		/// <returns></returns>
		public Plane3D VerticalPlane()
		{
			// The third point sits 10 above end 1 so the three points span a vertical plane.
			// Coincident ends make them collinear.
			return new Plane3D(new Point3D(ptLineSeg[0].X, ptLineSeg[0].Y, 0), new Point3D(ptLineSeg[1].X, ptLineSeg[1].Y, 0), new Point3D(ptLineSeg[1].X, ptLineSeg[1].Y, 10));
		}

		public bool UnionLine(LineSeg otherLineSegment)
		{
			// A null argument leaves this segment unchanged and returns false.
			if (otherLineSegment != null)
			{
				LineEq lineEq = new LineEq(otherLineSegment);

				const  float TOLERANCE  =   1.0000001E-6f;
		
				// Both of this segment's ends must lie within about 0.001 (distance squared 1e-6)
				// of the other segment's infinite line. The test does not require the segments to
				// touch.
				if (lineEq.DistanceSq(this.ptLineSeg[0]) <= TOLERANCE && lineEq.DistanceSq(this.ptLineSeg[1]) <= TOLERANCE)
				{
					FPointArray pts = new FPointArray();
					pts.Add(this.StartPoint);
					pts.Add(this.EndPoint);
					pts.Add(otherLineSegment[0]);
					pts.Add(otherLineSegment[1]);
				
					// This segment is overwritten with the extreme pair of the four ends and then
					// ordered left-below to right-above.
					pts.GetMostDistantPoints(out FPoint pt1, out FPoint pt2);
					this.ptLineSeg[0] = pt1;
					this.ptLineSeg[1] = pt2;
					this.SetDirection(Direction.LeftBelowToRightAbove);
					return true;
				}
			}
			return false;
		}

		public static bool Union(LineSeg segA, LineSeg segB, float tol, out LineSeg segU)
		{
			// The union spans the two most distant of the four end points. The remaining two must
			// then lie within tol of that span.
			FPoint[] pts = { segA.ptLineSeg[0], segA.ptLineSeg[1], segB.ptLineSeg[0], segB.ptLineSeg[1] };
			
			uint maxI = 0, maxJ = 0;
			float maxDistSq = float.MinValue;
			for (uint i = 0; i < pts.Length; i++)
			{
				for (uint j = i + 1; j < pts.Length; j++)
				{
					float dx = pts[j].X - pts[i].X;
					float dy = pts[j].Y - pts[i].Y;
					float distSq = dx * dx + dy * dy;
					// Strict > keeps the first pair found when distances tie. Starting from
					// float.MinValue guarantees some pair is always chosen.
					if(distSq > maxDistSq)
					{
						maxDistSq = distSq;
						maxI = i;
						maxJ = j;
					}
				}
			}

			FPoint pt0 = pts[maxI];
			FPoint pt1 = pts[maxJ];

			// segU is always assigned, even when false is returned.
			segU = new LineSeg(pt0, pt1, tol);
			FPoint diff = pt1 - pt0;
			float len = (float)Math.Sqrt(diff.X * diff.X + diff.Y * diff.Y);
			// If the widest span is no longer than tol, every point is within tol of every other,
			// so collinearity is not tested.
			if (len > tol)
			{
				float cosAngle = diff.X / len;
				float sinAngle = diff.Y / len;
				
				for (int i = 0; i < pts.Length; i++)
				{
					if (i != maxI && i != maxJ)
					{
						FPoint pt = pts[i] - pt0;
						// Perpendicular distance of the point from the span line, as the cross
						// product with the unit direction. Example: a span from (0,0) to (6,0.001)
						// puts (4,0) about 0.00067 off the line.
						if (Math.Abs(pt.Y * cosAngle - pt.X * sinAngle) > tol)
						{
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// This method will test a point to determine which side of the line it's on.
		/// </summary>
		/// <param name="pt"></param>
		/// <returns>
		/// 8: This0-3-That0-This1 colinear with This order (horizontal seg)
		/// 16: This1-3-That0-This0 colinear with This order (horizontal seg)
		/// 0: This0-3-That0-This1 colinear with That order (horizontal seg)
		/// 0: This1-3-That0-This0 colinear with That order (horizontal seg)
		/// 
		/// 8: This0-3-That0-This1 colinear with This order (vertical seg)
		/// 16: This1-3-That0-This0 colinear with This order (vertical seg)
		/// 0: This0-3-That0-This1 colinear with That order (vertical seg)
		/// 0: This1-3-That0-This0 colinear with That order (vertical seg)
		/// 
		/// 1: Left 
		/// -1: Right (to the right of x axis, and normal self)
		/// int.MaxValue: This is a point, not a line.  All else fails.
		/// </returns>
		public int WhichSide(FPoint pt)
		{
			return WhichSide(pt, this[0], this[1]);
		}

		public static int WhichSide(FPoint pt, FPoint this0, FPoint this1)
		{
			float bx = this1.X;
			float by = this1.Y;
			float ax = this0.X;
			float ay = this0.Y;

			int nResult = 0;
			float tol = 1e-5F;
			float dx = bx - ax;
			float dy = by - ay;

			// Both extents under 1e-5 means the segment is a point, which is reported as
			// Int32.MaxValue.
			if (Math.Abs(dx) < tol && Math.Abs(dy) < tol)
			{
				return Int32.MaxValue;
			}
			else if (Math.Abs(dx) < tol || Math.Abs(dy/dx) > 573)
			{
				// This segment is vertical
				LineEq laLineEq = new LineEq(this0, this1);
				// The point lies on the line. 16 means it is past the end point in the running
				// direction, 8 that it is before the start point, and 0 that it is between the
				// ends or within tol of one.
				if (laLineEq.Distance(pt) < tol)
				{
					if (pt.Y > ay + tol && pt.Y > by + tol)
					{
						return ay < by ? 16 : 8;
					}
					else if (pt.Y < ay - tol && pt.Y < by - tol)
					{
						return ay < by ? 8 : 16;
					}
				
					return 0;
				}
				return (laLineEq.Evaluate(pt) > 0) ? 1 : -1;
			}
			else if (Math.Abs(dy) < tol || Math.Abs(dy/dx) < 0.00175)
			{
				// This segment is horizontal
				LineEq laLineEq = new LineEq(this0, this1);
				if (laLineEq.Distance(pt) < tol)
				{
					if (pt.X > ax + tol && pt.X > bx + tol)
					{
						return ax < bx ? 16 : 8;
					}
					else if (pt.X < ax - tol && pt.X < bx - tol)
					{
						return ax < bx ? 8 : 16;
					}
				
					return 0;
				}
				return (laLineEq.Evaluate(pt) > 0) ? 1 : -1;
			}
			// General slope: first give the before/after code by comparing against both ends on X,
			// then on Y. The side test below overrides it when the point is off the line.
			if (pt.X > ax + tol && pt.X > bx + tol)
			{
				nResult = (ax < bx) ? 16 : 8;
			}
			else if (pt.X < ax - tol && pt.X < bx - tol)
			{
				nResult = (ax < bx) ? 8 : 16;
			}
			else if (pt.Y > ay + tol && pt.Y > by + tol)
			{
				nResult = (ay < by) ? 16 : 8;
			}
			else if (pt.Y < ay - tol && pt.Y < by - tol)
			{
				nResult = (ay < by) ? 8 : 16;
			}
			else
			{
				nResult = 0;
			}

			// lfVal is the cross product of (this1 - this0) and (pt - this0). Outside the band of
			// tol*|dx| a negative value returns 1 and a positive one returns -1.
			float lfVal = (pt.Y - ay) * dx - (pt.X - ax) * dy;
			float lfTolerance = (float)System.Math.Abs(tol * dx);

			if (lfVal > lfTolerance || lfVal < -1f * lfTolerance)
			{
				nResult = (lfVal < 0) ? 1 : -1;
			}

			return nResult;
		}

		/// <summary>
		/// Determines whether a point is left of an infinite line extended from this segement
		/// </summary>
		/// <param name="c"></param>
		/// <returns></returns>
		public bool IsLeft(FPoint c)
		{
			FPoint a = StartPoint;
			FPoint b = EndPoint;

			// Cross product of (b - a) and (c - a). Positive means c lies counter-clockwise in
			// y-up axes. Points on the line and zero-length segments give false.
			return ((b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X)) > 0;
		}

		/// <summary>
		/// Shifts a LineSeg a given ditance to the left.
		/// </summary>
		/// <param name="dist">the Distance to shift</param>
		/// <returns>the shifted Line Seg</returns>
		public LineSeg Shift(float dist)
		{
			float lfLength = this.Length();
			// A segment no longer than InternalTolerance has no direction and is returned as an
			// unshifted copy.
			if (lfLength <= InternalTolerance)
			{
				return new LineSeg(this);
			}
			FPoint ptStart = ptLineSeg[0];
			FPoint ptEnd = ptLineSeg[1];
			// The offset is dist along the left normal (-dy, dx)/length in y-up axes. Example:
			// (0,0)-(10,0) with dist 2 moves both ends by (0,2).
			float lfXShift = dist * (ptStart.Y - ptEnd.Y) / lfLength;
			float lfYShift = dist * (ptEnd.X - ptStart.X) / lfLength;

			return new LineSeg(
				new FPoint(ptStart.X + lfXShift, ptStart.Y + lfYShift),
				new FPoint(ptEnd.X + lfXShift, ptEnd.Y + lfYShift)
				);
		}
		/// <summary>
		/// Shifts a LineSeg a given ditance to the left.
		/// </summary>
		/// <param name="dist">the Distance to shift</param>
		/// <returns>the shifted Line Seg</returns>
		public LineSeg ShiftLeft(float dist)
		{
			return Shift(dist);
		}
		/// <summary>
		/// Shifts a LineSeg a given ditance to the right.
		/// </summary>
		/// <param name="dist">the Distance to shift</param>
		/// <returns>the shifted Line Seg</returns>
		public LineSeg ShiftRight(float dist)
		{
			return Shift(-dist);
		}

		/// <summary>
		/// This method will take an ArrayList of points along with a Tolerance and sort the entire set and remove
		/// duplicate entries.  
		/// The result of the sort will be an ArrayList of FPoints sorted in direction of this segment.
		/// </summary>
		/// <param name="Points"> List of FPoint to sort.</param>
		/// <param name="Tol">Tolerance used in the algorithm.</param>
		public void SortPoints(ref ArrayList Points, float Tol)
		{
			int count = Points.Count;	// Count of points to operate on.
			int nSwapCount = 0;
			int nSortOn = 0;
		
			// The axis test is an absolute X difference of 0.0025, not an angle, so a steep but
			// long segment still sorts on X.
			if (this.IsVertical(0.0025F))
			{		// Allocating a margin of error in angle
				if (this[0].Y < this[1].Y)
				{	// increases along Y
					nSortOn = 1;
				}
				else
				{							// decreases along Y
					nSortOn = 2;
				}
			}
			else
			{
				if (this[0].X < this[1].X)
				{	// increases along X
					nSortOn = 3;
				}
				else
				{							// decreases along X
					nSortOn = 4;
				}
			}
			
			// Bubble sort on one coordinate only, repeated until a pass makes no swap. Every entry
			// must be an FPoint or the cast throws.
			do
			{
				// indicates there has been no swapping 
				nSwapCount = 0;
				for (int i = 0; i < count -1; i++)
				{
					FPoint pt1, pt2;
					pt1 = (FPoint)Points[i];
					pt2 = (FPoint)Points[i + 1];
					switch (nSortOn)
					{
						case 1:
							if (pt1.Y > pt2.Y)
							{
								nSwapCount++;
								this.SwapPoints(ref Points, i);
							}
							break;
						case 2:
							if (pt1.Y < pt2.Y)
							{
								nSwapCount++;
								this.SwapPoints(ref Points, i);
							}
							break;
						case 3:
							if (pt1.X > pt2.X)
							{
								nSwapCount++;
								this.SwapPoints(ref Points, i);
							}
							break;
						case 4:
							if (pt1.X < pt2.X)
							{
								nSwapCount++;
								this.SwapPoints(ref Points, i);
							}
							break;
						default:
							break;
					}
				}
			} while(nSwapCount > 0) ;
											// Now remove successive points that are same within tolerance
			for (int i = count -1; i > 0; i--)
			{
				FPoint pt1, pt2;
				pt1 = (FPoint)Points[i];
				pt2 = (FPoint)Points[i - 1];
				// Duplicates are removed from the back so RemoveAt does not shift entries still to
				// be compared. Only neighbours after sorting are compared.
				if (pt1.Equal(pt2, Tol))
				{
					Points.RemoveAt(i);
				}
			}
		}

		protected void SwapPoints(ref ArrayList Points, int Index)
		{
			object temp = Points[Index];
			Points[Index] = Points[Index + 1];
			Points[Index + 1] = temp;
		}

		/// <summary>
		/// Compares both line Segments to find if they overlap.
		/// </summary>
		/// <param name="otherLineSeg"></param>
		/// <param name="proximityTolerance"></param>
		/// <returns></returns>
		public bool Overlap(LineSeg otherLineSeg, float proximityTolerance)
		{
			LineSeg overLine;
			return Overlap(otherLineSeg, proximityTolerance, out overLine);
		}
        /// <summary>
        /// Finds any overlap between the given line segment and the current segment.  Overlap is determined only when the angle between the 
        /// segments is less than the given angular tolerance.
        /// </summary>
        /// <param name="otherLineSeg">The other segement to compare against.</param>
        /// <param name="proximityTolerance"></param>
        /// <param name="overlapSeg">The segment overlap out put.</param>
        /// <param name="angularToleranceInRadians"></param>
        /// <returns></returns>
        public bool Overlap(LineSeg otherLineSeg, float proximityTolerance, out LineSeg overlapSeg, float angularToleranceInRadians = 0.0025f)
		{
			bool overlapFound = false;
			overlapSeg = new LineSeg(new FPoint(0, 0), new FPoint(0, 0));
			// When no overlap is found, overlapSeg stays the zero segment (0,0)-(0,0).
			float thisLength = this.Length();
			float otherLength = otherLineSeg.Length();
			// check which segment is a point and see if it lies on the other
			if (thisLength <= proximityTolerance && otherLength > proximityTolerance)
			{
				// A segment no longer than proximityTolerance counts as a point and overlaps only
				// if both its ends lie on the other segment.
				if(otherLineSeg.PointOn(this[0], proximityTolerance) && otherLineSeg.PointOn(this[1], proximityTolerance))
				{
					overlapSeg[0] = this[0];
					overlapSeg[1] = this[1];
					overlapFound = true;
				}
			}
			else if(otherLength <= proximityTolerance && thisLength > proximityTolerance)
			{
				if(this.PointOn(otherLineSeg[0], proximityTolerance) && this.PointOn(otherLineSeg[1], proximityTolerance))
				{
					overlapSeg[0] = otherLineSeg[0];
					overlapSeg[1] = otherLineSeg[1];
					overlapFound = true;
				}
			}
			else if (thisLength <= proximityTolerance && otherLength <= proximityTolerance)
			{	// both of them are just points
				if(this.PointOn(otherLineSeg[0], proximityTolerance) && this.PointOn(otherLineSeg[1], proximityTolerance))
				{
					overlapSeg[0] = this[0];
					overlapSeg[1] = this[1];
					overlapFound = true;
				}
				else if(otherLineSeg.PointOn(this[0], proximityTolerance) && otherLineSeg.PointOn(this[1], proximityTolerance))
				{
					overlapSeg[0] = otherLineSeg[0];
					overlapSeg[1] = otherLineSeg[1];
					overlapFound = true;
				}
			}
			else if (this.IsParallel(otherLineSeg, angularToleranceInRadians))
			{
				// otherLineSeg lies entirely on this line
				if(this.PointOn(otherLineSeg[0], proximityTolerance) 
					&& this.PointOn(otherLineSeg[1], proximityTolerance))
				{
					// the entire line overlaps
					overlapSeg[0] = otherLineSeg[0];
					overlapSeg[1] = otherLineSeg[1];
					overlapFound = true;
				}
				// this line lies entirely on otherLineSeg
				else if(otherLineSeg.PointOn(this[0], proximityTolerance) 
					&& otherLineSeg.PointOn(this[1], proximityTolerance))
				{
					// the entire line overlaps
					overlapSeg[0] = this[0];
					overlapSeg[1] = this[1];
					overlapFound = true;
				}
				// only these two lines overlap
				else if(this.PointOn(otherLineSeg[0], proximityTolerance) 
					&& otherLineSeg.PointOn(this[1], proximityTolerance)
					&& !this[1].Equal(otherLineSeg[0], proximityTolerance))
				{
					// The partial cases take one end from each segment. Overlap only where two
					// ends coincide within the tolerance is rejected, so a shared end point alone
					// is not an overlap.
					overlapSeg[0] = otherLineSeg[0];
					overlapSeg[1] = this[1];
					overlapFound = true;
				}
				else if(this.PointOn(otherLineSeg[1], proximityTolerance) 
					&& otherLineSeg.PointOn(this[1], proximityTolerance)
					&& !this[1].Equal(otherLineSeg[1], proximityTolerance))
				{
					overlapSeg[0] = otherLineSeg[1];
					overlapSeg[1] = this[1];
					overlapFound = true;
				}
				else if(otherLineSeg.PointOn(this[0], proximityTolerance) 
					&& this.PointOn(otherLineSeg[0], proximityTolerance)
					&& !this[0].Equal(otherLineSeg[0], proximityTolerance))
				{
					overlapSeg[0] = this[0];
					overlapSeg[1] = otherLineSeg[0];
					overlapFound = true;
				}
				else if(otherLineSeg.PointOn(this[0], proximityTolerance) 
					&& this.PointOn(otherLineSeg[1], proximityTolerance)
					&& !this[0].Equal(otherLineSeg[1], proximityTolerance))
				{
					overlapSeg[0] = this[0];
					overlapSeg[1] = otherLineSeg[1];
					overlapFound = true;
				}
			}
			return overlapFound;
		}

		public float GetOverlap(LineSeg other)
		{
			LineSeg overlapSeg;
			// Uses Tolerance.Distance and the default angular tolerance of Overlap, and returns 0
			// when nothing overlaps.
			if (Overlap(other, Tolerance.Distance, out overlapSeg))
			{
				return overlapSeg.Length();
			}

			return 0;
		}
		/// <summary>
		/// Given a center point of an arc and a second line segment, find the start and end points of the arc
		/// </summary>
		/// <param name="pt">Origin point of the arc.</param>
		/// <param name="secondLineSeg">Second segment which defines the endpoint of the arc.</param>
		/// <param name="originLocation">Location of the center point of the arc.</param>
		/// <param name="startPoint">Start point of the arc.</param>
		/// <param name="endPoint">End point of the arc.</param>
		/// <param name="swapLineSegments">Indicates whether the two line segments were swapped.</param>
		/// <returns></returns>
		public bool FindArcIntersectionPoints(FPoint pt, LineSeg secondLineSeg, out FPoint originLocation, out FPoint startPoint, out FPoint endPoint, out bool swapLineSegments)
		{
			LineSeg laFirstLineSeg = new LineSeg(this);
			// The out values are set first so they are defined on every false return.
			startPoint = new FPoint(0, 0);
			endPoint = new FPoint(0, 0);
			originLocation = new FPoint(0, 0);
			swapLineSegments = false;
			Point3D laPoint3D = null;
			FPoint laEndPointOne = null;
			FPoint laEndPointTwo = null;

			LineEq laLineEqFirstLinePoint = new LineEq(laFirstLineSeg);
			LineEq laLineEqSecondLinePoint = new LineEq(secondLineSeg);
			
			// Parallel lines have no corner, so no arc can be placed.
			if(!laLineEqFirstLinePoint.Intersect(laLineEqSecondLinePoint, out originLocation))
			{
				return false;
			}
			
			Point3D laOrigin = new Point3D(originLocation, 0);
			// The arc radius is the distance from pt to the corner where the two infinite lines
			// meet.
			float radius = (float)System.Math.Sqrt(pt.DistanceSq(laOrigin.Point2D()));
			Vector3D laRadialVector = new Vector3D(laOrigin, new Point3D(pt, 0));

			// We want the line stored in laFirstLineSeg to be the one with 
			// starting point matching the intersect point of the lines. 
			if (laFirstLineSeg[1].Equal(originLocation, Tolerance.Distance))
			{
				// The end used for each leg is end 0 when end 1 sits on the corner, and end 1
				// otherwise.
				laPoint3D = new Point3D(laFirstLineSeg[0], 0);
				laEndPointOne = laFirstLineSeg[0];
			}
			else
			{
				laPoint3D = new Point3D(laFirstLineSeg[1], 0);
				laEndPointOne = laFirstLineSeg[1];
			}
			Vector3D laLineOneVector = new Vector3D(laOrigin, laPoint3D);

			// We want the line stored in secondLineSeg to be the one with 
			// starting point matching the intersect point of the lines.
			if (secondLineSeg[1].Equal(originLocation, Tolerance.Distance))
			{
				laPoint3D = new Point3D(secondLineSeg[0], 0);
				laEndPointTwo = secondLineSeg[0];
			}
			else
			{
				laPoint3D = new Point3D(secondLineSeg[1], 0);
				laEndPointTwo = secondLineSeg[1];
			}
			Vector3D laLineTwoVector = new Vector3D(laOrigin, laPoint3D);
		
			// The first line is always assumed to be in the direction of rotation
			// If not, we have to swap the lines.
			if (laLineOneVector.CrossProduct(laLineTwoVector).C < 0)
			{
				// Swap the lines...
				LineSeg segTemp = laFirstLineSeg;
				// A negative Z on leg1 x leg2 means the turn from the first leg to the second is
				// clockwise. The segments are exchanged and this is reported through
				// swapLineSegments.
				laFirstLineSeg = secondLineSeg;
				secondLineSeg = segTemp;
				swapLineSegments = true;
			}
			Vector3D laLine1ToLine2CrossProduct = laLineOneVector.CrossProduct(laLineTwoVector);
			Vector3D laLine1ToRadiusCrossProduct = laLineOneVector.CrossProduct(laRadialVector);
			Vector3D laRadiusToLine2CrossProduct = laRadialVector.CrossProduct(laLineTwoVector);
			FPoint[] arrIntersectPoint1 = null;
			FPoint[] arrIntersectPoint2 = null;

			LineEq laLineEq1 = new LineEq(laFirstLineSeg);
			laLineEq1.IntersectsCircle(originLocation, radius, out arrIntersectPoint1);
			LineEq laLineEq2 = new LineEq(secondLineSeg);
			laLineEq2.IntersectsCircle(originLocation, radius, out arrIntersectPoint2);

			// Each leg line must meet the circle twice, and a radius below Tolerance.Distance is
			// rejected.
			if (arrIntersectPoint2.Length < 2 || arrIntersectPoint1.Length < 2 ||  radius < Tolerance.Distance)
			{
				return false;
			}
			if (laLine1ToRadiusCrossProduct.IsSameDirectionAs(laLine1ToLine2CrossProduct) && 
				laRadiusToLine2CrossProduct.IsSameDirectionAs(laLine1ToLine2CrossProduct))
			{
				startPoint = laEndPointOne.DistanceSq(arrIntersectPoint1[0]) < laEndPointOne.DistanceSq(arrIntersectPoint1[1]) ? 
					arrIntersectPoint1[0] : arrIntersectPoint1[1];
				endPoint = laEndPointTwo.DistanceSq(arrIntersectPoint2[0]) < laEndPointTwo.DistanceSq(arrIntersectPoint2[1]) ? 
					arrIntersectPoint2[0] : arrIntersectPoint2[1];
			}
			else if (laLine1ToRadiusCrossProduct.IsSameDirectionAs(laLine1ToLine2CrossProduct) && 
				!laRadiusToLine2CrossProduct.IsSameDirectionAs(laLine1ToLine2CrossProduct))
			{
				endPoint = laEndPointOne.DistanceSq(arrIntersectPoint1[0]) > laEndPointOne.DistanceSq(arrIntersectPoint1[1]) ? 
					arrIntersectPoint1[0] : arrIntersectPoint1[1];
				startPoint = laEndPointTwo.DistanceSq(arrIntersectPoint2[0]) < laEndPointTwo.DistanceSq(arrIntersectPoint2[1]) ? 	
					arrIntersectPoint2[0] : arrIntersectPoint2[1];
			}
			else if (!laLine1ToRadiusCrossProduct.IsSameDirectionAs(laLine1ToLine2CrossProduct) && 
				!laRadiusToLine2CrossProduct.IsSameDirectionAs(laLine1ToLine2CrossProduct))
			{
				startPoint = laEndPointOne.DistanceSq(arrIntersectPoint1[0]) > laEndPointOne.DistanceSq(arrIntersectPoint1[1]) ? 
					arrIntersectPoint1[0] : arrIntersectPoint1[1];
				endPoint = laEndPointTwo.DistanceSq(arrIntersectPoint2[0]) > laEndPointTwo.DistanceSq(arrIntersectPoint2[1]) ? 
					arrIntersectPoint2[0] : arrIntersectPoint2[1];
			}
			else if (!laLine1ToRadiusCrossProduct.IsSameDirectionAs(laLine1ToLine2CrossProduct) && 
				laRadiusToLine2CrossProduct.IsSameDirectionAs(laLine1ToLine2CrossProduct))
			{
				endPoint = laEndPointOne.DistanceSq(arrIntersectPoint1[0]) < laEndPointOne.DistanceSq(arrIntersectPoint1[1]) ? 
					arrIntersectPoint1[0] : arrIntersectPoint1[1];
				startPoint = laEndPointTwo.DistanceSq(arrIntersectPoint2[0]) > laEndPointTwo.DistanceSq(arrIntersectPoint2[1]) ? 
					arrIntersectPoint2[0] : arrIntersectPoint2[1];
			}
			else
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Computes the projected length of overlap of two collinear line segments, regardless of whether or not they're actually collinear.
		/// </summary>
		/// <param name="seg">Second LineSeg object</param>
		/// <returns>If overlapped the length of overlap, otherwise 0.</returns>
		public float ProjectedOverlapDistance(LineSeg seg)
		{
			// Parameters here are scaled by |d|^2 rather than normalised, so this segment spans
			// [0, squaredDistance].
			float dx = this[1].X - this[0].X;
			float dy = this[1].Y - this[0].Y;
			float squaredDistance = dx * dx + dy * dy;
			float tMin = (seg[0].X - this[0].X) * dx + (seg[0].Y - this[0].Y) * dy;
			float tMax = (seg[1].X - this[0].X) * dx + (seg[1].Y - this[0].Y) * dy;

			if (tMin > tMax)
			{
				float temp = tMin;
				tMin = tMax;
				tMax = temp;
			}
			// No shared range returns 0. This also covers a zero-length segment, where both values
			// are 0, and avoids dividing by zero below.
			if (tMax <= 0 || tMin > squaredDistance) return 0;
			float length = System.Math.Max(0, tMin);

			// Dividing by |d| converts the scaled overlap back to a length. Example: this
			// (0,0)-(10,0) and seg (4,3)-(15,-2) give tMin 40, tMax 150 and the result (100 -
			// 40)/10 = 6.
			return (System.Math.Min(squaredDistance, tMax) - length) / (float)System.Math.Sqrt(squaredDistance);
		}

		/// <summary>
		/// Determines if a line segment is vertical within specified tolerance.
		/// </summary>
		/// <param name="tol">Tolerance, distance and angle tolerance are same about half of the digit 7 from 0.0000001 is used</param>
		/// <returns>True if vertical, false otherwise.</returns>
		public bool IsVertical(float tol)
		{
			// tol is an absolute coordinate difference, so the angle accepted shrinks as the
			// segment gets longer.
			return Math.Abs(this[0].X - this[1].X) <= tol;
		}

		/// <summary>
		/// Determines if a line segment is horizontal within specified tolerance.
		/// </summary>
		/// <param name="tol">Tolerance, distance and angle tolerance are same about half of the digit 7 from 0.0000001 is used</param>
		/// <returns>True if horizontal, false otherwise.</returns>
		public bool IsHorizontal(float tol)
		{
			return Math.Abs(this[0].Y - this[1].Y) <= tol;
		}
		/// <summary>
		/// New function for calculating angle between segments.
		/// The resultant angle will always be between 0 and 2PI.
		/// </summary>
		/// <param name="segB">The segment whose angle we need to measure.</param>
		/// <returns>
		/// Angle onctained by measuring this(segment A) from segment B going ccw
		/// </returns>
		public float AngleBetweenSegments(LineSeg segB)
		{
			bool dValid;
			double rad = this.Angle(segB, out dValid);

			// Maps the (-pi, pi] result of Angle to [0, 2*pi).
			if (rad < 0)
			{
				rad += Math.PI * 2;
			}

			return (float)rad;
		}

		/// <summary>
		/// LineSeg 'B' is made parallel to LineSeg 'A' that is collinear with it
		/// </summary>
		/// <param name="seg">Points to LineSeg 'B'</param>
		public void MakeSegmentsTheSameDir(ref LineSeg seg)
		{
			// Only a result of exactly -1 reverses seg, so a 0 from RelativeSign leaves it
			// unchanged.
			if (this.RelativeSign(seg[0], seg[1]) == -(1))
			{
				FPoint temp = seg[0];
				seg[0] = seg[1];
				seg[1] = temp;
			}

		}

		/// <summary>
		/// The function will return a segment list which has no overlap with current instance of LineSeg.
		/// </summary>
		/// <param name="listOfSegments"></param>
		/// <param name="tolerance"></param>
		/// <returns></returns>
		public ArrayList RemoveOverlapFromSegmentList(ArrayList listOfSegments, float tolerance)
		{
			ArrayList newSegments = new ArrayList();
			for (int i = 0; i < listOfSegments.Count; i++)
			{
					// Every entry must be a LineSeg, because a null from the cast would throw at
					// Overlap.
					LineSeg compSeg = listOfSegments[i] as LineSeg;
					LineSeg seg;
					if (compSeg.Overlap(this, tolerance, out seg))
					{
						// Adding differential piece, but make sure seg is pointing in the same way as segment[0]
						if (seg[1].Distance(compSeg[0]) < seg[0].Distance(compSeg[0]))
						{
							// The overlap is ordered so its start faces compSeg[0]. The remnants
							// can then be built as compSeg[0] to seg[0] and seg[1] to compSeg[1].
							seg.SwapEnds();
						}
					
						bool bPoint0On = seg.PointOn(compSeg[0],tolerance); 
						bool bPoint1On = seg.PointOn(compSeg[1], tolerance);
						// A segment with both ends on the overlap is fully covered and is dropped
						// from the result.
						if (!bPoint0On && !bPoint1On)
						{
							LineSeg newSeg = new LineSeg(compSeg[0], seg[0]);
							LineSeg newSeg1 = new LineSeg(seg[1], compSeg[1]);
							newSegments.Add(newSeg);
							newSegments.Add(newSeg1);
						}
						else if (bPoint0On && !bPoint1On)
						{
							LineSeg newSeg = new LineSeg(seg[1], compSeg[1]);
							newSegments.Add(newSeg);
						}
						else if (!bPoint0On && bPoint1On)
						{
							LineSeg newSeg = new LineSeg(compSeg[0], seg[0]);
							newSegments.Add(newSeg);
						}
				
					}
					else
					{
						newSegments.Add(compSeg);
					}
				
			}
			return newSegments;
		}

		/// <summary>
		/// Returns a visual description of the long direction line.
		/// </summary>
		/// <returns>A visual description of the long direction line.</returns>
		override public string ToString()
		{
			return "(" + StartPoint?.ToString() + ")-(" + EndPoint?.ToString() + ")";
		}

		
		/// <summary>
		/// Find the points on this line segment that intersect a circle defined by its center and radius
		/// </summary>
		/// <param name="center">Center of Circle</param>
		/// <param name="radius">Radius of Circle</param>
		/// <param name="intersects">FPointArray of Points that intersect</param>
		/// <returns>True if intersection exists</returns>
		public bool IntersectCircle(FPoint center, float radius, out FPointArray intersects)
		{
		
			float comp = 1e-06f;
			float md = Tolerance.Distance;
			intersects = new FPointArray();
			// Segments no longer than Tolerance.Distance yield no intersections.
			float length = this.Length();
			if (length > md)
			{
				float x1 = this[0].X;
				float y1 = this[0].Y;
				float uX = (this[1].X - this[0].X) / length;
				float uY = (this[1].Y - this[0].Y) / length;
		
				float uX2 = uX * uX;
				float uY2 = uY * uY;
				float uX2uY2 = uX2 + uY2;
				if (uX2uY2 > comp)
				{
					float xD = center.X - x1;
					float yD = center.Y - y1;
					// With u a unit vector, d is the signed perpendicular distance from the
					// segment line to the centre, and rs is the discriminant r^2 - d^2.
					float d = uX * yD - uY * xD;
					float rs = radius * radius * uX2uY2 - d * d;
        
					if (rs > -comp)
					{
						float dD = uX * xD + uY * yD;
						// rs within +/-1e-6 counts as tangent and gives one point, kept only if
						// its parameter lies on [0, length] allowing 1e-6.
						if (rs < comp)
						{ // Exactly one intersection
							float t = dD / uX2uY2;
							if (t > -comp && t < (length + comp))
							{
								FPoint pt = new FPoint(x1 + uX * t, y1 + uY * t);
								intersects.Add(pt);
							}
						}
						else
						{
							float root = (float)Math.Sqrt(rs);

							float t = (dD - root) / uX2uY2;
							FPoint pt1 = new FPoint(x1 + uX * t, y1 + uY * t);
							// In the two-point case the on-segment test is PointOn, which uses the
							// larger of InternalTolerance and Tolerance.Distance. Example:
							// (0,0)-(10,0) with centre (5,3) and radius 5 gives t = 1 and 9, so
							// (1,0) and (9,0).
							if (this.PointOn(pt1))
							{
								intersects.Add(pt1);
							}

							t = (dD + root) / uX2uY2;
							FPoint pt2 = new FPoint(x1 + uX * t, y1 + uY * t);
							if (this.PointOn(pt2))
							{
								// The second hit is dropped when it lies within Tolerance.Distance
								// of the first.
								if ((intersects.Count == 0) || pt2.Distance(pt1) > md)
								{
									intersects.Add(pt2);
								}
							}
                    
						}
					}
				}
			}
			return (intersects.Count > 0);
		}

		public LineSeg3D GetProjected3DLineSeg(Plane3D plnEqn)
		{
			// Projecting vertically onto a vertical plane has no unique result, so Z is set to 0
			// in that case.
			return plnEqn.IsVertical(Tolerance.Slope)
				? new LineSeg3D(new Point3D(this.StartPoint.X, this.StartPoint.Y,0),
					new Point3D(this.EndPoint.X, this.EndPoint.Y,0))
				: new LineSeg3D(plnEqn.ProjectPointVertically(this.StartPoint),
				plnEqn.ProjectPointVertically(this.EndPoint));
		}

		public LineSeg3D Get3DLineSeg(float elevation)
		{
			return new LineSeg3D(new Point3D(this.StartPoint,elevation),new Point3D(this.EndPoint, elevation));
		}

		public void SetToBeSameSign(LineSeg lineSeg)
		{
			if (this.StartPoint.Sign(EndPoint) != lineSeg.StartPoint.Sign(lineSeg.EndPoint))
			{
				this.SwapEnds();
			}
		}

		public LineSeg GetReversedSegment()
		{
			return new LineSeg(this[1], this[0]);
		}

		public LineSeg ExtendStartByLength(float dist)
		{			
			return new LineSeg(FPoint.VectorExtend(this[1], this[0], dist), this[1]);
		}
		public LineSeg ExtendEndByLength(float dist)
		{			
			return new LineSeg(this[0], FPoint.VectorExtend(this[0], this[1], dist));
		}

		/// <summary>
		/// Finds the smallest LineEq that splits a segment into two (See theory -> Plane + Sphere)
		/// </summary>
		/// <returns>Perpendicular to segment going through centre of segment (midPoint)</returns>
		public LineEq PerpendicularBisector()
		{
			FPoint pt1 = ptLineSeg[0];
			FPoint pt2 = ptLineSeg[1];

            // The coefficients (dx, dy) make the normal the segment direction, and C puts the
            // midpoint on the line. Example: (0,0)-(4,2) gives 4x + 2y - 10 = 0, which (2,1)
            // satisfies.
            float halfX = (pt2.X + pt1.X) / 2;
            float halfY = (pt2.Y + pt1.Y) / 2;

            float vecX = pt2.X - pt1.X;
			float vecY = pt2.Y - pt1.Y;

			// fx = A
			// fy = B
			// d  = C
			return new LineEq(vecX, vecY, -1*(vecX * halfX + vecY * halfY));
		}
	}
}
