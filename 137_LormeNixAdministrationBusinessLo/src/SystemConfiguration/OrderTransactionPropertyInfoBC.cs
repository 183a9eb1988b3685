using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.BC;

namespace LormeNix.Administration.BusinessLogic.SystemConfiguration
{
    /// <summary>
    /// Default Constructor Call for OrderTransactionPropertyInfoBC
    /// </summary>
    public class OrderTransactionPropertyInfoBC : RootEntityBC<OrderTransactionPropertyInfo>
    {

    }

}
