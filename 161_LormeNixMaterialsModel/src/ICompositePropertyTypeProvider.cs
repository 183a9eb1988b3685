/*
 * Wraps one CompositePropertyType with Update and Delete inside a transaction. Delete is passed
 * the provider itself as self.
 */
using Resource = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.Model
{
    public interface ICompositePropertyTypeProvider : IProvider
    {
        CompositePropertyType CompositePropertyType { get; }

        ICompositePropertyTypeProvider Update(ITransactionProvider transaction, CompositePropertyType compositePropertyType);

        void Delete(ITransactionProvider transaction, ICompositePropertyTypeProvider self);
    }
}
