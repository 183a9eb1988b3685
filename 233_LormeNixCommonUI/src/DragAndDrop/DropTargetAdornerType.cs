namespace LormeNix.Common.UI.DragAndDrop
{
    /// <summary>
    /// How a drop target shows where a dragged item would land: not at all, by an insertion line,
    /// or by highlighting the target.
    /// </summary>
    public enum DropTargetAdornerType
    {
        None,
        Insert,
        Highlight,
        Line
    }
}
