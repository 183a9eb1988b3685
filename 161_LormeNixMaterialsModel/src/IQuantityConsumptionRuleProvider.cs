/*
 * Wraps one QuantityConsumptionRule, exposed as ConsumptionRule, with update and delete in a
 * caller's transaction.
 */
namespace LormeNix.Materials.Model
{
    public interface IQuantityConsumptionRuleProvider : IProvider
    {
        QuantityConsumptionRule ConsumptionRule { get; }

        // Database
        IQuantityConsumptionRuleProvider Update(ITransactionProvider transaction, QuantityConsumptionRule item);
        void Delete(ITransactionProvider transaction, IQuantityConsumptionRuleProvider self);
    }
}
