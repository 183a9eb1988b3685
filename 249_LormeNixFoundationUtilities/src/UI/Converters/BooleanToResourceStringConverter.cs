/*
 * Turns a bool, or any value whose text parses as a bool or an int, into the localized Boolean_Yes
 * or Boolean_No resource string, one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Foundation.Utilities.Properties;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
    [ValueConversion(typeof(string), typeof(string))]
    public class BooleanToResourceStringConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {   
            var result = default(bool);
            object s = null;

            if (value != null)
            {
                // Parsing ToString() lets strings such as "True" or "false" work as well as boxed
                // bools.
                if (bool.TryParse(value.ToString(), out result))
                {
                    s = result ? Resources.Boolean_Yes : Resources.Boolean_No;
                }
                else if (value != null)
                {
                    if (int.TryParse(value.ToString(), out var i))
                    {
                        // Any non-zero integer counts as true, so 5 or -1 gives Yes and 0 gives
                        // No; text that parses as neither leaves s null, and null is returned.
                        result = Int32.Parse(value.ToString()) == 0 ? false : true;
                        s = result ? Resources.Boolean_Yes : Resources.Boolean_No;
                    }
                }
            }
            return s;
        }
    }
}
