// The text alignments that a text block and the frame image renderer use.
namespace LormeNix.Reporting.FrameImageHelper.FrameData
{
    public enum HorizontalTextAlignment
    {
        Default,
        Center,
        Justify,
        Left,
        MirroredRight,
        Right
    }

    public enum VerticalTextAlignment
    {
        Default,
        Ascent,
        BaseLine,
        Baseline,
        Descent,
        Middle,
        Midline,
        MirroredMidline,
        Top
    }
}
