namespace Daldaren.UI
{
    /// <summary>
    /// The lines of a section cut's handle in the 3D view: the handle, and the handle being
    /// dragged (written from the projection view's section cut; no part declares it).
    /// </summary>
    public enum SectionCutLineID
    {
        Line,
        LineActive
    }
}
