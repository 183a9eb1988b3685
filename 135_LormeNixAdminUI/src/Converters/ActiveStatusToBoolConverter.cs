/*
 * Maps a byte status to a bool and back. Convert gives true only for 1 and needs a boxed byte,
 * because the unboxing cast throws for any other type. ConvertBack gives Active for true and
 * ManuallyInActive for false.
 */
using LormeNix.Administration.BusinessEntities;
using System;
using System.Windows.Data;

namespace LormeNix.Admin.UI.Converters
{
    public class ActiveStatusToBoolConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (byte)value == 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((bool)value) ? ActiveStatus.Active : ActiveStatus.ManuallyInActive;
        }

        #endregion
    }
}
