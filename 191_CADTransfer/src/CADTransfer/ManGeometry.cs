/*
 * Plane geometry for the transfer types: points, segments carrying a tolerance, and lines of the
 * form Ax + By + C = 0. A segment's PointOn builds a line from its endpoints and drops a
 * perpendicular through the test point. It intersects the two lines and measures to that foot,
 * then checks that the point lies between the endpoints. Walls and plain lines only hold segments.
 */
using System;

namespace CADTransfer
{
	/// <summary>
	/// A managed 2d point class
	/// </summary>
	public class CManPointXfer
	{
		public double x;
		public double y;
		public double z;

		public CManPointXfer(double ax, double ay, double az)
		{
			x = ax;
			y = ay;
			z = az;
		}

		public CManPointXfer(double ax, double ay) 
		{ 
			x = ax; 
			y = ay;
			z = 0;
		}

		
		/// <summary>
		/// Ignores z; offsets of at most 0.00001 on both axes count as zero.
		/// </summary>
		public double Distance (CManPointXfer fpoint)
		{
			double dy, dx;

			dx = x - fpoint.x;
			dy = y - fpoint.y;

			if (Math.Abs(dx) <= 0.00001 && Math.Abs(dy) <= 0.00001)
				return 0;
			else
				return Math.Sqrt(dy*dy + dx*dx);
		}
	}

	/// <summary>
	/// A managed Line Segment class
	/// </summary>
	public class CManLineSegXfer
	{
		public CManPointXfer ptLineSeg0;
		public CManPointXfer ptLineSeg1;

		/// <summary>
		/// Used by PointOn's two tests and by the vertical check in FindAngleToHorizontal.
		/// </summary>
		private double fTol;

		public CManLineSegXfer(double ax, double ay, double bx, double by,
			double aTol)
		{
			fTol= aTol;
			ptLineSeg0 = new CManPointXfer(ax, ay);
			ptLineSeg1 = new CManPointXfer(bx, by);
		}

		public CManLineSegXfer(CManPointXfer point1, CManPointXfer point2,
			double aTol)
		{
			fTol= aTol;
			ptLineSeg0 = point1;
			ptLineSeg1 = point2;
		}

		/// <summary>
		/// Example: segment (0,0)-(10,0), tolerance 0.1, point (12,0): the line distance is 0, but
		/// 12 + 2 = 14 exceeds 10.1, so false.
		/// </summary>
		public bool PointOn(CManPointXfer pt)
		{
			double fDistance;
			CManLineEqXfer eq;

			eq = new CManLineEqXfer(ptLineSeg0, ptLineSeg1);

			fDistance = eq.Distance(pt);

			//roughly on the infinite line
			if (fDistance > fTol)
				return false;

			//this test ensures the point is not infinitely far away with in the infinite line
			if (ptLineSeg0.Distance(pt) + ptLineSeg1.Distance(pt) <=
				ptLineSeg0.Distance(ptLineSeg1) + fTol)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Radians, from about -π/2 to 3π/2; a dx within fTol means vertical or, if dy is also
		/// small, 0. Example: dx = -1, dy = 1 gives atan(-1) + π = 3π/4.
		/// </summary>
		public double FindAngleToHorizontal()
		{
			double fAngle;
			double dx, dy;

			dx = ptLineSeg1.x - ptLineSeg0.x;
			dy = ptLineSeg1.y - ptLineSeg0.y;

			if (Math.Abs(dx) <= fTol)
			{
				if (Math.Abs(dy) <= fTol)
					fAngle = 0;
				else if (dy > fTol)
					fAngle = 3.14159265359/2;
				else
					fAngle = 3.14159265359*3/2;
			}
			else if (dx > 0)
				fAngle = Math.Atan(dy/dx);
			else
				fAngle = Math.Atan(dy/dx) + 3.14159265359;

			return fAngle;
		}
	}

	/// <summary>
	/// A managed line equation class
	/// </summary>
	public class CManLineEqXfer
	{
		public double A;
		public double B;
		public double C;

