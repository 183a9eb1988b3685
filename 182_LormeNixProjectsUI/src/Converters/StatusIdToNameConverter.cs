/*
 * Turns a transaction status Guid into its display name by fetching the status through the manager
 * mapper, for one-way bindings.
 */
using System;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;

namespace LormeNix.Projects.UI.Converters
{

    public class StatusIdToNameConverter : OneWayToTargetValueConverter
    {

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
			// The value must be a boxed Guid, since the unboxing cast throws on null or any other
			// type.
			return ((TransactionStatusManagerBC)ManagerBCMapper.Instance.GetManagerBC<TransactionStatusManagerBC, TransactionStatus>()).Get((Guid)value).StatusName;
        }

    }
}
