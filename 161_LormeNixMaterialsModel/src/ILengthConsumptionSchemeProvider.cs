/*
 * Wraps one LengthConsumptionScheme and owns its rules: it lists them, inserts new ones, and
 * clears them through DeleteChildren.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface ILengthConsumptionSchemeProvider : IProvider
    {
        LengthConsumptionScheme ConsumptionScheme { get; }

        // Database
        ILengthConsumptionSchemeProvider Update(ITransactionProvider transaction, LengthConsumptionScheme item);
        void Delete(ITransactionProvider transaction, ILengthConsumptionSchemeProvider self);
        List<ILengthConsumptionRuleProvider> GetConsumptionRules();
        ILengthConsumptionRuleProvider Insert(ITransactionProvider transaction, LengthConsumptionRule item);
        /// <summary>
        /// Takes only a transaction, with no rule argument, so it acts on the scheme's children
        /// together rather than one at a time.
        /// </summary>
        void DeleteChildren(ITransactionProvider transaction);
    }
}
