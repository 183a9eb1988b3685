/*
 * Picks the geometry DataTemplate for a ComponentItem from the container's resources, based on the
 * component's truss or wall-panel flags and, for wall panels, on whether the item is nested under
 * another component item.
 */
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Projects.UI.Items
{
    public class ComponentItemGeometryTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item != null && container != null)
            {
                var component = item as ComponentItem;
                var frameworkElement = container as FrameworkElement;
                // The flags are tested in order (roof truss, floor truss, wall panel), so the
                // first flag that is true decides the template; a component with none of them gets
                // the unknown template.
                if (component.Component.IsRoofTruss) return frameworkElement.FindResource("_geometryRoofTrussDataTemplate") as DataTemplate;
                else if (component.Component.IsFloorTruss) return frameworkElement.FindResource("_geometryFloorTrussDataTemplate") as DataTemplate;
                else if (component.Component.IsWallPanel)
                {
                    // A wall panel nested under another component item uses the subcomponent
                    // template; a top-level wall panel uses the panel template.
                    if (component.IsChildOfComponentItem)
                        return frameworkElement.FindResource("_geometryWallSubcomponentDataTemplate") as DataTemplate;
                    else
                        return frameworkElement.FindResource("_geometryWallPanelDataTemplate") as DataTemplate;
                }
                else return frameworkElement.FindResource("_geometryUnknownDataTemplate") as DataTemplate;
            }
            // A null item or container yields no template.
            return null;
        }
    }
}
