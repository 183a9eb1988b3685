using System;

namespace LormeNix.Foundation.Utilities.Numeric
{
  /// <summary>
  /// Provides helper methods for comparing floating point values.
  /// </summary>
  public static class FloatingPointComparisonHelper
  {
    #region Single

    /// <summary>
    /// Determines whether the value is zero based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><see langword="true"/> if the value is zero; otherwise, <see langword="false"/>.</para>
    /// <para>This is determined by Abs(value) &lt;= (tolerance).</para>
    /// </returns>
    public static bool IsZero(float toCheck, float tolerance)
    {
      return Math.Abs(toCheck) <= tolerance;
    }

    /// <summary>
    /// Determines whether the value is not zero based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><see langword="true"/> if the value is not zero; otherwise, <see langword="false"/>.</para>
    /// <para>This is determined by Abs(value) &gt; (tolerance).</para>
    /// </returns>
    public static bool IsNotZero(float toCheck, float tolerance)
    {
      return !IsZero(toCheck, tolerance);
    }

    /// <summary>
    /// Determines whether the value to check is numerically equal to the value to check against based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="checkAgainst">The value to check against.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><see langword="true"/> if the values are equal; otherwise, <see langword="false"/>.</para>
    /// <para>This is determined using Abs(value1 - value2) &lt;= tolerance.</para>
    /// </returns>
    public static bool IsEqual(float toCheck, float checkAgainst, float tolerance)
    {
      return Math.Abs(toCheck - checkAgainst) <= tolerance;
    }

    /// <summary>
    /// Determines whether the value to check is numerically not equal to the value to check against based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="checkAgainst">The value to check against.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><see langword="true"/> if the values are not equal; otherwise, <see langword="false"/>.</para>
    /// <para>This is determined using Abs(value1 - value2) &gt; tolerance.</para>
    /// </returns>
    public static bool IsNotEqual(float toCheck, float checkAgainst, float tolerance)
    {
      return !IsEqual(toCheck, checkAgainst, tolerance);
    }

    /// <summary>
    /// Determines whether the value to check is greater than the value to check against based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="checkAgainst">The value to check against.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><see langword="true"/> if the value to check is greater than the value to check against and not equal to the value to check against; otherwise, <see langword="false"/>.</para>
    /// <para>This is determined using value1 &gt; value2 (and !Abs(value1 - value2) &lt;= tolerance).</para>
    /// </returns>
    public static bool IsGreaterThan(float toCheck, float checkAgainst, float tolerance)
    {
      return toCheck > checkAgainst && IsNotEqual(toCheck, checkAgainst, tolerance);
    }

    /// <summary>
    /// Determines whether the value to check is greater than or equal to the value to check against based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="checkAgainst">The value to check against.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><see langword="true"/> if the value to check is greater than or equal to the value to check against; otherwise, <see langword="false"/>.</para>
    /// <para>This is determined using value1 &gt; value2 or Abs(value1 - value2) &lt;= tolerance.</para>
    /// </returns>
    public static bool IsGreaterThanOrEqual(float toCheck, float checkAgainst, float tolerance)
    {
      return toCheck > checkAgainst || IsEqual(toCheck, checkAgainst, tolerance);
    }

    /// <summary>
    /// Determines whether the value to check is less than the value to check against based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="checkAgainst">The value to check against.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><see langword="true"/> if the value to check is less than the value to check against and not equal to the value to check against; otherwise, <see langword="false"/>.</para>
    /// <para>This is determined using value1 &lt; value2 (and !Abs(value1 - value2) &lt;= tolerance).</para>
    /// </returns>
    public static bool IsLessThan(float toCheck, float checkAgainst, float tolerance)
    {
      return toCheck < checkAgainst && IsNotEqual(toCheck, checkAgainst, tolerance);
    }

    /// <summary>
    /// Determines whether the value to check is less than or equal to the value to check against based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="checkAgainst">The value to check against.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><see langword="true"/> if the value to check is less than or equal to the value to check against other to check; otherwise, <see langword="false"/>.</para>
    /// <para>This is determined using value1 &lt; value2 or Abs(value1 - value2) &lt;= tolerance.</para>
    /// </returns>
    public static bool IsLessThanOrEqual(float toCheck, float checkAgainst, float tolerance)
    {
      return toCheck < checkAgainst || IsEqual(toCheck, checkAgainst, tolerance);
    }

