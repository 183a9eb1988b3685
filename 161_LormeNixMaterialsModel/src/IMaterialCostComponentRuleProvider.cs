/*
 * Wraps one MaterialCostComponentRule, one of the two rule kinds a material cost scheme holds, and
 * updates or deletes it.
 */
namespace LormeNix.Materials.Model
{
    public interface IMaterialCostComponentRuleProvider : IProvider
    {
        MaterialCostComponentRule MaterialCostComponentRule { get; }

        // Database
        IMaterialCostComponentRuleProvider Update(ITransactionProvider transaction, MaterialCostComponentRule item);
        void Delete(ITransactionProvider transaction, IMaterialCostComponentRuleProvider self);
    }
}
