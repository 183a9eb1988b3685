/*
 * Wraps one ConsiderGroup with transactional Update and Delete, and gets or inserts its material
 * key list. GetConsiderMaterialList needs no transaction but is told whether the group has
 * children.
 */
using System.Collections.Generic;
using LormeNix.Materials.Common;
using Resource = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.Model
{
    public interface IConsiderGroupProvider : IProvider
    {
        ConsiderGroup ConsiderGroup { get; }

        IConsiderGroupProvider Update(ITransactionProvider transaction, ConsiderGroup item);

        void Delete(ITransactionProvider transaction, IConsiderGroupProvider self);

        IConsiderMaterialListProvider GetConsiderMaterialList(bool groupHasChildren);

        IConsiderMaterialListProvider InsertConsiderMaterialList(ITransactionProvider transaction, IEnumerable<MaterialKey> item);
    }
}
