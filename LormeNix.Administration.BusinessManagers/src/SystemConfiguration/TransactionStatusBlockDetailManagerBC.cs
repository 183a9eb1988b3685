using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The manager controller of transaction status block details.
    /// </summary>
    public class TransactionStatusBlockDetailManagerBC : RootEntityManagerBC<TransactionStatusBlockDetail, TransactionStatusBlockDetailManagerBC>
    {
        protected override bool Realize(TransactionStatusBlockDetail entity)
        {
            return true;
        }
    }
}
