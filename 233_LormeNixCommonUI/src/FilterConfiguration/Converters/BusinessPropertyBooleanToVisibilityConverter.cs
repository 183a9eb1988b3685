/*
 * Maps a loosely typed business property value to Visibility. Values that read as true give
 * Visible; everything else gives Collapsed, including null, DBNull, unknown strings and failed
 * conversions.
 */
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Globalization;
using System.Windows;

namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    public class BusinessPropertyBooleanToVisibilityConverter : OneWayToTargetValueConverter
    {
        public override object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            bool isTrue = false;

            if (value is bool)
            {
                isTrue = (bool)value;
            }
            else if (value is bool?)
            {
                var temp = (bool?)value;
                isTrue = temp.HasValue ? temp.Value : false;
            }
            else if (value == DBNull.Value || value == null)
            {
                isTrue = false;
            }
            else
            {
                var readValue = value as string;

                if (readValue != null)
                {
                    var lowerValue = readValue.ToLower();

                    // Matching ignores letter case through ToLower; a string in neither list, such
                    // as "maybe", leaves isTrue false.
                    if (lowerValue == String.Empty || lowerValue == "0" || lowerValue == "false" || lowerValue == "no")
                    {
                        isTrue = false;
                    }
                    else if (lowerValue == "1" || lowerValue == "true" || lowerValue == "yes")
                    {
                        isTrue = true;
                    }
                }
                else
                {
                    try
                    {
                        // Other types go through Convert.ChangeType, so an int 5 gives true and 0
                        // gives false; types with no boolean conversion throw and land in the
                        // catch below.
                        var convertedValue = System.Convert.ChangeType(value, typeof(bool));
                        isTrue = convertedValue != null ? (bool)convertedValue : false;
                    }
                    catch
                    {
                        isTrue = false;
                    }
                }
            }

            // Collapsed rather than Hidden, so a hidden element takes no layout space.
            return isTrue ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
