/*
 * Multi-value converter that returns true only when the selection in the grid matching the display
 * mode qualifies. In Scheduled mode that is values[1] with values[3] false. In Unscheduled mode it
 * is values[2] with values[4] false. In both cases the selection must be present and not a
 * ServicingPeriod. Any other mode, input count or type gives false.
 */
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.Scheduling.UI.Main;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;

namespace LormeNix.Scheduling.UI.Converters
{
    public sealed class AutoScheduleEnabledConverter : OneWayToTargetMultiValueConverter
    {
        #region Public Methods

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length == 5 && values[0] is AvailableItemsDisplayMode)
            {
                // When both selections are null the result is false before the two flags are even
                // type-checked.
                if (values[1] != null || values[2] != null)
                {
                    if (values[3] is bool && values[4] is bool)
                    {
                        var displayMode = (AvailableItemsDisplayMode)values[0];

                        bool IsLockedForScheduledItemGrid = displayMode == AvailableItemsDisplayMode.Scheduled &&
                                                    values[1] != null && !(values[1] is ServicingPeriod) && !(bool)values[3];

                        bool IsLockedForAvailableItemGrid = displayMode == AvailableItemsDisplayMode.Unscheduled &&
                                                    values[2] != null && !(values[2] is ServicingPeriod) && !(bool)values[4];

                        return IsLockedForScheduledItemGrid || IsLockedForAvailableItemGrid;
                    }
                }
            }
            return false;
        }



        #endregion
    }
}
