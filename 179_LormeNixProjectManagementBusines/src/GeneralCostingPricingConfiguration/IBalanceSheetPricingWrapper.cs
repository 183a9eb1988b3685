/*
 * Declares a view over a pricing record's balance figures that raises property change
 * notifications. It exposes settable contract, total, back-charge, deposit, paid and delivery
 * amounts, a read-only net due amount, a price lock flag and a change check.
 */
using System.ComponentModel;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.Shared;

namespace LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration
{
    public interface IBalanceSheetPricingWrapper : INotifyPropertyChanged
    {
        IPricingRecord Pricing { get; }
        bool IsPriceLocked { get; set; }
        decimal TotalContractPrice { get; set; }
        decimal TotalPrice { get; set; }
        decimal BackChargeAmount { get; set; }
        decimal DepositAmount { get; set; }
        decimal PaidAmount { get; set; }
        decimal NetDueAmount { get; }
        decimal DeliveryCost { get; set; }
        bool HasChanges();
    }
}
