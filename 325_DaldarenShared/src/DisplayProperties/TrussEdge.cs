namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The side of a truss line a truss is built on or a gap is filled from (the fill-gaps set of part
    /// 004 and the auto-frame helper of part 088).
    /// </summary>
    public enum TrussEdge
    {
        Left,
        Right,
        MiddleOfLine,
    }
}
