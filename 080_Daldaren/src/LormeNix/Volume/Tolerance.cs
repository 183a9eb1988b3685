/*
 * Holds process-wide thresholds: distances in model units taken from Units.ToleranceDistance, and
 * unitless limits for fractions and normals. The squared values are computed once here, so
 * assigning Distance or Normal later does not update DistanceSq or NormalSq.
 */
using System;

namespace LormeNix.Volume
{
	public static class Tolerance
	{
		public static double Distance;

		public static double DistanceSq;

		public static double DistanceMax;

		public static double Normal;

		public static double NormalSq;

		static Tolerance()
		{
			Distance = global::Daldaren.Shared.Units.ToleranceDistance;
			DistanceSq = Distance * Distance;
			DistanceMax = 1000000.0;
			Normal = 1E-06;
			NormalSq = Normal * Normal;
		}

		public static bool SameDistance(double v1, double v2)
		{
			return Math.Abs(v1 - v2) <= Distance;
		}

		public static bool IsZeroDistance(double v)
		{
			return Math.Abs(v) <= Distance;
		}

		public static bool IsZeroDistanceSq(double vv)
		{
			return Math.Abs(vv) <= DistanceSq;
		}

		public static bool IsZeroNormal(double v)
		{
			return Math.Abs(v) <= Normal;
		}

		public static bool IsZeroNormalSq(double v)
		{
			return Math.Abs(v) <= NormalSq;
		}

		public static bool SameNormal(double v1, double v2)
		{
			return Math.Abs(v1 - v2) <= Normal;
		}

		/// <summary>
		/// Accepts fractions in [-Normal, 1+Normal]; 1.0000005 passes and 1.00001 fails.
		/// </summary>
		public static bool IsValidNormal(double v)
		{
			if (0.0 - Normal <= v)
			{
				return v <= 1.0 + Normal;
			}
			return false;
		}
	}
}
