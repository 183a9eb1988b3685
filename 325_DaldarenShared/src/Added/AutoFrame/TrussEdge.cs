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
        // Part 088's names: the middle of the line, and the sides its template justifications name
        // (down/right is the right side, up is the left).
        Centered = MiddleOfLine,
        CenterLine = MiddleOfLine,
        DownRight = Right,
        UpRight = Left,
        // Part 088's gable and outlooker framing: the top edge is the up (left) side, the bottom
        // edge the down (right) side.
        TopEdge = Left,
        BottomEdge = Right,
        Bottom = Right
    }
}
