using DevExpress.XtraGrid.Views.Grid;

namespace LormeNix.BusinessControls.UI.WinForms
{
    /// <summary>The check-box selection of a grid view's rows: rows are chosen by their check boxes.</summary>
    public class GridCheckBoxSelection
    {
        public GridCheckBoxSelection(GridView view)
        {
            View = view;
            view.OptionsSelection.MultiSelect = true;
            view.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
        }

        public GridView View { get; }
    }
}
