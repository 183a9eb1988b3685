namespace LormeNix.Reporting.View.Converters
{
  #region References

  // System
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Globalization;

  // LormeNix
  using LormeNix.Reporting.Helper;

  #endregion

  /// <summary>
  /// Provides support for converting an enumerated value (i.e. <see cref="Enum"/>)
  /// derived type instance into a localized <see cref="String">string</see> 
  /// representing that value, using a <see cref="String"/> the encodes a
  /// localizable property associated with the value's <see cref="Type"/> for
  /// the localized token sets.
  /// </summary>
  public class EnumFlagsToDisplayTextConverter : EnumValueToDisplayTextConverter
  {
    #region Methods
    #region Convert(object value, Type targetType, object parameter, CultureInfo culture)

    /// <overloads>
    /// <summary>
    /// Converts the specified <see cref="Object"/> instance into a display-friendly localized
    /// <see cref="String"/> representation.
    /// </summary>
    /// </overloads>
    /// <summary>
    /// Converts the specified <see cref="Object"/> instance into a display-friendly localized
    /// <see cref="String"/> representation.
    /// </summary>
    /// <remarks>
    /// This method caches all conversions for the specified <see cref="Type"/> to optimize repeated
    /// conversion calls with the same value.
    /// </remarks>
    /// <param name="value">
    /// The <see cref="Object"/> value to convert. Typically, this value is an <see cref="Enum"/> derived
    /// <see cref="Type">type</see> instance, but it could also be any other <see cref="String"/> value
    /// that can be dynamically resolved into a localized <see cref="String"/> value.
    /// </param>
    /// <param name="targetType">
    /// The <see cref="Type"/> of the binding target property.
    /// </param>
    /// <param name="parameter">
    /// The <see cref="Object"/> providing the converter parameter to use.
    /// </param>
    /// <param name="culture">
    /// The <see cref="CultureInfo"/> to use in the converter.
    /// </param>
    /// <returns>
    /// A display-friendly localized <see cref="String"/> representation of the specified
    /// <see cref="Object">value</see> if the <paramref name="value"/> could be resolved into a 
    /// localized <see cref="String"/> value; otherwise <see langword="null"/>.
    /// </returns>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      if (value != null)
      {
        Type enumType;
        string propertyName = parameter as string;

        // Both an enum value and a non-blank property name are required; anything else returns
        // null.
        if (IsEnumValue(value, out enumType) && !string.IsNullOrWhiteSpace(propertyName))
        {
          Dictionary<object, string> displayDictionary = GetDisplayTextDictionary(enumType, propertyName);
          if (displayDictionary != null)
          {
            string displayText;
            // Values with no direct entry are treated as flag combinations and built from their
            // component flags.
            if (!displayDictionary.TryGetValue(value, out displayText))
            {
              displayText = BuildCompositeDisplayText(value, displayDictionary);
              // Only non-blank results are cached, so values that cannot be resolved are
              // recomputed on each call and return an empty string rather than null.
              if (!string.IsNullOrWhiteSpace(displayText))
              {
                // This writes into the dictionary returned by GetDisplayTextDictionary, so the
                // composite is stored there for later calls with the same value.
                displayDictionary.Add(value, displayText);
              }
            }

            return displayText;
          }
        }
      }

      return null;
    }
    #endregion
    #region BuildCompositeDisplayText(object value, Dictionary<object, string> displayDictionary)
    /// <summary>
    /// Builds a composite display <see cref="String"/> from the specified <paramref name="value"/> by scanning
    /// the provided display dictionary for localized strings.
    /// </summary>
    /// <param name="value">
    /// The <see cref="Object"/> to convert into a display-friendly localized composite <see cref="String"/> value on
    /// the basis of its individual bit flag components.
    /// </param>
    /// <param name="displayDictionary">
    /// The <see cref="Dictionary{TKey, TValue}">Dictionary</see> of <see cref="Object">Objects</see> (typically
    /// enumerated flags) as keys and localized <see cref="String">Strings</see> as values.
    /// </param>
    /// <returns>
    /// A concatenated <see cref="String"/> of localized <see cref="String">strings</see> appropriate to the
    /// individual bit flags used to define the specified <paramref name="value"/>.
    /// </returns>
    private string BuildCompositeDisplayText(object value, Dictionary<object, string> displayDictionary)
    {
      // Component flags with no localized entry are skipped rather than failing the whole text.
      IList componentValues = EnumHelper.GetComponentValues(value);
      if (componentValues != null && componentValues.Count > 0)
      {
        List<string> displayTexts = new List<string>();
        foreach (object componentValue in componentValues)
        {
          string componentText;
          if (displayDictionary.TryGetValue(componentValue, out componentText))
          {
            displayTexts.Add(componentText);
          }
        }

        if (displayTexts.Count > 0)
        {
          // The culture's list separator is used, so for example Bold | Italic shows as "Bold,
          // Italic" in en-US.
          string separator = CultureInfo.CurrentUICulture.TextInfo.ListSeparator + " ";
          return string.Join(separator, displayTexts);
        }
      }

      return string.Empty;
    }
    #endregion
    #endregion
  }
}
