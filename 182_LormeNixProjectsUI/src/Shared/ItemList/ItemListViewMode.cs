/*
 * Enum with two values, choosing between an item view and a piece view of a list.
 */
namespace LormeNix.Projects.UI.Shared.ItemList
{
    public enum ItemListViewMode
    {
        Items,
        Pieces
    }
}
