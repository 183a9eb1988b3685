/*
 * Three obstruction roles, numbered 0 to 2 in order.
 */
namespace LormeNix.ProductionShared.DataTransferObjects
{
    public enum ObstructionFunction
    {
        Hole, AccessoryItem, LiftingPoint
    }
}
