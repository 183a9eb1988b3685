/*
 * Formats a length for display, substituting the localized Differs text when the bound values call
 * for it. With one bound value, a null shows Differs if ShowDiffersForNullValue is set; with two
 * or more, a true second value shows Differs. Otherwise the first value goes through the length
 * converter, with UnsetValue shown as zero when ShowZeroForUnsetValue is set.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using LormeNix.Foundation.Units.UI;
using LengthConverter = LormeNix.Foundation.Units.UI.LengthConverter;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View.Converters
{
  public class LengthConverterWithDiffers : IMultiValueConverter
  {
    private bool _showDiffersForNullValue;
    private bool _showZeroForUnsetValue;

    public bool ShowDiffersForNullValue
    {
      get { return _showDiffersForNullValue; }
      set { _showDiffersForNullValue = value; }
    }

    public bool ShowZeroForUnsetValue
    {
      get { return _showZeroForUnsetValue; }
      set { _showZeroForUnsetValue = value; }
    }

    object IMultiValueConverter.Convert( object[] values, Type targetType, object parameter, CultureInfo culture )
    {
      if( values.Count() == 1 )
      {
        if( values[ 0 ] == null && ShowDiffersForNullValue )
        {
          return Resource.MMS_Text_Differs;
        }
      }
      else if( values.Count() > 1 )
      {
        if( values[ 1 ] is bool && ( (bool)values[ 1 ] == true ) )
        {
          return Resource.MMS_Text_Differs;
        }
      }

      var lengthConverter = new LengthConverter();
      if( ShowZeroForUnsetValue && values[ 0 ] == DependencyProperty.UnsetValue )
      {
        return lengthConverter.Convert( 0.0, targetType, parameter, culture );
      }

      return lengthConverter.Convert( values[ 0 ], targetType, parameter, culture );
    }

    object[] IMultiValueConverter.ConvertBack( object value, Type[] targetTypes, object parameter, CultureInfo culture )
    {
      // Conversion back parses the text into the first source and always writes false to the
      // second, so an entered length resets the differs flag.
      var result = new object[ 2 ];

      var lengthConverter = new LengthConverter();
      result[ 0 ] = lengthConverter.ConvertBack( value, targetTypes[ 0 ], parameter, culture );
      result[ 1 ] = false;

      return result;
    }
  }
}
