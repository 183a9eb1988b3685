/*
 * Wraps one CostCategory with Update and Delete. It lists or inserts its effective dates as
 * IEffectiveDateProvider instances, and each of these methods takes a transaction.
 */
using System.Collections.Generic;
using Resource = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.Model
{
    public interface ICostCategoryProvider : IProvider
    {
        CostCategory CostCategory { get; }

        ICostCategoryProvider Update(ITransactionProvider transaction, CostCategory item);

        void Delete(ITransactionProvider transaction, ICostCategoryProvider self);

        List<IEffectiveDateProvider> GetEffectiveDates(ITransactionProvider transaction);

        IEffectiveDateProvider Insert(ITransactionProvider transaction, EffectiveDate item);
    }
}