		/// <summary>
		/// A = dy and B = -dx, so both endpoints satisfy the equation; a coefficient tiny against
		/// the smaller endpoint coordinate on its axis snaps to zero.
		/// </summary>
		public CManLineEqXfer(CManPointXfer point1, CManPointXfer point2)
		{
			A = (point2.y - point1.y);
			B = (point1.x - point2.x);
			double x;

			if (A!= 0)
			{
				if (Math.Abs(point1.y) < Math.Abs(point2.y))
					x = Math.Abs(point1.y);
				else
					x = Math.Abs(point2.y);

				if (Math.Abs(A) < x * 1.1920928955078125e-06)
					A = 0;
			}

			if (B != 0)
			{
				if (Math.Abs(point1.x) < Math.Abs(point2.x))
					x = Math.Abs(point1.x);
				else
					x = Math.Abs(point2.x);

				if (Math.Abs(B) < x * 1.1920928955078125e-06)
					B = 0;
			}

			C =  -(point1.y*B + point1.x*A);

			Normalise(1);
		}

		public CManLineEqXfer(CManLineSegXfer lineSeg)
		{
			CManLineEqXfer eq = new CManLineEqXfer(lineSeg.ptLineSeg0,
				lineSeg.ptLineSeg1);

			A = eq.A;
			B = eq.B;
			C = eq.C;

			Normalise(1);
		}
		
		/// <summary>
		/// Scales so the smaller of |A| and |B| has magnitude fNormValue; A = 2, B = 4 becomes 1,
		/// 2. If that smaller one is zero, nothing changes.
		/// </summary>
		public CManLineEqXfer Normalise(double fNormValue)
		{
			double fNorm;

			if (fNormValue != 0)
			{
				if (Math.Abs(A) < Math.Abs(B))
				{
					fNorm = Math.Abs(A);
				}
				else
				{
					fNorm = Math.Abs(B);
				}

				fNorm = fNorm / fNormValue;

				if (fNorm != 0)
				{
					fNorm = 1.0f / fNorm;
					A = A*fNorm;
					B = B*fNorm;
					C = C*fNorm;
				}
			}

			return this;
		}

		public unsafe double Distance(CManPointXfer point)
		{
			CManLineEqXfer eq;
			CManPointXfer pt;

			eq = Perpendicular(point);
			pt = Intersect(eq, null);
			return pt.Distance(point);
		}

		/// <summary>
		/// Cramer's rule; a determinant of at most 1e-4 counts as parallel, which sets bNoInt when
		/// given and returns (0,0).
		/// </summary>
		public unsafe CManPointXfer Intersect(CManLineEqXfer eq, bool *bNoInt)
		{
			double fDet, fNorm;
			CManPointXfer pt;

			pt = new CManPointXfer(0,0);
			fDet = eq.B*A - eq.A*B;
			if (Math.Abs(fDet) <= 1e-4)
			{
				if (bNoInt != null)
					*bNoInt = true;
			}
			else
			{
				if (bNoInt != null)
					*bNoInt = false;

				fNorm = 1/fDet;
				pt.x = -((-(eq.C*B) - -(eq.B*C))*fNorm);
				pt.y = -((-(eq.A*C) - -(eq.C*A))*fNorm);
			}

			return pt;
		}

		public CManLineEqXfer Perpendicular(CManPointXfer point)
		{
			// The point-to-point constructor only allocates; the normal (-B, A) is at right angles
			// to this line's, and C puts point on it.
			CManLineEqXfer eq = new CManLineEqXfer(point, point);

			eq.A = -B;
			eq.B = A;
			eq.C = -(point.y*eq.B + point.x*eq.A);

			eq.Normalise(1);

			return eq;
		}
	}

	public class CManWallXfer
	{
		public CManLineSegXfer m_linea;
		public CManLineSegXfer m_lineb;
		public double m_fBotH;
		public double m_fTopH;

		public CManWallXfer(CManLineSegXfer linea, CManLineSegXfer lineb,
			double fBotH, double fTopH)
		{
			m_linea = linea;
			m_lineb = lineb;
			m_fBotH = fBotH;
			m_fTopH = fTopH;
		}
	}

	public class CManLineXfer
	{
		public CManLineSegXfer m_lineseg;

		public CManLineXfer(CManLineSegXfer lineSeg)
		{
			m_lineseg = lineSeg;
		}
	}
}
