namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Where the part an auto interference rule changes stands against the other part of the
    /// clash, in the wall's elevation. Written from its caller (AutoInterference).
    /// </summary>
    public enum ComponentPosition
    {
        Left,
        Right,
        Above,
        Below
    }
}
