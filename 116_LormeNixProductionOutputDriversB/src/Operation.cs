/*
 * Base of all operation types here; Part keeps them together in one Operations list.
 */
namespace LormeNix.Production.Output.Drivers.BVX
{
    public class Operation
    {
        public int OperationNumber
        {
            get;
            set;
        }
    }
}
