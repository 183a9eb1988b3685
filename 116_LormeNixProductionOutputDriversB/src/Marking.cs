/*
 * Operation with no data of its own beyond OperationNumber; Part.SortOperations gives it offset 0.
 */
namespace LormeNix.Production.Output.Drivers.BVX
{
    public class Marking : Operation
    {
        public Marking() : base()
        {
           
        }
    }
}
