/*
 * Returns the total cost of a pricing-bearing entity: unit cost times quantity, rounded to two
 * decimals. The result is formatted in the default country's currency when one exists. Group items
 * and items supply their own quantity. Structures, sets and order transactions count as quantity
 * 1.
 */
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.UI.Helpers;
using LormeNix.Fusion.Model;
using LormeNix.Fusion.Resources;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Projects.UI.Converters
{
	public class TotalCostConverter : DependencyObject, IValueConverter
	{
		#region Implementation of IValueConverter

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Looked up on every call. If no country is flagged as the default, the result is
			// returned unformatted.
			Country defaultCountry = ApplicationModel.Countries.FirstOrDefault(co => co.IsDefault);
			// Stays at 1 for entity types that carry no quantity.
			float quantity = 1;
			Pricing pricing = null;
			if (value is GroupItemModel)
			{
				GroupItemModel gItem = value as GroupItemModel;
				quantity = gItem.Quantity;
				pricing = gItem.Pricing;
			}
			else if (value is Item)
			{
				Item item = (Item)value;
				// Items use their total quantity, not a per-unit quantity.
				quantity = item.TotalQuantity;
				pricing = item.Pricing;
			}
			else if (value is Structure)
			{
				Structure structure = (Structure)value;
				pricing = structure.Pricing;
			}
			else if (value is Set)
			{
				Set set = (Set)value;
				pricing = set.Pricing;
			}
			else if (value is OrderTransaction)
			{
				var orderTransaction = (OrderTransaction)value;
				pricing = orderTransaction.Pricing;
			}
			// An unknown type, or an entity without pricing, produces null.
			if (pricing == null)
				return null;
			// decimal.Round rounds half to even by default. For example, a unit cost of 2.0625
			// times a quantity of 2 is 4.125, which rounds to 4.12.
			decimal cost = pricing.GetUnitCost() * (decimal)quantity;
			cost = decimal.Round(cost, 2);
			// Without a default country the rounded decimal itself is returned, not a formatted
			// string.
			if (defaultCountry == null)
				return cost;
			return NumberFormattingHelper.GetFormattedCurrency(defaultCountry, cost);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException("The method or operation is not implemented.");
		}
		#endregion
	}
}
