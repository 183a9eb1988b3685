/*
 * Names the vertical alignment of an obstruction: bottom, center or top.
 */
namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
    public enum ObstructionVerticalJustification
    {
        /// <summary>
        /// Value zero, so an unassigned justification reads as Bottom.
        /// </summary>
        Bottom,
        Center,
        Top,
    }
}
