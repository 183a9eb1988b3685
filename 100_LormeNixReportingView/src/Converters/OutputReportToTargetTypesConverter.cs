// ReSharper disable RedundantUsingDirective
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LormeNix.Reporting.BusinessEntities.Entry;
using LormeNix.Reporting.BusinessEntities.Output;
using System.Globalization;

namespace LormeNix.Reporting.View.Converters
{
    /// <summary>
    /// Turns the delivery target text mapping into combo box items. Each item shows the text as
    /// Content and carries the TargetType key in Tag, so a selection can be mapped back to its
    /// target type.
    /// </summary>
    public class OutputReportToTargetTypesConverter : IValueConverter
    {
        #region Converter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Dictionary<ReportEngine.Constants.TargetType, string> targetTypeMapping =
                ResourceKeys.GetDeliveryTargetTextMapping();

            var outputReport = value as OutputReport;

            // The Inherit target is left out for a report whose Id is empty, or when the parameter
            // text equals "ExcludeInherit".
            bool shouldExcludeInheritTarget = (outputReport != null && outputReport.Id == Guid.Empty);
            if(parameter != null && parameter.ToString().Equals("ExcludeInherit"))
            {
                shouldExcludeInheritTarget = true;
            }
            ComboBoxItem[] comboBoxItems;
            // When Inherit is excluded, the array is one slot shorter, sized for dropping the
            // single Inherit key that the loop skips.
            if (shouldExcludeInheritTarget)
                comboBoxItems = new ComboBoxItem[targetTypeMapping.Count - 1];
            else
                comboBoxItems = new ComboBoxItem[targetTypeMapping.Count];

            // arrayIndex advances only for kept entries, so the items keep the mapping's
            // enumeration order with no gaps.
            int arrayIndex = 0;
            foreach (var item in targetTypeMapping)
            {
                var cboItem = new ComboBoxItem
                                  {
                                      Content = item.Value,
                                      Tag = item.Key,

                                  };
                if (!shouldExcludeInheritTarget || item.Key != ReportEngine.Constants.TargetType.Inherit)
                    comboBoxItems[arrayIndex++] = cboItem;
            }

            // A new array is built on each call.
            return comboBoxItems;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }

}
