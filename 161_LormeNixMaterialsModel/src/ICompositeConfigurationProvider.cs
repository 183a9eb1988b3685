/*
 * Wraps one CompositeConfiguration. Update also takes a material Guid, and Delete is passed the
 * provider itself within a transaction.
 */
using System;
using Resource = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.Model
{
    public interface ICompositeConfigurationProvider : IProvider
    {
        CompositeConfiguration CompositeConfiguration { get; }

        ICompositeConfigurationProvider Update(ITransactionProvider transaction, Guid materialId, CompositeConfiguration item);

        void Delete(ITransactionProvider transaction, ICompositeConfigurationProvider self);
    }
}
