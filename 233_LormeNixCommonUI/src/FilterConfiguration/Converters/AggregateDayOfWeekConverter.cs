/*
 * Turns a flags DaysOfWeekEnum value into a list of its separate members for a multi-select
 * control, and folds the chosen list back into one flags value. Convert parses value.ToString(),
 * so a named or numeric enum string works as well as the enum itself. ConvertBack expects a
 * List<Object> of enum members.
 */
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    public class AggregateDayOfWeekConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            DaysOfWeekEnum daysOfWeek;
            if (value != null && Enum.TryParse<DaysOfWeekEnum>(value.ToString(), out daysOfWeek))
            {
                if (daysOfWeek != DaysOfWeekEnum.None)
                {
                    // Keeps every defined member other than None whose bits are all set in the
                    // value, boxed as objects so the result is a List<Object> like the one
                    // ConvertBack reads.
                    return Enum.GetValues(typeof(DaysOfWeekEnum)).Cast<DaysOfWeekEnum>().Where(x => x != DaysOfWeekEnum.None && daysOfWeek.HasFlag(x)).Cast<Object>().ToList<Object>();
                }
                else
                {
                    return new System.Collections.Generic.List<DaysOfWeekEnum>() { DaysOfWeekEnum.None };
                }
            }

            return null;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            var userSelection = (value as System.Collections.Generic.List<Object>).OfType<DaysOfWeekEnum>();
            // XOR merges distinct single flags the same way OR does. An empty selection gives no
            // flags, and a null value throws before that.
            var comboBoxValue = userSelection.Aggregate((DaysOfWeekEnum)0, (x, y) => x ^ y);
            return comboBoxValue;
        }
    }
}
