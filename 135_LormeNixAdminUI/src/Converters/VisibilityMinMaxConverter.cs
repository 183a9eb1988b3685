/*
 * Maps a DataType to a Visibility. DateTime, Int, Decimal, Time and Guid give Visible; any other
 * DataType, or a null value, gives Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Admin.UI.Converters
{
    public class VisibilityMinMaxConverter : IValueConverter
    {
        #region Methods
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // A non-null value must be a boxed DataType, or this unboxing cast throws
                // InvalidCastException.
                var result = (DataType)value;

                if (result == DataType.DateTime || result == DataType.Int || result == DataType.Decimal || result == DataType.Time || result == DataType.Guid)
                {
                    return Visibility.Visible;
                }
            }
            
            return Visibility.Collapsed;
        }

        /// <summary>
        /// One-way only; writing back throws NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
