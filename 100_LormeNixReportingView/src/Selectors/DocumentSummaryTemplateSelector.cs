using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.DesignerModel.Facade;

namespace LormeNix.Reporting.View.Selectors
{
    /// <summary>
    /// A template selector that differentiates output of new page and all other items in report page list
    /// </summary>
    public class DocumentSummaryTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Selects a template based on whether the report page list item is a new page or other.
        /// </summary>
        /// <param name = "item">The DocumentDefinition or ProcessingCommand the item to be templated.</param>
        /// <param name = "container">The host of the item to be templated.</param>
        /// <returns>A dataTemplate</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;

            // A null item stands for the new page slot; every other item shares one template.
            if (item == null)
            {
                return element.TryFindResource("NewPageDataTemplate") as DataTemplate;
            }
            else
            {
                return element.TryFindResource("VisualDesignItemTemplate") as DataTemplate;
            }
        }
    }
}
