/*
 * Item kinds for delivery distribution, numbered from RoofTruss at 0 to None at 5.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    public enum ItemTypeForDeliveryDistribution
    {
        RoofTruss = 0,
        FloorTruss,
        WallPanel,
        CompositeItem,
        IndividualItem,
        None
    }
}
