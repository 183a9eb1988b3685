/*
 * Maps a DataType to a Visibility. Decimal, Int and DateTime give Visible; other data types and
 * null give Collapsed. This set is narrower than the one in VisibilityMinMaxConverter, which also
 * shows Time and Guid.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Admin.UI.Converters
{
    internal class VisibilityPrecisionAndScaleConverter : IValueConverter
    {
        #region Methods
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // A non-null value must be a boxed DataType, or this cast throws.
                var result = (DataType)value;

                if (result == DataType.Decimal || result == DataType.Int || result == DataType.DateTime)
                {
                    return Visibility.Visible;
                }
            }

            return Visibility.Collapsed; 
        }

        /// <summary>
        /// One-way only; ConvertBack throws NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
