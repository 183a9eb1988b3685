namespace LormeNix.Pieces
{
    /// <summary>
    /// Layers of a member (Member.Layer) besides the truss's own (0) and its plies (1 and up): a
    /// base member and a member that is not measured. The truss helper (part 189) leaves members
    /// on these layers out of its overlap checks.
    /// </summary>
    public static class PieceLayer
    {
        public const int BaseLayer = -1;
        public const int NonMeasuredLayer = -2;
    }
}
