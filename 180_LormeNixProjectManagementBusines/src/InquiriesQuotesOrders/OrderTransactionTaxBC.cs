/*
 * Business component for OrderTransactionTax child entities; it inherits all behaviour from
 * ChildEntityBC and names OrderTransaction as their parent.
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

using ENTITY = LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransactionTax;

namespace LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders
{
	public class OrderTransactionTaxBC
		: ChildEntityBC<ENTITY>
	{
		#region Child Entities



		#endregion

		#region Custom Functions
        #endregion

		#region Root Entity Overrides

		/// <summary>
		/// The argument is not read, and every call returns a fresh array holding just the
		/// OrderTransaction type, so taxes count as children of an order transaction in any master
		/// container.
		/// </summary>
		public override Type[] GetParentTypesForChildrenOfMasterContainer( Type masterContainerType )
		{
            return new[] { typeof( LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction ) };
		}

		#endregion

		#region Child Entity Overrides

		#endregion
	}
}
