/*
 * Looks up an application selection list category by its Guid through
 * ApplicationSelectionListCategoryManagerBC and shows its CategoryName. A value that is not a
 * Guid, or an id with no category, shows an empty string.
 */
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.ManagerBC;
using System;
using System.Globalization;
using System.Windows;


namespace LormeNix.Common.UI.Converters
{
    public class SelectionListCategoryIdToNameConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is Guid)
            {
                // The manager is resolved and queried on every conversion, so each bound element
                // triggers its own Get call.
                var selectionListCategoryManager = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>();
                var selectionListCategory = selectionListCategoryManager.Get((Guid)value);

                if (selectionListCategory != null)
                {
                    return selectionListCategory.CategoryName;
                }
            }
            
            return string.Empty;
        }
    }
}
