/*
 * Selects the value editor for a DesignQueryParameterDescriptor: a valid-values template when
 * ValidValues is set, and a free value template otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Helpers;

namespace LormeNix.Reporting.View.Selectors
{
    public class QueryParameterValueTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {

            DesignQueryParameterDescriptor propertyDescriptor = item as DesignQueryParameterDescriptor;
            FrameworkElement element = container as FrameworkElement;

            // Both a descriptor item and a FrameworkElement container are needed; otherwise null
            // is returned and no template is applied.
            if (propertyDescriptor != null && element != null)
            {
                if (propertyDescriptor.ValidValues != null)
                    return element.FindResource("ParamValidValues") as DataTemplate;
                else
                    return element.FindResource("ParamValue") as DataTemplate;
            }

            return null;
        }
        
    }
}
