using System.Windows;
using System.Windows.Controls;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// A <see cref="DataTemplateSelector"/> implementation for providing specific <see cref="DataTemplate"/> resources
    /// for component price matrix cells based on the type of item in the cell.
    /// </summary>
    public class ComponentDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Select a <see cref="DataTemplate"/> for a component cell based on the type of object in the cell.
        /// </summary>
        /// <param name="item">the data context object for the presenter involved.</param>
        /// <param name="container">the presenter requesting a <see cref="DataTemplate"/>.</param>
        /// <returns>an instance of a <see cref="DataTemplate"/> or <see langword="null"/>.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate template = null;

            FrameworkElement element = container as FrameworkElement;

            // Any item that is not a ComponentDetailMapping gets the general template, provided
            // the container is a FrameworkElement.
            if (item is ComponentDetailMapping == false && element != null)
            {
                // For any cell that is not a ComponentDetailMapping (blanket or standalone truss price).
                template = (DataTemplate)element.FindResource("ComponentDataTemplate");
            }
            else
            {
                // A specific Details to Component price.
                template = (DataTemplate)element.FindResource("ComponentDetailTemplate");
            }
            return template;
        }
    }
}
