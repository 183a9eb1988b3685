/*
 * Four categories: primary or secondary, each internal or perimeter.
 */
namespace LormeNix.ProductionShared.DataTransferObjects
{
    public enum NailingLineCategory
    {
        PrimaryInternal,
        SecondaryInternal,
        PrimaryPerimeter,
        SecondaryPerimeter
    }
}
