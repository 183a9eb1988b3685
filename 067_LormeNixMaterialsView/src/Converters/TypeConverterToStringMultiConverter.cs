/*
 * Lets a string editor bind to a property through the property's own TypeConverter, acting as both
 * the multi-value converter and the validation rule. Convert takes the value and an
 * IPropertyModel, stores that model's converter and descriptor context, and formats the value.
 * ConvertBack and Validate reuse the stored state through DoConvert, so Convert must have run
 * first. Collections other than strings are handled item by item in both directions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;

namespace LormeNix.Materials.View.Converters
{
  public class TypeConverterToStringMultiConverter : ValidationRule, IMultiValueConverter
  {
    #region Fields

    private IPropertyModel _propAccessor;
    private TypeConverter _converter;
    private ITypeDescriptorContext _context;

    #endregion

    #region IMultiValueConverter Members

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
      // State is cleared first so that a call without a property model keeps no converter from an
      // earlier binding. Later Validate calls then fail with the InvalidOperationException
      // message.
      _propAccessor = null;
      _converter = null;
      _context = null;

      //Get the property accessor from the second value passed in.
      if (values != null && values.Length == 2)
      {
        _propAccessor = values[1] as IPropertyModel;
      }
      if (_propAccessor == null)
      {
        return DependencyProperty.UnsetValue;
      }

      _converter = _propAccessor.Converter;
      _context = _propAccessor as ITypeDescriptorContext;

      var enumerable = values[0] as IEnumerable;

      // Strings are IEnumerable too, so they are excluded and formatted whole, while any other
      // collection has each item formatted separately into a string array.
      if (enumerable != null && !(values[0] is string))
      {
        var strs = new List<string>();
        foreach (var o in enumerable)
        {
          strs.Add(_converter.ConvertToString(_context, culture, o));
        }
        return strs.ToArray();
      }

      return _converter.ConvertToString(_context, culture, values[0]);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
      try
      {
        return DoConvert(value, culture, true);
      }
      catch
      {
        // Any failure returns DoNothing for both sources, leaving them unchanged.
        return new object[] { Binding.DoNothing, Binding.DoNothing };
      }
    }

    #endregion

    #region ValidationRule Members

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
      try
      {
        // Validation converts without the round trip and reports the thrown exception's message as
        // the error.
        this.DoConvert(value, cultureInfo, false);
      }
      catch (Exception ex)
      {
        return new ValidationResult(false, ex.Message);
      }

      return new ValidationResult(true, string.Empty);
    }

    #endregion

    #region Private Methods

    private object[] DoConvert(object value, CultureInfo culture, bool roundTrip)
    {
      if (_converter == null) // Shouldn't happen.
      {
        throw new InvalidOperationException("This converter must only be used with a pre-defined TypeConverter. It cannot generate a new one from just a string value.");
      }

      if (Equals(value, DependencyProperty.UnsetValue))
      {
        return new object[] { DependencyProperty.UnsetValue, DependencyProperty.UnsetValue };
      }

      object converted;
      var enumerable = value as IEnumerable;
      if (enumerable != null && !(value is string))
      {
        var list = new List<object>();
        foreach (var listValue in enumerable)
        {
          list.Add(ConvertFromString(listValue, culture, roundTrip));
        }
        converted = list.ToArray();
      }
      else
      {
        converted = ConvertFromString(value, culture, roundTrip);
      }

      // The second element hands the stored property model back to the second binding source,
      // matching the two values Convert received.
      return new object[] { converted, _propAccessor };
    }

    private object ConvertFromString(object value, CultureInfo culture, bool roundTrip)
    {
      if (value == null || value is string)
      {
        var converted = _converter.ConvertFromString(_context, culture, (string)value);

        // In some cases, type converters will accept to convert
        // values like "foo" (e.g. re-capitalize, etc.). So we need
        // to also convert back to string for additional validation.
        if (roundTrip)
        {
          var validate = _converter.ConvertToString(_context, culture, converted);
          converted = _converter.ConvertFromString(_context, culture, validate);
        }

        return converted;
      }
      else
      {
        // Only strings or null can be converted back, and this applies to each list item as well.
        throw new ArgumentException("Value must be a string.", "value");
      }

    }
    #endregion
  }
}
