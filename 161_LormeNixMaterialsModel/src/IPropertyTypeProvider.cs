/*
 * Wraps one PropertyType, as listed and inserted through IDataProvider, with update and delete.
 */
namespace LormeNix.Materials.Model
{
    public interface IPropertyTypeProvider : IProvider
    {
        PropertyType PropertyType { get; }

        IPropertyTypeProvider Update(ITransactionProvider transaction, PropertyType propertyType);
        void Delete(ITransactionProvider transaction, IPropertyTypeProvider self);
    }
}
