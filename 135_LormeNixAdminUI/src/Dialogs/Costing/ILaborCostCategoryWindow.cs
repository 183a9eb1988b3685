/*
 * Dialog contract for labor cost categories: view model, owner, modal ShowDialog and scrolling to
 * the selected row.
 */
using System.Windows;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
    public interface ILaborCostCategoryWindow
    {
        LaborCostCategoryViewModel ViewModel { get; set; }
        void ScrollToSelectedRow();

        Window Owner { set; get; }
        bool? ShowDialog();
    }
}
