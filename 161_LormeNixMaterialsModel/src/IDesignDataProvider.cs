/*
 * Wraps one DesignData record and lets it be replaced or removed inside a caller's transaction.
 */
namespace LormeNix.Materials.Model
{
    public interface IDesignDataProvider : IProvider
    {
        DesignData DesignData { get; }

        // Database
        IDesignDataProvider Update(ITransactionProvider transaction, DesignData item);
        void Delete(ITransactionProvider transaction, IDesignDataProvider self);
    }
}
