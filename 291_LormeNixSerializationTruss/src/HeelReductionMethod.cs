/*
 * Heel reduction cuts: None is 0, then Reverse through ButterflyCut are 1 to 4.
 */
namespace LormeNix.Serialization.Truss
{
    public enum HeelReductionMethod
    {
        None = 0,
        Reverse,
        Birdsmouth,
        TaperCut,
        ButterflyCut
    }
}
