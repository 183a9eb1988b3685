using System;
using System.Collections;
using System.Linq;
using System.Windows.Data;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.UI.Converters
{
    /// <summary>
    /// This class is a converter that creates the string that is seen in a group on the ribbon.
    /// It expects a non-null value for value, an IList.
    /// It will extract the first value from the IList and inspect it with the expection
    /// that the value is a LormeNix.Reporting.BusinessEntities.Output.OutputTaskDependencyObject
    /// </summary>
    public class OutputTaskListToGalleryTypeConverter : IValueConverter
    {
        /// <summary>
        /// Only the first element decides the label, so every item in the list is taken to share
        /// one category.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            IList taskList = value as IList;

            if (taskList != null && taskList.Count > 0)
            {
                OutputTaskDependencyObject dep = taskList[0] as OutputTaskDependencyObject;

                if (dep != null)
                {
                    if (dep.IsCategoryPrivate)
                    {
                        return ReportingResourceHelper.GetResourceString("TaskCategory_TypeName_Private");
                    }

                    return ReportingResourceHelper.GetResourceString("TaskCategory_TypeName_Public");
                }
            }

            // An empty string is returned for a null, non-list or empty value, or when the first
            // item is not an OutputTaskDependencyObject.
            return String.Empty;
        }

        /// <summary>
        /// We don't implement this method because we don't need it.
        /// This converter is essentially a one-way converter 
        /// because it is converting values that should never change.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
