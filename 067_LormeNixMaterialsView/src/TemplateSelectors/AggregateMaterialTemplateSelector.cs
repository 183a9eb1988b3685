/*
 * Chooses the cell template for a DevExpress grid. Rows that are AggregateItemHandle with a
 * non-null AggregateProduct get a template looked up in the container's resources, keyed by the
 * column's field name. Every other cell gets a new, empty DataTemplate.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View.TemplateSelectors
{
    public class AggregateMaterialTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object o, DependencyObject container)
        {
            var template = new DataTemplate();

            var gridCellData = o as EditGridCellData;
            if (gridCellData != null)
            {
                var aggregateItem = gridCellData.RowData.Row as AggregateItemHandle;
                string resourceKey;
                if ((aggregateItem != null) && (aggregateItem.AggregateProduct != null) &&
                    fieldToResourceMap.TryGetValue(gridCellData.Column.FieldName, out resourceKey))
                {
                    // FindResource throws when the key cannot be found in the resource tree.
                    template = (DataTemplate)((FrameworkElement)container).FindResource(resourceKey);
                }
            }
            return template;
        }

        /// <summary>
        /// Maps grid column field names to resource keys; for example, the Quantity column uses
        /// _quantityDataTemplate. Columns not listed keep the empty template.
        /// </summary>
        private readonly Dictionary<string, string> fieldToResourceMap = new Dictionary<string, string>
        {
            {"ActivationQuantity", "_activationQuantityDataTemplate"},
            {"Quantity", "_quantityDataTemplate" },
            {"UnitOfMeasure", "_unitOfMeasureDataTemplate" }
        };
    }
}
