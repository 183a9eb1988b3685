/*
 * Picks the non-editing data template for enum-valued CompositePropertyItem rows and the editing
 * template for all other items, looking it up by key from the container's resources. Any other
 * item or container gets null.
 */
using System.Windows;
using System.Windows.Controls;

using LormeNix.Materials.View.Composite;

namespace LormeNix.Materials.View.UserDefined
{
    public class UserDefinedMaterialPropertyValueMockTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (container is FrameworkElement element && item is CompositePropertyItem materialPropertyValue)
            {
                string dataTemplateName = materialPropertyValue.IsEnumProperty ?
                    "_materialPropertyValueNonEditingDataTemplate" : "_materialPropertyValueEditingDataTemplate";
                // FindResource throws when the key is not found, and a resource that is not a
                // DataTemplate yields null.
                return element.FindResource(dataTemplateName) as DataTemplate;
            }

            return null;
        }
    }
}
