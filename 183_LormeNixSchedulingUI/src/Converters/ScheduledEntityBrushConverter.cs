/*
 * Chooses the background brush for a scheduled entity. It uses a selection brush when the entity
 * matches the selected item, else its conditional-formatting colour, else a default brush; both
 * fixed brushes are looked up as resources from the bound container.
 */
using LormeNix.Common.BusinessEntities.ConditionalFormatting;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.Entity;
using System;
using System.Globalization;
using System.Windows;

namespace LormeNix.Scheduling.UI.Converters
{
    public class ScheduledEntityBrushConverter : OneWayToTargetMultiValueConverter
    {
        private const string DefaultBrushKey = "ScheduledEntityBackgroundBrush";
        private const string SelectedItemBrushKey = "SelectedScheduledEntityBackgroundBrush";

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length != 3)
            {
                return null;
            }

            BaseEntity scheduledItem = values[0] as BaseEntity;
            // values[1] is cast directly, so it must be the FrameworkElement whose resource scope
            // supplies the two brush keys.
            FrameworkElement targetContainer = (FrameworkElement)values[1];
            BaseEntity selectedItem = values[2] as BaseEntity;

            // Matching is by Id, so selection wins over any conditional colour on the same entity.
            if (selectedItem != null && scheduledItem != null && selectedItem.Id == scheduledItem.Id)
            {
                return targetContainer.TryFindResource(SelectedItemBrushKey);
            }

            IConditionalFormattedEntity backgroundColorEntity = scheduledItem as IConditionalFormattedEntity;
            if (backgroundColorEntity != null && backgroundColorEntity.BackgroundColorValue != null)
            {
                return new StringToBrushConverter().Convert(backgroundColorEntity.BackgroundColorValue, targetType, parameter, culture);
            }

            return targetContainer.TryFindResource(DefaultBrushKey);
        }
    }
}
