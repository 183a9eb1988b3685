using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The manager controller of transaction statuses.
    /// </summary>
    public partial class TransactionStatusManagerBC : RootEntityManagerBC<TransactionStatus, TransactionStatusManagerBC>
    {
        protected override bool Realize(TransactionStatus entity)
        {
            return true;
        }
    }
}
