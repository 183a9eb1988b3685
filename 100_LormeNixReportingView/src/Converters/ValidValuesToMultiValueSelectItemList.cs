using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.ReportEngine.Integration;

namespace LormeNix.Reporting.View.Converters
{
    /// <summary>
    /// Builds selection list items from either parameter valid values or setting valid values; the
    /// two collection types are tried in that order.
    /// </summary>
    public class ValidValuesToMultiValueSelectItemList : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts an ICollection of ValidParameterValue objects to a List of MultiValueSelectItems by copying
        /// the bool property IsValueUsed into a property of the same name on the MultiValueSelectItem
        /// </summary>
        /// <param name="value">ICollection of ValidParameterValue objects</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A List of MultiValueSelectItems.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var validValues = value as ICollection<ValidParameterValue>;
            if (validValues != null)
            {
                // Each item copies only the display text and the used flag, so changes to the
                // items are not written back to the source objects.
                List<MultiValueSelectionListUC.MultiValueSelectItem> results = new List<MultiValueSelectionListUC.MultiValueSelectItem>(validValues.Count);
                foreach (ValidParameterValue val in validValues)
                {
                    results.Add(new MultiValueSelectionListUC.MultiValueSelectItem(val.DisplayValue, val.IsValueUsed));
                }
                return results;
            }
            else
            {
                var settingValues = value as ICollection<SettingValidValueDescriptor>;
                if (settingValues != null)
                {
                    List<MultiValueSelectionListUC.MultiValueSelectItem> results = new List<MultiValueSelectionListUC.MultiValueSelectItem>(settingValues.Count);
                    foreach (SettingValidValueDescriptor val in settingValues)
                    {
                        results.Add(new MultiValueSelectionListUC.MultiValueSelectItem(val.DisplayValue, val.IsValueUsed));
                    }
                    return results;
                }
            }

            // Any other value, including null, leaves the target unchanged instead of clearing it.
            return Binding.DoNothing;
        }

        /// <summary>
        /// Not used
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        #endregion
    }
}
