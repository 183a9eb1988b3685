/*
 * Creates required-property child entities in memory. Each is stamped with a creation time from
 * GetUtcDateTime and linked to the given property info; nothing here writes them to the database.
 */
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessLogic.SystemConfiguration
{
    /// <summary>
    /// Default Constructor Call for OrderTransactionRequiredPropertyBC
    /// </summary>
    public class OrderTransactionRequiredPropertyBC : ChildEntityBC<OrderTransactionRequiredProperty>
    {
        #region Methods
        /// <summary>
        /// A null otPropertyInfo is stored as it is, because no check is made.
        /// </summary>
        public static OrderTransactionRequiredProperty CreateNew(OrderTransactionPropertyInfo otPropertyInfo)
        {
            OrderTransactionRequiredProperty req = new OrderTransactionRequiredProperty
            {
                CreatedDate = GetUtcDateTime(),
                TransactionProperty = otPropertyInfo,
            };
        
            return req;
        }
        #endregion
    }
}
