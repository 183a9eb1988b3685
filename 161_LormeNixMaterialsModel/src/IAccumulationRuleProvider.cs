/*
 * Wraps one AccumulationRule. The rule can be updated or deleted within a transaction, and its
 * material id list can be read or inserted, the list coming back as an
 * IAccumulationMaterialListProvider.
 */
using System;
using System.Collections.Generic;
using Resource = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.Model
{
    public interface IAccumulationRuleProvider
    {
        AccumulationRule AccumulationRule { get; }

        IAccumulationRuleProvider Update(ITransactionProvider transaction, AccumulationRule item);

        void Delete(ITransactionProvider transaction, IAccumulationRuleProvider self);

        IAccumulationMaterialListProvider GetAccumulationMaterialList();

        IAccumulationMaterialListProvider InsertAccumulationMaterialList(ITransactionProvider transaction, IEnumerable<Guid> item);
    }
}
