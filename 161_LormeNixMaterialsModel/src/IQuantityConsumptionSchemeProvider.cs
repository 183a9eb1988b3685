/*
 * Wraps one QuantityConsumptionScheme and owns its rules, matching the length consumption scheme
 * contract member for member.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IQuantityConsumptionSchemeProvider : IProvider
    {
        QuantityConsumptionScheme ConsumptionScheme { get; }

        // Database
        IQuantityConsumptionSchemeProvider Update(ITransactionProvider transaction, QuantityConsumptionScheme item);
        void Delete(ITransactionProvider transaction, IQuantityConsumptionSchemeProvider self);
        List<IQuantityConsumptionRuleProvider> GetConsumptionRules();
        IQuantityConsumptionRuleProvider Insert(ITransactionProvider transaction, QuantityConsumptionRule item);
        /// <summary>
        /// Takes no rule argument, so it acts on the scheme's rules together rather than one by
        /// one.
        /// </summary>
        void DeleteChildren(ITransactionProvider transaction);
    }
}
