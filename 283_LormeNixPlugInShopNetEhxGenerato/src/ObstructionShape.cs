/*
 * Names the three outline shapes an obstruction can take.
 */
namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
    public enum ObstructionShape
    {
        /// <summary>
        /// Value zero, so an unassigned shape reads as Circular.
        /// </summary>
        Circular,
        Rectangular,
        Ellipse,
    }
}