    /// <summary>
    /// Determines whether the value is between two other values based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="checkAgainst1">The first value to check against.</param>
    /// <param name="checkAgainst2">The second value to check against.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><see langword="true"/> if the value to check is greater than the lower value to check against and less than the higher value to check against; otherwise, <see langword="false"/>.</para>
    /// <para>This is determined using value1 &lt; value0 &lt; value2</para>
    /// </returns>
    public static bool IsBetween(this float toCheck, float checkAgainst1, float checkAgainst2, float tolerance)
    {
      if (IsLessThan(checkAgainst2, checkAgainst1, tolerance))
      {
        Swap(ref checkAgainst1, ref checkAgainst2);
      }

      return IsGreaterThan(toCheck, checkAgainst1, tolerance) && IsLessThan(toCheck, checkAgainst2, tolerance);
    }

    /// <summary>
    /// Determines whether the value is between two other values or equal to either of the other values based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="checkAgainst1">The first value to check against.</param>
    /// <param name="checkAgainst2">The second value to check against.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><see langword="true"/> if the value to check is greater than or equal to the original value to check against and less than or equal to the secondary value to check against; otherwise, <see langword="false"/>.</para>
    /// <para>This is determined using value1 &lt;= value0 &lt;= value2</para>
    /// </returns>
    public static bool IsBetweenOrEqual(this float toCheck, float checkAgainst1, float checkAgainst2, float tolerance)
    {
      if (IsLessThan(checkAgainst2, checkAgainst1, tolerance))
      {
        Swap(ref checkAgainst1, ref checkAgainst2);
      }

      return IsGreaterThanOrEqual(toCheck, checkAgainst1, tolerance) && IsLessThanOrEqual(toCheck, checkAgainst2, tolerance);
    }

    #endregion

    #region Double-Precision

    /// <summary>
    /// Determines whether the value is zero based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><c>True</c> if the value is zero; otherwise, <c>false</c>.</para>
    /// <para>This is determined by Abs(value) &lt;= (tolerance).</para>
    /// </returns>
    public static bool IsZero(double toCheck, double tolerance)
    {
      return Math.Abs(toCheck) <= tolerance;
    }

    /// <summary>
    /// Determines whether the value is not zero based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><see langword="true"/> if the value is not zero; otherwise, <see langword="false"/>.</para>
    /// <para>This is determined by Abs(value) &gt; (tolerance).</para>
    /// </returns>
    public static bool IsNotZero(double toCheck, double tolerance)
    {
      return !IsZero(toCheck, tolerance);
    }

    /// <summary>
    /// Determines whether the value to check is numerically equal to the value to check against based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="checkAgainst">The value to check against.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><see langword="true"/> if the values are equal; otherwise, <see langword="false"/>.</para>
    /// <para>This is determined using Abs(value1 - value2) &lt;= tolerance.</para>
    /// </returns>
    public static bool IsEqual(double toCheck, double checkAgainst, double tolerance)
    {
      return Math.Abs(toCheck - checkAgainst) <= tolerance;
    }

    /// <summary>
    /// Determines whether the value to check is numerically not equal to the value to check against based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="checkAgainst">The value to check against.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><see langword="true"/> if the values are not equal; otherwise, <see langword="false"/>.</para>
    /// <para>This is determined using Abs(value1 - value2) &gt; tolerance.</para>
    /// </returns>
    public static bool IsNotEqual(double toCheck, double checkAgainst, double tolerance)
    {
      return !IsEqual(toCheck, checkAgainst, tolerance);
    }

    /// <summary>
    /// Determines whether the value to check is greater than the value to check against based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="checkAgainst">The value to check against.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><see langword="true"/> if the value to check is greater than the value to check against and not equal to the value to check against; otherwise, <see langword="false"/>.</para>
    /// <para>This is determined using value1 &gt; value2 (and !Abs(value1 - value2) &lt;= tolerance).</para>
    /// </returns>
    public static bool IsGreaterThan(double toCheck, double checkAgainst, double tolerance)
    {
      return toCheck > checkAgainst && IsNotEqual(toCheck, checkAgainst, tolerance);
    }

    /// <summary>
    /// Determines whether the value to check is greater than or equal to the value to check against based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="checkAgainst">The value to check against.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><see langword="true"/> if the value to check is greater than or equal to the value to check against; otherwise, <see langword="false"/>.</para>
    /// <para>This is determined using value1 &gt; value2 or Abs(value1 - value2) &lt;= tolerance.</para>
    /// </returns>
    public static bool IsGreaterThanOrEqual(double toCheck, double checkAgainst, double tolerance)
    {
      return toCheck > checkAgainst || IsEqual(toCheck, checkAgainst, tolerance);
    }

