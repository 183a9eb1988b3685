/*
 * Wraps one PropertyData record and updates or deletes it inside a caller's transaction.
 */
namespace LormeNix.Materials.Model
{
    public interface IPropertyDataProvider : IProvider
    {
        PropertyData PropertyData { get; }

        // Database
        IPropertyDataProvider Update(ITransactionProvider transaction, PropertyData item);
        void Delete(ITransactionProvider transaction, IPropertyDataProvider self);
    }
}
