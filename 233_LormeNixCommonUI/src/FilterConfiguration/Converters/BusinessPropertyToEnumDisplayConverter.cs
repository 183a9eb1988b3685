using System;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Infrastructure.Resources;
namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    /// <summary>
    /// Converts an enum value into its text representation
    /// </summary>
    /// <remarks>
    /// This helper class is used for converting object to its text representation
    /// In MVVM we would like to use this converter as an alternative to virtual properties to avoid interdependancy
    /// like in case of Grid with subgrids etc.
    /// as parameter provide type of value that we want to convert(this is needed only in case of enum number)
    /// </remarks>
    /// <example><![CDATA[
    /// <Binding Path="Environment" Converter="{StaticResource enumConverter}"  
    ///      UpdateSourceTrigger="PropertyChanged">
    /// ]]></example>
    public class BusinessPropertyToEnumDisplayConverter : NullableEnumToDisplayConverter
    {

        public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // A real enum is passed to the base with its own type as the parameter, so no caller
            // parameter is needed.
            if (value is System.Enum)
            {
                return base.Convert(value, targetType, value.GetType(), culture);
            }
            else if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                // For numeric text the parameter must be the enum Type; a missing or wrong
                // parameter throws here. Example: "3" becomes the enum member with value 3.
                Type enumType = (Type)parameter;
                Int32 enumValue ;
                // Non-numeric text is left as is and handed to the base with the original
                // parameter.
                if(Int32.TryParse(value.ToString(), out enumValue))
                {
                    value = Enum.ToObject(enumType, enumValue);
                }
            }
            else
            {
                // Null or empty text shows as null rather than a default enum name.
                return null;
            }

            return base.Convert(value, targetType, parameter, culture);

        }

    }
}
