/*
 * Exposes a consider group's material keys. Update takes a ConsiderGroupKey and the new keys
 * within a transaction and returns a provider.
 */
using System.Collections.Generic;
using LormeNix.Materials.Common;
using Resource = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.Model
{
    public interface IConsiderMaterialListProvider: IProvider
    {
        IEnumerable<MaterialKey> MaterialKeys { get; }

        IConsiderMaterialListProvider Update(ITransactionProvider transaction, ConsiderGroupKey key, IEnumerable<MaterialKey> materialKeys);
    }
}
