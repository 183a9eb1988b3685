/*
 * Maps a LockResult binding value to a bool, with null giving false; the converter parameter
 * chooses between an exact EditLock test and a test for any of three flags.
 */
using LormeNix.Infrastructure.SoftLocking.Entity;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Infrastructure.UI.Converters
{
    public class EntityLockToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return false;

            bool isObtainingLock = System.Convert.ToBoolean(parameter, CultureInfo.InvariantCulture);
            LockResult result = (LockResult)value;

            // Equality here, so EditLock combined with SingleUserMode gives false when obtaining,
            // but true in the flag test.
            if (isObtainingLock)
                return result == LockResult.EditLock;
            else if (result.HasFlag(LockResult.EditLock) || result.HasFlag(LockResult.FailToGetLock) ||
                        result.HasFlag(LockResult.SingleUserMode))
                return true;

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
