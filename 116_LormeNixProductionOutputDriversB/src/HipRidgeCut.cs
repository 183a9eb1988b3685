/*
 * Declares an operation type for hip ridge cuts that adds no members.
 */
namespace LormeNix.Production.Output.Drivers.BVX
{
    public class HipRidgeCut : Operation
    {
    }
}
