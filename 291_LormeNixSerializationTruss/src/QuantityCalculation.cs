/*
 * Quantity source; Modeled is 0 and the default, UserDefined is 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum QuantityCalculation
    {
        Modeled,
        ModelAdjustment,
        UserDefined
    }
}
