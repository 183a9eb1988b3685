/*
 * Picks the cell template for the selected column by the row's type. Level, group and
 * tracking-point user rows each get a named template, found by FindResource from the cell's
 * element upward. Any other row, or an item that is not grid cell data, gets null and falls back
 * to the default template. FindResource throws if a named key is not found.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    public class TrackingPointSelectedColumnTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate template = null;
            var cellValue = item as GridCellData;
            var element = container as FrameworkElement;


            if (cellValue != null && element != null)
            {
                if (cellValue.RowData.Row is DisplayTrackingPointLevel)
                {
                    template = (DataTemplate) element.FindResource("LevelSelectedColumnTemplate");
                }
                else if (cellValue.RowData.Row is DisplayTrackingPointGroup)
                {
                    template = (DataTemplate) element.FindResource("GroupSelectedColumnTemplate");
                }
                else if (cellValue.RowData.Row is DisplayTrackingPointUser)
                {
                    template = (DataTemplate) element.FindResource("TrackingPointSelectedColumnTemplate");
                }
            }

            return template;
        }
    }
}
