using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using LormeNix.Reporting.DesignerModel.Helpers;

namespace LormeNix.Reporting.View.Converters
{
    /// <summary>
    /// Maps a result set search item type to its 16 or 32 pixel icon resource.
    /// </summary>
    public class SearchableItemTypeToImageConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts a value from binding source type to a binding target type.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool use32PxIcon;
            // A missing or unparsable parameter means the small 16 pixel icon. Note that here
            // "true" selects the large icon.
            if (parameter == null || !Boolean.TryParse(parameter.ToString(), out use32PxIcon))
            {
                use32PxIcon = false;
            }

            DesignerUtility.ResultSetSearchableItemType searchableItemType;

            // Accepts the enum itself or any value whose string form parses as one, such as a name
            // held in a string.
            if (value is DesignerUtility.ResultSetSearchableItemType)
            {
                searchableItemType = (DesignerUtility.ResultSetSearchableItemType)value;
            }
            else if (value == null || !(Enum.TryParse(value.ToString(), out searchableItemType)))
            {
                return null;
            }

            ResourceKey resourceKey = null;

            // Types without a case leave the key null and give no image.
            switch (searchableItemType)
            {
                case (DesignerUtility.ResultSetSearchableItemType.ResultSet):
                    resourceKey = use32PxIcon ? ResourceKeys.ResultSetResultTypeResultSetImage32Key : ResourceKeys.ResultSetResultTypeResultSetImage16Key;
                    break;
                case (DesignerUtility.ResultSetSearchableItemType.ResultSetField):
                    resourceKey = use32PxIcon ? ResourceKeys.ResultSetResultTypeFieldImage32Key : ResourceKeys.ResultSetResultTypeFieldImage16Key;
                    break;
                case (DesignerUtility.ResultSetSearchableItemType.QueryParamField):
                    resourceKey = use32PxIcon ? ResourceKeys.ResultSetResultTypeQueryParamImage32Key : ResourceKeys.ResultSetResultTypeQueryParamImage16Key;
                    break;
            }

            if (resourceKey != null)
            {
                // TryFindResource returns null instead of throwing when the key is not in the
                // application resources.
                return Application.Current.TryFindResource(resourceKey);
            }

            return null;
        }

        /// <summary>
        /// Converts a value from binding target type to a binding source type.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        #endregion
    }
}