    /// <summary>
    /// Determines whether the value to check is less than the value to check against based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="checkAgainst">The value to check against.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><see langword="true"/> if the value to check is less than the value to check against and not equal to the value to check against; otherwise, <see langword="false"/>.</para>
    /// <para>This is determined using value1 &lt; value2 (and !Abs(value1 - value2) &lt;= tolerance).</para>
    /// </returns>
    public static bool IsLessThan(double toCheck, double checkAgainst, double tolerance)
    {
      return toCheck < checkAgainst && IsNotEqual(toCheck, checkAgainst, tolerance);
    }

    /// <summary>
    /// Determines whether the value to check is less than or equal to the value to check against based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="checkAgainst">The value to check against.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><see langword="true"/> if the value to check is less than or equal to the value to check against other to check; otherwise, <see langword="false"/>.</para>
    /// <para>This is determined using value1 &lt; value2 or Abs(value1 - value2) &lt;= tolerance.</para>
    /// </returns>
    public static bool IsLessThanOrEqual(double toCheck, double checkAgainst, double tolerance)
    {
      return toCheck < checkAgainst || IsEqual(toCheck, checkAgainst, tolerance);
    }

    /// <summary>
    /// Determines whether the value is between two other values based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="checkAgainst1">The first value to check against.</param>
    /// <param name="checkAgainst2">The second value to check against.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><see langword="true"/> if the value to check is greater than the lower value to check against and less than the higher value to check against; otherwise, <see langword="false"/>.</para>
    /// <para>This is determined using value1 &lt; value0 &lt; value2</para>
    /// </returns>
    public static bool IsBetween(this double toCheck, double checkAgainst1, double checkAgainst2, double tolerance)
    {
      if (IsLessThan(checkAgainst2, checkAgainst1, tolerance))
      {
        Swap(ref checkAgainst1, ref checkAgainst2);
      }

      return IsGreaterThan(toCheck, checkAgainst1, tolerance) && IsLessThan(toCheck, checkAgainst2, tolerance);
    }

    /// <summary>
    /// Determines whether the value is between two other values or equal to either of the other values based upon the specified tolerance.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <param name="checkAgainst1">The first value to check against.</param>
    /// <param name="checkAgainst2">The second value to check against.</param>
    /// <param name="tolerance">The tolerance used in determining equality.</param>
    /// <returns>
    /// <para><see langword="true"/> if the value to check is greater than or equal to the original value to check against and less than or equal to the secondary value to check against; otherwise, <see langword="false"/>.</para>
    /// <para>This is determined using value1 &lt;= value0 &lt;= value2</para>
    /// </returns>
    public static bool IsBetweenOrEqual(this double toCheck, double checkAgainst1, double checkAgainst2, double tolerance)
    {
      if (IsLessThan(checkAgainst2, checkAgainst1, tolerance))
      {
        Swap(ref checkAgainst1, ref checkAgainst2);
      }

      return IsGreaterThanOrEqual(toCheck, checkAgainst1, tolerance) && IsLessThanOrEqual(toCheck, checkAgainst2, tolerance);
    }

    #endregion

    /// <summary>
    /// Determines whether the specified value is the result of division using realistic values.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <returns>
    /// <para><see langword="true"/> if the value is neither <c>NaN</c> nor <c>Infinity</c>; otherwise, <see langword="false"/>.</para>
    /// </returns>
    public static bool IsRealisticValue(this float toCheck)
    {
      if (float.IsNaN(toCheck) || float.IsInfinity(toCheck))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Determines whether the specified value is the result of division using realistic values.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <returns>
    /// <para><see langword="true"/> if the value is neither <c>NaN</c> nor <c>Infinity</c>; otherwise, <see langword="false"/>.</para>
    /// </returns>
    public static bool IsRealisticValue(this double toCheck)
    {
      if (double.IsNaN(toCheck) || double.IsInfinity(toCheck))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Swaps two variables.
    /// </summary>
    /// <typeparam name="T">The type of the variables.</typeparam>
    /// <param name="leftHandSide">The left variable to swap the value into.</param>
    /// <param name="rightHandSide">The right variable to swap the value into.</param>
    private static void Swap<T>(ref T leftHandSide, ref T rightHandSide)
    {
      var temp = leftHandSide;
      leftHandSide = rightHandSide;
      rightHandSide = temp;
    }
  }
}
