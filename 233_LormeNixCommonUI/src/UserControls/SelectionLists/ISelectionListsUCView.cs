/*
 * Selection lists view contract: a view model, a loaded flag, and focusing a value field by row
 * index.
 */
namespace LormeNix.Common.UI.UserControls.SelectionLists
{
  public interface ISelectionListsUCView
  {
    SelectionListsUCViewModel ViewModel { get; set; }

    void SetFocusOnValueField(int rowIdx);

    bool IsLoaded { get; }
  }
}
