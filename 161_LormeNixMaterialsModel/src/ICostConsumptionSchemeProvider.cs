/*
 * Wraps one CostConsumptionScheme with Update and Delete. Its rules are listed without a
 * transaction and inserted within one. DeleteChildren takes only a transaction, with no item or
 * self argument.
 */
using System.Collections.Generic;
using Resource = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.Model
{
    public interface ICostConsumptionSchemeProvider : IProvider
    {
        CostConsumptionScheme ConsumptionScheme { get; }

        ICostConsumptionSchemeProvider Update(ITransactionProvider transaction, CostConsumptionScheme item);

        void Delete(ITransactionProvider transaction, ICostConsumptionSchemeProvider self);

        List<ICostConsumptionRuleProvider> GetConsumptionRules();

        ICostConsumptionRuleProvider Insert(ITransactionProvider transaction, CostConsumptionRule item);

        void DeleteChildren(ITransactionProvider transaction);
    }
}
