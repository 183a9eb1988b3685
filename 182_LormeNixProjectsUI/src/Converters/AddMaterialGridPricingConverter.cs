/*
 * Combines two bound values, an added-item model and a pricing field, into one tuple for the
 * binding target. While either binding is unresolved it returns UnsetValue instead of a tuple.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Projects.UI.Items.UserControls;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;

namespace LormeNix.Projects.UI.Converters
{
    public class AddMaterialGridPricingConverter : OneWayToTargetMultiValueConverter
    {
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The count is checked before the UnsetValue test, so a wrong number of bindings
            // throws even while values are unresolved.
            if (values == null || values.Length != 2)
               throw new ArgumentException("values should contain an Item, PricingItemDetailsModel, and a PricingFields enum."); 
            
            if (values.Contains(DependencyProperty.UnsetValue))
                return DependencyProperty.UnsetValue;
            
            // Both casts throw InvalidCastException if the bound values are of other types.
            AddedItemModel addedItemModel = (AddedItemModel) values[0];
            PricingFields pricingField = (PricingFields)values[1];

            return Tuple.Create(addedItemModel, pricingField);
        }
    }
}
