/*
 * Defines an operation type that adds nothing beyond its Operation base.
 */
using LormeNix.Production.Output.Drivers.BVX.Operations;
namespace LormeNix.Production.Output.Drivers.BVX
{
    public class ArchCut : Operation
    {
        /// <summary>
        /// Only runs the base class's parameterless constructor.
        /// </summary>
        public ArchCut()
        {
        }

    }
}
