/*
 * Picks the row-details template for a DevExpress grid row. Rows whose data object is a
 * ServicingPeriod get the template found from the container under a fixed resource key, and all
 * other rows fall back to the default selection.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;

namespace LormeNix.Scheduling.UI.Main
{
    public class ScheduledItemRowDetailsTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var rowData = item as RowData;
            if (rowData?.Row is ServicingPeriod)
                return (container as FrameworkElement)
                    .FindResource("_servicingPeriodRowDataTemplate") as DataTemplate;
            return base.SelectTemplate(item, container);
        }
    }
}
