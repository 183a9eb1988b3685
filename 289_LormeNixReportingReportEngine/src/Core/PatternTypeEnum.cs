/*
 * Fill pattern choices; None is zero, so an unset value means no pattern, and Inherited is the
 * last value.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
    public enum PatternTypeEnum
    {
        None = 0,
        LargeConfetti,
        Cross,
        DarkDownwardDiagonal,
        OutlinedDiamond,
        DarkHorizontal,
        SmallConfetti,
        HorizontalBrick,
        CheckerBoard,
        Vertical,
        SolidDiamond,
        DiagonalBrick,
        BackwardDiagonal,
        Inherited
    }
}
