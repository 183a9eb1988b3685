namespace LormeNix.Reporting.View.Converters
{
  using System;
  using System.Globalization;
  using System.Windows;
  using System.Windows.Data;
  using System.Windows.Input;

  /// <summary>
  /// Converts a valid angle value to a cursor that indicates a thumb moving in the direction of the angle value.
  /// </summary>
  public class AngleToThumbCursorConverter : IValueConverter
  {
    #region Methods
    #region Convert(object value, Type targetType, object parameter, CultureInfo culture)
    /// <overloads>
    /// <summary>
    /// Converts a valid angle value to a cursor that indicates a thumb moving in the direction of the angle
    /// value.
    /// </summary>
    /// <remarks>
    /// Note that cursors are reversed on slopes, since the coordinate system of the physical screen is
    /// already inverted.  Expected angles plotted on a Cartesian coordinate system will appear reversed
    /// when plotted on a computer screen.
    /// </remarks>
    /// </overloads>
    /// <summary>
    /// Converts a valid angle value to a cursor that indicates a thumb moving in the direction of the angle
    /// value.
    /// </summary>
    /// <remarks>
    /// Note that cursors are reversed on slopes, since the coordinate system of the physical screen is
    /// already inverted.  Expected angles plotted on a Cartesian coordinate system will appear reversed
    /// when plotted on a computer screen.
    /// </remarks>
    /// <param name="value">
    /// A <see cref="Double"/> that represents a valid angle.
    /// </param>
    /// <param name="targetType">The target type, in this case <see cref="Cursor"/>.</param>
    /// <param name="parameter">The converter parameter to use, an angle offset added to the <paramref name="value"/>.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>
    /// A <see cref="Cursor"/> object that can be assigned to the <see cref="FrameworkElement.Cursor"/>
    /// property if the <paramref name="value"/> is a valid angle; otherwise,
    /// <see cref="Binding.DoNothing"/>.
    /// </returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      double angle;
      double angleOffset;

      // Both the angle and the parameter must parse; a missing parameter makes the binding leave
      // the cursor unchanged.
      if (TryParseDouble(value, out angle) && TryParseDouble(parameter, out angleOffset))
      {
        double totalAngle = angle + angleOffset;
        // Resize cursors look the same in opposite directions, so only the magnitude modulo 180
        // matters. For example, 200 + 10 gives 30, which falls in sector 1.
        double halfTurnAngle = Math.Abs(totalAngle) % 180d;
        // The sign is kept apart because Math.Abs drops it, and the diagonal slope flips for
        // negative angles.
        bool isNegative = totalAngle < 0d;

        // Each sector is 45 degrees wide and centred on a multiple of 45, so its upper limit is
        // 22.5, 67.5, 112.5, 157.5 or 202.5. Because every value is below 180, the last sector
        // always catches it.
        for (int sector = 0; sector < 5; sector++)
        {
          double sectorLimit = (45d * sector) + 22.5;
          if (halfTurnAngle >= sectorLimit)
          {
            continue;
          }

          switch (sector)
          {
            case 0:
              return Cursors.SizeWE;
            case 1:
              // The diagonals are swapped relative to Cartesian intuition because screen Y grows
              // downward.
              return isNegative ? Cursors.SizeNESW : Cursors.SizeNWSE;
            case 2:
              return Cursors.SizeNS;
            case 3:
              return isNegative ? Cursors.SizeNWSE : Cursors.SizeNESW;
            default:
              // Angles from 157.5 to 180 are close to horizontal again.
              return Cursors.SizeWE;
          }
        }
      }

      return Binding.DoNothing;
    }
    #endregion
    #region ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    /// <summary>
    /// This converter can only convert in one direction.
    /// </summary>
    /// <returns><see cref="Binding.DoNothing"/> is always returned.</returns>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      return Binding.DoNothing;
    }
    #endregion
    #region TryParseDouble(object value, out double result)
    /// <summary>
    /// Tries to parse a double out of the value.
    /// </summary>
    /// <param name="value">
    /// The <see cref="Object">value</see> to be parsed.
    /// </param>
    /// <param name="result">
    /// The resulting <see cref="Double"/> from parsing the <paramref name="value"/>.
    /// </param>
    /// <returns>
    /// <see langword="true"/> if the <paramref name="value"/> was successfully parsed as a
    /// <see cref="Double"/>; otherwise, <see langword="false"/>.
    /// </returns>
    private static bool TryParseDouble(object value, out double result)
    {
      if (value == null)
      {
        result = 0d;
        return false;
      }

      if (value is double)
      {
        result = (double)value;
        return true;
      }

      // Strings and other numeric types are parsed with the invariant culture, so XAML parameters
      // such as "90" or "-45.5" parse the same in every locale.
      return double.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
    }
    #endregion
    #endregion
  }
}
