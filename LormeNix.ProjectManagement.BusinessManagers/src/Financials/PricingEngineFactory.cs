using System.Collections.Generic;
using System.Linq;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials
{
    /// <summary>
    /// Makes the pricing engine of an order transaction. The projects screens call it statically
    /// (<c>PricingEngineFactory.Create(ot)</c>); the shells register it for
    /// <see cref="IPricingEngineFactory"/>. The suite's own engine is missing: the engine made is
    /// <see cref="PricingEngine"/>, the plainest form its callers imply.
    /// </summary>
    public partial class PricingEngineFactory : IPricingEngineFactory
    {
        /// <summary>
        /// The pricing engine that prices the given order transaction.
        /// </summary>
        public static IPricingEngine Create(OrderTransaction orderTransaction)
        {
            return new PricingEngine(orderTransaction);
        }

        /// <summary>
        /// The pricing engine that prices the given transaction (an order transaction).
        /// </summary>
        public static IPricingEngine Create(IPriceableTransaction transaction)
        {
            return new PricingEngine((OrderTransaction)transaction);
        }

        /// <summary>
        /// Brings every pricing record of the transaction (its own, its structures', sets', options'
        /// and items') to the current pricing version; true when any record was of an older one,
        /// so that the caller saves the transaction.
        /// </summary>
        public static bool VerifyJobPricingVersion(OrderTransaction orderTransaction)
        {
            if (orderTransaction == null)
            {
                return false;
            }

            bool changed = false;
            foreach (Pricing pricing in PricingEngine.GetAllPricings(orderTransaction))
            {
                if (pricing.Version != PricingVersion.V2)
                {
                    pricing.Version = PricingVersion.V2;
                    changed = true;
                }
            }

            return changed;
        }

        public IPricingEngine CreatePricingEngine(OrderTransaction orderTransaction)
        {
            return Create(orderTransaction);
        }
    }
}
