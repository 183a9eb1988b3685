using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Reflection;

namespace LormeNix.Reporting.Controls.Converters
{
    /// <summary>
    /// Converts to and from data values and text values in a collection.
    /// </summary>
    /// <remarks>
    /// The following data types are supported:
    /// <list type="bullet">
    /// <item><description><see cref="bool"/></description></item>
    /// <item><description><see cref="int"/></description></item>
    /// <item><description>An enumeration</description></item>
    /// </list>
    /// </remarks>
    public class SelectValueConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Converts from a data value to a text value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>A converted value. If the method returns <c>null</c>, the valid <c>null</c> value is used.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Without a parameter list, the binding is left unchanged.
            if (parameter != null)
            {
                // The value becomes an index. false is 0 and true is 1; ints and enums are clamped
                // at 0; null and any other type give -1.
                int selectedValue = CalculateSelectValue(value);

                string valueText;
                if (TrySelectValueText(selectedValue, parameter.ToString(), out valueText))
                {
                    // For a nullable target, the underlying type is used for conversion. Null is
                    // allowed only for nullable or reference targets.
                    bool isNullable = (targetType.IsGenericType && (targetType.GetGenericTypeDefinition() == typeof(Nullable<>)));

                    Type saveTargetType = targetType;
                    if (isNullable) targetType = Nullable.GetUnderlyingType(targetType);

                    bool allowNull = isNullable || (saveTargetType.IsValueType == false);

                    if (targetType == typeof(string)) return valueText;
                    // A blank entry means null where null is allowed. For a non-nullable value
                    // type, it goes on to the serializer instead.
                    if (allowNull && string.IsNullOrWhiteSpace(valueText)) return null;

                    ValueSerializer serializer = ValueSerializer.GetSerializerFor(targetType);

                    if ((serializer != null) && (serializer.CanConvertFromString(valueText, null)))
                    {
                        object deserializedValue = serializer.ConvertFromString(valueText, null);
                        return deserializedValue;
                    }
                    else if (targetType.IsEnum)
                    {
                        if (Enum.IsDefined(targetType, valueText)) return Enum.Parse(targetType, valueText);
                    }
                    else
                    {
                        //Attempt to find a static class properties and assist with converting. There is an assumption that the class name will end with 's' of the argument type.
                        string staticClassName = targetType.FullName + "s";
                        Type staticClass = targetType.Assembly.GetType(staticClassName);

                        if (staticClass != null && staticClass.IsClass)
                        {
                            PropertyInfo property = staticClass.GetProperty(valueText, BindingFlags.Static | BindingFlags.Public);

                            if (property != null)
                            {
                                if (saveTargetType.IsAssignableFrom(property.PropertyType) || targetType.IsAssignableFrom(property.PropertyType))
                                {
                                    return property.GetValue(null, null);
                                }
                            }
                        }
                    }
                }
            }
            // No match, no usable entry, or no conversion leaves the target unchanged.
            return Binding.DoNothing;
        }

        /// <summary>
        /// Converts from a text value to a data value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>A converted value. If the method returns <c>null</c>, the valid <c>null</c> value is used.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        #region Private Methods
        private static int CalculateSelectValue(object value)
        {
            if (value == null) return -1;

            Type valueType = value.GetType();
            bool isNullable = (valueType.IsGenericType && (valueType.GetGenericTypeDefinition() == typeof(Nullable<>)));
            Type underLyingType = isNullable ? Nullable.GetUnderlyingType(valueType) : valueType;
            if (underLyingType == typeof(bool))
            {
                bool boolValue = isNullable ? ((bool?)value).Value : (bool)value;
                return (boolValue ? 1 : 0);
            }
            else if (underLyingType == typeof(Int32))
            {
                Int32 valueInt = isNullable ? ((Int32?)value).Value : (Int32)value;
                return Math.Max(0, valueInt);
            }
            else if (underLyingType.IsEnum)
            {
                return Math.Max(0, (int)System.Convert.ChangeType(value, TypeCode.Int32));
            }
            return -1;
        }

        /// <summary>
        /// Entries are separated by ';'. An entry followed by '|' is a default for an index below 0
        /// and takes no index of its own. For example, with "Off;On" and index 1, the result is
        /// "On". With "None|Off;On" and index -1, the result is "None"; index 0 gives "Off" and
        /// index 1 gives "On".
        /// </summary>
        private static bool TrySelectValueText(int selectedValue, string parameterText, out string valueText)
        {
            int count = 0;
            int start = 0;
            bool isNonEmpty = false;
            for (int index = 0; index <= parameterText.Length; ++index)
            {
                // A virtual ';' at the end closes the last entry, so the loop runs one step past
                // the text.
                char currentChar = (index < parameterText.Length) ? parameterText[index] : ';';
                if (currentChar == ';' || currentChar == '|')
                {
                    isNonEmpty = (currentChar == '|');
                    if ((isNonEmpty && selectedValue < 0) || (!isNonEmpty && count == selectedValue))
                    {
                        // Found the selected value.
                        valueText = parameterText.Substring(start, index - start).Trim();
                        return true;
                    }
                    start = index + 1;
                    if (!isNonEmpty) ++count;
                }
            }
            // An index past the last entry gives false and an empty string.
            valueText = string.Empty;
            return false;
        }

        #endregion
    }
}
