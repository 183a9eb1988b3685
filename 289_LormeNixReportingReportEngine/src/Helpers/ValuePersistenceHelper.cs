using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Media;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.Helpers
{
  public static class ValuePersistenceHelper
   {

    #region Constants

    private const string _quote = "'";

    private const string _doubledQuote = "''"; // used in string.replace for readability.

    private const string _userStringQuote = "\"";
    
    private const string _invariantSeparator = ";";

    #endregion

    #region Conversion

    #region TypeCode

    /// <summary>
    /// Determines the TypeCode from the given value type.
    /// </summary>
    public static TypeCode TypeCodeFromValueType(SettingValueType valueType)
    {
      // Font and RSize are stored as strings, and Length is stored as a double. Color and
      // DataProvider have no primitive type code.
      switch (valueType)
      {
        case SettingValueType.Boolean:
          return TypeCode.Boolean;
        case SettingValueType.Integer:
          return TypeCode.Int32;
        case SettingValueType.Real:
          return TypeCode.Double;
        case SettingValueType.String:
        case SettingValueType.Font:
        case SettingValueType.RSize:
          return TypeCode.String;
        case SettingValueType.Length:
          return TypeCode.Double;
        case SettingValueType.DateTime:
          return TypeCode.DateTime;
        case SettingValueType.Color:
        case SettingValueType.DataProvider:
        {
          return TypeCode.Object;
        }

        default:
        {
          return TypeCode.Object;
        }
      }
    }


    /// <summary>
    /// Determines the best match .Net type for the given value type
    /// </summary>
    public static Type SystemTypeFromSettingValueType(SettingValueType valueType)
    {
      switch (valueType)
      {
        case SettingValueType.String :
          return typeof(string);
        case SettingValueType.Boolean :
          return typeof(bool);
        case SettingValueType.Integer:
          return typeof(int);
        case SettingValueType.Real :
          return typeof(double);
        case SettingValueType.Color :
          return typeof(Color);
        case SettingValueType.Length :
          return typeof(Double);
        case SettingValueType.DateTime :
          return typeof(DateTime);
        case SettingValueType.DataProvider :
        default:
          return typeof(object);
      }
    }


    /// <summary>
    /// Int64 maps to Integer and Decimal maps to Real. Values read back through the
    /// SettingValueType methods come back as Int32 or Double, so an Int64 outside the Int32 range
    /// fails to parse there.
    /// </summary>
    public static SettingValueType TypeCodeToNearestValueType(TypeCode typeCode)
    {
      switch (typeCode)
      {
        case TypeCode.Boolean:
          return SettingValueType.Boolean;
        case TypeCode.DateTime:
          return SettingValueType.DateTime;
        case TypeCode.Int32:
        case TypeCode.Int64:
          return SettingValueType.Integer;
        case TypeCode.Double:
        case TypeCode.Decimal:
          return SettingValueType.Real;
        case TypeCode.String:
        default:
          return SettingValueType.String;
      }
    }


    public static SettingValueType ConfigurationDataTypeToNearestValueType(ConfigurationDataType dataType)
    {
      switch (dataType)
      {
        case ConfigurationDataType.Boolean:
          return SettingValueType.Boolean;
        case ConfigurationDataType.DateTime:
          return SettingValueType.DateTime;
        case ConfigurationDataType.Int32:
        case ConfigurationDataType.Int64:
          return SettingValueType.Integer;
        case ConfigurationDataType.Decimal:
        case ConfigurationDataType.Double:
          return SettingValueType.Real;
        case ConfigurationDataType.Color:
          return SettingValueType.Color;
        case ConfigurationDataType.Length:
          return SettingValueType.Length;
        case ConfigurationDataType.Font:
          return SettingValueType.Font;
        case ConfigurationDataType.RSize:
          return SettingValueType.RSize;
        default:
          return SettingValueType.String;
      }
    }


    /// <summary>
    /// Color, Length, Font and RSize return false. Their typeCode is still set to String so that it
    /// is always assigned.
    /// </summary>
    public static Boolean TryConvertConfigurationDataTypeToTypeCode(ConfigurationDataType dataType, out TypeCode typeCode)
    {
      switch (dataType)
      {
        case ConfigurationDataType.Boolean:
          typeCode = TypeCode.Boolean;
          return true;
        case ConfigurationDataType.DateTime:
          typeCode = TypeCode.DateTime;
          return true;
        case ConfigurationDataType.Decimal:
          typeCode = TypeCode.Decimal;
          return true;
        case ConfigurationDataType.Int32:
          typeCode = TypeCode.Int32;
          return true;
        case ConfigurationDataType.Int64:
          typeCode = TypeCode.Int64;
          return true;
        case ConfigurationDataType.Double:
          typeCode = TypeCode.Double;
          return true;
        case ConfigurationDataType.String:
          typeCode = TypeCode.String;
          return true;
        default:
          typeCode = TypeCode.String;
          return false;
      }
    }


    /// <summary>

    /// Determines the best match .Net type for the given value type
    /// </summary>
    public static Type SystemTypeFromParameterValueType(TypeCode valueType)
    {
      switch (valueType)
      {
        case TypeCode.String:
          return typeof(string);
        case TypeCode.Boolean:
          return typeof(bool);
        case TypeCode.Int32:
          return typeof(int);
        case TypeCode.Int64:
          return typeof(long);
        case TypeCode.DateTime:
          return typeof(DateTime);
        case TypeCode.Double:
          return typeof(double);
        case TypeCode.Decimal:
          return typeof(decimal);
        default:
          return typeof(object);
      }
    }

    #endregion TypeCode

    #region SettingValueType

    /// <summary>
    /// Converts the string version of a setting value into an object
    /// </summary>
    /// <param name="value"></param>
    /// <param name="settingValueType">Value type to cofigure the conversion</param>
    /// <returns></returns>
    /// <remarks>
    /// This overload will return a default value if none can be found. This function is here for convenience. Not all callers can show a meaningful message to the user.
    /// This method will not throw exceptions. <see cref="TryStringToObject{T, DataSettingType}"/>
    /// This is a Convenience method for code writers. Do not use for user editing scenarios.
    /// </remarks>
    [Obsolete("Use TryStringToObject //, use string.IsNullOrEmpty() to check for a value of null")]
    [Pure]
    public static Object StringToObject(String value, SettingValueType settingValueType)
    {
      switch (settingValueType)
      {
        case SettingValueType.Boolean :
          Boolean booleanValue;

          if (bool.TryParse(value, out booleanValue))
          {
            return booleanValue;
          }
          return false;
        case SettingValueType.Integer :

          Int32 intValue;
          if (Int32.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out intValue))
          {
            return intValue;
          }
          return 0;
        case SettingValueType.Real :

          Double doubleValue;
          if (Double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out doubleValue))
          {
            return doubleValue;
          }
          return 0.0;
        case SettingValueType.Color :
          if (IsValidColor(value))
          {
            return (Color)ColorConverter.ConvertFromString(value);
          }
          return Colors.Transparent;
        case SettingValueType.Length :
          if (Double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var length))
          {
            return length;
          }
          return 0.0;
        case SettingValueType.Font:
        {
          if (IsValidFontName(value))
          {
            return value;
          }
          // Pick as good as default ever
          return ArialFontFamiliyName;
        }
        case SettingValueType.RSize:
        {
          // An invalid size falls back to a zero-point size string, not to null.
          if (!RSize.IsValidSize(value, out string _))
          {
            return RSize.Format(0.0, RSizeUnit.Points);
          }
          return value;
        }
        case SettingValueType.DateTime:
          if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
          {
            return date;
          }
          return DateTime.MinValue;
        case SettingValueType.String :
        case SettingValueType.DataProvider :
        default:
          return value;
      }
    }


    /// <summary>
    /// Converts the string version of a setting value into an object
    /// </summary>
    /// <param name="value"></param>
    /// <param name="settingValueType">Value type to cofigure the conversion</param>
    /// <returns></returns>
    /// <remarks>
    /// This overload will return false if the StringValue could not be converted.
    /// This method will not throw exceptions. <see cref="TryStringToObject{T, DataSettingType}"/>
    /// </remarks>
    [Pure]
    public static bool TryStringToObject(String value, SettingValueType settingValueType, out Object valueObject)
    {
      // The Try methods keep one rule: they return true exactly when the out value is non-null. A
      // null string for a String type therefore returns false.
      Contract.Ensures(Contract.ValueAtReturn(out valueObject) != null && Contract.Result<bool>() || Contract.ValueAtReturn(out valueObject) == null && !Contract.Result<bool>());

      valueObject = null;

      switch (settingValueType)
      {
        case SettingValueType.Boolean :
          
          if(Boolean.TryParse(value, out var booleanValue))
          {
            valueObject = booleanValue;
          }
          break;
        case SettingValueType.Integer :
          
          if (Int32.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var intValue)) 
          {
            valueObject = intValue;
          }
          break;
        case SettingValueType.Real :
          
          if (Double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var doubleValue))
          {
            valueObject = doubleValue;
          }
          break;
        case SettingValueType.Color :
          if (IsValidColor(value))
          { 
            // Will throw a KE exception if the string is invalid.
            valueObject = (Color)ColorConverter.ConvertFromString(value);
          }
          break;
        case SettingValueType.Length :
          
          if (Double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var length))
          {
            valueObject = length;
          }
          break;
        case SettingValueType.Font:
          if (IsValidFontName(value))
          {
            valueObject = value;
          }
          break;
        case SettingValueType.RSize:
        {
          if (RSize.IsValidSize(value, out string _))
          {
            valueObject = value;
          }
          break;
        }

        case SettingValueType.DateTime:
          if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
          {
            valueObject = date;
          }
          break;
        case SettingValueType.String :
        case SettingValueType.DataProvider :
        default:
          valueObject = value;
          break;
      }

      // Null means failure. Each case only assigns a value when its parse succeeds.
      return valueObject != null;
    }


    public static IEnumerable<Object> StringsToUiObjects(IEnumerable<String> values, SettingValueType settingValueType)
    {
      var list = new List<Object>(values.Count());

      foreach (var value in values)
        list.Add(StringToUiObject(value, settingValueType));
      
      return list;
    }
    
    public static Object StringToUiObject(String value, SettingValueType settingValueType)
    {
      switch (settingValueType)
      {
        case SettingValueType.Boolean :
          // The UI form parses the invariant text but returns a typed value. Real is the
          // exception: it returns text in the current culture, and it returns the input unchanged
          // when parsing fails.
          return Boolean.TryParse(value, out var booleanValue) ? booleanValue : false;

        case SettingValueType.Integer :
          return Int32.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var intValue) ? intValue : 0;

        case SettingValueType.Real :
          return Double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var doubleValue) ? doubleValue.ToString(CultureInfo.CurrentCulture) : value;

        case SettingValueType.Color :
          return IsValidColor(value) ? GetColourNameOrString((Color)ColorConverter.ConvertFromString(value)) : Colors.Transparent.ToString();

        case SettingValueType.Length :
           return Double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var length) ? length : 0.0;

        case SettingValueType.Font:
        {
          if (IsValidFontName(value))
          {
            return value;
          }
          // Pick as good as default ever
          return ArialFontFamiliyName;
        }

        case SettingValueType.RSize:
        {
          if (!RSize.IsValidSize(value, out string _))
          {
            return RSize.Format(0.0, RSizeUnit.Points);
          }
          return value;
        }

        case SettingValueType.DateTime:
          return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : DateTime.MinValue;

        case SettingValueType.String :
        case SettingValueType.DataProvider :
        default:
          return value;

      }
    }



    /// <summary>
    /// Converts the given enumeration of strings into the corresponding objects, configured for the given value type
    /// </summary>
    /// <typeparam name="SettingValueType">Type of objeccts to make</typeparam>
    /// <param name="values"></param>
    /// <param name="settingValueType">Value type for conversions</param>
    /// <returns>Enumeration of values in Object form</returns>
    /// <remarks>Order is maintained</remarks>
    [Pure]
    [Obsolete("Use TryStringToObject, use string.IsNullOrEmpty() to check for a value of null")]
    public static IEnumerable<Object> StringsToObjects(IEnumerable<String> values, SettingValueType settingValueType)
    {
      Contract.Requires(values != null);
      Contract.Ensures(Contract.Result<IEnumerable<Object>>() != null);

      var list = new List<Object>(values.Count());

      foreach(var value in values)
        list.Add(StringToObject(value, settingValueType));

      return list;
    }
    

    /// <summary>
    /// Converts an object into its string persistence form
    /// </summary>
    /// <param name="value"></param>
    /// <param name="settingValueType">Must represent the actual .Net type of the value given</param>
    /// <returns>String value that can be persisted and later converted back to a typed object </returns>
    /// <remarks>
    /// This method will throw exceptions on invalid inputs <see cref="TryObjectToString{T,DataSettingType}"/>
    /// This is a Convenience method for code writers. Do not use for user editing scenarios.
    /// </remarks>
    [Pure]
    [Obsolete("Use TryObjectToString")]
    public static String ObjectToString(Object value, SettingValueType settingValueType)
    {
      switch (settingValueType)
      {
        case SettingValueType.String :
        case SettingValueType.Font :
        case SettingValueType.RSize :
        {
          return value.ToString();
        }
        case SettingValueType.Integer : // Cast is faster than convert, yet we wont have to check performance.
        {
          return ((Int32)value).ToString(CultureInfo.InvariantCulture);
        }
        case SettingValueType.Color :
        {
          // ??? This could throw, yet we have chosen not to test for valid color here, but to do it at the property setting time, so errors are detected earlier
          return value.ToString();
        }
        case SettingValueType.Length :
        {
          return ((Double)value).ToString(CultureInfo.InvariantCulture);
        }
        case SettingValueType.DateTime :
        {
          // NOTE: The behaviour of this method is different to the .Net one that overloads both CultureInfo and IFormatProvider, because we dont want users to have weird formats persisted
          return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
        }
        case SettingValueType.Boolean :
        {
          return ((Boolean)value).ToString(CultureInfo.InvariantCulture);
        }
        case SettingValueType.Real : // Floats, Doubles
        {
          return ((Double)value).ToString(CultureInfo.InvariantCulture);
        }
          
        case SettingValueType.DataProvider :
        default:
        {
          return value.ToString();
        }
      }
    }


    /// <summary>
    /// Converts an object into its string persistence form
    /// </summary>
    /// <param name="value"></param>
    /// <param name="settingValueType">Must represent the actual .Net type of the value given</param>
    /// <param name="stringValue">String value that can be persisted and later converted back to a typed object </param>
    /// <returns>True if the conversion succeeds, otherwise False</returns>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "No exceptions allowed.")]
    [Pure]
    public static bool TryObjectToString(Object value, SettingValueType settingValueType, out String stringValue)
    {
      stringValue = null;

      try
      {
        switch (settingValueType)
        {
          case SettingValueType.String:
          case SettingValueType.Font:
          case SettingValueType.RSize:
          {
            stringValue = value.ToString();
            break;
          }

          case SettingValueType.Integer: // Cast is faster than convert, yet we wont have to check performance.
          {
            // ReSharper disable once PossibleInvalidCastException
            var number = (Int32) value;
            stringValue = number.ToString(CultureInfo.InvariantCulture);
            break;
          }
          case SettingValueType.Color:
          {
            // ??? This could throw, yet we have chosen not to test for valid color here, but to do it at the property setting time, so errors are detected earlier
            stringValue = value.ToString();
            break;
          }
          case SettingValueType.Length:
          {
            // ReSharper disable once PossibleInvalidCastException
            var number = (Double) value;
            stringValue = number.ToString(CultureInfo.InvariantCulture);
            break;
          }
          case SettingValueType.DateTime:
          {
            // ReSharper disable once PossibleInvalidCastException
            var dateTimeValue = (DateTime) value;
            stringValue = dateTimeValue.ToString("O", CultureInfo.InvariantCulture);
            break;
          }
          case SettingValueType.Boolean:
          {
            // ReSharper disable once PossibleInvalidCastException
            var booleanValue = (Boolean) value;
            stringValue = booleanValue.ToString(CultureInfo.InvariantCulture);
            break;
          }
          case SettingValueType.Real: // Floats, Doubles
          {
            // ReSharper disable once PossibleInvalidCastException
            var number = (Double) value;
            stringValue = number.ToString(CultureInfo.InvariantCulture);
            break;
          }
          case SettingValueType.DataProvider:
          {
            stringValue = value.ToString();
            break;
          }
        }
        return true;
      }
      catch
      {
        return false;
      }
    }


