/*
 * Five side-view kinds, numbered 0 to 4 in order.
 */
namespace LormeNix.ProductionShared.DataTransferObjects
{
    public enum SideViewType
    {
        Item, Member, Door, Window, Sheet
    }
}
