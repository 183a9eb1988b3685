/*
 * Answers true when the status text bound first equals the StatusName of any transaction status in
 * the list bound second. The comparison is an ordinal, case-sensitive string equality.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;

namespace LormeNix.Admin.UI.Converters
{
    public class IsPurchaseOrderNumberRequiredStatus : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values != null)
            {
                var currentStatus = (string)values[0];
                var transactionStatus = values[1] as IList<TransactionStatus>;
                // A null values array, a null status, or a second value that is not an IList of
                // TransactionStatus all give false.
                if (currentStatus != null && transactionStatus != null)
                {
                    return transactionStatus.Any(ot => ot.StatusName.Equals(currentStatus));
                }
            }

            return false;
        }

        /// <summary>
        /// Only one-way use is handled here, and no values are produced for the sources.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
