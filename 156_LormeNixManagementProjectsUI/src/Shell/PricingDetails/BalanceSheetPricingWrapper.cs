/*
 * Wraps a pricing record and optional invoicing figures for a balance sheet. The constructor takes
 * the contract price from the record with GetContractPrice(1), and the delivery cost too. It
 * copies the back charge, deposit, paid and net due amounts only when invoicing is given.
 * TotalContractPrice and TotalPrice raise change notifications through ObservableObject.Set.
 * HasChanges compares both totals with baselines: one captured in the constructor, the other on
 * the first TotalPrice assignment.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using System;

namespace LormeNix.Management.Projects.UI.Shell.PricingDetails
{
    public class BalanceSheetPricingWrapper : ObservableObject, IBalanceSheetPricingWrapper
    {
        /// <summary>
        /// Baseline for TotalContractPrice, fixed at construction. HasChanges compares against it.
        /// </summary>
        private readonly decimal _initialContractPrice;
        /// <summary>
        /// Null until TotalPrice is first assigned. That first value becomes the baseline, so the
        /// first assignment never counts as a change. Example: setting 100, then 120, makes
        /// HasChanges true, and setting 100 again makes it false if the contract price is
        /// unchanged.
        /// </summary>
        private decimal? _initialTotalPrice;
        private decimal _totalContractPrice;
        private decimal _totalPrice;

        public IPricingRecord Pricing { get; }
        public bool IsPriceLocked { get; set; }

        public decimal TotalContractPrice
        {
            get => _totalContractPrice;
            set => Set(ref _totalContractPrice, value);
        }

        public decimal TotalPrice
        {
            get => _totalPrice;
            set
            {
                if (!_initialTotalPrice.HasValue)
                {
                    _initialTotalPrice = value;
                }

                Set(ref _totalPrice, value);
            }
        }
        public decimal BackChargeAmount { get; set; }
        public decimal DepositAmount { get; set; }
        public decimal PaidAmount { get; set; }
        public decimal DeliveryCost { get; set; }
        /// <summary>
        /// Assigned only in the constructor, so it stays 0 when invoicing is null.
        /// </summary>
        public decimal NetDueAmount { get; }

        public BalanceSheetPricingWrapper(IPricingRecord pricing, IInvoicing invoicing, bool isPriceLocked)
        {
            Pricing = pricing ?? throw new ArgumentNullException(nameof(pricing));
            IsPriceLocked = isPriceLocked;
            _initialContractPrice = Pricing.GetContractPrice(1);
            TotalContractPrice = _initialContractPrice;
            DeliveryCost = Pricing.DeliveryCost;

            // With no invoicing, all four invoicing amounts keep their default of 0.
            if (invoicing != null)
            {
                BackChargeAmount = invoicing.BackChargeAmount;
                DepositAmount = invoicing.DepositAmount;
                PaidAmount = invoicing.PaidAmount;
                NetDueAmount = invoicing.NetDueAmount;
            }
        }

        /// <summary>
        /// True if TotalPrice moved away from its first assigned value, or if TotalContractPrice
        /// differs from the constructor value. Before any TotalPrice assignment, only the contract
        /// price is compared.
        /// </summary>
        public bool HasChanges()
        {
            if (_initialTotalPrice.HasValue &&
                _initialTotalPrice != _totalPrice)
            {
                return true;
            }

            return _initialContractPrice != TotalContractPrice;
        }
    }
}
