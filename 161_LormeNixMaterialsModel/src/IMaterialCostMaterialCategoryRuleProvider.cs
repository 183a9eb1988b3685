/*
 * Wraps one MaterialCostMaterialCategoryRule, the second rule kind under a material cost scheme,
 * and updates or deletes it inside a caller's transaction.
 */
namespace LormeNix.Materials.Model
{
    public interface IMaterialCostMaterialCategoryRuleProvider : IProvider
    {
        MaterialCostMaterialCategoryRule MaterialCostMaterialCategoryRule { get; }

        // Database
        IMaterialCostMaterialCategoryRuleProvider Update(ITransactionProvider transaction, MaterialCostMaterialCategoryRule item);
        void Delete(ITransactionProvider transaction, IMaterialCostMaterialCategoryRuleProvider self);
    }
}
