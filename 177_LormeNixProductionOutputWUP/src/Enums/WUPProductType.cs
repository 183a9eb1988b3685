/*
 * Product kinds with explicit values; None is zero, so an unset field reads None.
 */
namespace LormeNix.Production.Output.WUP.Enums
{
    public enum WUPProductType
    {
        None = 0,
        Wall = 1,
        Floor = 2,
    }
}
