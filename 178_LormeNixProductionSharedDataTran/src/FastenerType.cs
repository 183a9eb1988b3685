/*
 * Names twelve fastener kinds; Undefined is 0 and so the default.
 */
namespace LormeNix.ProductionShared.DataTransferObjects
{
    public enum FastenerType
    {
        Undefined,
        Nail,
        Screw,
        Bolt,
        Nut,
        Washer,
        ThreadedRod,
        Coupler,
        ZRod,
        Tensioner,
        Epoxy,
        Misc
    }

}
