namespace LormeNix.Reporting.View.Converters
{
  #region References

  // 3rd party
  using DevExpress.Xpf.Grid;

  // System
  using System;
  using System.Globalization;
  using System.Windows;
  using System.Windows.Data;

  #endregion

  /// <summary>
  /// A two-way converter between GridColumnWidth and its invariant string form. It is exposed as a
  /// singleton whose shared DevExpress converter is created only on first use.
  /// </summary>
  public class GridColumnWidthToStringConverter : IValueConverter
  {
    #region Members
    #region _instance
    /// <summary>
    /// Singleton access.
    /// </summary>
    private static GridColumnWidthToStringConverter _instance = null;
    #endregion
    #region _converter
    /// <summary>
    /// The <see cref="DevExpress.Xpf.Grid.GridColumnWidthConverter"/> that does all of the conversion work.
    /// </summary>
    private static GridColumnWidthConverter _converter = null;
    #endregion
    #endregion

    #region Constructors
    #region GridColumnWidthToStringConverter()
    /// <overloads>
    /// <summary>
    /// Constructor.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Constructor.
    /// </summary>
    private GridColumnWidthToStringConverter()
    {
      // nothing to do
    }
    #endregion
    #endregion

    #region Properites
    #region Instance
    /// <summary>
    /// Singleton access.
    /// </summary>
    public static GridColumnWidthToStringConverter Instance
    {
      get
      {
        if (_instance == null)
        {
          // The helper converter is created together with the instance; TryConvertFromString and
          // the conversion methods rely on _converter being set, so Instance must be read first.
          _instance = new GridColumnWidthToStringConverter();
          _converter = new GridColumnWidthConverter();
        }

        return _instance;
      }
    }
    #endregion
    #endregion

    #region Methods
    #region TryConvertFromString(string columnWidthString, out GridColumnWidth? columnWidth)
    /// <summary>
    /// Attempts to convert the specified string into a value <see cref="GridColumnWidth"/> instance.
    /// </summary>
    /// <param name="columnWidthString">
    /// The <see cref="String"/> to convert.
    /// </param>
    /// <param name="columnWidth">
    /// The resulting (optional) <see cref="GridColumnWidth"/> de-serialized from the
    /// <paramref name="columnWidthString"/>, or <see langword="null"/> if the <paramref name="columnWidthString"/>
    /// could not be converted.
    /// </param>
    /// <returns>
    /// <see langword="true"/> if the <paramref name="columnWidthString"/> was loaded successfully;
    /// otherwise, <see langword="false"/>.
    /// </returns>
    internal static bool TryConvertFromString(string columnWidthString, out GridColumnWidth? columnWidth)
    {
      // The "as" cast yields null when the result is not a GridColumnWidth, so a false return
      // covers wrong result types as well as empty input.
      columnWidth = _converter.ConvertFromInvariantString(columnWidthString) as GridColumnWidth?;
      return columnWidth.HasValue;
    }
    #endregion
    #region Convert(object value, Type targetType, object parameter, CultureInfo culture)
    /// <summary>
    /// Convert from the <see cref="GridColumnWidth"/> value to a string representation.
    /// </summary>
    /// <param name="value">
    /// The <see cref="GridColumnWidth"/> to convert to a <see cref="String"/>.
    /// </param>
    /// <param name="targetType">The type of the binding target property.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>
    /// The converted <see cref="String"/> based on the <see cref="GridColumnWidth"/> 
    /// specified by the <paramref name="value" />, or <see langword="null"/> if the
    /// <paramref name="value"/> is not a <see cref="GridColumnWidth"/>.
    /// </returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value is GridColumnWidth)
      {
        GridColumnWidth columnWidth = (GridColumnWidth)value;
        // The invariant string form keeps saved widths readable in any culture.
        return _converter.ConvertToInvariantString(columnWidth);
      }

      return null;
    }
    #endregion
    #region ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    /// <summary>
    /// Convert from a string representation to a <see cref="GridColumnWidth"/> value.
    /// </summary>
    /// <param name="value">
    /// The <see cref="String"/> to convert to a <see cref="GridColumnWidth"/>.
    /// </param>
    /// <param name="targetType">The type of the binding target property.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>
    /// The converted <see cref="GridColumnWidth"/> based on the <see cref="String"/> 
    /// specified by the <paramref name="value" />.
    /// If the method returns null, the valid null value is used.
    /// </returns>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      string columnWidthString = value as string;
      if (columnWidthString != null)
      {
        // Parse errors from the DevExpress converter are not caught here, so malformed text throws
        // into the binding.
        return _converter.ConvertFromInvariantString(columnWidthString);
      }

      // Any input that is not a string, including null, converts back to null.
      return null;
    }
    #endregion
    #endregion
  }
}
