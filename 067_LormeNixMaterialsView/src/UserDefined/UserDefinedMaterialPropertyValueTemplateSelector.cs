/*
 * Picks the enum editing template for enum-valued CompositePropertyItem rows and the general
 * editing template for the rest, resolving the key through the container's resource lookup. Other
 * items or containers get null.
 */
using System.Windows;
using System.Windows.Controls;

using LormeNix.Materials.View.Composite;

namespace LormeNix.Materials.View.UserDefined
{
    public class UserDefinedMaterialPropertyValueTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (container is FrameworkElement element && item is CompositePropertyItem materialPropertyValue)
            {
                var dataTemplateName = materialPropertyValue.IsEnumProperty ? 
                    "_materialPropertyValueEditingEnumTypeDataTemplate" : "_materialPropertyValueEditingDataTemplate";
                // Unlike the mock selector, enum rows here get an editable template rather than a
                // non-editing one.
                return element.FindResource(dataTemplateName) as DataTemplate;
            }

            return null;
        }
    }
}
