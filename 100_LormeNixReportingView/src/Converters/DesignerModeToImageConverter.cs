namespace LormeNix.Reporting.View.Converters
{
  #region References

  // System
  using System;
  using System.Globalization;
  using System.Windows;
  using System.Windows.Data;

  // LormeNix
  using LormeNix.Reporting.View.Enumerations;

  #endregion

  /// <summary>
  /// Converts the specified <see cref="DesignerMode"/> value into an appropriate image resource
  /// to use as the content of the Designer <see cref="DesignerMode"/> buttons.
  /// </summary>
  public class DesignerModeToImageConverter : IValueConverter
  {
    #region Methods
    #region Convert(object value, Type targetType, object parameter, CultureInfo culture)
    /// <overloads>
    /// <summary>
    /// Converts the specified <see cref="DesignerMode"/> value into an appropriate image resource to
    /// use as the content of the Designer <see cref="DesignerMode"/> buttons.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Converts the specified <see cref="DesignerMode"/> value into an appropriate image resource to
    /// use as the content of the Designer <see cref="DesignerMode"/> buttons.
    /// </summary>
    /// <param name="value">The <see cref="DesignerMode"/> instance to convert to an image resource.</param>
    /// <param name="targetType">The type of the binding target property.</param>
    /// <param name="parameter">
    /// The <see cref="Boolean"/> to interpret as whether the image to use is determined based on
    /// small (16-by-16) or large (32-by-32) image resources.  If <see langword="null"/>, the large
    /// (32-by-32) image resources are selected via this parameter.
    /// </param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>
    /// An <see cref="Object">object</see> that can be used as the <see cref="DesignerMode"/> button
    /// content, or <see langword="null"/> if the <paramref name="value"/> could not be successfully
    /// converted to such an <see cref="Object">object</see>.
    /// </returns>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      bool useSmallImage;
      // A missing or unparseable parameter selects the large 32-pixel images.
      if (parameter == null || !bool.TryParse(parameter.ToString(), out useSmallImage))
      {
        useSmallImage = false;
      }

      ResourceKey imageKey = null;
      DesignerMode mode;
      // Parsing the ToString form accepts either the enum itself or its name as a string. A null
      // value throws here.
      if (Enum.TryParse<DesignerMode>(value.ToString(), out mode))
      {
        if (mode == DesignerMode.Design)
        {
          // The image shows the mode the button switches to, so Design mode displays the live
          // preview image.
          imageKey = useSmallImage ? ResourceKeys.LivePreviewModeCommandImage16Key : ResourceKeys.LivePreviewModeCommandImage32Key;
        }
        else if (mode == DesignerMode.LivePreview)
        {
          // Likewise, LivePreview mode displays the design image.
          imageKey = useSmallImage ? ResourceKeys.DesignModeCommandImage16Key : ResourceKeys.DesignModeCommandImage32Key;
        }
      }

      if (imageKey == null)
      {
        return null;
      }

      // FindResource throws if the key is not in the application resources.
      return Application.Current.FindResource(imageKey);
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
    #endregion
  }
}
