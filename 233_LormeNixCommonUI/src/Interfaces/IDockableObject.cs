namespace LormeNix.Common.UI.Interfaces
{
    /// <summary>
    /// Marks a view that the management shells may place in a docking pane (the dedicated search
    /// look-up of part 135, the scheduling lists of part 183).
    /// </summary>
    public interface IDockableObject
    {
    }
}
