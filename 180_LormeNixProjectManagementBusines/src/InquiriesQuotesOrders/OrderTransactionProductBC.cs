/*
 * Business component for OrderTransactionProduct child entities; it adds to the ChildEntityBC base
 * only the declaration of which entity type owns them.
 */
using System;

using LormeNix.Foundation.Resources;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.Validation.Rules;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ManagementApp.Interfaces;

using ENTITY = LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransactionProduct;

namespace LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders
{
    /// <summary>
    /// Loading, saving and validation all come from ChildEntityBC; this class changes only the
    /// parent-type lookup below.
    /// </summary>
    public class OrderTransactionProductBC
        : ChildEntityBC<ENTITY>
    {
        #region Child Entities



        #endregion

        #region Custom Functions

        #endregion

        #region Root Entity Overrides

        #endregion

        #region Child Entity Overrides

        /// <summary>
        /// Ignores masterContainerType and builds a new one-element array naming OrderTransaction
        /// as the only parent type, whatever container is asked about.
        /// </summary>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new[] { typeof(LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction) };
        }

        #endregion
    }
}
