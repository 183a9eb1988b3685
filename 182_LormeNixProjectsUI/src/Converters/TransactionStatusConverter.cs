/*
 * Links a transaction status to its block detail. Convert finds the detail for the status in a
 * collection view's source. ConvertBack hands the chosen detail's status back to the first
 * binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;

namespace LormeNix.Projects.UI.Converters
{
	internal class TransactionStatusConverter : IMultiValueConverter
	{
		#region IMultiValueConverter Members

		public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var transactionStatus = values[0] as TransactionStatus;
			var listCollectionView = values[1] as ListCollectionView;

			if (transactionStatus == null || listCollectionView == null)
				return null;

			// The view's source collection must be a sequence of TransactionStatusBlockDetail. The
			// first detail whose status id matches is returned, or null if none does.
			return ((IEnumerable<TransactionStatusBlockDetail>)listCollectionView.SourceCollection).FirstOrDefault(dp => dp.TransactionStatusId == transactionStatus.Id);
		}

		public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			var transactionStatusBlockDetail = value as TransactionStatusBlockDetail;
			// A null or foreign value gives a null status. The second binding always receives
			// null.
			return new object[] { transactionStatusBlockDetail?.TransactionStatus, null };
		}

		#endregion
	}
}
