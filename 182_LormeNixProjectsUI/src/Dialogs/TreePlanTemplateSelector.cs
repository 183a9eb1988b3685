/*
 * Chooses the data template for a DevExpress grid cell from the type and editability of the row's
 * model, then looks that template up by key from the cell's element.
 */
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Projects.UI.Dialogs.TractReleaseBuilder;

namespace LormeNix.Projects.UI.Dialogs
{
    public class TreePlanTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            string resource = "_lotReleaseDataTemplate";
            var cellData = (EditGridCellData)item;
            var element = (FrameworkElement)container;

            // Only an editable structure tract gets the model template; a non-editable one falls
            // back to the default release template, as do rows of any other type.
            if (cellData.RowData.Row is ReleaseStructureTractModel lotModel &&
                lotModel.IsModelEditable)
            {
                resource = "_lotModelDataTemplate";
            }
            else if (cellData.RowData.Row is ReleaseLotTractModel)
            {
                resource = "_lotReleasePlanNameDataTemplate";
            }

            return (DataTemplate)element.FindResource(resource);
        }
    }
}
