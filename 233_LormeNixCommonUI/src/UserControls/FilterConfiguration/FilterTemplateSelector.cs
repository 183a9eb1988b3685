/*
 * Chooses the preview's DataTemplate from a GadgetType value, looked up by resource key from the
 * container. Grid and ProjectDashboard share the table template used by FilterPreviewUC, and each
 * chart type gets its own image template.
 */
using System.Windows;
using System.Windows.Controls;

using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Common.UI.UserControls.FilterConfiguration
{
    public class FilterTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DataTemplate dataTemplate = null;

            if (item != null)
            {
                FrameworkElement element = container as FrameworkElement;

                // The item must be a boxed GadgetType, because the cast is an unboxing. A null
                // item, or a value with no case below, falls through and returns null.
                switch ((GadgetType)item)
                {
                    case GadgetType.Grid:
                    case GadgetType.ProjectDashboard:
                        // FindResource searches from the container up through its ancestors and
                        // the application resources, so these keys must be defined in that scope.
                        return element.FindResource("DataGridTemplate") as DataTemplate;
                    case GadgetType.BarChart:
                        return element.FindResource("ImageBarGraphTemplate") as DataTemplate;
                    case GadgetType.ColumnChart:
                        return element.FindResource("ImageColumnChartTemplate") as DataTemplate;
                    case GadgetType.LineChart:
                        return element.FindResource("ImageLineGraphTemplate") as DataTemplate;
                    case GadgetType.PieChart:
                        return element.FindResource("ImagePieChartTemplate") as DataTemplate;
                }
            }
            return dataTemplate;
        }
    }
}
