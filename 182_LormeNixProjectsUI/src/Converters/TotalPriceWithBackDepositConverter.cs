/*
 * Shows the amount due on an invoice group: the total contract price including delivery, plus tax,
 * minus back charge and deposit. The amount is formatted in the default country's currency when
 * one exists. values[0] must be the invoice group and values[1] the group list view model that
 * works out the delivery-inclusive total.
 */
using System.Linq;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.UI.Helpers;
using LormeNix.Fusion.Model;
using LormeNix.Fusion.Resources;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.Projects.UI.GroupLists;
using System;
using System.Windows;
using System.Windows.Data;

namespace LormeNix.Projects.UI.Converters
{
	public class TotalPriceWithBackDepositConverter : DependencyObject, IMultiValueConverter
	{

		#region IMultiValueConverter Members

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var country = ApplicationModel.Countries.FirstOrDefault(co => co.IsDefault);
			decimal contractPrice = 0m;
			// If either bound value has the wrong type, the amount stays 0 and is still formatted.
			var invoiceGroup = values[0] as InvoiceGroup;
			if (invoiceGroup != null)
			{
				var groupListViewModel = values[1] as GroupListViewModel;
				if (groupListViewModel != null)
				{
					var taxAmount = invoiceGroup.Invoicing.TaxAmount;
					var backCharge = invoiceGroup.Invoicing.BackChargeAmount;
					var deposit = invoiceGroup.Invoicing.DepositAmount;
					// For example, a total of 1000 with delivery, tax 80, back charge 50 and
					// deposit 200 gives 1000 + 80 - 50 - 200 = 830.
					contractPrice = groupListViewModel.GetTotalContractPriceWithDelivery(invoiceGroup) + taxAmount - backCharge - deposit;
				}
			}
			// Without a default country the raw decimal is returned.
			if (country == null)
				return contractPrice;
			return NumberFormattingHelper.GetFormattedCurrency(country, contractPrice);
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
