/*
 * Produces a gallery's display name, adding a localized private or public label to named
 * galleries.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.View.Converters
{
    public class OutputTaskGalleryNameConverter : IValueConverter
    {
        /// <summary>
        /// Both labels are read once, when the type is first initialized, so a later resource
        /// change is not reflected.
        /// </summary>
        private static readonly string _privateText = ReportingResourceHelper.GetResourceString("TaskCategory_TypeName_Private");
        private static readonly string _publicText = ReportingResourceHelper.GetResourceString("TaskCategory_TypeName_Public");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var category = value as ReportingOutputTaskGallery;
            if (category == null)
            {
                return string.Empty;
            }

            // An empty Id marks a gallery shown by its DisplayName alone, with no label.
            if (category.Id == Guid.Empty)
            {
                return category.DisplayName;
            }
            else
            {
                // A gallery with UsersId set is private; otherwise it is public. Example: UiName
                // "Sales" with a user id gives "Sales (" plus the private label plus ")".
                return String.Format(culture, "{0} ({1})", category.UiName, category.UsersId.HasValue ? _privateText : _publicText);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {

            return Binding.DoNothing;
        }
    }
}
