/*
 * Wraps one CompositePropertyValue with Update and Delete inside a transaction. Delete receives
 * the provider itself as self.
 */
using Resource = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.Model
{
    public interface ICompositePropertyValueProvider : IProvider
    {
        CompositePropertyValue CompositePropertyValue { get; }

        ICompositePropertyValueProvider Update(ITransactionProvider transaction, CompositePropertyValue item);

        void Delete(ITransactionProvider transaction, ICompositePropertyValueProvider self);
    }
}
