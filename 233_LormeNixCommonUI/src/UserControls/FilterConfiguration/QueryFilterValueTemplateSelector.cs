/*
 * Picks the editor template for a filter's value cell from the item's BusinessPropertyMetadata,
 * turning it into a resource key that is looked up from the container. A DataType held in the
 * property's dynamic metadata is checked first and returns at once when it matches. Otherwise the
 * .NET type and flags of the property decide the key in two passes, and a match in the second pass
 * (day of week, bool, enum) overrides the first (lookup, number, date). Items that are not
 * property metadata get the generic text box.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Grid;

using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Common.BusinessManagers.FilterConfiguration;

using DataType = LormeNix.Common.BusinessEntities.DataType;
using Size = System.Drawing.Size;

namespace LormeNix.Common.UI.UserControls.FilterConfiguration
{
    public class QueryFilterValueTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// These keys must match template resource keys that are reachable from the grid cell
        /// passed in as the container.
        /// </summary>
        private const string GenericValueTextBoxCellTemplate = "_genericValueTextBoxCellTemplate";
        private const string NumericValueTextBoxCellTemplate = "_numericValueTextBoxCellTemplate";
        private const string PercentValueTextBoxCellTemplate = "_percentValueTextBoxCellTemplate";
        private const string CurrencyValueTextBoxCellTemplate = "_currencyValueTextBoxCellTemplate";
        private const string DateValueTextBoxCellTemplate = "_dateValueTextBoxCellTemplate";
        private const string EnumValueComboBoxCellTemplate = "_enumValueComboBoxCellTemplate";
        private const string LookupValueComboBoxCellTemplate = "_lookupValueComboBoxCellTemplate";
        private const string LengthValueTextBoxCellTemplate = "_lengthValueTextBoxCellTemplate";
        private const string TimeValueCellTemplate = "_timeValueCellTemplate";
        private const string BoolCellTemplate = "_booleanCellTemplate";
        private const string DayOfWeekValueCellTemplate = "_dayOfWeekValueCellTemplate";
        private const string ProductPropertyLengthValueTextBoxCellTemplate = "_productPropertyLengthValueTextBoxCellTemplate";
        private const string ProductPropertyVolumeValueTextBoxCellTemplate = "_productPropertyVolumeValueTextBoxCellTemplate";
        private const string ProductPropertyAreaValueTextBoxCellTemplate = "_productPropertyAreaValueTextBoxCellTemplate";
        private const string ProductPropertyForceValueTextBoxCellTemplate = "_productPropertyForceValueTextBoxCellTemplate";

        #region DataTemplateSelector Overrides

        /// <summary>
        /// DataTemplateSelector override.
        /// </summary>
        /// <param name="item">the item being edited.</param>
        /// <param name="container">the DependencyObject.</param>
        /// <returns>the controls datatemplate.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Any item that is not BusinessPropertyMetadata falls back to the generic text box
            // key.
            string resourceKey = item is BusinessPropertyMetadata ? GetTemplate(item as BusinessPropertyMetadata) : GenericValueTextBoxCellTemplate;
            // If no resource has the key, or it is not a DataTemplate, the result is null.
            return (container as FrameworkElement).TryFindResource(resourceKey) as DataTemplate;
        }

        private string GetTemplate(BusinessPropertyMetadata property)
        {
            string templateName = GenericValueTextBoxCellTemplate;

            DataType dynamicDataType;
            // A DataType stored in the dynamic metadata takes precedence over the property's .NET
            // type.
            if (property.TryGetDynamicMetadata("DataType", out dynamicDataType))
            {
                // Dynamic types are skipped only for variable-value properties that have lookup
                // values; those go on to the checks below, where a lookup combo box can apply.
                if (property.BusinessObjectMetadataId != Metadata.BusinessObjectVariableValue || BusinessPropertyLookupValuesProvider.Instance.GetBusinessPropertyValues(property) == null)
                {
                    if (dynamicDataType == DataType.Percentage) return PercentValueTextBoxCellTemplate;
                    if (dynamicDataType == DataType.Currency) return CurrencyValueTextBoxCellTemplate;
                    if (dynamicDataType == DataType.Length) return LengthValueTextBoxCellTemplate;
                    // Text and Formula both edit as plain text.
                    if (dynamicDataType == DataType.Text || dynamicDataType == DataType.Formula) return GenericValueTextBoxCellTemplate;
                    if (dynamicDataType == DataType.Numeric) return NumericValueTextBoxCellTemplate;
                    if (dynamicDataType == DataType.Date)
                    {
                        // Day of week wins over time, and time wins over a plain date.
                        return property.IsDayOfWeek ? DayOfWeekValueCellTemplate : (property.IsTime ? TimeValueCellTemplate : DateValueTextBoxCellTemplate);
                    }
                    if (dynamicDataType == DataType.Boolean) return BoolCellTemplate;
                }
            }

            // Lookup properties get a combo box ahead of any numeric or date template, though the
            // second chain below can still override this.
            if (Metadata.Instance.ContainsLookup(property))
            {
                templateName = LookupValueComboBoxCellTemplate;
            }
            else if (property.DataType == typeof(decimal) || property.DataType == typeof(double))
            {
                // Only the first matching unit flag counts, in the order distance, volume, area,
                // force, then percentage; with none set, the plain numeric box is used.
                if (property.IsDistance)
                {
                    templateName = ProductPropertyLengthValueTextBoxCellTemplate;
                }
                else if (property.IsVolume)
                {
                    templateName = ProductPropertyVolumeValueTextBoxCellTemplate;
                }
                else if (property.IsArea)
                {
                    templateName = ProductPropertyAreaValueTextBoxCellTemplate;
                }
                else if (property.IsForce)
                {
                    templateName = ProductPropertyForceValueTextBoxCellTemplate;
                }
                else if (property.IsPercentage)
                {
                    templateName = PercentValueTextBoxCellTemplate;
                }
                else
                {
                    templateName = NumericValueTextBoxCellTemplate;
                }
            }
            else if (property.DataType == typeof(DateTime))
            {
                templateName = property.IsTime ? TimeValueCellTemplate : DateValueTextBoxCellTemplate;
            }

            // This chain runs after the first; for example, a decimal marked IsDayOfWeek ends with
            // the day-of-week template rather than a numeric one.
            if (property.IsDayOfWeek)
            {
                templateName = DayOfWeekValueCellTemplate;
            }
            else if (property.DataType == typeof(bool))
            {
                templateName = BoolCellTemplate;
            }
            else if (property.DataType.IsEnum || property.DataType == typeof(Enum))
            {
                // Without an assembly name the enum cannot be loaded, so the template chosen so
                // far is kept.
                if (string.IsNullOrEmpty(property.AssemblyDll)) return templateName;

                Assembly assembly = Assembly.Load(property.AssemblyDll);
                Type type = assembly.GetType(property.TypeFullName);
                // The enum combo box is used only when the loaded type resolves and is really an
                // enum; otherwise the earlier choice stays.
                if (type != null && type.IsEnum)
                {
                    templateName = EnumValueComboBoxCellTemplate;
                }
            }

            return templateName;
        }

        #endregion
    }
}
