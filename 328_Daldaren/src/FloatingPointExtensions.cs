using System;
using System.Linq;

/// <summary>
/// Tolerance-based comparisons for float and double. The tolerance is expected to be zero or
/// positive; a negative tolerance makes IsZero and IsEqual always false.
/// </summary>
public static class FloatingPointExtensions
{
	#region IsZero

	public static bool IsZero(this float toCheck, float tolerance)
	{
		return Math.Abs(toCheck) <= tolerance;
	}

	public static bool IsZero(this double toCheck, double tolerance)
	{
		return Math.Abs(toCheck) <= tolerance;
	}

	/// <summary>
	/// Whether the value is zero within the geometry's default tolerance (0.0001), as part 204's
	/// blocking asks it.
	/// </summary>
	public static bool IsZero(this float toCheck)
	{
		return toCheck.IsZero(0.0001f);
	}

	#endregion

	#region IsNotZero

	public static bool IsNotZero(this float toCheck, float tolerance)
	{
		return !toCheck.IsZero(tolerance);
	}

	public static bool IsNotZero(this double toCheck, double tolerance)
	{
		return !toCheck.IsZero(tolerance);
	}

	/// <summary>
	/// Whether the value is not zero within the geometry's default tolerance (0.0001).
	/// </summary>
	public static bool IsNotZero(this float toCheck)
	{
		return toCheck.IsNotZero(0.0001f);
	}

	/// <summary>
	/// The comparisons within the geometry's default tolerance (0.0001), as part 204's openings
	/// ask them.
	/// </summary>
	public static bool IsGreaterThan(this float toCheck, float checkAgainst)
	{
		return toCheck.IsGreaterThan(checkAgainst, 0.0001f);
	}

	public static bool IsGreaterThanOrEqual(this float toCheck, float checkAgainst)
	{
		return toCheck.IsGreaterThanOrEqual(checkAgainst, 0.0001f);
	}

	public static bool IsLessThan(this float toCheck, float checkAgainst)
	{
		return toCheck.IsLessThan(checkAgainst, 0.0001f);
	}

	public static bool IsLessThanOrEqual(this float toCheck, float checkAgainst)
	{
		return toCheck.IsLessThanOrEqual(checkAgainst, 0.0001f);
	}

	#endregion

	#region IsEqual

	public static bool IsEqual(this float toCheck, float checkAgainst, float tolerance)
	{
		// Inclusive at the edge: with tolerance 0.01, 1.00 and 1.01 compare equal.
		return Math.Abs(toCheck - checkAgainst) <= tolerance;
	}

	public static bool IsEqual(this double toCheck, double checkAgainst, double tolerance)
	{
		return Math.Abs(toCheck - checkAgainst) <= tolerance;
	}


	#endregion

	#region IsNotEqual

	public static bool IsNotEqual(this float toCheck, float checkAgainst, float tolerance)
	{
		return !toCheck.IsEqual(checkAgainst, tolerance);
	}

	public static bool IsNotEqual(this double toCheck, double checkAgainst, double tolerance)
	{
		return !toCheck.IsEqual(checkAgainst, tolerance);
	}

	#endregion

	#region IsGreaterThan

	/// <summary>
	/// Strict by a full tolerance, unlike IsEqual: with tolerance 0.01, 1.005 is not greater than
	/// 1.0 while 1.01 is. A difference inside the tolerance is neither greater nor less.
	/// </summary>
	public static bool IsGreaterThan(this float toCheck, float checkAgainst, float tolerance)
	{
		return toCheck - checkAgainst >= tolerance;
	}

	public static bool IsGreaterThan(this double toCheck, double checkAgainst, double tolerance)
	{
		return toCheck - checkAgainst >= tolerance;
	}

	#endregion

	#region IsGreaterThanOrEqual

	/// <summary>
	/// True when toCheck is at most one tolerance below checkAgainst, so values IsEqual accepts
	/// also pass here.
	/// </summary>
	public static bool IsGreaterThanOrEqual(this float toCheck, float checkAgainst, float tolerance)
	{
		return toCheck - checkAgainst >= tolerance * -1;
	}

	public static bool IsGreaterThanOrEqual(this double toCheck, double checkAgainst, double tolerance)
	{
		return toCheck - checkAgainst >= tolerance * -1;
	}

	#endregion

	#region IsLessThan

	/// <summary>
	/// Mirrors IsGreaterThan: toCheck must sit at least one tolerance below checkAgainst.
	/// </summary>
	public static bool IsLessThan(this float toCheck, float checkAgainst, float tolerance)
	{
		return toCheck - checkAgainst <= tolerance * -1;
	}

	public static bool IsLessThan(this double toCheck, double checkAgainst, double tolerance)
	{
		return toCheck - checkAgainst <= tolerance * -1;
	}

	#endregion

	#region IsLessThanOrEqual

	public static bool IsLessThanOrEqual(this float toCheck, float checkAgainst, float tolerance)
	{
		return toCheck - checkAgainst <= tolerance;
	}

