/*
 * Wraps one MaterialCostScheme and owns two kinds of rules, component rules and material category
 * rules, each with its own list.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IMaterialCostSchemeProvider : IProvider
    {
        MaterialCostScheme MaterialCostScheme { get; }

        // Database
        IMaterialCostSchemeProvider Update(ITransactionProvider transaction, MaterialCostScheme item);
        void Delete(ITransactionProvider transaction, IMaterialCostSchemeProvider self);
        List<IMaterialCostComponentRuleProvider> GetMaterialCostComponentRules();
        List<IMaterialCostMaterialCategoryRuleProvider> GetMaterialCostMaterialCategoryRules();
        /// <summary>
        /// The two Insert overloads share a name, so the argument's type, a component rule or a
        /// material category rule, decides which one runs.
        /// </summary>
        IMaterialCostComponentRuleProvider Insert(ITransactionProvider transaction, MaterialCostComponentRule item);
        IMaterialCostMaterialCategoryRuleProvider Insert(ITransactionProvider transaction, MaterialCostMaterialCategoryRule item);
        /// <summary>
        /// Takes no rule argument, so it acts on the scheme's children together.
        /// </summary>
        void DeleteChildren(ITransactionProvider transaction);
    }
}
