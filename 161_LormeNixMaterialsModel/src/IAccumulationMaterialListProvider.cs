/*
 * Exposes the material ids of an accumulation rule. Update takes a transaction and the rule's id,
 * and returns a provider.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IAccumulationMaterialListProvider : IProvider
    {
        IEnumerable<Guid> MaterialIds { get; }

        IAccumulationMaterialListProvider Update(ITransactionProvider transaction, Guid idAccumulationRule, IEnumerable<Guid> materialIds);
    }
}
