using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Financials;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
    /// <summary>
    /// The invoice groups' share of a transaction's amounts that the projects screens (part 182)
    /// check and keep in step: what is left of an amount for one group, and the system managed
    /// group that stands for the full transaction.
    /// </summary>
    public partial class InvoicingManagerBC
    {
        /// <summary>
        /// What is left of one of the transaction's amounts for the invoice group: the delivery
        /// cost of the pricing the amount is worked out against, or the transaction's deposit,
        /// back charge or paid amount, less what the transaction's other invoice groups hold of it.
        /// Below zero where the other groups hold more than there is.
        /// </summary>
        public decimal GetAvailableAmountFromOrderTransactionForInvoiceGroup(IEnumerable<InvoiceGroup> invoiceGroups, InvoiceGroupPricingFieldType fieldType,
            InvoiceGroup invoiceGroup, Pricing pricingToCalculateAvailable, Invoicing orderTransactionInvoicing)
        {
            IEnumerable<InvoiceGroup> otherGroups = (invoiceGroups ?? Enumerable.Empty<InvoiceGroup>())
                .Where(group => invoiceGroup == null || group.Id != invoiceGroup.Id);

            switch (fieldType)
            {
                case InvoiceGroupPricingFieldType.Delivery:
                case InvoiceGroupPricingFieldType.DeliveryCost:
                    return (pricingToCalculateAvailable?.DeliveryCost ?? 0m)
                        - otherGroups.Sum(group => group.Pricing?.DeliveryCost ?? 0m);
                case InvoiceGroupPricingFieldType.Deposit:
                case InvoiceGroupPricingFieldType.DepositAmount:
                    return (orderTransactionInvoicing?.DepositAmount ?? 0m)
                        - otherGroups.Sum(group => group.Invoicing?.DepositAmount ?? 0m);
                case InvoiceGroupPricingFieldType.Backcharge:
                case InvoiceGroupPricingFieldType.BackChargeAmount:
                    return (orderTransactionInvoicing?.BackChargeAmount ?? 0m)
                        - otherGroups.Sum(group => group.Invoicing?.BackChargeAmount ?? 0m);
                default:
                    return (orderTransactionInvoicing?.PaidAmount ?? 0m)
                        - otherGroups.Sum(group => group.Invoicing?.PaidAmount ?? 0m);
            }
        }

        /// <summary>
        /// After the transaction's pricing or invoicing changed, the system managed invoice group
        /// that stands for the full transaction takes its price and totals from the pricing engine
        /// and the transaction's paid, deposit and back charge amounts. A transaction whose groups
        /// are managed otherwise is left alone.
        /// </summary>
        public void SyncSystemManagedGroupToTransaction(OrderTransaction orderTransaction, IPricingEngine pricingEngine)
        {
            if (orderTransaction == null || pricingEngine == null || orderTransaction.Invoicing == null)
            {
                return;
            }

            InvoiceGroup fullTransactionGroup = orderTransaction.InvoiceGroups.FirstOrDefault(group => group.SystemManageLevel == GroupManageLevel.Full);
            if (fullTransactionGroup == null)
            {
                return;
            }

            pricingEngine.CalculateInvoiceGroupPriceAndTotals(orderTransaction, fullTransactionGroup);
            UpdateInvoicing(fullTransactionGroup.Invoicing, pricingEngine.CalculateContractPriceWithDelivery(fullTransactionGroup.Pricing), orderTransaction.Invoicing.PaidAmount,
                orderTransaction.Invoicing.DepositAmount, orderTransaction.Invoicing.BackChargeAmount);
        }
    }
}
