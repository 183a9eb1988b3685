/*
 * Multi-value binding converter that takes a window of a scheduling attribute list. It expects
 * four inputs: the list, a take count, a skip count and a hide-blank flag. It returns that slice,
 * optionally without the entries whose Value is blank. Any other input shape, a non-int count or
 * unparsable skip or flag values give null.
 */
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace LormeNix.Scheduling.UI.Converters
{
    public class AttributesInfoListConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Count() == 4)
            {
                IList<SchedulingAttributesInfo> info = values[0] as IList<SchedulingAttributesInfo>;

                if(info != null)
                {
                    int count, skipCount;
                    bool hideNullValues;

                    object value = values[1];

                    if (value is int)
                    {
                        count = (int)values[1];

                        // Skip and flag are parsed from their ToString text, so they may arrive as
                        // strings or boxed values. For example, skip 2 and count 3 over ten items
                        // selects the third to fifth items.
                        if (int.TryParse(values[2].ToString(), out skipCount) && bool.TryParse(values[3].ToString(), out hideNullValues))
                        {
                            IEnumerable<SchedulingAttributesInfo> attributes = info.Skip(skipCount).Take(count);

                            // The blank filter runs after Skip/Take, so blank entries still use up
                            // slots in the window and fewer than count items can come back; the
                            // query is deferred until the target enumerates it.
                            if (hideNullValues)
                                attributes = attributes.Where(attributeInfo => !string.IsNullOrWhiteSpace(attributeInfo.Value));

                            return attributes;
                        }
                    }
                }


            }
            return null;

        }
    }
}
