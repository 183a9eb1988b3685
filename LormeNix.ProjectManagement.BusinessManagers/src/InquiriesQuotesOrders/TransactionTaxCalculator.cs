using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// Works out the taxes of a transaction's pricing from the tax rate groups of its facility.
    /// </summary>
    public interface ITransactionTaxCalculator
    {
        decimal CalculatePostTaxPrice(decimal postTaxPrice, OrderTransaction orderTransaction, decimal deliveryPayTransferAmount);

        void CalculateInvoiceGroupTaxAmount(IEnumerable<InvoiceGroup> invoiceGroups, OrderTransaction orderTransaction, TaxRateGroup taxRateGroup = null);

        /// <summary>
        /// The plain total price in a price entered with tax and delivery in it, of a transaction
        /// known by its priceable interface (a management model's, part 156).
        /// </summary>
        decimal CalculatePostTaxPrice(decimal postTaxPrice, LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.IPriceableTransaction transaction, decimal deliveryPayTransferAmount);
    }

    /// <summary>
    /// The transaction tax calculator over a tax rate provider.
    /// </summary>
    public class TransactionTaxCalculator : ITransactionTaxCalculator
    {
        private readonly TaxRateProvider _taxRateProvider;

        public TransactionTaxCalculator(TaxRateProvider taxRateProvider)
        {
            _taxRateProvider = taxRateProvider;
        }

        /// <summary>
        /// Where the tax rates come from.
        /// </summary>
        public TaxRateProvider TaxRateProvider => _taxRateProvider;

        /// <summary>
        /// The plain total price in a price a user entered with tax and delivery in it: the tax of
        /// the transaction's tax rate group taken off (at its single rate percent), then the
        /// delivery cost. A transaction with no tax rate group, or a group whose charge depends on
        /// the amount (no single percent), has no tax taken off.
        /// </summary>
        public decimal CalculatePostTaxPrice(decimal postTaxPrice, OrderTransaction orderTransaction, decimal deliveryPayTransferAmount)
        {
            decimal ratePercent = 0m;
            if (orderTransaction?.TaxRateGroupId != null)
            {
                TaxRateGroup taxRateGroup = _taxRateProvider.TaxRateGroupManagerBC.Get(orderTransaction.TaxRateGroupId.Value);
                ratePercent = new TaxRatePercentCalculator().CalculateRatePercentForTaxRateGroup(taxRateGroup) ?? 0m;
            }

            return postTaxPrice / (1m + ratePercent / 100m) - deliveryPayTransferAmount;
        }

        /// <summary>
        /// The tax amount of each invoice group: the group's contract price (with its delivery
        /// cost where the transaction taxes delivery) at the single rate percent of the tax rate
        /// group given, else the transaction's, rounded to cents; the group's net due follows its
        /// new tax. No tax rate group (or one whose charge depends on the amount) gives no tax.
        /// </summary>
        public void CalculateInvoiceGroupTaxAmount(IEnumerable<InvoiceGroup> invoiceGroups, OrderTransaction orderTransaction, TaxRateGroup taxRateGroup = null)
        {
            if (invoiceGroups == null || orderTransaction == null)
            {
                return;
            }

            if (taxRateGroup == null && orderTransaction.TaxRateGroupId != null)
            {
                taxRateGroup = _taxRateProvider.TaxRateGroupManagerBC.Get(orderTransaction.TaxRateGroupId.Value);
            }

            decimal ratePercent = taxRateGroup == null ? 0m : new TaxRatePercentCalculator().CalculateRatePercentForTaxRateGroup(taxRateGroup) ?? 0m;
            bool isTaxOnDelivery = orderTransaction.DeliveryCostCalculation?.IsTaxOnDelivery ?? false;
            foreach (InvoiceGroup invoiceGroup in invoiceGroups)
            {
                if (invoiceGroup?.Pricing == null || invoiceGroup.Invoicing == null)
                {
                    continue;
                }

                decimal taxablePrice = invoiceGroup.Pricing.GetContractPrice(1m);
                if (isTaxOnDelivery)
                {
                    taxablePrice += invoiceGroup.Pricing.DeliveryCost;
                }

                decimal taxAmount = Math.Round(taxablePrice * ratePercent / 100m, 2, MidpointRounding.AwayFromZero);
                invoiceGroup.Invoicing.NetDueAmount += taxAmount - invoiceGroup.Invoicing.TaxAmount;
                invoiceGroup.Invoicing.TaxAmount = taxAmount;
            }
        }

        /// <summary>
        /// As for an order transaction: the tax of the transaction's tax rate group taken off (at
        /// its single rate percent), then the delivery cost.
        /// </summary>
        public decimal CalculatePostTaxPrice(decimal postTaxPrice, LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.IPriceableTransaction transaction, decimal deliveryPayTransferAmount)
        {
            if (transaction is OrderTransaction orderTransaction)
            {
                return CalculatePostTaxPrice(postTaxPrice, orderTransaction, deliveryPayTransferAmount);
            }

            decimal ratePercent = 0m;
            if (transaction?.TaxRateGroupId != null)
            {
                TaxRateGroup taxRateGroup = _taxRateProvider.TaxRateGroupManagerBC.Get(transaction.TaxRateGroupId.Value);
                ratePercent = new TaxRatePercentCalculator().CalculateRatePercentForTaxRateGroup(taxRateGroup) ?? 0m;
            }

            return postTaxPrice / (1m + ratePercent / 100m) - deliveryPayTransferAmount;
        }
    }
}
