using LormeNix.Foundation.Utilities.Exceptions;
using System;

namespace LormeNix.Foundation.Utilities.Numeric
{
  /// <summary>
  /// Represents a library of math methods.
  /// </summary>
  public static class MathHelper
  {
    /// <summary>
    /// Divides values by a provided divisor.
    /// </summary>
    /// <param name="values">The values to divide by the divisor.</param>
    /// <param name="divisor">The divisor to use in dividing the values.</param>
    /// <returns>The divided values.</returns>
    public static double[] DivideValues(double[] values, double divisor)
    {
      if (values == null)
      {
        throw new ArgumentException("Values array cannot be null!", nameof(values));
      }

      double[] dividedValues = new double[values.Length];
      for (int index = 0; index < values.Length; index++)
      {
        dividedValues[index] = values[index] / divisor;
      }
      return dividedValues;
    }

    /// <summary>
    /// Divides values by a provided divisor.
    /// </summary>
    /// <param name="values">The values to divide by the divisor.</param>
    /// <param name="divisor">The divisor to use in dividing the values.</param>
    /// <returns>The divided values.</returns>
    public static decimal[] DivideValues(decimal[] values, decimal divisor)
    {
      if (values == null)
      {
        throw new ArgumentException("Values array cannot be null!", nameof(values));
      }

      decimal[] dividedValues = new decimal[values.Length];
      for (int index = 0; index < values.Length; index++)
      {
        dividedValues[index] = values[index] / divisor;
      }
      return dividedValues;
    }

    /// <summary>
    /// Divides values by a provided divisor.
    /// </summary>
    /// <param name="values">The values to divide by the divisor.</param>
    /// <param name="divisor">The divisor to use in dividing the values.</param>
    /// <returns>The divided values.</returns>
    public static Numeric<T>[] DivideValues<T>(Numeric<T>[] values, Numeric<T> divisor)
      where T : struct, IComparable, IComparable<T>, IEquatable<T>, IFormattable
    {
      if (values == null)
      {
        throw new ArgumentException("Values array cannot be null!", nameof(values));
      }

      Numeric<T>[] dividedValues = new Numeric<T>[values.Length];
      for (int index = 0; index < values.Length; index++)
      {
        dividedValues[index] = values[index] / divisor;
      }
      return dividedValues;
    }
  }
}
