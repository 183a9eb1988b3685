/*
 * Operation subtype holding only OperationNumber; Part sorts it at offset 0.
 */
namespace LormeNix.Production.Output.Drivers.BVX
{
    public class Tenon : Operation
    {
        public Tenon() : base()
        {
        }
    }
}
