using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.DesignerModel.Facade;

namespace LormeNix.Reporting.View.Selectors
{
    /// <summary>
    /// A template selector that can return an 'Insert here' placeholder template
    /// for a DataSetDefinition insert location.
    /// Clients should use a custom control which will host a DataSourcesSummaryDisplay if
    /// rendering item drop outlines into a DataSetDefnsCollection.
    /// </summary>
    /// <remarks>
    /// Due to requirements for blend friendly control signatures, this class cannot reference the control.
    /// </remarks>
    public class DataSummaryTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// If item is null, returns a template for a NewDataSourceButton , else returns
        /// a template for the data set or field, falling back to the DataSourceItemsTemplate.
        /// </summary>
        /// <param name = "item">The DataSetDefinition the item to be templated.</param>
        /// <param name = "container">The host of the item to be templated.</param>
        /// <returns>A dataTemplate</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;

            DataTemplate dt = null;

            // A null item stands for the add new data source slot in the list.
            if (item == null)
            {
                dt = element.FindResource("NewDataSourceButtonTemplate") as DataTemplate;
            }
            else
            {
                DesignDataSetDefn DataSet = item as DesignDataSetDefn;
                if (DataSet != null)
                {
                    // A data set with an empty name stands for the add new data set slot; a null
                    // name does not match and takes the items template.
                    if (DataSet.Name == string.Empty)
                    {
                        dt = element.FindResource("NewDataSetButtonTemplate") as DataTemplate;
                    }
                    else
                    {
                        // TryFindResource is used here so a missing data set template falls back
                        // to DataSourceItemsTemplate below.
                        dt = element.TryFindResource("DataSetItemsTemplate") as DataTemplate;
                    }
                }
                else if (item is DesignField)
                {
                    dt = element.FindResource("FieldsTemplate") as DataTemplate;
                }
            }

            // if we don't have anything, then use the DataSourceItemsTemplate.
            if (dt == null)
            {
                dt = element.FindResource("DataSourceItemsTemplate") as DataTemplate;
            }
            return dt;
        }
    }
}