	public static bool IsLessThanOrEqual(this double toCheck, double checkAgainst, double tolerance)
	{
		return toCheck - checkAgainst <= tolerance;
	}

	#endregion

	#region IsBetween

	public static bool IsBetween(this float toCheck, float checkAgainst1, float checkAgainst2, float tolerance)
	{
		// Bounds may be given in either order; they are swapped so checkAgainst1 is the lower one
		// before the range test.
		if (checkAgainst2.IsLessThan(checkAgainst1, tolerance))
		{
			GenericUtilities.Swap(ref checkAgainst1, ref checkAgainst2);
		}

		// Both ends are exclusive by a full tolerance, so a value within tolerance of either bound
		// is outside the range.
		return toCheck.IsGreaterThan(checkAgainst1, tolerance)
				&& toCheck.IsLessThan(checkAgainst2, tolerance);
	}

	public static bool IsBetween(this double toCheck, double checkAgainst1, double checkAgainst2, double tolerance)
	{
		if (checkAgainst2.IsLessThan(checkAgainst1, tolerance))
		{
			GenericUtilities.Swap(ref checkAgainst1, ref checkAgainst2);
		}

		return toCheck.IsGreaterThan(checkAgainst1, tolerance)
				&& toCheck.IsLessThan(checkAgainst2, tolerance);
	}

	#endregion

	#region IsBetweenOrEqual

	public static bool IsBetweenOrEqual(this float toCheck, float checkAgainst1, float checkAgainst2, float tolerance)
	{
		if (checkAgainst2.IsLessThan(checkAgainst1, tolerance))
		{
			GenericUtilities.Swap(ref checkAgainst1, ref checkAgainst2);
		}

		// Both ends are inclusive by a tolerance, so 0.995 counts as between 1 and 2 with
		// tolerance 0.01.
		return toCheck.IsGreaterThanOrEqual(checkAgainst1, tolerance)
				&& toCheck.IsLessThanOrEqual(checkAgainst2, tolerance);
	}

	public static bool IsBetweenOrEqual(this double toCheck, double checkAgainst1, double checkAgainst2, double tolerance)
	{
		if (checkAgainst2.IsLessThan(checkAgainst1, tolerance))
		{
			GenericUtilities.Swap(ref checkAgainst1, ref checkAgainst2);
		}

		return toCheck.IsGreaterThanOrEqual(checkAgainst1, tolerance)
				&& toCheck.IsLessThanOrEqual(checkAgainst2, tolerance);
	}

	#endregion

	#region IsRealisticValue

	/// <summary>
	/// Returns false for NaN and both infinities; every finite value, including MinValue and
	/// MaxValue, is accepted.
	/// </summary>
	public static bool IsRealisticValue(this float toCheck)
	{
		if (float.IsNaN(toCheck))
		{
			return false;
		}

		else if (float.IsInfinity(toCheck))
		{
			return false;
		}

		else
		{
			return true;
		}
	}

	public static bool IsRealisticValue(this double toCheck)
	{
		if (double.IsNaN(toCheck))
		{
			return false;
		}

		else if (double.IsInfinity(toCheck))
		{
			return false;
		}

		else
		{
			return true;
		}
	}

	#endregion

	#region IsSensibleValue

	/// <summary>
	/// Stricter than IsRealisticValue: it also rejects exactly MinValue and MaxValue. Values one
	/// step inside those limits are still accepted.
	/// </summary>
	public static bool IsSensibleValue(this float toCheck)
	{
		if (toCheck.IsRealisticValue() == false)
		{
			return false;
		}

		else if (toCheck == float.MinValue)
		{
			// We don't trust this value - it smells of inadvertent 
			// results from iterative calcs that search for values.
			return false;
		}

		else if (toCheck == float.MaxValue)
		{
			// We don't trust this value - it smells of inadvertent 
			// results from iterative calcs that search for values.
			return false;
		}

		else
		{
			return true;
		}
	}

	public static bool IsSensibleValue(this double toCheck)
	{
		if (toCheck.IsRealisticValue() == false)
		{
			return false;
		}

		else if (toCheck == double.MinValue)
		{
			// We don't trust this value - it smells of inadvertent 
			// results from iterative calcs that search for values.
			return false;
		}

		else if (toCheck == double.MaxValue)
		{
			// We don't trust this value - it smells of inadvertent 
			// results from iterative calcs that search for values.
			return false;
		}

		else
		{
			return true;
		}
	}

	#endregion

	#region AngleTrimOffset

	/// <summary>
	/// The run of an angle (in degrees) across the adjacent side: the length a cut at that angle
	/// trims off a member of that width. Width 89 at 30 degrees gives 51.4. With no offset asked,
	/// or at 0 or 90 degrees, the offset is 0.
	/// </summary>
	public static float AngleTrimOffset(this float angle, float adjacentSideLength, bool hasOffset)
	{
		if (!hasOffset || angle.IsZero(0.001f) || angle.IsEqual(90f, 0.001f))
		{
			return 0;
		}
		return (float)(adjacentSideLength * Math.Tan(Math.Abs(angle) * Math.PI / 180));
	}

	#endregion
}
