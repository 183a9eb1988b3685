/*
 * The positions a stub can take: left, right or top, with Left as value 0.
 */
namespace LormeNix.TransferCenter.SharedTypes
{
    public enum StubLocation
    {
        Left,
        Right,
        Top
    }
}
