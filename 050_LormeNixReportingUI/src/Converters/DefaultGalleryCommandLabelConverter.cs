using System;
using System.Windows.Data;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.UI.Converters
{
    /// <summary>
    /// This class is a converter that creates the string that is seen in the ribbon
    /// button used to add (and edit) a task gallery.
    /// It expects two non-null values, neither of which should be null.
    /// The first value is expected to be a format string which takes one parameter.
    /// The format string format is specified in the resources (if the standard one is not used)
    /// using the property ManagementGalleryManager.DefaultAddNewGalleryCommand
    /// </summary>
    public class DefaultGalleryCommandLabelConverter : IMultiValueConverter
    {
        /// <summary>
        /// values[0] is a composite format string that may use only placeholder {0}; any higher
        /// index makes String.Format throw FormatException. For example, "Add {0}" yields "Add "
        /// followed by the localised private or public type name. values[1] supplies the category.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length < 2)
            {
                // Binding.DoNothing leaves the target's current value in place while either bound
                // value is missing.
                return Binding.DoNothing;
            }

            string defaultGalleryCommandLabel = values[0] as string;
            OutputTaskDependencyObject owner = values[1] as OutputTaskDependencyObject;

            if (String.IsNullOrWhiteSpace(defaultGalleryCommandLabel) || owner == null)
            {
                return Binding.DoNothing;
            }

            if (owner.IsCategoryPrivate)
            {
                // The invariant culture only affects formatting of the argument, which is already
                // a string.
                return String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                     defaultGalleryCommandLabel,
                                     ReportingResourceHelper.GetResourceString("TaskCategory_TypeName_Private"));
            }

            return String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                 defaultGalleryCommandLabel,
                                 ReportingResourceHelper.GetResourceString("TaskCategory_TypeName_Public"));
        }

        /// <summary>
        /// We don't implement this method because we don't need it.
        /// This converter is essentially a one-way converter 
        /// because it is converting values that should never change.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
