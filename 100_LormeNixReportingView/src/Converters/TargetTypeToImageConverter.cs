using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using LormeNix.Reporting.ReportEngine.Constants;

namespace LormeNix.Reporting.View.Converters
{
    /// <summary>
    /// Maps an output target type to its icon resource; the default is the 32 pixel icon.
    /// </summary>
    public class TargetTypeToImageConverter : IValueConverter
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
            bool use16PxIcon;
            // Unlike the search item converter, here "true" selects the small 16 pixel icon, so
            // the parameter meaning is reversed between the two.
            if (parameter == null || !Boolean.TryParse(parameter.ToString(), out use16PxIcon))
            {
                use16PxIcon = false;
            }

            TargetType targetTypeValue;
            // The value is parsed from its string form, so an enum value or a name held in a
            // string both work.
            if (value != null && Enum.TryParse(value.ToString(), out targetTypeValue))
            {
                ResourceKey resourceKey = null;

                // Target types without a case give no image.
                switch (targetTypeValue)
                {
                    case (TargetType.Printer):
                        resourceKey = use16PxIcon ? ResourceKeys.TargetTypePrinterImage16Key : ResourceKeys.TargetTypePrinterImage32Key;
                        break;
                    case (TargetType.File):
                        resourceKey = use16PxIcon ? ResourceKeys.TargetTypeFileImage16Key : ResourceKeys.TargetTypeFileImage32Key;
                        break;
                    case (TargetType.EmailAttach):
                        resourceKey = use16PxIcon ? ResourceKeys.TargetTypeEmailAttachmentImage16Key : ResourceKeys.TargetTypeEmailAttachmentImage32Key;
                        break;
                    case (TargetType.EmailBody):
                        resourceKey = use16PxIcon ? ResourceKeys.TargetTypeEmailBodyImage16Key : ResourceKeys.TargetTypeEmailBodyImage32Key;
                        break;
                }

                if (resourceKey != null)
                {
                    return Application.Current.TryFindResource(resourceKey);
                }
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
