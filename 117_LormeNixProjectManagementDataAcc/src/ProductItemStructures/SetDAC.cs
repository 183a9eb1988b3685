/*
 * Reads and writes hierarchical sets of product items through stored procedures, passing whole
 * batches of sets to SQL Server as table-valued parameters built from one shared row layout. Reads
 * turn each result row into a Set or one of its subtypes, chosen by the row's selection-list type
 * id, then link children to parents by database id. Inserts send the batch and copy the
 * server-assigned database id, record version and parent id back onto the matching in-memory sets.
 * Updates and deletes go through the base bulk-change path, which relies on the parameter-filling
 * overrides here. Deletes expand each set into its whole subset tree first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
	/// <summary>
	/// Only the array-based insert and update paths and the long-id lookup are supported here; the
	/// single-entity and Guid-based fill overrides throw.
	/// </summary>
	public sealed class SetDAC : RootEntitySPDAC<Set>, IChildrenOfMasterContainerDAC, IEntityCreator, ISaveBulkChangesDAC<Set>
	{
		/// <summary>
		/// Gets or sets the delete stored procedure name.
		/// </summary>
		/// <value>
		/// The delete stored procedure name.
		/// </value>
		protected override string DeleteStoredProcedureName => DeleteStoredProcedureSql;

		#region Constants

		/// <summary>
		/// Unlike the other names this is a full EXEC batch with a parameter placeholder, so
		/// callers that use it must run it as text.
		/// </summary>
		private const string GetSetStoredProc = "EXEC [LormeNix].[Get_Set] @Transactions_Id";
		private const string GET_SetByIdSql = @"[LormeNix].[Get_SetById]";
		private const string InsertStoredProc = @"[LormeNix].[Insert_Set]";
		private const string UpdateStoredProc = @"[LormeNix].[Update_Set]";
		private const string DeleteStoredProcedureSql = @"[LormeNix].[Del_Sets]";
		private const string CheckNameUniqueSql = @"[LormeNix].[Check_IsSetNameUnique]";
		private const string GetPackageTypesSql = "[LormeNix].[Get_PackageTypeIds]";
		/// <summary>
		/// Collects each set/item pair whose item belongs to a different transaction than its
		/// structure, and seeds a recursive CTE with the matching sets that have no parent. It
		/// gathers the distinct (SetsId, Sets_Id) pairs into the Guid/bigint table type and passes
		/// them to the same delete procedure used by DeleteStoredProcedureName.
		/// </summary>
		private const string FixDuplicateSetsSql = "\r\n         DECLARE @TempSetItems TABLE (Setsid Bigint,Itemsid Bigint, StrTransactionsId bigint, ItemTransactionsId bigint)\r\n         DECLARE @SetsIDtvp [LormeNix].[Generic_GuidBigintType]\r\n\r\n         INSERT INTO @TempSetItems\r\n         SELECT I.Sets_Id, I.Items_Id, S.Transactions_Id, i.Transactions_Id\r\n         FROM BusinessMgmt.Transactions AS T\r\n         INNER JOIN BusinessMgmt.Structures AS S ON T.Transactions_Id = S.Transactions_Id\r\n         INNER JOIN BusinessMgmt.Items AS I ON S.Structures_Id = I.Structures_Id\r\n         WHERE S.Transactions_Id <> I.Transactions_Id\r\n\r\n         --Added code for picking up the tree\r\n         ;WITH SetsTree AS (\r\n         SELECT S.Sets_Id\r\n         FROM [BusinessMgmt].[Sets] S\r\n         INNER JOIN @TempSetItems  Temp ON S.Sets_Id= Temp.Setsid\r\n         WHERE S.ParentSets_Id IS NULL\r\n         UNION ALL\r\n         SELECT S.Sets_Id\r\n         FROM [BusinessMgmt].[Sets] S\r\n         INNER JOIN SetsTree  Temp ON S.ParentSets_Id= Temp.Sets_Id\r\n         WHERE S.ParentSets_Id IS NULL)\r\n\r\n         INSERT INTO @SetsIDtvp\r\n         SELECT DISTINCT\r\n         S.SetsId,\r\n         S.Sets_Id\r\n         FROM BusinessMgmt.[Sets] S\r\n         INNER JOIN SetsTree Temp ON S.Sets_Id = Temp.Sets_Id\r\n\r\n         EXECUTE [LormeNix].[Del_Sets]\r\n         @SetsIDtvp = @SetsIDtvp";

		#endregion

		#region BaseEntityDAC abstract methods implementations

		/// <summary>
		/// Gets the entity query statement.
		/// </summary>
		/// <returns></returns>
		protected override string GetEntityQueryStatement()
		{
			// Names the stored procedure that FillEntityQueryCommandParams(long) feeds with
			// @Sets_ID.
			return string.Concat(GET_SetByIdSql);
		}

		/// <summary>
		/// Gets the ids entity query statement.
		/// </summary>
		/// <param name="parentType">Type of the parent.</param>
		/// <returns></returns>
		protected override string GetIdsQueryStatement(Type parentType)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Gets the update statement.
		/// </summary>
		/// <returns></returns>
		protected override string GetUpdateStatement()
		{
			return string.Concat(UpdateStoredProc);
		}

		/// <summary>
		/// Gets the insert statement.
		/// </summary>
		/// <returns></returns>
		protected override string GetInsertStatement()
		{
			return string.Concat(InsertStoredProc);
		}

		/// <summary>
		/// Gets the name of the id column name.
		/// </summary>
		/// <returns></returns>
		protected override string GetIdColumnName()
		{
			// Must match the Guid key column name that CreateDataTable and CreateEntity use.
			return "SetsID";
		}

		#endregion

		/// <summary>
		/// FillEntityQueryCommandParams for guid for Set throws NotImplementedException
		/// </summary>
		/// <param name="db"></param>
		/// <param name="dbCommand"></param>
		/// <param name="id"></param>
		protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// FillEntityQueryCommandParams for long databaseId for Set
		/// </summary>
		/// <param name="db"></param>
		/// <param name="dbCommand"></param>
		/// <param name="databaseId"></param>
		protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, long databaseId)
		{
			// The entity lookup by database id is the only single-entity read this class supports.
			DACHelper.AddCommandParameter(dbCommand, "@Sets_ID", DbType.Int64, databaseId);
		}

		/// <summary>
		/// Function not implemented
		/// </summary>
		/// <param name="db"></param>
		/// <param name="dbCommand"></param>
		/// <param name="parentType"></param>
		/// <param name="parentId"></param>
		protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Insert not implemented for set dac
		/// </summary>
		/// <param name="db"></param>
		/// <param name="dbCommand"></param>
		/// <param name="entity"></param>
		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Set entity)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Update not implemented for set
		/// </summary>
		/// <param name="db"></param>
		/// <param name="dbCommand"></param>
		/// <param name="entity"></param>
		protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Set entity)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Fills the delete stored procedure parameters.
		/// </summary>
		/// <param name="db">The db.</param>
		/// <param name="dbCommand">The database command.</param>
		/// <param name="entities">The entities.</param>
		protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Set[] entities)
		{
			// The delete procedure receives every set in each tree, so a caller passing only root
			// sets still gets their descendants deleted.
			List<Set> allSets = new List<Set>();
			Array.ForEach(entities, x => AddSubsets(x, allSets));

			// Each set needs a DatabaseId, so unsaved sets make .Value throw an
			// InvalidOperationException.
			var dataTableIdDbId = DACHelper.CreateDataTableForIdDbIdList(allSets.Select(e => new KeyValuePair<Guid, long>(e.Id, e.DatabaseId.Value)).ToArray());
			// The parameter name and Structured type must match the table-valued parameter
			// declared by the delete procedure.
			var parameterSets = new SqlParameter("@SetsIDtvp", dataTableIdDbId);
			parameterSets.SqlDbType = SqlDbType.Structured;
			dbCommand.Parameters.Add(parameterSets);
		}

		/// <summary>
		/// Adds the set before recursing, so parents always come before their children. For A with
		/// subsets B (holding D) and C, the list becomes A, B, D, C.
		/// </summary>
		private void AddSubsets(Set set, List<Set> allSets)
		{
			allSets.Add(set);
			foreach (var subset in set.SubSets)
				AddSubsets(subset, allSets);
		}

		/// <summary>
		/// Fills the insert command with additional parameters of entities
		/// </summary>
		/// <param name="db"></param>
		/// <param name="dbCommand"></param>
		/// <param name="entities"></param>
		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Set[] entities)
		{
			// Insert and update share this table layout and parameter name, so both procedures
			// must declare @tvpSet with the same table type.
			DataTable tblSet = CreateDataTable(entities);
			var parameterSets = new SqlParameter("@tvpSet", tblSet);
			parameterSets.SqlDbType = SqlDbType.Structured;
			dbCommand.Parameters.Add(parameterSets);
		}

		/// <summary>
		/// Fill Parameters for Update
		/// </summary>
		/// <param name="db"></param>
		/// <param name="dbCommand"></param>
		/// <param name="entities"></param>
		protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Set[] entities)
		{
			// Updates send the same table-valued parameter as inserts; the stored procedure alone
			// decides what is changed.
			FillInsertCommandParams(ref db, ref dbCommand, entities);
		}

		/// <summary>
		/// Rows are added by position, so the column order here must match both the order of values
		/// in Rows.Add below and the order in the server-side table type.
		/// </summary>
		private DataTable CreateDataTable(Set[] entities)
		{
			//- Start Temptable
			DataTable tblSet = new DataTable();
			// Holds the client Guid, while Sets_ID holds the database-assigned bigint. Both
			// identify the same set.
			tblSet.Columns.Add("SetsID", typeof(Guid));
			tblSet.Columns.Add("Sets_ID", typeof(long));
			tblSet.Columns.Add("SetName", typeof(string));
			tblSet.Columns.Add("SystemSelectionListsID", typeof(Guid));
			tblSet.Columns.Add("Description", typeof(string));
			tblSet.Columns.Add("Note", typeof(string));
			tblSet.Columns.Add("Structures_ID", typeof(long));
			tblSet.Columns.Add("ParentSets_ID", typeof(long));
			tblSet.Columns.Add("ParentSetsID", typeof(Guid));
			tblSet.Columns.Add("FolderPath", typeof(string));
			tblSet.Columns.Add("Transactions_ID", typeof(long));
			tblSet.Columns.Add("RecordVersion", typeof(SqlBinary));
			tblSet.Columns.Add("CreatedTime", typeof(long));
			var newColumn = new DataColumn("DatumHeight", typeof(double))
			{
				AllowDBNull = true
			};
			tblSet.Columns.Add(newColumn);
			tblSet.Columns.Add("AccumulationSchemesId", typeof(Guid));

			foreach (var set in entities)
			{
				// FolderPath is always sent as an empty string. AccumulationSchemesId is null for
				// any set that is not an AggregateSet.
				tblSet.Rows.Add(set.Id,
					set.DatabaseId,
					set.Name,
					set.SetTypeId,
					set.Description,
					set.Note,
					set.StructureDbId,
					set.SetParentDbId,
					set.SetParentId,
					string.Empty,
					set.OrderTransactionDbId,
					set.TimeStamp,
					set.CreatedTime,
					set.DatumHeight,
					(set as AggregateSet)?.AccumulationSchemesId);
			}
			return tblSet;
		}

		/// <summary>
		/// Creates the entity
		/// </summary>
		/// <param name="dataReader"></param>
		/// <returns></returns>
		protected override Set CreateEntity(TypedDataReader dataReader)
		{
			// Every column is read up front, so each one must be present in every procedure whose
			// rows come through here.
			var description = dataReader.GetString("Description");
			var note = dataReader.GetString("Note");
			long? setParentDbId = dataReader.GetNullableInt64("ParentSets_ID");
			var setName = dataReader.GetString("SetName");
			var setsId = dataReader.GetGuid("SetsID");
			var structureId = dataReader.GetGuid("StructuresID");
			var setTypeID = dataReader.GetGuid("SystemSelectionListsID");
			var timestamp = dataReader.GetTimeStamp("RecordVersion");
			// Guid keys and their bigint database ids are read as separate columns and both are
			// passed to the constructors.
			var transactionId = dataReader.GetGuid("TransactionsID");
			double? datumHeight = dataReader.GetNullableDouble("DatumHeight");
			var createdtime = dataReader.GetInt64("CreatedTime");

			var setDBId = dataReader.GetInt64("Sets_ID");
			var structureDBId = dataReader.GetInt64("Structures_ID");
			var transactionDBId = dataReader.GetInt64("Transactions_ID");

			var accumulationSchemesId = dataReader.GetNullableGuid("AccumulationSchemesId");
			// The order of checks decides the type. Aggregate and Accumulated ids win first, then
			// package types, then the three BOM ids, and anything else becomes a plain Set.
			if (setTypeID == SystemSelectionListItemIds.Aggregate || setTypeID == SystemSelectionListItemIds.Accumulated)
			{
				return new AggregateSet(description, note, setParentDbId, setName, setsId, structureId, timestamp, transactionId, datumHeight, createdtime, setDBId, structureDBId, transactionDBId, setTypeID, accumulationSchemesId);
			}
			// GetPackageTypeIds queries the database each time, so every row that is not an
			// aggregate set costs an extra round trip.
			if (GetPackageTypeIds().Any(x => x == setTypeID))
			{
				return new Package(description, note, setParentDbId, setName, setsId, structureId, setTypeID, timestamp, transactionId, datumHeight, createdtime, setDBId, structureDBId, transactionDBId);
			}

			if (setTypeID == SystemSelectionListItemIds.BOM_ShoppingCart)
			{
				return new BOMShoppingCart(description,
										note,
										setParentDbId,
										setName,
										setsId,
										structureId,
										timestamp,
										transactionId,
										datumHeight,
										createdtime,
										setDBId,
										structureDBId,
										transactionDBId,
										setTypeID);
			}
			if (setTypeID == SystemSelectionListItemIds.BOM_ShoppingCartGroup)
			{
				return new BOMShoppingCartGroup(description,
										note,
										setParentDbId,
										setName,
										setsId,
										structureId,
										timestamp,
										transactionId,
										datumHeight,
										createdtime,
										setDBId,
										structureDBId,
										transactionDBId,
										setTypeID);
			}
			if (setTypeID == SystemSelectionListItemIds.BOM_MaterialGroup)
			{
				return new BOMMaterialGroup(description,
										note,
										setParentDbId,
										setName,
										setsId,
										structureId,
										timestamp,
										transactionId,
										datumHeight,
										createdtime,
										setDBId,
										structureDBId,
										transactionDBId,
										setTypeID);
			}

			// The fallback for any type id not matched above, so an unknown type still loads as a
			// plain Set.
			return new Set(description, note, setParentDbId, setName, setsId, structureId, setTypeID, timestamp, transactionId, datumHeight, createdtime, setDBId, structureDBId, transactionDBId);
		}

		/// <summary>
		/// Creates the entities
		/// </summary>
		/// <param name="dataReader"></param>
		/// <returns></returns>
		public override IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader)
		{
			// All rows are read before any parent is linked, because a child row can come before
			// its parent row.
			List<Set> list = new List<Set>();

			while (dataReader.Read())
			{
				list.Add(CreateEntity(dataReader));
			}

			foreach (Set set in list)
			{
				if (set.SetParentDbId.HasValue)
				{
					// SingleOrDefault throws if two loaded sets share a database id.
					Set parent = list.SingleOrDefault(s => s.DatabaseId == set.SetParentDbId);
					if (parent == null)
					{
						// A parent outside this result set is loaded on its own by database id,
						// unlike GetShallowLoadedSetsForTransaction, which leaves such sets
						// unlinked.
						parent = Get(Guid.Empty, set.SetParentDbId);
					}
					set.SetParentId = parent.Id;
				}
			}

			// Returns an array snapshot, so callers cannot add to the internal list.
			return list.ToArray();
		}

		/// <summary>
		/// Sends the whole batch in one call. The procedure returns a count, and zero means no name
		/// clashes, so the method returns true.
		/// </summary>
		public bool IsNameUnique(Set[] sets)
		{
			var db = CreateDatabase();

			using (var dbCommand = DACHelper.CreateCommand(db, CheckNameUniqueSql, true))
			{
				DataTable tblSet = CreateDataTable(sets);
				var parameterSets = new SqlParameter("@tvpSet", tblSet);
				parameterSets.SqlDbType = SqlDbType.Structured;
				dbCommand.Parameters.Add(parameterSets);

				// The scalar is cast straight to int, so the procedure must return an int value.
				int result = (int)ExecuteScalar(db, dbCommand);
				return result == 0;
			}
		}

		/// <summary>
		/// Loads every set of one transaction without going back to the database for parents. Sets
		/// whose parent is not in the same transaction keep their SetParentId unchanged.
		/// </summary>
		public List<Set> GetShallowLoadedSetsForTransaction(long transactionDbId)
		{
			var result = new List<Set>();
			try
			{
				var db = CreateDatabase();
				using (var dbCommand = DACHelper.CreateCommand(db, GetSetStoredProc, true))
				{
					// Set after the command is created because GetSetStoredProc is an EXEC
					// statement rather than a bare procedure name.
					dbCommand.CommandType = CommandType.Text;
					DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, transactionDbId);
					using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand)))
					{
						while (dataReader.Read())
						{
							var set = CreateEntity(dataReader);
							result.Add(set);
						}
					}

					// Assign parent
					foreach (var set in result)
					{
						if (set.SetParentDbId.HasValue)
						{
							// Parents are found by database id among the sets already loaded here.
							// No extra query is made.
							var parent = result.SingleOrDefault(s => s.DatabaseId == set.SetParentDbId);
							if (parent != null)
							{
								set.SetParentId = parent.Id;
							}
						}
					}
				}
				return result;
			}
			catch (Exception exception)
			{
				// The exception is logged or handled centrally, then rethrown unchanged so callers
				// still see the original error.
				ExceptionHelper.Instance.ProcessException(exception);
				throw;
			}
		}

		/// <summary>
		/// The type is only checked for null; every master container type gets the same EXEC text.
		/// </summary>
		public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
		{
			if (masterContainerType == null)
			{
				throw new ArgumentNullException("Master container type can't be null!");
			}
			return GetSetStoredProc;
		}

		/// <summary>
		/// Perform the Insert in the database and update the recordVersion
		/// </summary>
		/// <param name="entities"></param>
		/// <param name="entityParentInfoCollection"></param>
		public void Insert(Set[] entities, EntityParentInfo[] entityParentInfoCollection)
		{
			DbCommand dbCommand = null;
			// The SQL is resolved before the try block so the catch block can include it in the
			// wrapped exception.
			string sqlToExecute = GetInsertStatement(entities);
			try
			{
				// Verify if parameters are valid
				if (string.IsNullOrEmpty(sqlToExecute))
				{
					// A null or empty statement means nothing is executed and the sets stay
					// unchanged.
					return;
				}

				var db = CreateDatabase();

				dbCommand = DACHelper.CreateCommand(db, sqlToExecute, true);

				// This four-argument overload also receives the parent info, unlike the
				// three-argument one defined above.
				FillInsertCommandParams(ref db, ref dbCommand, entities, entityParentInfoCollection);

				var timestamp = SqlBinary.Null;
				// Lets returned rows be matched to input sets by Guid. Duplicate Ids in the input
				// make ToDictionary throw, and that error is wrapped like any failure below.
				var setDictionary = entities.ToDictionary(set => set.Id);
				using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand)))
				{
					while (dataReader.Read())
					{
						timestamp = dataReader.GetTimeStamp("RecordVersion");
						// Rows with a null record version are skipped and leave their set
						// untouched.
						if (!timestamp.IsNull)
						{
							var id = dataReader.GetGuid("SetsId");
							// Rows for Guids that were not in the input, such as parent rows, are
							// ignored.
							if (setDictionary.TryGetValue(id, out var set))
							{
								//This is necessary to prevent parent updated TS to be returned, since only children entities are returned
								set.TimeStamp = timestamp;
								// Server-assigned keys are copied back so later updates and
								// deletes can use DatabaseId.
								set.DatabaseId = dataReader.GetInt64("Sets_ID");
								set.SetParentDbId = dataReader.GetNullableInt64("ParentSets_ID");
							}
						}
					}
				}

			}
			catch (Exception e)
			{
				ExceptionHelper.Instance.ProcessException(e);

				// Every failure, including one from building the parameters, reaches callers as
				// DACTransactionException carrying the class name and SQL text.
				throw new DACTransactionException(GetType().Name, sqlToExecute, e.Message, e);
			}
			finally
			{
				// The command is disposed by hand because it is created inside the try block and
				// must also be released when the reader throws.
				dbCommand?.Dispose();
			}
		}

		/// <summary>
		/// Update entities
		/// </summary>
		/// <param name="entities"></param>
		/// <param name="conflictingEntities"></param>
		/// <returns></returns>
		public bool Update(Set[] entities, out IList<Set> conflictingEntities)
		{
			// Conflict detection and the conflicting list come from the base bulk update, which
			// uses the update overrides above.
			return UpdateBulkChanges(entities, out conflictingEntities);
		}

		/// <summary>
		/// Delete entities
		/// </summary>
		/// <param name="entities"></param>
		/// <returns></returns>
		public new bool Delete(Set[] entities)
		{
			// Hides the base Delete so callers holding this type go through the bulk delete path,
			// which expands subsets in FillDeleteStoredProcedureParameters.
			return DeleteBulkChanges(entities);
		}

		public new IEnumerable<Guid> GetPackageTypeIds()
		{
			var db = CreateDatabase();
			List<Guid> values = new List<Guid>();

			using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetPackageTypesSql, true))
			{
				using (TypedDataReader dataReader = new TypedDataReader(this.ExecuteReader(db, dbCommand)))
				{
					while (dataReader.Read())
					{
						// The type ids come from this column, and the returned list is compared by
						// value in CreateEntity.
						var value = dataReader.GetGuid("ApplicationSelectionListsId");
						values.Add(value);
					}
				}
			}

			return values;
		}

		/// <summary>
		/// Takes no parameters and works across all transactions the batch matches; its deletions
		/// go through the same delete procedure as Delete.
		/// </summary>
		public void DeleteDuplicateSetsForUpdate()
		{
			try
			{
				var db = CreateDatabase();
				// Passes false where the other commands pass true, because this command is a
				// multi-statement SQL batch and not a procedure name.
				using (var dbCommand = DACHelper.CreateCommand(db, FixDuplicateSetsSql, false))
				{
					ExecuteNonQuery(db, dbCommand);
				}
			}
			catch (Exception exception)
			{
				ExceptionHelper.Instance.ProcessException(exception);
				throw;
			}
		}
	}
}
