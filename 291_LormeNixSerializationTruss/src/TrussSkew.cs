/*
 * None is -1, so Left is the zero default, Right is 1 and Both is 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum TrussSkew
    {
        None = -1,
        Left = 0,
        Right = 1,
        Both = 2
    }
}
