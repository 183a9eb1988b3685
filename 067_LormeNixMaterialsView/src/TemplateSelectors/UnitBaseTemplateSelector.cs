/*
 * Supplies one template for every item: the resource keyed "_unitBaseDataTemplate", found by
 * searching from the container, or null when none exists.
 */
using DevExpress.Xpf.Grid;
using LormeNix.Materials.ModelAccess;
using System.Windows;
using System.Windows.Controls;


namespace LormeNix.Materials.View.TemplateSelectors
{
    public class UnitBaseTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            string dataTemplateKeyName = "_unitBaseDataTemplate";

            ProductCostHandle productCostHandle = null;

            if (item is EditGridCellData)
                productCostHandle = ((EditGridCellData)item).RowData.Row as ProductCostHandle;

            DataTemplate template = null;

            // TryFindResource returns null rather than throwing when the key is missing, so
            // FindResource runs only once the key resolves; the cast throws unless the container
            // is a FrameworkElement.
            if (((FrameworkElement)container).TryFindResource(dataTemplateKeyName) != null)
            {
                template = (DataTemplate)((FrameworkElement)container).FindResource(dataTemplateKeyName);
            }
            return template;
        }
    }
}
