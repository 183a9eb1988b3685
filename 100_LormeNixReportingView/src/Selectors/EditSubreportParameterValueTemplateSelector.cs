/*
 * Picks the editor template for a SubreportParameterWrapper row: an unsupported-parameter template
 * when it carries a message, a combo box when it has valid values, and a plain value template
 * otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.DesignerModel.Helpers;

namespace LormeNix.Reporting.View.Selectors
{
    public class EditSubreportParameterValueTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            SubreportParameterWrapper propertyDescriptor = item as SubreportParameterWrapper;
            FrameworkElement element = container as FrameworkElement;

            if (propertyDescriptor != null && element != null)
            {
                // The unsupported check comes first, so a parameter with both a message and valid
                // values still gets the unsupported template.
                if(propertyDescriptor.UnsupportedMessage != null)
                    return element.FindResource("UnsupportedParameterTemplate") as DataTemplate;
                if (propertyDescriptor.ValidValues != null)
                    return element.FindResource("ComboBoxTemplate") as DataTemplate;
                else
                    return element.FindResource("ParamValue") as DataTemplate;
            }

            return null;
        }
    }
}
