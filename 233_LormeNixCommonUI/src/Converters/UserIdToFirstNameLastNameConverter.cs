/*
 * Shows the user behind a Guid as "First Last", looked up through UserManagerBC; for a list of
 * Guids only the first entry is used. Empty Guids, empty lists, other types and unknown users give
 * an empty string.
 */
using LormeNix.Foundation.Utilities.UI.Converters;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;

namespace LormeNix.Common.UI.Converters
{
    /// <summary>
    /// Inputs a User Guid.
    /// Output first name + last name otherwise empty string.
    /// </summary>
    public class UserIdToFirstNameLastNameConverter : OneWayToTargetValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var fullName = string.Empty;
            var modifiedByUserId = Guid.Empty;

            if (value is Guid)
            {
                modifiedByUserId = (Guid)value;
            }
            else if (value is IList<Guid>)
            {
                // FirstOrDefault on an empty list gives Guid.Empty, which skips the lookup below.
                modifiedByUserId = ((IList < Guid >)value).FirstOrDefault();
            }

            if (modifiedByUserId != Guid.Empty)
            {
                // A lookup is made on every conversion.
                var modifiedByUser = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>().Get(modifiedByUserId);
                if (modifiedByUser != null)
                {
                    // A user with FirstName "Ann" and a null LastName gives "Ann " with a trailing
                    // space.
                    fullName = string.Format("{0} {1}", modifiedByUser.FirstName, modifiedByUser.LastName);
                }
            }

            return fullName;
        }
    }
}
