/*
 * Builds snapshot records of an order transaction's current status for its PreviousStatuses
 * history, and declares OrderTransaction as their parent. The static factory copies the reference,
 * status id and sequence number from the transaction, stamps the facility and user, and numbers
 * the record one past the highest existing InsertedOrder. It does not add the record to the
 * collection, so the caller has to add it before the next call, or two records get the same
 * number.
 */
using System;
using System.Linq;

using LormeNix.Foundation.Core;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.Validation.Rules;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Querying;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.Infrastructure.Attributes;

using FACILITY_ENTITY			= LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility;
using ENTITY					= LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.PreviousOrderTransactionStatus;
using ORDERTRANSACTION_ENTITY	= LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction;
using TRANSACTIONSTATUS_ENTITY	= LormeNix.Administration.BusinessEntities.SystemConfiguration.TransactionStatus;

namespace LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders
{
	public class PreviousOrderTransactionStatusBC
		: ChildEntityBC<ENTITY>
	{
		#region Child Entities



		#endregion

		#region Custom Functions

		/// <summary>
		/// Returns null when either the transaction or the facility is null; userId and
		/// transactionStatus are stored as given, with no checks.
		/// </summary>
		public static ENTITY CreatePreviousOrderTransactionStatus( ORDERTRANSACTION_ENTITY orderTransaction, FACILITY_ENTITY facility, string userId, TRANSACTIONSTATUS_ENTITY transactionStatus )
		{
			if ( orderTransaction == null || facility == null )
			{
				return null;
			}

			// A fresh Guid becomes the id, and orderTransaction.DatabaseId.Value is read, so the
			// transaction must already carry a database id here.
			ENTITY entity = new ENTITY( Guid.NewGuid( ), orderTransaction.Reference, orderTransaction.TransactionStatusesId, orderTransaction.SequenceNumber, null, facility.Id, userId, orderTransaction.Id, orderTransaction.DatabaseId.Value );

			entity.TransactionStatus = transactionStatus;

			// Set the inserted order
			if ( orderTransaction.PreviousStatuses.Any( ) )
			{
				// Null InsertedOrder values count as 0 in the scan. Example: existing values 0, 2,
				// null and 1 give a maximum of 2, so the new record gets 3; a list holding only
				// nulls gives 1, not 0.
				short insertedOrder = 0;

				// Find the highest inserted order number
				foreach ( ENTITY previousStatus in orderTransaction.PreviousStatuses )
				{
					if ( insertedOrder < ( previousStatus.InsertedOrder ?? 0 ) )
					{
						// The cast runs only when the value exceeds the running maximum, which
						// starts at 0, so InsertedOrder cannot be null here.
						insertedOrder = ( short )( previousStatus.InsertedOrder );
					}
				}

				// Set the inserted value for the order that is added to the transaction at the fuurthest end of the collection
				entity.InsertedOrder = ( short )( insertedOrder + 1 );
			}
			else
			{
				// This is the first one to be added to the collection, so we start at 0
				entity.InsertedOrder = 0;
			}

			return entity;
		}

		#endregion

		#region Root Entity Overrides

		#endregion

		#region Child Entity Overrides

		/// <summary>
		/// OrderTransaction is the sole parent type for any master container.
		/// </summary>
		public override Type[] GetParentTypesForChildrenOfMasterContainer( Type masterContainerType )
		{
			return new[] { typeof( ORDERTRANSACTION_ENTITY ) };
		}

		#endregion
	}
}
