using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;

namespace LormeNix.Management.Reporting.DataAccess
{
    /// <summary>
    /// Makes the provider's non-entity controller for the transaction manager, which asks for it by
    /// its type name (NonEntityBCCompositeFactory, filled when the provider starts).
    /// </summary>
    public class DataProviderBCFactory : IFactory<IBusinessController>
    {
        public IBusinessController Create(string name)
        {
            return Supports(name) ? new DataProviderBC() : null;
        }

        public bool Supports(string name)
        {
            return name == typeof(DataProviderBC).Name;
        }
    }
}
