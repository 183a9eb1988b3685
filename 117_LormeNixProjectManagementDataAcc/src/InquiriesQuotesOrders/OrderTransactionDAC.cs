/*
 * Reads and writes order transaction rows in SQL Server through stored procedures and a few SQL
 * text commands, and turns reader rows into OrderTransaction objects. The overrides in the
 * AbstractDAC region give the base class the procedure names, the id column and the parameters for
 * get, insert, update and delete. Insert and update share FillInsertOrUpdateCommandParams and
 * differ only in the extra parameters each adds. CreateEntity builds a full entity from two result
 * sets, while CreateShallowOrderTransactions and GetVersionedTransactions build partial ones from
 * single rows. The utility methods look up ids, link states, timestamps and totals, and pass id or
 * string lists as table-valued parameters; many of them send failures through ExceptionHelper
 * before rethrowing, and several return an open reader that the caller must read and dispose.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;

using Microsoft.Practices.EnterpriseLibrary.Data;

using LormeNix.Administration.BusinessEntities;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;


namespace LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders
{
	/// <summary>
	/// Data access for the OrderTransaction root entity; the constants below hold every procedure
	/// name and SQL text the methods run, so renaming a procedure in the database means changing
	/// only its constant here.
	/// </summary>
	public sealed class OrderTransactionDAC : RootEntitySPDAC<OrderTransaction>
	{
		/// <summary>
		/// The name of the column used for Ids.
		/// </summary>
		private const string _childIdColumn = "ChildId";
		/// <summary>
		/// The name of the column representing the identity from the database.
		/// </summary>
		private const string IdColumn = "TransactionsID";
		/// <summary>
		/// Holds the name of the Delete Stored Procedure.
		/// </summary>
		private const string DeleteStoredProcedure = "[LormeNix].[Del_TransactionAndChildren]";
		/// <summary>
		/// Holds the name of the Update Stored Procedure.
		/// </summary>
		private const string UpdateStoredProcedure = "[LormeNix].[Update_Transactions]";
		/// <summary>
		/// Holds the name of the Insert Stored Procedure.
		/// </summary>
		private const string InsertStoredProcedure = "[LormeNix].[Insert_Transactions]";
		/// <summary>
		/// Holds the name of the Get Stored Procedure for the entity OrderTransaction.
		/// </summary>
		private const string GetOrderTransactionStoredProcedure = "[LormeNix].[Get_Transactions]";
		/// <summary>
		/// Holds the name of Get Transaction Id by StructuresId Stored Procedure name.
		/// </summary>
		private const string GetTransactionIdByStructuresIdStoredProcedure = "[LormeNix].[Get_TransactionIdByStructuresId]";
		/// <summary>
		/// Holds the name of Get Transaction Id by ItemsId Stored Procedure name
		/// </summary>
		private const string GetTransactionIdByItemsIdStoredProcedure = "[LormeNix].[Get_TransactionIdByItemsId]";
		/// <summary>
		/// Holds the name of Get Transaction Id by details Stored Procedure name.
		/// </summary>
		private const string GetTransactionIdByStructureGroupIdStoredProcedure = "[LormeNix].[Get_RootIdFromStructureGroup]";
		/// <summary>
		/// SP - Used to get the Ids of the entity childs that can be locked.
		/// </summary>
		private const string GetEntityChildsThatCanBeLockedStoredProcedure = "[LormeNix].[Get_EntityChildIdsThatCanBeLocked]";
		/// <summary>
		/// SP - To quickly get all changed entities within the hierarachy that have an isDirty flag set
		/// </summary>
		private const string GetChangedEntitiesInSyncHierarchy = "[LormeNix].[Sync_Transactions]";
		/// <summary>
		/// Holds the Stored Procedure to retrieve the entity with partial data 
		/// </summary>
		private const string GetShallowOTStoredProc = "[LormeNix].[Get_ShallowTransactions]";
		/// <summary>
		/// Holds the Stored Procedure to retrieve the project ot's   
		/// </summary>
		private const string GetShallowOTProjectStoredProc = "[LormeNix].[Get_ShallowTransactionsByProjectsId]";
		/// <summary>
		/// SP - Get Structures Link Status By TransactionId
		/// </summary>
		private const string GetStructuresLinkStatusByTransactionIdSql = "[LormeNix].[Get_StructuresLinkStatusByTransactionID]";
		/// <summary>
		/// Holds the Stored Procedure to get the TransactionId(s) by Transactions_Id 
		/// </summary>
		private const string GetTransactionIdByTransactions_IdStoredProcedure = "[LormeNix].[Get_TransactionIdByTransactions_Id]";
		/// <summary>
		/// Holds the Stored Procedure for getting the TransactionId.
		/// </summary>
		private const string Get_TransactionsByProjects_IdSql = "[LormeNix].[Get_TransactionsByProjects_Id]";
		/// <summary>
		/// Holds the Stored Procedure Name to get Structures by TransactionIds. 
		/// </summary>
		private const string Rpt_StructureIdsByTransactionIds = "[LormeNix].[Rpt_StructureIdsByTransactionIds]";
		/// <summary>
		/// SP - Used to Get VersionedTransactionId by Structure DbId from Multiquotes.
		/// </summary>
		private const string GetReleaseTransactionInfoByQuoteTransactionIds = "[LormeNix].[Get_ReleaseTransactionInfoByQuoteTransactionIds]";
		/// <summary>
		/// Holds the query to retrieve the TransactionDbIds by OT Reference.
		/// </summary>
		private const string GetOrderTransactionIdsByReferences = "[LormeNix].[Get_TransactionByReference]";
		/// <summary>
		/// Retrieves the component items by library and transaction id
		/// </summary>
		private const string GetComponentItemsByTrussLibraryAndTransactionId = "[LormeNix].[Get_ComponentItemsByTrussLibraryAndTransactionId]";
		/// <summary>
		/// Holds the sql used to calculate the total amount due for a customer.
		/// </summary>
		private const string GetTransactionsTotalNetDueAmountForCustomerSql = "[LormeNix].[Get_TransactionsTotalNetDueAmountForCustomer]";
		/// <summary>
		/// Holds the sql to update Transaction for shallow Loaded OT.
		/// </summary>
		private const string UpdateShallowLoadedOrderTransaction = "[LormeNix].[Update_ShallowLoadedOrderTransactions]";
		/// <summary>
		/// Holds the name of the stored procedure responsible for retrieving the facility id owining an order transaction
		/// </summary>
		private const string GetFacilityIdByTransactionId = "[LormeNix].[Get_FacilitiesIdByTransactionsId]";
		/// <summary>
		/// Holds the name of stored procedure Get Transaction Ids by Structure Ids.
		/// </summary>
		private const string GetTransactionIdsByStructuresIdsSql = "[LormeNix].[Get_TransactionIdsByStructures_Ids]";
		/// <summary>
		/// Sql for purging OrderTransactions.
		/// </summary>
		private const string UpdateTransactionsForPurgeSql = "[LormeNix].[Update_TransactionsForPurge]";

		/// <summary>
		/// Holds query that retrieves OT Timestamp and updates Time Stamp for the specified OT transaction.
		/// </summary>
		private const string UpdateOrderTransactionTimeStamp = @"UPDATE [BusinessMgmt].[Transactions]
                                                               SET TransactionsId = @TransactionsId
                                                               WHERE TransactionsId = @TransactionsId
                                                               SELECT RecordVersion
                                                               FROM [BusinessMgmt].[Transactions]
                                                               WHERE TransactionsId = @TransactionsId";

		/// <summary>
		/// SP - Retrieves the Order Transaction timestamps.
		/// </summary>
		private const string GetOrderTransactionTimestamp = @"SELECT RecordVersion
                                                            FROM [BusinessMgmt].[Transactions]
                                                            WHERE TransactionsId = @TransactionsId";

		/// <summary>
		/// SP - Get Versioned transactions by ParentTransactionId
		/// </summary>
		private const string GetVersionedTransactionsByParentTransactionId = "[LormeNix].[Get_VersionedTransactions]";

		/// <summary>
		/// SP - Check if any versioned transaction with the provided status exists
		/// </summary>
		private const string CheckIfVersionOfSameStatusExists = "[LormeNix].[Check_VersionedTransactionStatusExists]";

		#region AbstractDAC Methods
		/// <summary>
		/// Gives the base class the procedure that deletes a transaction together with its
		/// children; its single parameter is added by FillDeleteStoredProcedureParameters.
		/// </summary>
		protected override string DeleteStoredProcedureName
		{
			get { return DeleteStoredProcedure; }
		}

		/// <summary>
		/// Returns the procedure that loads one full transaction; FillEntityQueryCommandParams
		/// supplies its key and CreateEntity consumes its result sets.
		/// </summary>
		protected override string GetEntityQueryStatement()
		{
			return GetOrderTransactionStoredProcedure;
		}

		/// <summary>
		/// The Guid identity column, which is also the key that CreateEntity,
		/// GetTransactionIdsByProjects_Id and GetOrderTransactionIdsByStructureDbIds read from
		/// their rows.
		/// </summary>
		protected override string GetIdColumnName()
		{
			return IdColumn;
		}

		/// <summary>
		/// Filters the get procedure by the numeric database id, not by the Guid.
		/// </summary>
		protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, long databaseId)
		{
			DACHelper.AddCommandParameter(dbCommand, "@Transactions_ID", DbType.Int64, databaseId);
		}

		/// <summary>
		/// Insert sends the shared column set plus the creation time and the attachment root path,
		/// which the update path never sends, so those two values are fixed once the row exists;
		/// AttachmentPath must not be null here.
		/// </summary>
		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, OrderTransaction entity)
		{
			FillInsertOrUpdateCommandParams(dbCommand, entity);
			DACHelper.AddCommandParameter(dbCommand, "@CreatedTime", DbType.Int64, entity.CreatedTime);
			DACHelper.AddCommandParameter(dbCommand, "@RootPath", DbType.String, entity.AttachmentPath.RootPath);
		}

		/// <summary>
		/// Builds a full transaction from the current row of the first result set, then moves the
		/// reader on to a second result set of wastage scheme rows; a null reader gives null.
		/// </summary>
		protected override OrderTransaction CreateEntity(TypedDataReader dataReader)
		{
			if (dataReader is null) { return null; }

			Guid idProperty = dataReader.GetGuid(IdColumn);
			long transaction_ID = dataReader.GetInt64("Transactions_ID");
			string reference = dataReader.GetString("Reference");
			string transactionname = dataReader.GetString("TransactionName");
			DateTime createdDate = dataReader.GetDateTime("CreatedDate");
			Guid? salesDeliveryAreaId = dataReader.GetNullableGuid("SalesDeliveryAreasID");
			Guid projectsId = dataReader.GetGuid("ProjectsID");
			long projects_Id = dataReader.GetInt64("Projects_ID");
			Guid? categoryId = dataReader.GetNullableGuid("CategoryID");
			string paymentTerm = dataReader.GetString("PaymentTerm");
			string paymentMethod = dataReader.GetString("PaymentMethod");
			Guid? paymentTermsID = dataReader.GetNullableGuid("PaymentTermsID");
			Guid? paymentMethodID = dataReader.GetNullableGuid("PaymentMethodID");
			string sequenceNumber = dataReader.GetString("SequenceNumber");
			// Dates are read with an Unspecified kind, so no time zone conversion is applied to
			// them.
			DateTime? lastUpdated = dataReader.GetNullableDateTime("lastUpdated", DateTimeKind.Unspecified);
			bool isSameAsProjectSiteAddress = dataReader.GetBoolean("IsSameAsProjectSiteAddress");
			Guid companyProfilesId = dataReader.GetGuid("CompanyProfilesID");
			Guid employeesID = dataReader.GetGuid("EmployeesID");
			Guid transactionStatusesId = dataReader.GetGuid("TransactionStatusesID");
			DateTime? statusUpdated = dataReader.GetNullableDateTime("StatusUpdated", DateTimeKind.Unspecified);
			decimal? repository = dataReader.GetNullableDecimal("Repository");
			bool isNotifyDeletedPaymentTerm = dataReader.GetBoolean("IsNotifyDeletedPaymentTerm");
			decimal? exchangeRate = dataReader.GetNullableDecimal("ExchangeRate");
			string rootPath = dataReader.GetString("RootPath");
			string attachmentPath = dataReader.GetString("AttachmentPath");
			Guid? markupRateGroupsId = dataReader.GetNullableGuid("MarkUpRateGroupsID");
			Guid? discountRateGroupsId = dataReader.GetNullableGuid("DiscountRateGroupsID");
			Guid? taxRateGroupsId = dataReader.GetNullableGuid("TaxRateGroupsID");
			bool isPriceLocked = dataReader.GetBoolean("IsPriceLocked");
			SqlBinary timestamp = dataReader.GetTimeStamp("RecordVersion");
			bool isDiscountBuried = dataReader.GetBoolean("IsDiscountBuried");
			bool isMaster = dataReader.GetBoolean("IsMaster");
			Guid jobSiteInfoId = dataReader.GetGuid("JobSiteInfoID");
			long jobSiteInfo_Id = dataReader.GetInt64("JobSiteInfo_ID");
			Guid countriesId = dataReader.GetGuid("CountriesId");
			long createdTime = dataReader.GetInt64("CreatedTime");
			Guid? personnelId = dataReader.GetNullableGuid("PersonnelId");
			Guid? parentTransactionsId = dataReader.GetNullableGuid("ParentTransactionsId");
			long? parentTransactionsDbId = dataReader.GetNullableInt64("ParentTransactions_Id");
			var moveAssociatedItemsOption = dataReader.GetEnum<AlwaysNeverPromptOption>("AddAsscociatedItems");
			bool useAlternateDesignPath = dataReader.GetBoolean("UseAlternateDesignPath");
			// These three stay null unless a scheme row of the matching type turns up in the
			// second result set.
			Guid? gridCutWastageCostSchemesId = null;
			Guid? gridCutWastageQtySchemesId = null;
			Guid? costWastageSchemeId = null;
			bool isMultiQuote = dataReader.GetBoolean("IsMultiQuote");
			// The LinkType bit flags a master link to a tract quote;
			// FillInsertOrUpdateCommandParams writes it back from ParentTransactionType.
			bool isTransactionMasterLink = dataReader.GetBoolean("LinkType");
			string selectedOrientationPlanName = dataReader.GetString("PlanName");
			long? selectedOrientationDefinitionDbId = dataReader.GetNullableInt64("Orientation_Id");
			bool isArchived = dataReader.GetBoolean("IsArchived");
			float distanceToSite = dataReader.GetFloat("DistanceToSite");
			bool isDistanceToSiteEditable = dataReader.GetBoolean("IsDistanceToSiteEditable");
			int driveTime = dataReader.GetInt32("DriveTime");
			bool isPurged = dataReader.GetBoolean("IsPurged");
			// The link flag wins over the parent id: LinkType true gives TractQuoteTransaction
			// even when ParentTransactionsId is set, otherwise a parent id gives
			// HistoricTransaction and no parent id gives NoParent.
			ParentTransactionType parentTransactionType;
			if (isTransactionMasterLink)
				parentTransactionType = ParentTransactionType.TractQuoteTransaction;
			else
				parentTransactionType = parentTransactionsId != null ? ParentTransactionType.HistoricTransaction : ParentTransactionType.NoParent;

			// Leaves the main row behind; after this call the reader sits on the scheme result
			// set, so a caller looping on Read over the first set will find no more rows.
			dataReader.NextResult();
			// Each row maps one scheme type to its scheme id; if two rows share a type the later
			// one overwrites the earlier, and types other than the three below are ignored.
			while (dataReader.Read())
			{
				SchemeType schemeType = dataReader.GetEnum<SchemeType>("SchemeType");
				Guid roundingWastageSchemesId = dataReader.GetGuid("RoundingWastageSchemesID");
				if (schemeType == SchemeType.GridCutCost)
					gridCutWastageCostSchemesId = roundingWastageSchemesId;
				else if (schemeType == SchemeType.GridCutQuantity)
					gridCutWastageQtySchemesId = roundingWastageSchemesId;
				else if (schemeType == SchemeType.CostWastage)
					costWastageSchemeId = roundingWastageSchemesId;
			}

			// The constructor takes its arguments by position, and here the grid cut quantity id
			// comes before the cost id, the reverse of the declaration order above, so keep this
			// order when changing the call.
			return new OrderTransaction(idProperty, transaction_ID, reference, transactionname, createdDate, salesDeliveryAreaId, projectsId, projects_Id, categoryId, paymentTerm,
				paymentMethod, paymentTermsID, paymentMethodID, sequenceNumber,
				lastUpdated, companyProfilesId, employeesID, transactionStatusesId, statusUpdated, isSameAsProjectSiteAddress, repository, isNotifyDeletedPaymentTerm,
				exchangeRate, rootPath, attachmentPath, markupRateGroupsId, discountRateGroupsId, taxRateGroupsId, isPriceLocked,
				timestamp, isDiscountBuried, jobSiteInfoId, jobSiteInfo_Id, countriesId, gridCutWastageQtySchemesId,
				gridCutWastageCostSchemesId, createdTime, personnelId, parentTransactionsId, parentTransactionsDbId, moveAssociatedItemsOption,
				useAlternateDesignPath, isMaster, costWastageSchemeId, isMultiQuote, parentTransactionType, selectedOrientationPlanName,
				selectedOrientationDefinitionDbId, isArchived, distanceToSite, isDistanceToSiteEditable, driveTime, isPurged);
		}

		protected override string GetUpdateStatement()
		{
			return UpdateStoredProcedure;
		}

		protected override string GetInsertStatement()
		{
			return InsertStoredProcedure;
		}

		/// <summary>
		/// Update sends the shared columns plus the row key and the timestamp last read into the
		/// entity; DatabaseId must be set or .Value throws InvalidOperationException.
		/// </summary>
		protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, OrderTransaction entity)
		{
			FillInsertOrUpdateCommandParams(dbCommand, entity);
			DACHelper.AddCommandParameter(dbCommand, "@Transactions_ID", DbType.Int64, entity.DatabaseId.Value);
			DACHelper.AddCommandParameter(dbCommand, "@TimeStamp", DbType.Binary, entity.TimeStamp);
		}

		/// <summary>
		/// The entity is cast with as, so a non-OrderTransaction argument becomes null and reading
		/// DatabaseId then throws; an unsaved entity without a DatabaseId throws on .Value.
		/// </summary>
		protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, BaseEntity entity)
		{
			OrderTransaction OrderTransaction = entity as OrderTransaction;
			DACHelper.AddCommandParameter(dbCommand, "@Transactions_ID", DbType.Int64, OrderTransaction.DatabaseId.Value);
		}
		#endregion

		#region Utility Methods
		/// <summary>
		/// Retrieves from the database the requested data stored in the specified Id and returns an IDataReader with all the data
		/// </summary>
		/// <param name="sqlCommandText">The sql command</param>
		/// <param name="orderTransactionId">The Id identifying the OrderTransaction to read</param>
		/// <param name="orderTransactionDbId">The Id(database) identifying the OrderTransaction to read</param>
		/// <param name="container">the object containing addidional parameters</param>
		/// <param name="fillParameters">the method responsible with filling up the sql command parameters</param>
		/// <returns>Returns an instance of IDataReader containing the requested data, 
		/// filtered by the Id provided as a parameter</returns>
		public TypedDataReader ExecuteReader(string sqlCommandText, Guid orderTransactionId, long orderTransactionDbId, IOrderTransactionPropertyContainer container, FillParameters<IOrderTransactionPropertyContainer> fillParameters)
		{
			// Null and empty text are refused before any connection is created.
			if (string.IsNullOrEmpty(sqlCommandText))
			{
				throw new ArgumentException("Sql Command Text passed as parameter can't be empty or null!");
			}

			TypedDataReader reader = null;
			try
			{
				var db = CreateDatabase();

				// The false flag here matches the SQL text commands in this class, in contrast to
				// the stored procedure calls that pass true.
				using (DbCommand dbCommand = DACHelper.CreateCommand(db, sqlCommandText, false, CommandTimeout.Default))
				{
					// Both the Guid and the numeric id are always bound, so the SQL text must
					// declare both @p_TransactionsId and @Transactions_Id even if it uses only
					// one.
					DACHelper.AddCommandParameter(dbCommand, "@p_TransactionsId", DbType.Guid, orderTransactionId);
					DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, orderTransactionDbId);
					// The optional delegate adds any further parameters the SQL text needs from
					// the container; when it is null only the two ids are sent.
					if (fillParameters != null)
						fillParameters(db, dbCommand, container);

					// The reader is handed back open; the caller owns it and must dispose it.
					reader = new TypedDataReader(ExecuteReader(db, dbCommand), false);
				}
			}
			catch (Exception e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				// A bare throw rethrows the original exception with its stack after
				// ExceptionHelper has handled it.
				throw;
			}
			return reader;
		}

		/// <summary>
		/// Gets the structures link status.
		/// </summary>
		/// <param name="TransactionId">The transaction identifier.</param>
		/// <returns></returns>
		internal IEnumerable<Tuple<long, StructureLinkStatus>> GetStructuresLinkStatusByTransactionID(long TransactionId)
		{
			// Each tuple pairs a structure database id with its link status, in the order the
			// procedure returns the rows; no rows give an empty list.
			List<Tuple<long, StructureLinkStatus>> result_tup = new List<Tuple<long, StructureLinkStatus>>();
			try
			{
				string _sql = GetStructuresLinkStatusByTransactionIdSql;
				var db = base.CreateDatabase();
				using (DbCommand dbCommand = DACHelper.CreateCommand(db, _sql, true, CommandTimeout.Default))
				{
					DACHelper.AddCommandParameter(dbCommand, "@Transaction_Id", DbType.Int64, TransactionId);
					using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
					{
						while (dataReader.Read())
						{
							var id = dataReader.GetInt64("Structures_Id");
							var status = dataReader.GetEnum<StructureLinkStatus>("LinkStatus");
							result_tup.Add(Tuple.Create(id, status));
						}
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}
			return result_tup;
		}

		/// <summary>
		/// Get the order transaction ids by selected project id
		/// </summary>
		/// <param name="TransactionId"></param>
		/// <returns></returns>
		public Dictionary<Guid, long> GetTransactionIdsByProjects_Id(long TransactionId)
		{
			// Maps each transaction Guid to its database id for the project whose id is passed in
			// TransactionId; Dictionary.Add throws ArgumentException if the procedure returns the
			// same Guid twice.
			Dictionary<Guid, long> result_tup = new Dictionary<Guid, long>();
			try
			{
				var _sql = Get_TransactionsByProjects_IdSql;
				var db = base.CreateDatabase();
				using (DbCommand dbCommand = DACHelper.CreateCommand(db, _sql, true, CommandTimeout.Default))
				{
					// The argument is bound to @Projects_Id, so it is a project id despite the
					// parameter name.
					DACHelper.AddCommandParameter(dbCommand, "@Projects_Id", DbType.Int64, TransactionId);
					using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
					{
						while (dataReader.Read())
						{
							var id = dataReader.GetGuid(IdColumn);
							var transaction_ID = dataReader.GetInt64("Transactions_ID");
							result_tup.Add(id, transaction_ID);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}
			return result_tup;
		}

		/// <summary>
		/// Runs the same by-project procedure as GetTransactionIdsByProjects_Id but keeps only the
		/// parent transaction ids of rows that have one; duplicates are kept, and a project with no
		/// versioned transactions gives an empty list.
		/// </summary>
		public List<long> GetHistoricTransactionIdsByProjects_Id(long TransactionId)
		{
			var result_tup = new List<long>();
			try
			{
				var _sql = Get_TransactionsByProjects_IdSql;
				var db = base.CreateDatabase();
				using (DbCommand dbCommand = DACHelper.CreateCommand(db, _sql, true, CommandTimeout.Default))
				{
					DACHelper.AddCommandParameter(dbCommand, "@Projects_Id", DbType.Int64, TransactionId);
					using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
					{
						while (dataReader.Read())
						{
							var parentTransactionId = dataReader.GetNullableInt64("ParentTransactions_Id");
							if (parentTransactionId != null)
								result_tup.Add((long)parentTransactionId);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}
			return result_tup;
		}

		/// <summary>
		/// Retrieves the transaction id by the id of an entity within its hierarchy
		/// </summary>
		/// <param name="entityId">The entity's database id</param>
		/// <param name="entityType">The entity's type name</param>
		/// <returns>Returns the OrderTransaction Id that owns that entity</returns>
		public KeyValuePair<Guid, long>? GetOrderTransactionIdByEntity(long entityId, string entityType)
		{
			// Stays null when the procedure returns no row.
			KeyValuePair<Guid, long>? result = null;
			try
			{
				Database db = CreateDatabase();
				string storedProcedure;
				string parameterName;
				// Chooses the lookup procedure and its parameter name by entity type name; both
				// group types share the group procedure.
				switch (entityType)
				{
					case "OrderTransaction":
						storedProcedure = GetTransactionIdByTransactions_IdStoredProcedure;
						parameterName = "@Transactions_Id";
						break;
					case "Structure":
						storedProcedure = GetTransactionIdByStructuresIdStoredProcedure;
						parameterName = "@Structures_Id";
						break;
					case "StructureProductionGroup":
					case "StructureDeliveryGroup":
						storedProcedure = GetTransactionIdByStructureGroupIdStoredProcedure;
						parameterName = "@Group_Id";
						break;
					case "Item":
						storedProcedure = GetTransactionIdByItemsIdStoredProcedure;
						parameterName = "@Items_Id";
						break;
					default:
						// An unknown type name returns null without running any command.
						return null;
				}

				using (DbCommand dbCommand = DACHelper.CreateCommand(db, storedProcedure, true, CommandTimeout.Default))
				{
					DACHelper.AddCommandParameter(dbCommand, parameterName, DbType.Int64, entityId);
					using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
					{
						// Only the first row is used, and its columns are read by position: column
						// 0 must be the Guid and column 1 the database id.
						if (dataReader.Read())
							result = new KeyValuePair<Guid, long>(dataReader.GetGuid(0), dataReader.GetInt64(1));
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Gets the Ids of the child entities of the specified Order Transaction that can be locked
		/// </summary>
		/// <param name="orderTransactionDbId"></param>
		/// <returns>Returns an array of child entity Ids</returns>
		internal Guid[] GetChildIdsThatCanBeLocked(long orderTransactionDbId)
		{
			// Collects the child Guids that the lock procedure reports as lockable for this
			// transaction; no rows give an empty array.
			List<Guid> ids = new List<Guid>();

			try
			{
				string sqlCommand = GetEntityChildsThatCanBeLockedStoredProcedure;
				if (string.IsNullOrEmpty(sqlCommand))
				{
					return null;
				}

				Database db = CreateDatabase();

				using (DbCommand dbCommand = DACHelper.CreateCommand(db, sqlCommand, true, CommandTimeout.Default))
				{
					DACHelper.AddCommandParameter(dbCommand, "@Entity_Id", DbType.Int64, orderTransactionDbId);
					// The entity type is passed as the class name, so the procedure gets the text
					// "OrderTransaction".
					DACHelper.AddCommandParameter(dbCommand, "@EntityType", DbType.String, typeof(OrderTransaction).Name.ToString());
					using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
					{
						while (dataReader.Read())
						{
							// AppendIdFromDataReader reads the ChildId column of the current row
							// into the list.
							AppendIdFromDataReader(ids, dataReader, _childIdColumn);
						}
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
			return ids.ToArray();
		}

		/// <summary>
		/// read entities that were changed in OT hierarchy
		/// </summary>
		/// <param name="cachedSyncHierarchyLevels">List of cached hierarchy levels which are having a new timestamp</param>
		/// <returns>All entities within OT hierarchy that have the IsDirty flag set</returns>
		internal IDataReader GetChangedEntitiesInHierarchy(IEnumerable<SyncHierarchyLevel> cachedSyncHierarchyLevels)
		{
			// The caller must dispose the returned reader; the table-valued parameter carries one
			// row per cached hierarchy level so the procedure can compare stored timestamps
			// against them.
			try
			{
				Database db = CreateDatabase();

				using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetChangedEntitiesInSyncHierarchy, true, CommandTimeout.Default))
				{
					// The bucket id comes from the first level only, so every level passed in is
					// expected to share the same root; an empty sequence makes First throw
					// InvalidOperationException.
					DACHelper.AddCommandParameter(dbCommand, "@Bucket_Id", DbType.Int64, cachedSyncHierarchyLevels.First().RootDbId);
					DataTable timeStampHasChangedTable = new DataTable();
					// Column order and types here must match what the procedure expects for
					// @tvpSyncManager: the hierarchy type as an int, then the RecordVersion value.
					timeStampHasChangedTable.Columns.Add("SyncManagerType", typeof(int));
					timeStampHasChangedTable.Columns.Add("RecordVersion", typeof(SqlBinary));
					foreach (SyncHierarchyLevel syncHierarchyLevel in cachedSyncHierarchyLevels)
					{
						timeStampHasChangedTable.Rows.Add(syncHierarchyLevel.SyncHierarchyType, syncHierarchyLevel.TimeStamp);
					}
					// Structured tells the SqlClient provider to send the DataTable as a
					// table-valued parameter.
					SqlParameter p = new SqlParameter("@tvpSyncManager", timeStampHasChangedTable);
					p.SqlDbType = SqlDbType.Structured;
					dbCommand.Parameters.Add(p);
					return ExecuteReader(db, dbCommand);
				}
			}
			catch (Exception e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
		}

		/// <summary>
		/// Runs the partial-load procedure for a single transaction and returns the open reader,
		/// which the caller must dispose.
		/// </summary>
		internal IDataReader GetShallowOT(long orderTransactionId)
		{

			try
			{
				Database db = CreateDatabase();

				using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetShallowOTStoredProc, true, CommandTimeout.Default))
				{
					DACHelper.AddCommandParameter(dbCommand, "@Transactions_ID", DbType.Int64, orderTransactionId);

					return ExecuteReader(db, dbCommand);
				}
			}
			catch (Exception e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
		}

		/// <summary>
		/// Same as GetShallowOT but selects the shallow rows for all transactions of one project.
		/// </summary>
		internal IDataReader GetShallowOTByProject(long projectId)
		{
			try
			{
				Database db = CreateDatabase();

				using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetShallowOTProjectStoredProc, true, CommandTimeout.Default))
				{
					DACHelper.AddCommandParameter(dbCommand, "@Projects_Id", DbType.Int64, projectId);

					return ExecuteReader(db, dbCommand);
				}
			}
			catch (Exception e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
		}

		/// <summary>
		/// Turns every row of the current result set into a partial transaction marked
		/// ShallowLoaded; the reader must not be null, and an empty set gives an empty list.
		/// </summary>
		internal IEnumerable<OrderTransaction> CreateShallowOrderTransactions(TypedDataReader dataReader)
		{
			List<OrderTransaction> transactions = new List<OrderTransaction>();

			while (dataReader.Read())
			{
				string rootPath = dataReader.GetString("RootPath");
				Guid? parentTransactionsId = dataReader.GetNullableGuid("ParentTransactionsId");
				// Same rule as in CreateEntity: the link flag wins, then a parent id gives a
				// historic transaction, otherwise there is no parent.
				ParentTransactionType type;
				if (dataReader.GetBoolean("LinkType"))
					type = ParentTransactionType.TractQuoteTransaction;
				else
					type = parentTransactionsId != null ? ParentTransactionType.HistoricTransaction : ParentTransactionType.NoParent;
				transactions.Add(new OrderTransaction()
				{
					Id = dataReader.GetGuid("TransactionsId"),
					DatabaseId = dataReader.GetInt64("Transactions_Id"),
					Name = dataReader.GetString("TransactionName"),
					Reference = dataReader.GetString("Reference"),
					ProjectDbId = dataReader.GetInt64("Projects_Id"),
					IsMaster = dataReader.GetBoolean("IsMaster"),
					IsMultiQuote = dataReader.GetBoolean("IsMultiQuote"),
					ProjectId = dataReader.GetGuid("ProjectsId"),
					TransactionStatusesId = dataReader.GetGuid("TransactionStatusesID"),
					ParentTransactionDbId = dataReader.GetNullableInt64("ParentTransactions_Id"),
					AttachmentPath = new DirectoryPath(rootPath, dataReader.GetString("AttachmentPath"), null, false),
					IsArchived = dataReader.GetBoolean("IsArchived"),
					DistanceToSite = dataReader.GetFloat("DistanceToSite"),
					IsDistanceToSiteEditable = dataReader.GetBoolean("IsDistanceToSiteEditable"),
					DriveTime = dataReader.GetInt32("DriveTime"),
					IsPurged = dataReader.GetBoolean("IsPurged"),
					ParentTransactionType = type,
					ShallowLoaded = true
				});
			}

			return transactions;
		}

		/// <summary>
		/// Gets the owner facility Id from OT's container
		/// </summary>
		/// <param name="transactionDbId"></param>
		/// <returns></returns>
		internal Guid GetOwnerFacilityId(long? transactionDbId)
		{
			// A null id skips the database and falls through to Guid.Empty.
			if (transactionDbId.HasValue)
			{
				try
				{
					Database db = CreateDatabase();
					using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetFacilityIdByTransactionId, true, CommandTimeout.Default))
					{
						DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, transactionDbId.Value);
						// The as cast turns a DBNull or missing scalar into null, and that case
						// also ends in Guid.Empty.
						Guid? facilityId = ExecuteScalar(db, dbCommand) as Guid?;
						if (facilityId != null)
							return (Guid)facilityId;
					}
				}
				catch (Exception e)
				{
					ExceptionHelper.Instance.ProcessException(e);
					throw;
				}
			}
			return Guid.Empty;
		}

		/// <summary>
		/// Binds every column that insert and update share; the insert and update fillers add their
		/// own extra parameters after this call.
		/// </summary>
		private void FillInsertOrUpdateCommandParams(DbCommand dbCommand, OrderTransaction entity)
		{
			// Only the tract quote link is stored as a true LinkType; historic and no-parent
			// transactions are both written as false and are told apart on read by
			// ParentTransactions_Id.
			bool isTransactionMasterLink = false;

			if (entity.ParentTransactionType == ParentTransactionType.TractQuoteTransaction)
				isTransactionMasterLink = true;

			DACHelper.AddCommandParameter(dbCommand, "@TransactionsID", DbType.Guid, entity.Id);
			DACHelper.AddCommandParameter(dbCommand, "@Reference", DbType.String, entity.Reference);
			DACHelper.AddCommandParameter(dbCommand, "@TransactionName", DbType.String, entity.Name);
			DACHelper.AddCommandParameter(dbCommand, "@CompanyProfilesID", DbType.Guid, entity.CustomerId);
			DACHelper.AddCommandParameter(dbCommand, "@SalesDeliveryAreasID", DbType.Guid, entity.SalesAreaId);
			DACHelper.AddCommandParameter(dbCommand, "@EmployeesID", DbType.Guid, entity.SalesPersonId);
			DACHelper.AddCommandParameter(dbCommand, "@Projects_ID", DbType.Int64, entity.ProjectDbId);
			DACHelper.AddCommandParameter(dbCommand, "@CategoryID", DbType.Guid, entity.CategoryId);
			DACHelper.AddCommandParameter(dbCommand, "@TransactionStatusesID", DbType.Guid, entity.TransactionStatusesId);
			DACHelper.AddCommandParameter(dbCommand, "@PaymentTerm", DbType.String, entity.PaymentTermText);
			DACHelper.AddCommandParameter(dbCommand, "@PaymentMethod", DbType.String, entity.PaymentMethodText);
			DACHelper.AddCommandParameter(dbCommand, "@SequenceNumber", DbType.String, entity.SequenceNumber);
			DACHelper.AddCommandParameter(dbCommand, "@IsSameAsProjectSiteAddress", DbType.Boolean, entity.IsSameAsProjectSiteAddress);
			DACHelper.AddCommandParameter(dbCommand, "@IsNotifyDeletedPaymentTerm", DbType.Boolean, entity.IsNotifyDeletedPaymentTerm);
			DACHelper.AddCommandParameter(dbCommand, "@Repository", DbType.Decimal, entity.Repository);
			DACHelper.AddCommandParameter(dbCommand, "@PaymentTermsID", DbType.Guid, entity.PaymentTermsId);
			DACHelper.AddCommandParameter(dbCommand, "@PaymentMethodID", DbType.Guid, entity.PaymentMethodId);
			DACHelper.AddCommandParameter(dbCommand, "@CountriesId ", DbType.Guid, entity.TradingCountryId);
			DACHelper.AddCommandParameter(dbCommand, "@ExchangeRate", DbType.Decimal, entity.ExchangeRate);
			// Prefers the relative path and falls back to the full path when the relative path is
			// blank; for example a relative path of "   " sends FullPath instead.
			DACHelper.AddCommandParameter(dbCommand, "@AttachmentPath", DbType.String, string.IsNullOrWhiteSpace(entity.AttachmentPath.RelativePath) ? entity.AttachmentPath.FullPath : entity.AttachmentPath.RelativePath);
			DACHelper.AddCommandParameter(dbCommand, "@MarkUpRateGroupsID", DbType.Guid, entity.MarkupRateGroupId);
			DACHelper.AddCommandParameter(dbCommand, "@DiscountRateGroupsID", DbType.Guid, entity.DiscountRateGroupId);
			DACHelper.AddCommandParameter(dbCommand, "@TaxRateGroupsID", DbType.Guid, entity.TaxRateGroupId);
			DACHelper.AddCommandParameter(dbCommand, "@IsPriceLocked", DbType.Boolean, entity.IsPriceLocked);
			DACHelper.AddCommandParameter(dbCommand, "@IsMaster", DbType.Boolean, entity.IsMaster);
			DACHelper.AddCommandParameter(dbCommand, "@IsDiscountBuried", DbType.Boolean, entity.IsDiscountBuried);

			// Copies the job site database id onto the entity before binding it, so the job site
			// info must already have been saved; a null DatabaseId throws
			// InvalidOperationException.
			entity.JobSiteInfoDbId = entity.JobSiteInfo.DatabaseId.Value;
			DACHelper.AddCommandParameter(dbCommand, "@JobSiteInfo_ID", DbType.Int64, entity.JobSiteInfoDbId);
			DACHelper.AddCommandParameter(dbCommand, "@QuantityRoundingWastageSchemesID", DbType.Guid, entity.QuantityRoundingWastageSchemeId);
			DACHelper.AddCommandParameter(dbCommand, "@LengthRoundingWastageSchemesID", DbType.Guid, entity.LengthRoundingWastageSchemeId);
			DACHelper.AddCommandParameter(dbCommand, "@PersonnelId", DbType.Guid, entity.CreatedByUserId);
			DACHelper.AddCommandParameter(dbCommand, "@ParentTransactions_Id", DbType.Int64, entity.ParentTransactionDbId);
			// The enum is sent as a single byte, matching the AddAsscociatedItems column that
			// CreateEntity reads back with GetEnum.
			DACHelper.AddCommandParameter(dbCommand, "@AddAsscociatedItems", DbType.Byte, entity.MoveAssociatedItemsOption);
			DACHelper.AddCommandParameter(dbCommand, "@UseAlternateDesignPath", DbType.Boolean, entity.UseAlternateDesignPath);
			DACHelper.AddCommandParameter(dbCommand, "@CostWastageSchemesID", DbType.Guid, entity.CostWastageSchemeId);
			DACHelper.AddCommandParameter(dbCommand, "@IsMultiQuote", DbType.Boolean, entity.IsMultiQuote);
			DACHelper.AddCommandParameter(dbCommand, "@LinkType", DbType.Boolean, isTransactionMasterLink);
			DACHelper.AddCommandParameter(dbCommand, "@PlanName", DbType.String, entity.PlanName);
			DACHelper.AddCommandParameter(dbCommand, "@Orientation_Id", DbType.Int64, entity.SelectedOrientationDefinitionDbId);
			DACHelper.AddCommandParameter(dbCommand, "@IsArchived", DbType.Boolean, entity.IsArchived);
			DACHelper.AddCommandParameter(dbCommand, "@DistanceToSite", DbType.Single, entity.DistanceToSite);
			DACHelper.AddCommandParameter(dbCommand, "@IsDistanceToSiteEditable", DbType.Boolean, entity.IsDistanceToSiteEditable);
			DACHelper.AddCommandParameter(dbCommand, "@DriveTime", DbType.Int32, entity.DriveTime);
			DACHelper.AddCommandParameter(dbCommand, "@IsPurged", DbType.Boolean, entity.IsPurged);
		}

		/// <summary>
		/// Method to get all the versioned transactions for a specific parent transaction
		/// </summary>
		/// <param name="orderTransactionDbId"></param>
		internal IEnumerable<OrderTransaction> GetVersionedTransactions(long orderTransactionDbId)
		{
			// Versioned children come back with only a handful of fields filled (id, key,
			// reference, dates, status, creator, name, project), so they are not full entities.
			List<OrderTransaction> versionedTransactions = new List<OrderTransaction>();
			try
			{
				Database db = CreateDatabase();
				using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetVersionedTransactionsByParentTransactionId, true, CommandTimeout.Default))
				{
					DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, orderTransactionDbId);
					using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
					{
						while (dataReader.Read())
						{
							versionedTransactions.Add(new OrderTransaction
							{
								Id = dataReader.GetGuid(IdColumn),
								DatabaseId = dataReader.GetInt64("Transactions_ID"),
								Reference = dataReader.GetString("Reference"),
								CreatedDate = dataReader.GetDateTime("CreatedDate"),
								TransactionStatusesId = dataReader.GetGuid("TransactionStatusesID"),
								CreatedByUserId = dataReader.GetNullableGuid("PersonnelId"),
								Name = dataReader.GetString("TransactionName"),
								ProjectDbId = dataReader.GetInt64("Projects_Id")
							});
						}
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
			return versionedTransactions;
		}

		/// <summary>
		/// Method that checks if the status is the same in a versioned transaction
		/// </summary>
		/// <param name="transactiondbId"></param>
		/// <param name="transactionStatusesId"></param>
		public Tuple<long, SqlBinary> CheckIfVersionedTransactionWithStatusExists(long transactiondbId, Guid transactionStatusesId)
		{
			// Stays null when no versioned transaction with the given status exists.
			Tuple<long, SqlBinary> dbIdAndTimestamp = null;
			try
			{
				Database db = CreateDatabase();
				using (DbCommand dbCommand = DACHelper.CreateCommand(db, CheckIfVersionOfSameStatusExists, true, CommandTimeout.Default))
				{
					DACHelper.AddCommandParameter(dbCommand, "@TransactionStatusesID", DbType.Guid, transactionStatusesId);
					DACHelper.AddCommandParameter(dbCommand, "@Transactions_ID", DbType.Int64, transactiondbId);
					using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
					{
						// If several rows match, the last one read is the one returned.
						while (dataReader.Read())
						{
							dbIdAndTimestamp = new Tuple<long, SqlBinary>(dataReader.GetInt64("Transactions_Id"), dataReader.GetTimeStamp("RecordVersion"));
						}
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}
			return dbIdAndTimestamp;
		}

		/// <summary>
		/// Passes all transaction ids in one table-valued parameter and returns the structure ids
		/// found for them; exceptions reach the caller without ExceptionHelper handling.
		/// </summary>
		public IEnumerable<long> GetStructureIdsByTransactionIds(long[] transactiondbIds)
		{
			Database db = CreateDatabase();
			var result = new List<long>();
			using (DbCommand dbCommand = DACHelper.CreateCommand(db, Rpt_StructureIdsByTransactionIds, true, CommandTimeout.Default))
			{
				// The helper builds a one-column table named ID from the ids, matching the
				// Generic_BigintType table type set below.
				using (DataTable contextIdList = DACHelper.CreateDataTableForIdList(transactiondbIds, "ID"))
				{
					SqlParameter parameter = new SqlParameter("@tvpContextIds", contextIdList);
					parameter.TypeName = "[LormeNix].[Generic_BigintType]";
					parameter.SqlDbType = SqlDbType.Structured;
					dbCommand.Parameters.Add(parameter);

					using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
					{
						while (dataReader.Read())
						{
							result.Add(dataReader.GetInt64("Structures_Id"));
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Sends the quote transaction ids as a table-valued parameter and collects the
		/// TransactionName value of each row the procedure returns.
		/// </summary>
		public List<string> GetReleaseTransactionInfoByQuoteIds(IEnumerable<long> quoteIds)
		{
			List<string> transactionReferenceNames = new List<string>();
			Database db = CreateDatabase();
			using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetReleaseTransactionInfoByQuoteTransactionIds, true, CommandTimeout.Default))
			{
				using (DataTable dataTable = DACHelper.CreateDataTableForIdList(quoteIds, "ID"))
				{
					SqlParameter parameter = new SqlParameter("@tvpId", dataTable);
					parameter.TypeName = "[LormeNix].[Generic_BigintType]";
					parameter.SqlDbType = SqlDbType.Structured;
					dbCommand.Parameters.Add(parameter);

					using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
					{
						while (dataReader.Read())
						{
							transactionReferenceNames.Add(dataReader.GetString("TransactionName"));
						}
					}
				}
			}
			return transactionReferenceNames;
		}

		/// <summary>
		/// Looks up transaction database ids for a list of reference strings in one round trip; a
		/// null list throws when enumerated, and an empty list still runs the procedure with an
		/// empty table.
		/// </summary>
		public List<long> GetOrderTransactionIdsByOTReferences(IList<string> references)
		{
			List<long> transactionIds = new List<long>();

			//create datatable and add rows
			DataTable dtValue = new DataTable();
			// A single string column, matching the Generic_StringType table type given to the
			// parameter below.
			dtValue.Columns.Add("Value", typeof(string));
			foreach (var referenceNo in references)
			{
				dtValue.Rows.Add(referenceNo);
			}

			var db = CreateDatabase();
			using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetOrderTransactionIdsByReferences, true, CommandTimeout.Default))
			{
				SqlParameter parameter = new SqlParameter("@tvpOTReferences", dtValue);
				parameter.TypeName = "[LormeNix].[Generic_StringType]";
				parameter.SqlDbType = SqlDbType.Structured;
				dbCommand.Parameters.Add(parameter);

				using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
				{
					while (dataReader.Read())
					{
						transactionIds.Add(dataReader.GetInt64("Id"));
					}
				}
			}

			return transactionIds;
		}

		/// <summary>
		/// Touches the row with a self-assignment so that its RecordVersion changes, then returns
		/// the new value in the same batch.
		/// </summary>
		public SqlBinary UpdateTransactionTimestamp(Guid transactionId)
		{
			SqlBinary returnTimeStamp;

			Database db = CreateDatabase();
			using (DbCommand dbCommand = DACHelper.CreateCommand(db, UpdateOrderTransactionTimeStamp, false, CommandTimeout.Default))
			{
				DACHelper.AddCommandParameter(dbCommand, "@TransactionsId", DbType.Guid, transactionId);
				// The UPDATE yields no result set, so ExecuteScalar returns the RecordVersion from
				// the SELECT; if no row matches, the scalar is null and the result is a null
				// SqlBinary.
				returnTimeStamp = new SqlBinary(ExecuteScalar(db, dbCommand) as byte[]);
			}

			return returnTimeStamp;
		}

		/// <summary>
		/// Saves only the name of a shallow-loaded transaction, keyed by its Guid, and returns the
		/// RecordVersion the procedure reports; with no rows the default SqlBinary is returned.
		/// </summary>
		public SqlBinary UpdateShallowLoadedTransaction(OrderTransaction orderTransaction)
		{
			SqlBinary returnTimeStamp = default(SqlBinary);
			Database db = CreateDatabase();
			using (DbCommand dbCommand = DACHelper.CreateCommand(db, UpdateShallowLoadedOrderTransaction, true, CommandTimeout.Default))
			{
				DACHelper.AddCommandParameter(dbCommand, "@TransactionsId", DbType.Guid, orderTransaction.Id);
				DACHelper.AddCommandParameter(dbCommand, "@TransactionName", DbType.String, orderTransaction.Name);
				using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
				{
					// If several rows come back, the last RecordVersion read wins.
					while (dataReader.Read())
						returnTimeStamp = dataReader.GetTimeStamp("RecordVersion");
				}
			}

			return returnTimeStamp;
		}

		/// <summary>
		/// Method to get the OT timestamp
		/// </summary>
		/// <param name="transactionId"></param>
		/// <returns></returns>
		public SqlBinary GetTransactionTimestamp(Guid transactionId)
		{
			SqlBinary returnTimeStamp;

			Database db = CreateDatabase();
			using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetOrderTransactionTimestamp, false, CommandTimeout.Default))
			{
				DACHelper.AddCommandParameter(dbCommand, "@TransactionsId", DbType.Guid, transactionId);
				returnTimeStamp = new SqlBinary(ExecuteScalar(db, dbCommand) as byte[]);
			}

			return returnTimeStamp;
		}

		/// <summary>
		/// Loads one full transaction by database id and returns null when the procedure finds
		/// none.
		/// </summary>
		public OrderTransaction GetTransaction(long transactionDatabaseId)
		{
			OrderTransaction Transaction = null;
			Database db = CreateDatabase();
			// string.Format with no arguments gives the name back unchanged, since it holds no
			// braces.
			using (DbCommand dbCommand = DACHelper.CreateCommand(db, string.Format(GetOrderTransactionStoredProcedure), true, CommandTimeout.Default))
			{
				DACHelper.AddCommandParameter(dbCommand, "@Transactions_ID", DbType.Int64, transactionDatabaseId);
				using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
				{
					// CreateEntity moves the reader on to the scheme result set and reads it to
					// its end, so this loop runs at most once and the entity comes from the first
					// row.
					while (dataReader.Read())
					{
						Transaction = this.CreateEntity(dataReader);
					}
				}
			}

			return Transaction;
		}

		/// <summary>
		/// Get the component items by truss library and transaction id
		/// </summary>
		/// <param name="libraryName"></param>
		/// <param name="transactionsId"></param>
		/// <returns></returns>
		public List<long> GetComponentItemIdsByLibraryAndTransactionId(string libraryName, long transactionsId)
		{
			var list = new List<long>();
			Database db = CreateDatabase();
			using (DbCommand dbCommand = DACHelper.CreateCommand(db, string.Format(GetComponentItemsByTrussLibraryAndTransactionId), true, CommandTimeout.Default))
			{
				DACHelper.AddCommandParameter(dbCommand, "@TrussLibrary", DbType.String, libraryName);
				DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, transactionsId);
				using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
				{
					while (dataReader.Read())
					{
						list.Add(dataReader.GetInt64("ComponentItems_Id"));
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Returns the procedure's single total for the given block configuration and company
		/// profile block details; a DBNull total, for example when no transactions match, becomes
		/// zero.
		/// </summary>
		public decimal GetTotalNetDueAmountForCustomer(Guid statusConfigurationBlocksId, Guid companyProfileBlockDetailsId)
		{
			try
			{
				var db = CreateDatabase();

				using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetTransactionsTotalNetDueAmountForCustomerSql, true, CommandTimeout.Default))
				{
					DACHelper.AddCommandParameter(dbCommand, "@ConfigurationBlocksId", DbType.Guid, statusConfigurationBlocksId);
					DACHelper.AddCommandParameter(dbCommand, "@CompanyProfileBlockDetailsId", DbType.Guid, companyProfileBlockDetailsId);

					var result = ExecuteScalar(db, dbCommand);

					if (result is DBNull)
					{
						return decimal.Zero;
					}

					// Any other non-decimal scalar makes this unboxing cast throw
					// InvalidCastException, which is then handled and rethrown below.
					return (decimal)result;
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}
		}

		/// <summary>
		/// Maps structure database ids to the Guid and database id of their owning transactions,
		/// one pair per row returned.
		/// </summary>
		public IEnumerable<KeyValuePair<Guid, long>> GetOrderTransactionIdsByStructureDbIds(IEnumerable<long> structureIds)
		{
			List<KeyValuePair<Guid, long>> result = new List<KeyValuePair<Guid, long>>();

			// A null or empty input returns the empty list without opening a connection; note that
			// Any enumerates the sequence once and building the table enumerates it again.
			if (structureIds == null || !structureIds.Any())
			{
				return result;
			}

			Database db = CreateDatabase();

			using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetTransactionIdsByStructuresIdsSql, true, CommandTimeout.Default))
			{
				using (DataTable structureIdList = DACHelper.CreateDataTableForIdList(structureIds, "ID"))
				{
					SqlParameter parameter = new SqlParameter("@tvpStructureIds", structureIdList);
					parameter.TypeName = "[LormeNix].[Generic_BigintType]";
					parameter.SqlDbType = SqlDbType.Structured;
					dbCommand.Parameters.Add(parameter);

					using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
					{
						while (dataReader.Read())
						{
							result.Add(new KeyValuePair<Guid, long>(dataReader.GetGuid(IdColumn), dataReader.GetInt64("Transactions_ID")));
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Asks the purge procedure to update one transaction and returns its boolean answer.
		/// </summary>
		public bool UpdateForPurge(long transactionDatabaseId)
		{
			try
			{
				var db = CreateDatabase();

				using (DbCommand dbCommand = DACHelper.CreateCommand(db, UpdateTransactionsForPurgeSql, true, CommandTimeout.Default))
				{
					DACHelper.AddCommandParameter(dbCommand, "@Transactions_ID", DbType.Int64, transactionDatabaseId);

					var result = ExecuteScalar(db, dbCommand);

					// Only a boolean scalar is taken as the answer; null, DBNull or any other type
					// gives false.
					if (result is bool b)
					{
						return b;
					}

					return false;
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				throw;
			}
		}

		#endregion
	}
}
