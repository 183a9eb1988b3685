/*
 * Shows the capacity still free in a range: the set capacity from TotalCapacityConverter, already
 * reduced by servicing periods, minus scheduled-entity units, clamped at zero; otherwise it
 * returns UnsetValue.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;

namespace LormeNix.Scheduling.UI.Converters
{
    public class TotalCapacityRemainingConverter : OneWayToTargetMultiValueConverter
    {
        #region Methods

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length == 11)
            {
                // Maps the eleven bindings into that converter's slots: [1] and [2] dates, [3]
                // selection, [4] capacities, [8] all stations, [9] and [10] flags, and [6]
                // scheduled items.
                object totalSetCapacity = TotalCapacityConverter.Convert(values[1], values[2], values[3], values[4], values[5], values[8], values[9], values[10], values[6], values[7]);
                // Counts only ScheduledEntity entries from [0], completed ones included.
                object totalUnitCapacity = TotalUnitSizeConverter.Convert(values[1], values[2], values[0], null, null, false, values[3], false, 0);

                if (totalSetCapacity is decimal && totalUnitCapacity is decimal)
                {
                    return Math.Max((decimal)totalSetCapacity - (decimal)totalUnitCapacity, 0);
                }
            }

            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
