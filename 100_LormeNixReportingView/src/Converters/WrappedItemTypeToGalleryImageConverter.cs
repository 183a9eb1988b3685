/*
 * Chooses a gallery icon for a wrapped item type and resolves it from the running application's
 * resources, or returns null when there is no matching icon or no application.
 */
using System;
using System.Windows;
using System.Windows.Data;
using LormeNix.Reporting.BusinessEntities.Output;

namespace LormeNix.Reporting.View.Converters
{
    public class WrappedItemTypeToGalleryImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            // Input that is not a WrappedItemType, including null, falls back to the enum's
            // zero-valued member and is then handled like that member.
            WrappedItemType type = default(WrappedItemType);

            if (value is WrappedItemType)
            {
                type = (WrappedItemType)value;
            }

            ResourceKey key = null;
            // Members other than Report and Scheme leave the key null, so they get no image.
            switch (type)
            {

                case WrappedItemType.Report:
                    key = ResourceKeys.GalleryWrappedReportTypeImageKey;
                    break;
                case WrappedItemType.Scheme:
                    key = ResourceKeys.GalleryWrappedSchemeTypeImageKey;
                    break;
            }

            // The Application.Current check lets the converter return null instead of throwing
            // when no WPF Application object exists.
            if (key != null && Application.Current != null)
            {
                return Application.Current.FindResource(key);
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
        System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
