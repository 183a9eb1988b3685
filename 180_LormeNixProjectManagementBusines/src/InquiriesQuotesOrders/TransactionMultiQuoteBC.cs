/*
 * Business component for TransactionMultiQuote entities; it derives from RootEntityBC yet names
 * OrderTransaction as their parent.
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
using LormeNix.Infrastructure.Querying;
using LormeNix.Infrastructure.Attributes;


using ENTITY = LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.TransactionMultiQuote;

namespace LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders
{
	public class TransactionMultiQuoteBC
		: RootEntityBC<ENTITY>
	{
		#region Child Entities



		#endregion

		#region Custom Functions

		#endregion
		/// <summary>
		/// masterContainerType is ignored; each call returns a fresh array with OrderTransaction
		/// alone.
		/// </summary>
		public override Type[] GetParentTypesForChildrenOfMasterContainer( Type masterContainerType )
		{
			return new[] { typeof(LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction) };
		}
	}
}
