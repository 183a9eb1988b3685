/*
 * Business component for TransactionPricingSetting child entities; it inherits ChildEntityBC and
 * declares OrderTransaction as their owner.
 */
using System;

using LormeNix.Foundation.Core;
using LormeNix.Foundation.Resources;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.Validation.Rules;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ManagementApp.Interfaces;

using ENTITY = LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.TransactionPricingSetting;

namespace LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders
{
	public class TransactionPricingSettingBC
		: ChildEntityBC<ENTITY>
	{
		#region Child Entities



		#endregion

		#region Custom Functions



		#endregion
		/// <summary>
		/// Whatever container type is passed, the answer is a new one-element array holding
		/// OrderTransaction.
		/// </summary>
		public override Type[] GetParentTypesForChildrenOfMasterContainer( Type masterContainerType )
		{
			return new[] { typeof(LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction) };
		}
	}
}
