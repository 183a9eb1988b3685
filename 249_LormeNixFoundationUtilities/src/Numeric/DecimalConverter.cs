using System;

namespace LormeNix.Foundation.Utilities.Numeric
{
  /// <summary>
  /// Provides methods to convert decimals to their other types.
  /// </summary>
  public static class DecimalConverter
  {
    /// <summary>
    /// Converts a decimal to an integer.
    /// </summary>
    /// <param name="number">The decimal to convert to an integer.</param>
    /// <returns>The converted integer.</returns>
    public static int ToInt(this decimal number)
    {
      try
      {
        return (int)number;
      }
      catch (OverflowException)
      {
        return number > decimal.Zero ? int.MaxValue : int.MinValue;
      }
    }

    /// <summary>
    /// Converts a decimal to a single.
    /// </summary>
    /// <param name="number">The decimal to convert to a single.</param>
    /// <returns>The converted single.</returns>
    public static float ToSingle(decimal number)
    {
      try
      {
        return (float)number;
      }
      catch (OverflowException)
      {
        return number > decimal.Zero ? float.MaxValue : float.MinValue;
      }
    }

    /// <summary>
    /// Converts a decimal to a double.
    /// </summary>
    /// <param name="number">The decimal to convert to a double.</param>
    /// <returns>The converted double.</returns>
    public static double ToDouble(decimal number)
    {
      try
      {
        return (double)number;
      }
      catch (OverflowException)
      {
        return number > decimal.Zero ? double.MaxValue : double.MinValue;
      }
    }
  }
}