/// <summary>
    /// Converts the given enumeration of objects into string persistence form
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="values"></param>
    /// <param name="settingValueType">Must represent the actual .Net type of the values given</param>
    /// <returns></returns>
    /// <remarks>Order is maintained</remarks>
    [Pure]
    public static IEnumerable<String> ObjectsToStrings(IEnumerable<Object> values, SettingValueType settingValueType)
    {
      Contract.Requires(values != null);
      Contract.Ensures(Contract.Result<IEnumerable<String>>() != null);

      var list = new List<String>(values.Count());

      foreach (var value in values)
        list.Add(ObjectToString(value, settingValueType));

      return list;
    }
    

    /// <summary>
    /// Converts the user display version of a setting value into an object
    /// </summary>
    /// <param name="value"></param>
    /// <param name="settingValueType">Value type configures the conversion - .Net type</param>
    /// <returns>A valid .Net object of the requested type</returns>
    /// <remarks>
    /// This overload will return a default value if none can be found. This function is here for convenience. Not all callers can show a meaningful message to the user.
    /// This method will not throw exceptions.
    /// <see cref="TryUserStringToObject{T, DataSettingType}"/>
    /// This is not for using when writing WDX files for storage - contains parsing which is dependent on the user's regional settings for their machine.
    /// </remarks>
    [Pure]
    [Obsolete("Use TryUserStringToObject, use string.IsNullOrEmpty() to check for a value of null")]
    [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", MessageId = "Unit", Justification = "This method uses InvariantCulture for those types for which input strings use regional settings.")]
    public static Object UserStringToObject(String value, SettingValueType settingValueType)
    {
      switch (settingValueType)
      {
        case SettingValueType.Boolean :

          return Boolean.TryParse(value, out var booleanValue) ? booleanValue : false;

        case SettingValueType.Integer :

          // User strings are parsed with the current culture, while the storage methods above use
          // InvariantCulture. A value stored with one set must not be read back with the other.
          return Int32.TryParse(value, out var intValue) ? intValue : 0;

        case SettingValueType.Real :

          return Double.TryParse(value, out var doubleValue) ? doubleValue : 0.0;

        case SettingValueType.Color :

          return IsValidColor(value) ? (Color)ColorConverter.ConvertFromString(value) : Colors.Transparent;

        case SettingValueType.Length :

          try
          {
            // Lengths typed by a user may carry unit text. Any exception from the conversion
            // counts as an invalid length.
            return UnitsManager.ConvertLengthString(value, Guid.Empty);
          }
          catch
          {
            return 0.0;
          }
        case SettingValueType.Font:
        {
          if (IsValidFontName(value))
          {
            return value;
          }

          // Pick as good as default ever
          return ArialFontFamiliyName;
        }

        case SettingValueType.RSize:
        {
          if (!RSize.IsValidSize(value, out string _))
          {
            return RSize.Format(0, RSizeUnit.Points);
          }

          return value;
        }

        case SettingValueType.DateTime:

          return DateTime.TryParse(value, out var date) ? date : DateTime.MinValue;

        case SettingValueType.String :
        case SettingValueType.DataProvider :
        default:
          return value;

      }
    }


    /// <summary>
    /// Form of conversion that guarantees no exceptions and is TryParse style. Use only for User Parameters.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="expectedType"></param>
    /// <param name="valueObject"></param>
    /// <returns>True if the conversion succeeds, otherwise False</returns>
    [Pure]
    public static Boolean TryUserStringToObject(String value, SettingValueType expectedType, out Object valueObject)
    {
      Contract.Ensures(Contract.ValueAtReturn(out valueObject) != null && Contract.Result<bool>() || Contract.ValueAtReturn(out valueObject) == null && !Contract.Result<bool>());

      valueObject = null;

      switch (expectedType)
      {
        case SettingValueType.Boolean :

          if (Boolean.TryParse(value, out var booleanValue))
          {
            valueObject = booleanValue;
          }

          break;
        case SettingValueType.Integer :
          if (Int32.TryParse(value, out var intValue))
          {
            valueObject = intValue;
          }
          break;
        case SettingValueType.Real :
          if (Double.TryParse(value, out var doubleValue))
          {
            valueObject = doubleValue;
          }
          break;
        case SettingValueType.Color :
          if (IsValidColor(value))
          {
            // Will throw a KE exception if the string is invalid.
            valueObject = (Color) ColorConverter.ConvertFromString(value);
          }
          break;
        case SettingValueType.Length :
           try
          {
            valueObject = UnitsManager.ConvertLengthString(value, Guid.Empty);
          }
          catch
          {
          }
          break;
        case SettingValueType.Font:
          
          if (IsValidFontName(value))
          {
            valueObject = value;
          }

          break;

        case SettingValueType.RSize:
        {
          if (RSize.IsValidSize(value, out var _))
          {
            valueObject = value;
          }

          break;
        }

        case SettingValueType.DateTime:

          if (DateTime.TryParse(value, out var date))
          {
            valueObject = date;
          }
          break;
        case SettingValueType.String :
        case SettingValueType.DataProvider :
        default:
          valueObject = value;
          break;
      }

      return valueObject != null;
    }
    

    /// <summary>
    /// Converts an object into its user facing string form - guaranteed no exceptions, for using when writing to the BoardRules database
    /// </summary>
    /// <param name="value"></param>
    /// <param name="settingValueType">Value type configures the conversion - must be a .Net type</param>
    /// <returns>String value for displaying to user, taking regional settings into account, </returns>
    /// <remarks>
    /// This method will not throw exceptions <see cref="TryUserStringToObject{T, DataSettingType}"/>
    /// This is not for using when writing WDX files for storage - contains formatting which is dependent on the user's regional settings for their machine.
    /// </remarks>
    [Pure]
    [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", MessageId = "l", Justification = "It does - see calls to colour names.")]
    public static String ObjectToUserString(Object value, SettingValueType settingValueType)
    {
      // Unit sets are loaded only for Length. Every other type ignores them, so they are passed as
      // null.
      UnitsSet nativeUnitsSet, outputUnitsSet;

      if (settingValueType == SettingValueType.Length)
      {
        nativeUnitsSet = UnitsManager.LoadDefaultNativeUnitsSet();
        outputUnitsSet = UnitsManager.LoadDefaultOutputUnitsSet();
      }
      else
      {
        nativeUnitsSet = null;
        outputUnitsSet = null;
      }

      return ObjectToUserString(value, settingValueType, nativeUnitsSet, outputUnitsSet);
    }
    

    [Pure]
    public static String ObjectToUserString
    (
        Object value, 
        SettingValueType settingValueType, 
        UnitsSet nativeUnitsSet, 
        UnitsSet outputUnitsSet
    )
    {
      switch (settingValueType)
      {
        case SettingValueType.String :
        case SettingValueType.Font :
        case SettingValueType.RSize :
        {
          return value.ToString();
        }
        case SettingValueType.Integer :
        {
          return ((Int32) value).ToString(CultureInfo.CurrentCulture);
        }
        case SettingValueType.Color :
        {
          // ??? This could throw, yet we have chosen not to test for valid color here, but to do it at the property setting time, so errors are detected earlier
          return GetColourNameOrString((Color)value);
        }
        case SettingValueType.Length :
        {
            // Display strings for lengths are converted from native to output units. They cannot
            // be stored and parsed back as invariant doubles.
            return UnitsManager.ApplyUnits((Double) value, "Length", true, false, "", nativeUnitsSet, outputUnitsSet);
        }
        case SettingValueType.DateTime :
        {
          // NOTE: Behaviour here is different to the default .Net: Only short dates because detailed and weird ones don't fit the requirements of the system.
          return ((DateTime)value).ToString("d", CultureInfo.CurrentCulture);
        }
        case SettingValueType.Boolean :
        {
          return ((Boolean)value).ToString(CultureInfo.CurrentCulture);
        }
        case SettingValueType.Real : // Floats, Doubles
        {
          return ((Double)value).ToString(CultureInfo.CurrentCulture);
        }
          
        case SettingValueType.DataProvider :
        default:
        {
          return value.ToString();
        }
      }
    }


    /// <summary>
    /// Converts the given enumeration of strings into the corresponding objects, configured for the given value type
    /// </summary>
    /// <typeparam name="SettingValueType">Type of objeccts to make</typeparam>
    /// <param name="values"></param>
    /// <param name="settingValueType">Value type for conversions</param>
    /// <returns>Enumeration of values in Object form</returns>
    /// <remarks>Order is maintained</remarks>
    [Pure]
    [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", MessageId = "Unit", Justification = "This method doesn't take enough into account to interpret with setcultureforfataypes, and it's already done elsewhere.")]
    public static IEnumerable<Object> UserStringsToObjects(IEnumerable<String> values, SettingValueType settingValueType)
    {
      Contract.Requires(values != null);
      Contract.Ensures(Contract.Result<IEnumerable<Object>>() != null);

      var list = new List<Object>(values.Count());

      foreach(var value in values)
        list.Add(UserStringToObject(value, settingValueType));

      return list;
    }
    

    /// <summary>
    /// Converts the given enumeration of objects into user display string form
    /// </summary>
    /// <param name="values"></param>
    /// <param name="settingValueType">Must represent the actual .Net type of the values given</param>
    /// <returns></returns>
    /// <remarks>Order is maintained</remarks>
    [Pure]
    [SuppressMessage("Microsoft.Globalization", "CA1318:SetLocaleForDataTypes", MessageId = "Color", Justification = "Done")]
    [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", MessageId = "Length", Justification = "Done this way more by UnitsManager")]
    public static IEnumerable<String> ObjectsToUserStrings(IEnumerable<Object> values, SettingValueType settingValueType)
    {
      UnitsSet nativeUnitsSet, outputUnitsSet;

      if (settingValueType == SettingValueType.Length)
      {
        nativeUnitsSet = UnitsManager.LoadDefaultNativeUnitsSet();
        outputUnitsSet = UnitsManager.LoadDefaultOutputUnitsSet();
      }
      else
      {
        nativeUnitsSet = null;
        outputUnitsSet = null;
      }

      return ObjectsToUserStrings(values, settingValueType, nativeUnitsSet, outputUnitsSet);
    }

    [Pure]
    [SuppressMessage("Microsoft.Globalization", "CA1318:SetLocaleForDataTypes", MessageId = "Color", Justification = "Done")]
    [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", MessageId = "Length", Justification = "Done this way more by UnitsManager")]
    public static IEnumerable<String> ObjectsToUserStrings
    (
        IEnumerable<Object> values, 
        SettingValueType settingValueType,
        UnitsSet nativeUnitsSet,
        UnitsSet outputUnitsSet
    )
    {
      var list = new List<String>(values.Count());

      foreach (var value in values)
        list.Add(ObjectToUserString(value, settingValueType, nativeUnitsSet, outputUnitsSet));

      return list;
    }

     #endregion

    #region Value types to TypeCodes

    /// <summary>
    /// Converts the string version of a setting value into an object
    /// </summary>
    public static Boolean TryObjectToExpectedType(Object valueObject, TypeCode expectedType, out Object expectedValueObject)
    {
      Contract.Ensures(Contract.ValueAtReturn(out expectedValueObject) != null || !Contract.Result<bool>());

      expectedValueObject = null;

      // A null input succeeds with a null result. This is the one case where true comes with a
      // null out value.
      if (valueObject == null)
      {
        return true;
      }

      try
      {
        // Speedy check for exact match
        if(Type.GetTypeCode(valueObject.GetType())== expectedType)
        {
          expectedValueObject = valueObject;
          return true;
        }
        
        // User parameters can come back as strings, and users can type a "0" into a box that we want to convert to an Int or Decimal etc. User beware with message boxes - all string types are OK.
        var stringValueObject = valueObject as String;
        if (stringValueObject != null)
        {
          // The string is parsed with invariant rules through the TypeCode overload.
          return TryStringToObject(stringValueObject, expectedType, out expectedValueObject);
        }
        
        // IConvertible is the next best for primitives (not Enumerations), and DataProviders
        // IConvertible crosses types and covers all primitive types. Sadly strings are treated differently. Where the expected type is a String, call ToString on the object.
        if (valueObject is IConvertible)
        {
          // Convert.ChangeType can throw for conversions it does not support or that overflow. The
          // catch below turns that into false.
          expectedValueObject = Convert.ChangeType(valueObject, expectedType, CultureInfo.InvariantCulture);
          return true;
        }
        if (expectedType == TypeCode.String)
        {
          if (TryObjectToString(valueObject, expectedType, out stringValueObject))
          {
            expectedValueObject = stringValueObject;
          }
          else
          {
            expectedValueObject = valueObject.ToString();
          }
          return true;
        }

      }
      catch
      { }
      return false;
    }


    /// <summary>
    /// Converts the string version of a setting value into an object
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    /// <remarks>
    /// This overload will return a default value if none can be found. This function is here for convenience. Not all callers can show a meaningful message to the user.
    /// This method will not throw exceptions. <see cref="TryStringToObject(String, TypeCode, out object)"/>
    /// </remarks>
    [Pure]
    [Obsolete("Use TryStringToObject, use string.IsNullOrEmpty() to check for a value of null")]
    public static Object StringToObject(String value, TypeCode expectedType)
    {
      switch(expectedType)
      {
        case 	TypeCode.Boolean :

          if(Boolean.TryParse(value, out var booleanValue))
          {
            return booleanValue;
          }

          return false;
         
        case 	TypeCode.DateTime :
         
          if(DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateTimeValue))
          {
            return dateTimeValue;
          }

          return DateTime.MinValue;
        
        case TypeCode.Decimal :
          
          if (Decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var decimalValue))
          {
            return decimalValue;
          }

          return 0.0m;
        
        case 	TypeCode.Int32 :

          if (Int32.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var intValue))
          {
            return intValue;
          }

          return 0;
        
        case 	TypeCode.Int64 :

          if (Int64.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var longValue))
          {
            return longValue;
          }

          return 0L;
          
        case 	TypeCode.Single :     // Floats, Doubles
        case 	TypeCode.Double :
          
          if (Double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var doubleValue))
          {
            return doubleValue;
          }

          return 0.0;
        case 	TypeCode.Object :     // This is how we end up with Enumerations - they have no corresponding .Net typecode
        case 	TypeCode.String :
        default:

          return value;
      }
    }


    [Pure]
    public static Boolean TryStringToObject(String value, TypeCode expectedType, out Object valueObject)
    {
      Contract.Ensures(Contract.ValueAtReturn(out valueObject) != null && Contract.Result<bool>() || Contract.ValueAtReturn(out valueObject) == null && !Contract.Result<bool>());

      valueObject = null;

      switch(expectedType)
      {
        case 	TypeCode.Boolean :
          
          if (Boolean.TryParse(value, out var booleanValue))
          {
            valueObject = booleanValue;
          }

          break;
        
        case 	TypeCode.DateTime :
          
          if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateTimeValue))
          {
            valueObject = dateTimeValue;
          }

          break;
        
        case 	TypeCode.Decimal :
          
          if (Decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var decimalValue))
          {
            valueObject = decimalValue;
          }

          break;
        
        case 	TypeCode.Int32 :
          
          if (Int32.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var intValue))
          {
            valueObject = intValue;
          }

          break;
        
        case 	TypeCode.Int64 :
          
          if (Int64.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var longValue))
          {
            valueObject = longValue;
          }

          break;
          
        case 	TypeCode.Single :     // Floats, Doubles
        case 	TypeCode.Double :
          
          if (Double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var doubleValue))
          {
            valueObject = doubleValue;
          }

          break;
        case 	TypeCode.Object :     // This is how we end up with Enumerations - they have no corresponding .Net typecode
        case 	TypeCode.String :
          
          valueObject = value; 
          break;

        // Obviously we can't have these due to persistence of negatives - default case is OK
        case TypeCode.UInt32 :
        case TypeCode.UInt64 :
        case TypeCode.UInt16 :
        default:
          break;
      }

      return valueObject != null;
    }



    [Pure]
    [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", MessageId = "l", Justification = "Done")]
    public static Object StringToUiObject(String value, TypeCode expectedType)
    {
      switch(expectedType)
      {
        case TypeCode.Boolean :
          
          if (Boolean.TryParse(value, out var booleanValue))
          {
            return booleanValue;
          }

          return false;
         
        case TypeCode.DateTime :
          
          if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateTimeValue))
          {
            return dateTimeValue;
          }

          return DateTime.MinValue;
        
        case TypeCode.Decimal :
          
          if (Decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var decimalValue))
          {
            // to string because this goes to validation engine and there we use Convert.ChangeType, but we can't `ChangeType` a decimal into decimal
              return decimalValue.ToString(CultureInfo.CurrentCulture);
            }

          return value;
        
        case TypeCode.Int32 :
          
          if (Int32.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var intValue))
          {
            // Will convert OK.
            return intValue;
          }

          return 0;
        
        case TypeCode.Int64 :
          
          if (Int64.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var longValue))
          {
            return longValue;
          }

          return 0L;
          
        case TypeCode.Single :     // Floats, Doubles
        case TypeCode.Double :
          
          if (Double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var doubleValue))
          {
            // To string because we are interested in the display value only. It's converted by the validation engine anyway.
            return doubleValue.ToString(CultureInfo.CurrentCulture);
          }

          return value;

        case TypeCode.Object :     // This is how we end up with Enumerations - they have no corresponding .Net typecode
        case TypeCode.String :
          return value;

        default:
          return value;
      }
    }


    [Pure]
    [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", MessageId = "l", Justification = "Done")]
    public static IEnumerable<Object> StringsToUiObjects(IEnumerable<String> values, TypeCode expectedType)
    {
      Contract.Requires(values != null);
      Contract.Ensures(Contract.Result<IEnumerable<Object>>() != null);

      var list = new List<Object>(values.Count());

      foreach(var value in values)
        list.Add(StringToUiObject(value, expectedType));
      
      return list;
    }


    /// <summary>
    /// Converts the given enumeration of strings into the corresponding objects, configured for the given value type
    /// </summary>
    /// <param name="values"></param>
    /// <param name="expectedType">Value type for conversions</param>
    /// <returns>Enumeration of values in Object form</returns>
    /// <remarks>Order is maintained</remarks>
    [Pure]
    [Obsolete("Use TryStringToObject, use string.IsNullOrEmpty() to check for a value of null")]
    public static IEnumerable<Object> StringsToObjects(IEnumerable<String> values, TypeCode expectedType)
    {
      Contract.Requires(values != null);
      Contract.Ensures(Contract.Result<IEnumerable<Object>>() != null);

      var list = new List<Object>(values.Count());

      foreach(var value in values)
        list.Add(StringToObject(value, expectedType));
      
      return list;
    }
    

    /// <summary>
    /// Converts an object into its string persistence form
    /// </summary>
    /// <param name="valueObject"></param>
    /// <param name="expectedType">Must represent the actual .Net type of the value given</param>
    /// <returns>String value that can be later converted using the appropriate StringToObject method</returns>
    [Pure]
    [Obsolete("Use TryObjectToString")]
    public static String ObjectToString(Object value, TypeCode expectedType)
    {
      // This checks the runtime type code of the value and throws when it does not match. For
      // example, an Int64 passed as Int32 throws rather than being cast.
      if(Convert.GetTypeCode(value) != expectedType)
      {
        throw new ArgumentException("The value is not the correct expected type");
      }

      switch(expectedType)
      {
        case 	TypeCode.Boolean :

          // ReSharper disable once PossibleInvalidCastException
          return ((Boolean)value).ToString(CultureInfo.InvariantCulture);
        
        case 	TypeCode.DateTime :

          // NOTE: The behaviour of this method is different to the .Net one that overloads both CultureInfo and IFormatProvider, because we dont want users to have weird formats persisted
          // ReSharper disable once PossibleInvalidCastException
          return ((DateTime)value).ToString("O", CultureInfo.InvariantCulture);
        
        case 	TypeCode.Decimal :

          // ReSharper disable once PossibleInvalidCastException
          return ((Decimal)value).ToString(CultureInfo.InvariantCulture);
        
        case 	TypeCode.Int32 :

          // ReSharper disable once PossibleInvalidCastException
          return ((Int32)value).ToString(CultureInfo.InvariantCulture);
        
        case 	TypeCode.Int64 :

          // ReSharper disable once PossibleInvalidCastException
          return ((Int64)value).ToString(CultureInfo.InvariantCulture);
          
        case 	TypeCode.Single :     // Floats, Doubles
        case 	TypeCode.Double :

          // ReSharper disable once PossibleInvalidCastException
          return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);

        case 	TypeCode.String :
        
          return value.ToString();

        case 	TypeCode.Object :     // This is how we end up with Enumerations - they have no corresponding .Net typecode

        default:

          return value.ToString();
      }
    }


    [Pure]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Have to protect against any exceptions because this method is required not to fail the user application.")]
    public static Boolean TryObjectToString(Object value, TypeCode expectedType, out String stringValue)
    {
      stringValue = null;

      // A value whose type code does not match returns false before any formatting. A null value
      // has type code Empty, so it only matches Empty.
      if(Convert.GetTypeCode(value) != expectedType)
      {
        return false;
      }

      try
      { 
        switch(expectedType)
        {
          case 	TypeCode.Boolean :

            // ReSharper disable once PossibleInvalidCastException
            var booleanValue = (Boolean)value;
            stringValue = booleanValue.ToString(CultureInfo.InvariantCulture);
            break;
        
          case 	TypeCode.DateTime :

            // NOTE: The behaviour of this method is different to the .Net one that overloads both CultureInfo and IFormatProvider, because we dont want users to have weird formats persisted
            // ReSharper disable once PossibleInvalidCastException
            var dateTimeValue = (DateTime)value;
            stringValue = dateTimeValue.ToString("O", CultureInfo.InvariantCulture);
            break;
        
          case 	TypeCode.Decimal :

            // ReSharper disable once PossibleInvalidCastException
            var decimalValue = (Decimal)value;
            stringValue = decimalValue.ToString(CultureInfo.InvariantCulture);
            break;
        
          case 	TypeCode.Int32 :

            // ReSharper disable once PossibleInvalidCastException
            var intValue = (Int32)value;
            stringValue = intValue.ToString(CultureInfo.InvariantCulture);
            break;
        
          case 	TypeCode.Int64 :

            // ReSharper disable once PossibleInvalidCastException
            var longValue = (Int64)value;
            stringValue = longValue.ToString(CultureInfo.InvariantCulture);
            break;
          
          case 	TypeCode.Single :     // Floats, Doubles
          case 	TypeCode.Double :

            // ReSharper disable once PossibleInvalidCastException
            var doubleValue = (IFormattable)value;
            stringValue = doubleValue.ToString(null, CultureInfo.InvariantCulture);
            break;

          case 	TypeCode.String :
        
            stringValue = value.ToString();
            break;

          case 	TypeCode.Object :     // This is how we end up with Enumerations - they have no corresponding .Net typecode
          default:

            stringValue = value.ToString();
            break;
        } 

        return true;
      }
      catch
      {
        return false;
      }
    }
        
    /// <summary>
    /// Converts the given enumeration of objects into string persistence form
    /// </summary>
    /// <param name="values"></param>
    /// <param name="expectedType">Must represent the actual .Net type of the values given</param>
    /// <returns></returns>
    /// <remarks>Order is maintained</remarks>
    [Pure]
    public static IEnumerable<String> ObjectsToStrings(IEnumerable<Object> values, TypeCode expectedType)
    {
      Contract.Requires(values != null);
      Contract.Ensures(Contract.Result<IEnumerable<String>>() != null);

      var list = new List<String>(values.Count());

      foreach(var value in values)
        list.Add(ObjectToString(value, expectedType));

      return list;
    }
    

    /// <summary>
    /// Converts the user display version of a setting value into an object
    /// </summary>
    /// <param name="value"></param>
    /// <param name="expectedType">Value type configures the conversion - .Net type</param>
    /// <returns></returns>
    /// <remarks>
    /// This overload will return a default value if none can be found. This function is here for convenience. Not all callers can show a meaningful message to the user.
    /// This method will not throw exceptions; Use <see cref="TryUserStringToObject(String, TypeCode, out object)"/> to check results.
    /// </remarks>
    [Pure]
    [Obsolete("Use TryUserStringToObject, use string.IsNullOrEmpty() to check for a value of null")]
    [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", MessageId = "Unit", Justification = "Hmm? Yes it does..........")]
    public static Object UserStringToObject(String value, TypeCode expectedType)
    {
      switch(expectedType)
      {
        case 	TypeCode.Boolean :
          
          if (Boolean.TryParse(value, out var booleanValue))
          {
            return booleanValue;
          }

          return false;
         
        case 	TypeCode.DateTime :
          
          if (DateTime.TryParse(value, out var dateTimeValue))
          {
            return dateTimeValue;
          }

          return DateTime.MinValue;
        
        case 	TypeCode.Decimal :
          
          if (Decimal.TryParse(value, out var decimalValue))
          {
            return decimalValue;
          }

          return 0.0m;
        
        case 	TypeCode.Int32 :
          
          if (Int32.TryParse(value, out var intValue))
          {
            return intValue;
          }

          return 0;
        
        case 	TypeCode.Int64 :
          
          if (Int64.TryParse(value, out var longValue))
          {
            return longValue;
          }

          return 0L;
          
        case 	TypeCode.Single :     // Floats, Doubles
        case 	TypeCode.Double :
          
          if (Double.TryParse(value, out var doubleValue))
          {
            return doubleValue;
          }

          return 0.0;
        case 	TypeCode.Object :     // This is how we end up with Enumerations - they have no corresponding .Net typecode
        case 	TypeCode.String :
        default:

          return value;
      }
    }
    

    /// <summary>
    /// Form of conversion that guarantees no exceptions and is TryParse style. Use only for User Parameters.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="expectedType"></param>
    /// <param name="valueObject"></param>
    /// <returns>True if the conversion succeeds, otherwise False</returns>
    [Pure]
    [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", MessageId = "l", Justification = "We do")]
    public static Boolean TryUserStringToObject(String value, TypeCode expectedType, out Object valueObject)
    {
      Contract.Ensures(Contract.ValueAtReturn(out valueObject) != null && Contract.Result<bool>() || Contract.ValueAtReturn(out valueObject) == null && !Contract.Result<bool>());

      valueObject = null;

      switch(expectedType)
      {
        case 	TypeCode.Boolean :

          if (Boolean.TryParse(value, out var booleanValue))
          {
            valueObject = booleanValue;
          }

          break;
         
        case 	TypeCode.DateTime :
          
          if (DateTime.TryParse(value, out var dateTimeValue))
          {
            valueObject = dateTimeValue;
          }

          break;
        
        case 	TypeCode.Decimal :
          
          if (Decimal.TryParse(value, out var decimalValue))
          {
            valueObject = decimalValue;
          }

          break;
        
        case 	TypeCode.Int32 :
          
          if (Int32.TryParse(value, out var intValue))
          {
            valueObject = intValue;
          }

          break;
        
        case 	TypeCode.Int64 :
          
          if (Int64.TryParse(value, out var longValue))
          {
            valueObject = longValue;
          }

          break;
          
        case 	TypeCode.Single :     // Floats, Doubles
        case 	TypeCode.Double :
          
          if (Double.TryParse(value, out var doubleValue))
          {
            valueObject = doubleValue;
          }

          break;
        case 	TypeCode.String :
          valueObject = value;
          break;

        case 	TypeCode.Object :     // This is how we end up with Enumerations - they have no corresponding .Net typecode
          valueObject = value;
          break;
        default:
          valueObject = value;
          break;

      }
      return valueObject != null;
    }
    

/// <summary>
    /// Converts an object into its user display string form
    /// </summary>
    /// <param name="value"></param>
    /// <param name="expectedType">Must represent the actual .Net type of the value given</param>
    /// <returns>String value for displaying to the user, taking regional settings into account.</returns>
    [Pure]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Have to protect against any exceptions because this method is required not to fail the user application.")]
    [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", MessageId = "l", Justification = "User dependence is the point")]
    public static String ObjectToUserString(Object value, TypeCode expectedType)
    {
      switch(expectedType)
      {
        case 	TypeCode.Boolean :

          // ReSharper disable once PossibleInvalidCastException
          return ((Boolean)value).ToString(CultureInfo.CurrentCulture);
        
        case 	TypeCode.DateTime :

          // NOTE: The behaviour of this method is different to the .Net one that overloads both CultureInfo and IFormatProvider, because we only want short dates.
          // ReSharper disable once PossibleInvalidCastException
          return ((DateTime)value).ToString("d", CultureInfo.CurrentCulture);
        
        case 	TypeCode.Decimal :

          // ReSharper disable once PossibleInvalidCastException
          return ((Decimal)value).ToString(CultureInfo.CurrentCulture);
        
        case 	TypeCode.Int32 :

          // ReSharper disable once PossibleInvalidCastException
          return ((Int32)value).ToString(CultureInfo.CurrentCulture);
        
        case 	TypeCode.Int64 :

          // ReSharper disable once PossibleInvalidCastException
          return ((Int64)value).ToString(CultureInfo.CurrentCulture);
          
        case 	TypeCode.Single :     // Floats, Doubles
        case 	TypeCode.Double :

          // ReSharper disable once PossibleInvalidCastException
          return ((IFormattable)value).ToString(null, CultureInfo.CurrentCulture);

        case 	TypeCode.String :
        case 	TypeCode.Object :     // This is how we end up with Enumerations - they have no corresponding .Net typecode
        default:

          return value.ToString();
      }
    }
    

    /// <summary>
    /// Converts the given enumeration of objects into user display string form
    /// </summary>
    /// <param name="values"></param>
    /// <param name="expectedType">Must represent the actual .Net type of the values given</param>
    /// <returns></returns>
    /// <remarks>Order is maintained</remarks>
    [Pure]
    public static IEnumerable<String> ObjectsToUserStrings(IEnumerable<Object> values, TypeCode expectedType)
    {
      Contract.Requires(values != null);
      Contract.Ensures(Contract.Result<IEnumerable<String>>() != null);

      var list = new List<String>(values.Count());

      foreach(var value in values)
        list.Add(ObjectToUserString(value, expectedType));

      return list;
    }

    #endregion

    #region Multi Value (WDX) string handling

    [Pure]
    public static String MakeMultiValueString(IEnumerable<String> items)
    {
      // The null check below still returns an empty string when the contract is not enforced at
      // runtime.
      Contract.Requires(items != null);
      Contract.Ensures(Contract.Result<String>() != null);
      if (items != null)
      {
        var builder = new StringBuilder();

        // Null and empty items are written as empty text, so ["a", null, "b"] gives "a;;b".
        var isFirst = true;
        foreach (var str in items) // have to iterate ref types
        {
          var subString = FormatStringForMultiValueString(str, _invariantSeparator);
          // The separator goes before every item except the first, so there is no trailing
          // separator. An empty first item still counts as the first item, so the next item gets a
          // separator before it.
          if (!isFirst)
          {
            builder.Append(_invariantSeparator);
          }
          isFirst = false;
          builder.Append(subString);
        }
        return builder.ToString();
      }
      return string.Empty;
    }


    public static String MakeMultiValueUserDisplayString(IEnumerable<String> values)
    {
      Contract.Ensures(Contract.Result<String>() != null);
      // The display separator is the current culture's list separator plus a space, for example ",
      // ". Only text produced under the same culture can be split back with it.
      var separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator + @" ";
      if (values != null)
      {
        var builder = new StringBuilder();

        foreach (var str in values) // have to iterate ref types
        {
          var subString = FormatStringForMultiValueDisplayString(str, separator);
          if (builder.Length > 0)
          {
            builder.Append(separator);
          }
          builder.Append(subString);
        }
        return builder.ToString();
      }
      return string.Empty;
    }

    
    // We cant just split the multivalue string because we need to respect qualifier single quotes which could contain the separating string.
    [Pure]
    public static IEnumerable<String> SplitMultiValueString(String allItems)
    {
      // Null or empty input gives null, not an empty list, so callers must check for null before
      // enumerating.
      if (string.IsNullOrEmpty(allItems))
      {
        return null;
      }
      return ParseMultiValueString(allItems, _invariantSeparator);
    }

    
    [Pure]
    public static IEnumerable<String> SplitMultiValueUserDisplayString(String allItems)
    {
      var separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator + @" ";
      if (string.IsNullOrEmpty(allItems))
      {
        return null;
      }
      return ParseMultiValueString(allItems, separator);
    }


    /// <summary>
    /// This method parses one line of the WDX file
    /// </summary>
    [Pure]
    private static List<String> ParseMultiValueString(String allItems, String separator)
    {
      // Splits one multi-value line into items. A separator inside single quotes does not split,
      // and a doubled quote inside quotes stands for one literal quote. Example with ";":
      // "a;'b;c';'it''s'" gives a, b;c and it's.
      var items = new List<String>();
      int waitCharacterCount = 0;
      var index = -1;

      var inSingleQuote = false;
      var characterEscape = false;

      var item = new StringBuilder();

      foreach (var c in allItems)
      {
        index += 1;
        var separatorDetected = false;

        // After a separator longer than one character, its remaining characters are skipped here.
        // With the display separator ", " this drops the space that follows each comma.
        if (waitCharacterCount > 0) // We are paused...
        {
          waitCharacterCount -= 1;
        }
        else
        {
          if (c == _quote[0])
          {
            if (inSingleQuote)
            {
              // The first quote inside a quoted item only sets the escape flag. A second quote
              // right after it turns the pair into one literal quote.
              if (characterEscape)
              {
                item.Append(c);
                characterEscape = false;
              }
              else
              {
                characterEscape = true;
              }
            }
            else if (item.Length == 0)
            {
              // A quote opens a quoted item only as the first character of the item. Anywhere else
              // it is kept as a plain character, so a'b stays a'b.
              inSingleQuote = true;
            }
            else
            {
              item.Append(c);
            }
          }
          else if (c == separator[0] && string.CompareOrdinal(allItems, index, separator, 0, separator.Length) == 0)
          {
            if (inSingleQuote)
            {
              // A quote followed by a separator closes the quoted item and ends it in one step.
              // Without that quote, the separator belongs to the item's text.
              if (characterEscape)
              {
                inSingleQuote = false;
                separatorDetected = true;
                characterEscape = false;
              }
              else
              {
                item.Append(c);
              }
            }
            else
            {
              separatorDetected = true;
              waitCharacterCount = separator.Length - 1; // Implicitly, if separatorlength = 1, then just process the next character regardless
            }
          }
          else
          {
            // A pending quote followed by an ordinary character was not a closing quote, so the
            // quote is put back before the character.
            if (inSingleQuote && characterEscape)
            {
              item.Append('\'');
            }
            item.Append(c);
          }

          if (separatorDetected)
          {
            items.Add(item.ToString());
            item.Clear();
          }
        }
      }

      // Add whatever is left. After a separator this may be an empty item.
      if (item.Length > 0 || items.Count > 0)
      {
        items.Add(item.ToString());
      }

      return items;
    }
    #endregion

    #region Colours

    // Valudation - Colours

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handled")]
    [SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", MessageId = "l", Justification = "Done")]
    [Pure]
    public static String GetColourNameOrString(Color colourValue)
    {
       // The WPF colour string, for example #FFFF0000, is run through the System.Drawing HTML
       // parser to find a known name such as Red. Any other colour keeps the hex form.
       var colourString = colourValue.ToString();

      // There are two ways we can try converting colours - the "real" colours like Red, and the ARGB colour format
      // This check gives us the named colour

      // This is the cheapest way to check for a colour name, but it can also fail with a format exception if the colour is a
      // invalid named one! I haven't determined how to test for a valid ARGB colour without exceptions as there is no simple test - I don't think, but all
      // we're doing here is looking for the pretty form; If the validation fails later on due to an exception, that's OK, we want a useful
      // exception to propagate from there rather than this utility method.

      var composedColour = System.Drawing.ColorTranslator.FromHtml(colourString);

      if ((composedColour != System.Drawing.Color.Empty) && composedColour.IsNamedColor)
      {
        return composedColour.Name;
      }
      else
      {
        return colourString;
      }
    }

    #endregion

    #region Validation

    [Pure]
    public static Boolean IsValidDataForType(String value, SettingValueType type, Boolean allowNullOrEmpty = true)
    {
      if(allowNullOrEmpty && string.IsNullOrEmpty(value))
      {
        // Null and empty are OK
        return true;
      }
      else if(type == SettingValueType.String)
      {
        // All strings are OK if not null or empty
        return true;
      }
      else if(value == null)
      {
        // Non-string cannot be empty.
        return false;
      }
      else if(type == SettingValueType.Color)
      {
        // We want to check existing colours (e.g. stored like Red) and ARGB colours
        return IsValidColor(value);
      }
      else if(type == SettingValueType.Length)
      {
        // Lengths need to be checked specially because the input strings include regional designator.
        var success = Double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out _);
        return success;
      }
      else if (type == SettingValueType.Font)
      {
        // Fonts come from the installed font list so check we can find it there
        return IsValidFontName(value);
      }
      else if (type == SettingValueType.RSize)
      {
        // R size needs to be handled specially because there are no .net primitive type that handle custom user formats
        return RSize.IsValidSize(value, out _);
      }

      // Pass on to the normal converter handler and check for a convert based exception
      try
      {
        // Types with no special case, such as Integer and DateTime, are checked with
        // Convert.ChangeType. DataProvider maps to object, so any value passes.
        Convert.ChangeType(value, SystemTypeFromSettingValueType(type), CultureInfo.InvariantCulture);
        return true;
      }
      catch
      {
        return false;
      }   
    }

    [Pure]
    public static Boolean IsValidDataForType(Object value, TypeCode type, Boolean allowNull, Boolean allowWhiteSpace)
    {
      if(value == null)
      {
        // NULL is OK for objects
        return allowNull;
      }

      // Reduce boilerplate by converting the object to a string - it reduces the case catching - however people may object to the performance cost of an allocation (not sure how much this will hurt in single threaded board analysis)
      string valueString;
      if (value is string s)
      {
        valueString = s;
      }
      else
      {
        valueString = TryObjectToString(value, type, out var text) ? text : Convert.ToString(value, CultureInfo.InvariantCulture);
      }

      // An empty string is treated like null and follows allowNull.
      if(string.IsNullOrEmpty(valueString))
      {
        // Empty string - by definintion true
        return allowNull;
      }
      else if(string.IsNullOrWhiteSpace(valueString))
      {
        return allowWhiteSpace;
      }
      else if(type == TypeCode.String)
      {
        return true;
      }
        
      // Pass on to the normal converter handler and check for a convert based exception
      try
      {
        // The original object is converted, not valueString, so the string form serves only the
        // empty and whitespace checks.
        Convert.ChangeType(value, SystemTypeFromParameterValueType(type), CultureInfo.InvariantCulture);
        return true;
      }
      catch
      {
        return false;
      }
    }
   
    [Pure]
    public static Boolean IsValidUserDataForType(String value, SettingValueType type, Boolean allowNullOrEmpty = true)
    {
      if(allowNullOrEmpty && String.IsNullOrEmpty(value))
      {
        // Null and empty are OK
        return true;
      }
      else if(type == SettingValueType.String)
      {
        // All strings are OK if not null or empty
        return true;
      }
      else if(value == null)
      {
        // Non-string cannot be empty.
        return false;
      }
      else if(type == SettingValueType.Color)
      {
        // We want to check existing colours (e.g. stored like Red) and ARGB colours
        return IsValidColor(value);
      }
      else if(type == SettingValueType.Length)
      {
        // vlengths are OK if the can be converted from string
        try
        {
          var length = UnitsManager.ConvertLengthString(value, Guid.Empty);
          return true;
        }
        catch
        {
          return false;
        }
      }
      else if (type == SettingValueType.Font)
      {
        // Fonts come from the installed font list so check we can find it there. If they are empty, the caller can use the default value.
          return IsValidFontName(value) || value == string.Empty;
      }
      else if (type == SettingValueType.RSize)
      {
        // R size needs to be handled specially because there are no .net primitive type that handle custom user formats
        return RSize.IsValidSize(value, out _) || value == string.Empty;
      }
      else if (type == SettingValueType.DateTime && value == string.Empty)
      {
        // We haven't resolved how to select a date or if this should be based on each dates custom format record, how to convert to dates, so I suppose blank dates are OK for now.
        return true;
      }
      
      // Pass on to the normal converter handler and check for a convert based exception
      try
      {
        // The current culture is used here, while IsValidDataForType uses InvariantCulture.
        // Numbers valid for display may not be valid for storage.
        Convert.ChangeType(value, SystemTypeFromSettingValueType(type), CultureInfo.CurrentCulture);
        return true;
      }
      catch
      {
        return false;
      }   
    }


    [Pure]
    public static Boolean IsValidUserDataForType(String value, TypeCode type, Boolean allowNullOrEmpty=true, Boolean allowWhiteSpace=false)
    {
      // Null follows allowNullOrEmpty for every type, before any type-specific check.
      if (value == null)
      {
        return allowNullOrEmpty;
      }

      if(type == TypeCode.String)
      {
        if(string.IsNullOrEmpty(value))
        {
          return allowNullOrEmpty;
        }  
        else if(string.IsNullOrWhiteSpace(value))
        {
          return allowWhiteSpace;
        }
        else
        {
          // can convert anything to string if we want to
          return true;
        }
      }
      else if (type == TypeCode.DateTime && value == string.Empty)
      {
        // We haven't resolved how to select a date or if this should be based on each dates custom format record, how to convert to dates, so I suppose blank dates are OK for now.
        return true;
      }
      else if(allowNullOrEmpty && string.IsNullOrEmpty(value))
      {
        return true;
      }

      // Pass on to the normal converter handler and check for a convert based exception
      try
      {
        Convert.ChangeType(value, SystemTypeFromParameterValueType(type), CultureInfo.CurrentCulture);
        return true;
      }
      catch
      {
        return false;
      }

    }


    [Pure]
    public static Boolean IsValidColor(String value)
    {
      // Just pay attention to colour names
      if(string.IsNullOrEmpty(value))
      {
        return false;
      }

      try
      {
        // This is the generic route that WPF uses to convert user input into colour values.
        TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString(value);
        return true;
      }
      catch(NotSupportedException)
      {
        // Converter not supported / colour string is broken
      }
      catch(FormatException)
      {
        // Colour string cannot be converted
      }
      return false;
    }




    /// <summary>
    /// Tests that the input value is in the list of names of installed fonts 
    /// </summary>
    /// <param name="value"></param>
    /// <returns>true if found in installed list</returns>
    /// <remarks>Could be used to test for invlid formatted font names similar to <see cref="IsValidColor"/> but we don't think this will ever occur so that's future work</remarks>
    [Pure]
    public static Boolean IsValidFontName(String value)
    {

#region Performance
      // Initialise the names of the system fonts - done so that we can optimise the IsValidFontName routine by only initialising a Hash set once.
      // WARING: We don't know the WPF fonts will stay the same during the lifetime of the process like Winforms ones did, so this is optimisation may not be worth it, but the method does
      // become clearer outside of it.

      // Final performance will decide if this is a good place for the initialisation. As long as it's only done once, it doesnt matter quite so much
#endregion Performance

      if (!_fontNamesInitialised)
      {
        // The font list is read only once per process. Fonts installed later are not seen until
        // the process restarts.
        ICollection<FontFamily> fontFamilies = null;
        try
        {
          fontFamilies = Fonts.SystemFontFamilies;
        }
        catch
        {
          // Can happen on Mac or test rigs, so try to proceed without the full list.
        }


        if (fontFamilies != null)
        {
          // Arial Narrow is always added, even when it is not installed. This lets styles that
          // name it pass validation.
          _fontNames = new HashSet<String>(fontFamilies.Count + 1);

          // It's the only way to get the names of the fonts, we dont need anythign more til they're in the UI. At that point we should really initialise the list then
          // We would have to parse strings anyway.
          foreach (var font in fontFamilies)
            _fontNames.Add(font.ToString());

          // The base style information uses this font, which may not be installed on the target machine,
          // so we always add it so that we can still use the install-specific styles.
          _fontNames.Add(ArialNarrowFontFamiliyName);
        }

        // The flag is set even when loading failed. The failure is not retried, and _fontNames
        // stays null.
        _fontNamesInitialised = true;
      }

      // If we failed to load the fonts, or this is the wrong way to check, then simply return true so that calling methods get the value they expect
      // This should only occur in the test rig, or on Mac running wine, because the font list should always be available on a windows machine.
      return _fontNames == null || _fontNames.Contains(value);
    }

    private const string ArialFontFamiliyName = "Arial";
    private static readonly string ArialNarrowFontFamiliyName = "Arial Narrow";

    private static HashSet<string> _fontNames;

    private static bool _fontNamesInitialised;
    
    [Pure]
    private static String FormatStringForMultiValueString(String value, String separator)
    {
      string result = string.Empty;
      if(!string.IsNullOrEmpty(value))
      {
        // A value is quoted only when it holds the separator or a quote. Embedded quotes are
        // doubled so that ParseMultiValueString can undo it. Example: it's becomes 'it''s'.
        if(value.Contains(separator) || value.Contains(_quote))
        {
          // Doubling the quotes before wrapping keeps each quote inside the item. Example: a;b
          // becomes 'a;b'.
          result = _quote + value.Replace(_quote, _doubledQuote) + _quote;
        }
        else
        {
          result = value;
        }
      }
      return result;
    }


    [Pure]
    private static String FormatStringForMultiValueDisplayString(String value, String separator)
    {
      var result = String.Empty;
      if(!String.IsNullOrEmpty(value))
      {
        // Display items are wrapped in double quotes, but ParseMultiValueString only treats single
        // quotes as quoting. A display item that holds the separator therefore does not split back
        // into the same item.
        if(value.Contains(separator))
        {
          result = _userStringQuote + value + _userStringQuote;
        }
        else
        {
          result = value;
        }
      }
      return result;
    }

    #endregion Validation

     #endregion Conversion
  }
}
