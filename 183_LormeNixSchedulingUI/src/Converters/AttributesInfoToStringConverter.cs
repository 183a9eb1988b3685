/*
 * Builds a multi-line text summary of scheduling attributes, one "Name : value" line for each
 * attribute whose Value is not blank. The completion-flag attribute is shown as the localized Yes
 * or No, and every other value is formatted through QueryPropertyValueConverter. Input that is not
 * an attribute sequence gives an empty string.
 */
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using static LormeNix.Common.BusinessEntities.Metadata;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.Resources;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Text;


namespace LormeNix.Scheduling.UI.Converters
{
    public sealed class AttributesInfoToStringConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string txt = string.Empty;

            var attribs = value as IEnumerable<SchedulingAttributesInfo>;

            if (attribs != null)
            {
                IEnumerable<SchedulingAttributesInfo> info = attribs.Where(attrInfo => !string.IsNullOrWhiteSpace(attrInfo.Value));
                StringBuilder sb = new StringBuilder();

                foreach (SchedulingAttributesInfo attribute in info)
                {
                    if (attribute.MetaDataPropertyID == TrackingPointBusinessPropertyIsCompleted)
                    {
                        // bool.Parse throws a FormatException unless the trimmed Value reads True
                        // or False, ignoring case.
                        txt = bool.Parse(attribute.Value) ? Resource.Yes : Resource.No;
                    }
                    else
                    {
                        txt = (string)new QueryPropertyValueConverter().Convert(attribute, targetType, parameter, culture);
                    }

                    sb.AppendLine(string.Format("{0} : {1}", attribute.Name, txt));
                }
                // Trim drops the line break AppendLine leaves after the last entry; with no
                // non-blank attributes the result is empty.
                txt = sb.ToString().Trim();
            }
            return txt;
        }
    }
}
