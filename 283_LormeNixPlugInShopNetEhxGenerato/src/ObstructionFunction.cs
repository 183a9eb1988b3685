/*
 * Names the three functions an obstruction can serve, numbered from zero.
 */
namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
    public enum ObstructionFunction
    {
        /// <summary>
        /// Declared first, so it has value zero and is the default.
        /// </summary>
        Hole,
        AccessoryItem,
        LiftingPoint,
    }
}
