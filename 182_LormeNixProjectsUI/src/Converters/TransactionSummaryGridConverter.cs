using System;
using System.Linq;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.UI.Helpers;
using LormeNix.Fusion.Model;
using LormeNix.Projects.UI.Projects;

namespace LormeNix.Projects.UI.Converters
{
	/// <summary>
	/// Supplies one column of the transaction summary grid, chosen by the string in the converter
	/// parameter.
	/// </summary>
	public class TransactionSummaryGridConverter : System.Windows.Data.IValueConverter
	{

		/// <summary>
		/// Converts a value from a transaction to a value suitable for a DataGridColumn in a TransactionSummaryView.
		/// </summary>
		/// <param name="value">A transaction.</param>
		/// <param name="targetType">A string, decimal or DateTime.</param>
		/// <param name="parameter">Unused.</param>
		/// <param name="culture">Unused.</param>
		/// <returns>A value corresponding to the transaction in the param.</returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var dummyTransaction = value as DummyOrderTransaction;
			var node = (string) parameter;
			// Unknown column names and a null transaction both show an empty string.
			string returnValue = string.Empty;
			switch (node)
			{
				case "Reference":
					if (dummyTransaction != null)
						returnValue = dummyTransaction.Reference;
					break;
				case "TransactionName":
					if (dummyTransaction != null)
						returnValue = dummyTransaction.TransactionName;
					break;
				case "CompanyName":
					if (dummyTransaction != null)
						returnValue = dummyTransaction.CompanyName;
					break;
				case "Price":
					decimal price = 0;
					if (dummyTransaction != null)
						price = dummyTransaction.Price;
					// A zero price shows blank rather than a formatted zero.
					if (!price.Equals(0))
					{
						// The default country is looked up only when a nonzero price has to be
						// formatted.
						Country defaultCountry = ApplicationModel.Countries.FirstOrDefault(co => co.IsDefault);
						returnValue = NumberFormattingHelper.GetFormattedCurrency(defaultCountry, price);
					}
					break;
				case "TransactionStatus":
					if (dummyTransaction != null)
						returnValue = dummyTransaction.TransactionStatus;
					break;
			}
			return returnValue;
		}

		/// <summary>
		/// Not implemented. One-way only.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
