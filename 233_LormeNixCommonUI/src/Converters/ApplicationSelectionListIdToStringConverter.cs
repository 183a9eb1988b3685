using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using System.Windows;

namespace LormeNix.Common.UI.Converters
{
    /// <summary>
    /// Given a list of ApplicationSelectionListItem entities, it can
    /// be used to convert a GUID to it's corresponding 'Value' string.
    /// This guid will come from a concrete class of type ApplicationSelectionListItemId.
    /// </summary>
    public class ApplicationSelectionListIdToStringConverter : OneWayToTargetMultiValueConverter
    {
        /// <summary>
        /// Expects exactly two values, the item id first and the item list second. Any other shape,
        /// or no match, yields UnsetValue so the binding falls back.
        /// </summary>
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ApplicationSelectionListItem selectionItem = null;

            //values needs to be GUID first, list second result string
            if (values.Length == 2 
                    && values[0] is Guid 
                    && values[1] is IEnumerable<ApplicationSelectionListItem>)
            {
                // SingleOrDefault throws if the list holds two items with the same id.
                selectionItem = ((IEnumerable<ApplicationSelectionListItem>)values[1])
                                    .SingleOrDefault(a => a.Id == (Guid)values[0]);
            }

            
            if (selectionItem != null)
                return selectionItem.Value;
            else
                return DependencyProperty.UnsetValue;
        }
    }
}
