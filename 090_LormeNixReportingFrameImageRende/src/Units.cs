using System;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
  /// <summary>
  /// Helper class for dealing with units in the frame renderer
  /// </summary>
  // ReSharper disable once InconsistentNaming
  internal static class Units
  {
    /// <summary>
    /// Converts a distance held in millimetres to the user's native length units before formatting
    /// it, with no unit suffix hint.
    /// </summary>
    public static String FormatDistance(FrameOutputContext context, Double distance)
    {
      Double outputValue = MillimetresToNativeUnits(context, distance);

      return context.FormatMeasurementValue(outputValue, MeasurementType.Distance, false, false, String.Empty);
    }

    /// <summary>
    /// Use this overload when the value is already in native units; running it through the
    /// millimetre conversion again would scale it twice.
    /// </summary>
    public static String FormatNativeDistance(FrameOutputContext context, Double nativeDistance)
    {
      return context.FormatMeasurementValue(nativeDistance, MeasurementType.Distance, false, false, String.Empty);
    }

    public static String FormatDistance(FrameOutputContext context, Double distance, String hint)
    {
      Double outputValue = MillimetresToNativeUnits(context, distance);

      return context.FormatMeasurementValue(outputValue, MeasurementType.Distance, false, false, hint);
    }

    public static Double MillimetresToNativeUnits(FrameOutputContext outputContext, Double distance)
    {
      return distance * GetNativeUnitsPerMillimetre(outputContext);
    }

    /// <summary>
    /// For metric input the angle stays in degrees. For imperial input it becomes pitch as rise per
    /// 12 of run, so 45 degrees gives 12.0 and 30 degrees gives about 6.93.
    /// </summary>
    public static Double DegreesToNativeUnits(FrameOutputContext outputContext, Double angleInDegrees)
    {
      Double result = angleInDegrees;

      if (outputContext.IsInputUnitsImperial)
      {
        Double angleInRadians = Angle.DegreesToRadians(angleInDegrees);
        Double tan = Math.Tan(angleInRadians);

        result = 12.0 * tan;
      }

      return result;
    }

    /// <summary>
    /// This is the inverse of MillimetresToNativeUnits, so a round trip returns the original value
    /// apart from floating point error.
    /// </summary>
    public static Double NativeUnitsToMillimetres(FrameOutputContext outputContext, Double distance)
    {
      return distance / GetNativeUnitsPerMillimetre(outputContext);
    }

    /// <summary>
    /// The line is normalised before its distance is scaled, so the distance is rescaled as a true
    /// perpendicular offset and not one multiplied by the normal's length.
    /// </summary>
    public static LineEquation2 NativeUnitsToMillimetres(FrameOutputContext context,
                                                         LineEquation2 line)
    {
      LineEquation2 result = line;

      result.Normalise();

      result.Distance = NativeUnitsToMillimetres(context, result.Distance);

      return result;
    }

    /// <summary>
    /// Both axes get the same factor, so the scale is uniform. The factor is millimetres per native
    /// unit; with inches that is 25.4.
    /// </summary>
    public static Vector2 CalculateScaleToInternalUnits(FrameOutputContext context)
    {
      Double nativeUnitsPerMillimetre = NativeUnitsToMillimetres(context, 1.0);

      return new Vector2(nativeUnitsPerMillimetre,
                         nativeUnitsPerMillimetre);
    }

    // The millimetre is the base unit, so the library expects this to always return unity
    // We need to get the nativeUnitsPerMillimetre, however, so we can't rely on the context directly
    // And add some error-correction on there since the conversion process introduces some floating
    // point rounding errors that upset some of the tests that rely on the actual values
    private static Double GetNativeUnitsPerMillimetre(FrameOutputContext outputContext)
    {
      Double nativeUnitsPerMillimetre = outputContext.ConvertLengthToNativeUnits("1mm");

      // A result within 1e-08 of one is snapped to exactly 1.0, so metric output multiplies and
      // divides by an exact unity.
      if (Tolerance.IsNearEqual(nativeUnitsPerMillimetre, 1.0, 1e-08))
      {
        nativeUnitsPerMillimetre = 1.0;
      }

      return nativeUnitsPerMillimetre;
    }

    /// <summary>
    /// Points per metre at 72 points to the inch, which is 1000 / 25.4 * 72.
    /// </summary>
    public const Double MetresToPoints = 2834.645669291339;

    public const Double InchesToMillimetres = 25.4;
  }
}
