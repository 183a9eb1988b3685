namespace Daldaren.Shared.DisplayProperties.Wall.Blocking
{
    /// <summary>
    /// How a row of blocking places its blocks (part 204's block fabricator and opening straps):
    /// a block in each stud bay (the default, 0); only the blocks the code asks for (the bays at
    /// the span's far left and right); blocks at the row's spacing (staggered where the heights
    /// alternate); both, the code's blocks in the design material and the spaced ones switching
    /// to the alternate material; or one block spanning across the studs (an opening's top strap
    /// in the wall).
    /// </summary>
    public enum BlockPlacement
    {
        BetweenStuds = 0,
        CodeMinimumsOnly,
        FullSpacing,
        CodeMinimumsAndFullSpacing,
        SpanAcrossStuds
    }
}
