/*
 * Wraps one LengthConsumptionRule, exposed as ConsumptionRule, and updates or deletes it within a
 * caller's transaction.
 */
namespace LormeNix.Materials.Model
{
    public interface ILengthConsumptionRuleProvider : IProvider
    {
        LengthConsumptionRule ConsumptionRule { get; }

        // Database
        ILengthConsumptionRuleProvider Update(ITransactionProvider transaction, LengthConsumptionRule item);
        void Delete(ITransactionProvider transaction, ILengthConsumptionRuleProvider self);
    }
}
