/*
 * Wraps one CostConsumptionRule, exposed as ConsumptionRule, with Update and Delete inside a
 * transaction.
 */
using Resource = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.Model
{
    public interface ICostConsumptionRuleProvider : IProvider
    {
        CostConsumptionRule ConsumptionRule { get; }

        ICostConsumptionRuleProvider Update(ITransactionProvider transaction, CostConsumptionRule item);

        void Delete(ITransactionProvider transaction, ICostConsumptionRuleProvider self);
    }
}
