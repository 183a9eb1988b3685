/*
 * Chooses the value editor template for an InputParameter from its TemplateSelectionDataType text
 * and its IsMultiValue flag. The text is matched against fixed labels, each mapping to a
 * single-value and a multi-value resource key. Any unmatched label is treated as text. Items of
 * any other type, and null, get no template.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.DesignerModel.Helpers;

namespace LormeNix.Reporting.View.Selectors
{
    /// <summary>
    /// A template selector for an InputParameter value based upon DataType and IsMultiValue
    /// </summary>
    public class InputParameterValueTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// DataType supported calls is based upon IsMultiValue and DataType.
        /// </summary>
        /// <param name="item">The input parameter.</param>
        /// <param name="container">The container.</param>
        /// <returns>The data template.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is InputParameter)
            {
                var parameter = item as InputParameter;

                // FindResource is called on this element, so the container must be a
                // FrameworkElement whose resource scope defines each key; a missing key throws
                // rather than returning null.
                FrameworkElement element = container as FrameworkElement;

                switch (parameter.TemplateSelectionDataType)
                {
                    // Labels are compared exactly, including case, spaces and hyphens, so
                    // "Date-Time" matches but "DateTime" falls through to the text default.
                    case "Selection List":
                        return parameter.IsMultiValue
                               ? element.FindResource("MultiValueComboBoxTemplate") as DataTemplate
                               : element.FindResource("ComboBoxTemplate") as DataTemplate;

                    // Integer, Decimal and Date-Time share one multi-value text box template; only
                    // their single-value editors differ.
                    case "Integer":
                        return parameter.IsMultiValue
                               ? element.FindResource("MultiValueTextBoxTemplate") as DataTemplate
                               : element.FindResource("NumericIntegerTextBoxTemplate") as DataTemplate;

                    case "Decimal":
                        return parameter.IsMultiValue
                               ? element.FindResource("MultiValueTextBoxTemplate") as DataTemplate
                               : element.FindResource("NumericDecimalTextBoxTemplate") as DataTemplate;

                    case "Date-Time":
                        return parameter.IsMultiValue
                               ? element.FindResource("MultiValueTextBoxTemplate") as DataTemplate
                               : element.FindResource("DateTimePickerTemplate") as DataTemplate;

                    // Boolean ignores IsMultiValue and always uses the check box template.
                    case "Boolean":
                        return element.FindResource("CheckBoxTemplate") as DataTemplate;

                    case "File Window":
                        return parameter.IsMultiValue
                               ? element.FindResource("MultiFileSelectTemplate") as DataTemplate
                               : element.FindResource("FileSelectTemplate") as DataTemplate;

                    // An unknown or null label lands here, so for example "Currency" with
                    // IsMultiValue false gives TextBoxTemplate.
                    case "Text":
                    default:
                        return parameter.IsMultiValue
                               ? element.FindResource("MultiValueTextTextBoxTemplate") as DataTemplate
                               : element.FindResource("TextBoxTemplate") as DataTemplate;
                }
            }
            return null;
        }
    }
}
