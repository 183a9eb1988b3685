/*
 * Turns a ContextTypesDescriptor into a list of named context-type entries for binding. The
 * supported types are converted first. When any types are selected, the list is narrowed or
 * localized from those through the helper; otherwise the full supported list is returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.View.Converters
{
    [ValueConversion(typeof(ContextTypesDescriptor), typeof(IList<NamedSelectFromValue>))]
    public class ContextTypesDescriptorConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var contextTypesDescriptor = value as ContextTypesDescriptor;
            if (contextTypesDescriptor == null)
            {
                // Returning null clears the bound list when the value is not a descriptor.
                return null;
            }

            // Delegates to the sibling converter so supported types are named the same way
            // everywhere. If its result is not a List<NamedSelectFromValue>, the as-cast yields
            // null.
            var converter = new SupportedContextTypesConverter();
            var supportedContextTypes = converter.Convert(contextTypesDescriptor.SupportedContextTypes, targetType, parameter, culture)
                as List<NamedSelectFromValue>;

            // A null or empty selection, or a failed conversion, skips the helper and falls
            // through to the supported list, which may itself be null.
            if (supportedContextTypes != null && contextTypesDescriptor.SelectedContextTypes != null && contextTypesDescriptor.SelectedContextTypes.Count > 0)
            {
                return ReportingEntityHelper.BuildLocalizedContextTypes(contextTypesDescriptor.SelectedContextTypes, supportedContextTypes);
            }

            return supportedContextTypes;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        #endregion
    }
}
