/*
 * Wraps one SubstitutionGroup and reaches its substitution orders, either all of them within a
 * transaction or one by Guid id without one.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface ISubstitutionGroupProvider : IProvider
    {
        SubstitutionGroup SubstitutionGroup { get; }

        // Database
        ISubstitutionGroupProvider Update(ITransactionProvider transaction, SubstitutionGroup item);
        List<ISubstitutionOrderProvider> GetSubstitutionOrders(ITransactionProvider transaction);
        ISubstitutionOrderProvider GetSubstitutionOrder(Guid id);
    }
}
