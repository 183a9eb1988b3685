namespace LormeNix.TrussBase
{
    /// <summary>
    /// A note drawn on a truss's drawing (part 168's DrawingNote; the engine's import and output
    /// commands hand them on). No member is called through it yet.
    /// </summary>
    public interface IDrawingNote
    {
    }
}
