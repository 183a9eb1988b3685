/*
 * Wraps one AccumulationScheme with transactional Update and Delete. Its rules are read without a
 * transaction or inserted within one, each returned as an IAccumulationRuleProvider.
 */
using System.Collections.Generic;
using Resource = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.Model
{
    public interface IAccumulationSchemeProvider
    {
        AccumulationScheme AccumulationScheme { get; }

        IAccumulationSchemeProvider Update(ITransactionProvider transaction, AccumulationScheme item);

        void Delete(ITransactionProvider transaction, IAccumulationSchemeProvider self);

        List<IAccumulationRuleProvider> GetAccumulationRules();

        IAccumulationRuleProvider Insert(ITransactionProvider transaction, AccumulationRule item);
    }
}
