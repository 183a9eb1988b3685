/*
 * Delivery cost settings tied to one transaction and optionally to a structure, with change
 * notification. They hold the inputs drop charge, cost per distance, fixed cost, distance and area
 * cost, plus the method and distribution level. DistanceToSite is a double while the costs are
 * decimal, so combining them needs a conversion.
 */
using System;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    public interface IDeliveryCostCalculation : System.ComponentModel.INotifyPropertyChanged
    {
        Guid Id { get; }
        Guid OrderTransactionsId { get; set; }
        long OrderTransactionsDbId { get; set; }
        Guid? StructuresId { get; set; }
        long? StructuresDbId { get; set; }
        bool HideDelivery { get; set; }
        bool IsSimpleTax { get; }
        bool IsTaxOnDelivery { get; set; }
        bool IsManuallyChanged { get; set; }
        decimal DropCharge { get; set; }
        decimal CostPerDistance { get; set; }
        decimal FixedCost { get; set; }
        double DistanceToSite { get; set; }
        decimal DeliveryCostToArea { get; set; }
        DistributionLevel DistributionLevel { get; set; }
        DeliveryCostMethod DeliveryCostMethod { get; set; }
    }
}
