/*
 * Works out a contract price from the first bound value and formats it as currency. The first
 * value may be a priceable entity, a bare Pricing, or a group item with its quantity. The
 * formatter is picked by the first boolean found among the bound values.
 */
using LormeNix.Common.UI.Converters;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Projects.UI.Converters
{
	public class TotalContractPriceConverter : IMultiValueConverter
	{
		#region IMultiValueConverter Members

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// An empty array gives UnsetValue. A first value of any other type leaves the price at
			// 0, and that 0 is still formatted.
			if (values.Count() < 1)
				return DependencyProperty.UnsetValue;
			decimal contractPrice = 0;
			if (values[0] is IPriceableEntity)
			{
				IPriceableEntity entity = values[0] as IPriceableEntity;
				contractPrice = entity.Pricing.GetContractPrice(entity);
			}
			else if (values[0] is Pricing)
			{
				Pricing priceEntity = values[0] as Pricing;
				// A bare Pricing has no quantity of its own, so the price is worked out for a
				// quantity of 1.
				contractPrice = priceEntity.GetContractPrice(1);
			}
			else if (values[0] is GroupItemModel)
			{
				GroupItemModel groupItemModel = values[0] as GroupItemModel;

				// A group item without pricing yields UnsetValue instead of a zero price.
				if (groupItemModel.Pricing != null)
					contractPrice = groupItemModel.Pricing.GetContractPrice((decimal)groupItemModel.Quantity);
				else
					return DependencyProperty.UnsetValue;
			}
			// This takes the first bool at any position, including index 0. With no bool present
			// it is false, and the default currency converter is used.
			bool isSingleBilling = values.OfType<bool>().FirstOrDefault();
			IValueConverter converter = isSingleBilling ? new PricingTradingCurrencyConverter() : (IValueConverter) new PricingCurrencyConverter();
			return converter.Convert(contractPrice, targetType, parameter, culture);
		}

		public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
