/*
 * Loads and stores the sort order of entries in a project tree by calling stored procedures.
 * GetSortInfoForProject runs one procedure that returns several result sets, and the static reader
 * helpers read them in a fixed order, each adding entries to one shared list.
 * GetSortInfoForChildrenOfEntity picks a narrower procedure from the parent and child types and
 * feeds its results to the same helpers. SaveSortInfo and DeleteSortInfo turn a list into a
 * four-column DataTable and send it as a table-valued parameter. Every database call goes through
 * the IDataContext given to the constructor, and each internal method passes any exception to
 * ExceptionHelper before rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Sorting;

namespace LormeNix.ProjectManagement.DataAccess.Sorting
{
    /// <summary>
    /// Turns database rows into SortInfo entries for the project tree, and writes such entries
    /// back. Instances hold only the data context, so one instance can serve many calls.
    /// </summary>
    public class SortInfoDAC
    {
        #region Constructors

        /// <summary>
        /// The context is checked here once, so the other methods can use _context without a null
        /// check of their own.
        /// </summary>
        public SortInfoDAC(IDataContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            _context = context;
        }

        #endregion

        #region DAC functions

        /// <summary>
        /// Builds the full sort list for one project from a single procedure call. The result sets
        /// are read strictly in order: order transactions, then structures, then (only when
        /// includeItemsAndSets is true) sets and the three item sets, then structure groups,
        /// banding packs and transaction groups. So the procedure must return nine sets when items
        /// and sets are included and five when they are not. Entries are added in that same order,
        /// so the list is grouped by kind and not sorted by SortOrder.
        /// </summary>
        internal IEnumerable<SortInfo> GetSortInfoForProject(long projectDbId, bool includeItemsAndSets)
        {
            var sortInfoData = new List<SortInfo>();

            try
            {
                string storedProc = includeItemsAndSets ? GetSortInfoForProjectStoredProcSql : GetSortInfoForProjectWithoutItemsAndSetsStoredProcSql;

                // The lambda is how the project id reaches the command: the helper calls it with
                // the command before running it. The using block keeps the reader open across all
                // the result sets and disposes it only after the last one has been read.
                using (TypedDataReader typedReader = new TypedDataReader(DACHelper.ExecuteStoredProcedureWithOutput(_context,
                                                                                                              storedProc,
                                                                                                              (Database db, DbCommand cmd) =>
                                                                                                                  {
                                                                                                                      DACHelper.AddCommandParameter(cmd, "@Projects_Id", DbType.Int64, projectDbId);
                                                                                                                  }), false))
                {
                    // Each reader helper consumes rows only until its current result set ends. It
                    // does not advance to the next set, so the caller calls NextResult between
                    // helpers.
                    CreateOrderTransactionsSortInfoData(sortInfoData, typedReader);
                    // Moves from the order transaction set to the structure set. If this step were
                    // dropped, the structure helper would start on a set whose rows are used up
                    // and would add nothing, and every later helper would be one set behind.
                    typedReader.NextResult();

                    CreateStructuresSortInfoData(sortInfoData, typedReader);

                    // Sets and items are read only in this branch. With the flag false, the reader
                    // goes straight from structures to structure groups.
                    if (includeItemsAndSets)
                    {
                        typedReader.NextResult();

                        CreateSetsSortInfoData(sortInfoData, typedReader);
                        typedReader.NextResult();

                        // This helper reads three result sets (items, individual items, services)
                        // and advances between them on its own. After it returns, the reader is on
                        // the services set.
                        CreateItemsSortInfoData(sortInfoData, typedReader);
                    }

                    // Advances past the last set read above: past services when items were
                    // included, past structures when they were not. In both cases the reader then
                    // lands on structure groups.
                    typedReader.NextResult();

                    CreateStructureGroupsSortInfoData(sortInfoData, typedReader);
                    typedReader.NextResult();

                    CreateBandingPacksSortInfoData(sortInfoData, typedReader);
                    typedReader.NextResult();

                    // Transaction groups come last. No NextResult follows, so any further sets the
                    // procedure returns are never read.
                    CreateTransactionGroupsSortInfoData(sortInfoData, typedReader);
                }
            }
            catch (Exception ex)
            {
                // The exception goes to the shared handler, and `throw;` then rethrows the same
                // exception with its original stack trace, so callers still see the failure.
                // Entries already added to sortInfoData are dropped because the list is never
                // returned.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return sortInfoData;
        }

        /// <summary>
        /// Returns only the sort entries for the direct children of one parent entity, limited to
        /// one kind of child. Any pair of entityType and childType that no branch handles gives an
        /// empty list, not an error. entityId is the database id of the parent and is passed on as
        /// the procedure parameter.
        /// </summary>
        internal IEnumerable<SortInfo> GetSortInfoForChildrenOfEntity(long entityId, Type entityType, Type childType, bool includeItemsAndSets)
        {
            var sortInfoData = new List<SortInfo>();

            try
            {
                // These are exact Type comparisons, so a subclass of Project, OrderTransaction,
                // Structure or Set does not match any branch and yields an empty list. Only the
                // Item checks further down use IsAssignableFrom.
                if (entityType == typeof(Project))
                {
                    CreateSortInfoDataForChildrenOfProject(sortInfoData, entityId, childType);
                }
                else if (entityType == typeof(OrderTransaction))
                {
                    CreateSortInfoDataForChildrenOfOrderTransaction(sortInfoData, entityId, childType);
                }
                else if (entityType == typeof(Structure))
                {
                    // includeItemsAndSets is passed on because a structure has both children that
                    // need the flag (sets, items) and children that do not (groups, banding
                    // packs).
                    CreateSortInfoDataForChildrenOfStructure(sortInfoData, entityId, childType, includeItemsAndSets);
                }
                else if (includeItemsAndSets && entityType == typeof(Set))
                {
                    CreateSortInfoDataForChildrenOfSet(sortInfoData, entityId, childType);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return sortInfoData;
        }

        /// <summary>
        /// Sends every entry in sortInfoList to the save procedure in one call, as rows of a
        /// table-valued parameter. Only the project id, owner id, sort order and owner type of each
        /// entry are sent; other fields are not written. An empty list still runs the procedure,
        /// with a table that has no rows.
        /// </summary>
        internal void SaveSortInfo(IEnumerable<SortInfo> sortInfoList)
        {
            try
            {
                Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
                // The command is disposed when the using block ends. The true argument is passed
                // unchanged to DACHelper.CreateCommand.
                using (DbCommand command = DACHelper.CreateCommand(database, SaveSortInfoStoredProcSql, true))
                {
                    DataTable sortInfoDataTable = CreateSortInfoDataTable(sortInfoList);
                    // The parameter name @TreeSortList has to match the procedure's parameter
                    // name. SqlDbType.Structured is what makes SqlClient send the DataTable as a
                    // table-valued parameter rather than as a single value.
                    var sortInfo = new SqlParameter("@TreeSortList", sortInfoDataTable);
                    sortInfo.SqlDbType = SqlDbType.Structured;
                    command.Parameters.Add(sortInfo);
                    DACHelper.ExecuteNonQuery(_context, database, command);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Works like SaveSortInfo and sends the same four-column table. Only the procedure
        /// differs, so both methods depend on CreateSortInfoDataTable matching what both procedures
        /// expect.
        /// </summary>
        internal void DeleteSortInfo(IEnumerable<SortInfo> sortInfoList)
        {
            try
            {
                Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
                using (DbCommand command = DACHelper.CreateCommand(database, DeleteSortInfoStoredProcSql, true))
                {
                    // The same table shape is used as for saving. A change to the column list
                    // affects both save and delete.
                    DataTable sortInfoDataTable = CreateSortInfoDataTable(sortInfoList);
                    var sortInfo = new SqlParameter("@TreeSortList", sortInfoDataTable);
                    sortInfo.SqlDbType = SqlDbType.Structured;
                    command.Parameters.Add(sortInfo);
                    DACHelper.ExecuteNonQuery(_context, database, command);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        #endregion

        #region Private helper functions

        #region Deserialization

        /// <summary>
        /// Reads every row of the current result set as an order transaction entry and appends it,
        /// without advancing to the next set. Each column name must exist in the procedure's
        /// output, and the reader calls are typed, so a missing column or a different column type
        /// fails here and surfaces through the caller's catch.
        /// </summary>
        private static void CreateOrderTransactionsSortInfoData(List<SortInfo> sortInfoData, TypedDataReader dataReader)
        {
            while (dataReader.Read())
            {
                var sortInfo = new OrderTransactionSortInfo(dataReader.GetGuid("ProjectsID"),
                                                            dataReader.GetGuid("OwnerId"),
                                                            dataReader.GetInt32("SortOrder"),
                                                            dataReader.GetInt64("CreatedTime"),
                                                            dataReader.GetString("Reference"),
                                                            dataReader.GetInt64("Projects_ID"),
                                                            dataReader.GetInt64("Owner_Id"),
                                                            dataReader.GetEnum<SortOwnerType>("OwnerType"));
                sortInfoData.Add(sortInfo);
            }
        }

        /// <summary>
        /// Reads structure rows. The first constructor argument is not taken from the row: every
        /// structure entry gets Guid.Empty there, while the transaction's Guid and database id come
        /// from TransactionsID and Transactions_ID.
        /// </summary>
        private static void CreateStructuresSortInfoData(List<SortInfo> sortInfoData, TypedDataReader dataReader)
        {
            while (dataReader.Read())
            {
                var sortInfo = new StructureSortInfo(Guid.Empty, dataReader.GetGuid("TransactionsID"),
                                                     dataReader.GetGuid("OwnerId"),
                                                     dataReader.GetInt32("SortOrder"),
                                                     dataReader.GetInt64("CreatedTime"),
                                                     dataReader.GetString("Reference"),
                                                     dataReader.GetInt64("Projects_ID"),
                                                     dataReader.GetInt64("Transactions_ID"),
                                                     dataReader.GetInt64("Owner_Id"),
                                                     dataReader.GetEnum<SortOwnerType>("OwnerType"));
                sortInfoData.Add(sortInfo);
            }
        }

        /// <summary>
        /// Reads set rows. ParentSetsID may be null, for a set that sits directly under a
        /// structure, and it is read with the nullable reader. DatumHeight is also optional. The
        /// other values must be present in every row.
        /// </summary>
        private static void CreateSetsSortInfoData(List<SortInfo> sortInfoData, TypedDataReader dataReader)
        {
            while (dataReader.Read())
            {
                var sortInfo = new SetSortInfo(Guid.Empty, dataReader.GetGuid("StructuresID"),
                                               dataReader.GetNullableGuid("ParentSetsID"),
                                               dataReader.GetGuid("OwnerId"),
                                               dataReader.GetInt32("SortOrder"),
                                               dataReader.GetInt64("CreatedTime"),
                                               dataReader.GetString("SetName"),
                                               dataReader.GetGuid("ApplicationSelectionListsID"),
                                               dataReader.GetNullableDouble("DatumHeight"),
                                               dataReader.GetInt64("Projects_ID"),
                                               dataReader.GetInt64("Structures_ID"),
                                               dataReader.GetInt64("ParentSets_ID"),
                                               dataReader.GetInt64("Owner_Id"),
                                               dataReader.GetEnum<SortOwnerType>("OwnerType"));
                sortInfoData.Add(sortInfo);
            }
        }

        /// <summary>
        /// Reads three result sets in a row and calls NextResult between them itself: general
        /// items, then individual items, then services. A procedure used with this helper must
        /// return all three sets in that order, even when a set has no rows. When the method
        /// returns, the reader is positioned on the services set, and the caller must advance
        /// before reading anything else.
        /// </summary>
        private static void CreateItemsSortInfoData(List<SortInfo> sortInfoData, TypedDataReader dataReader)
        {
            while (dataReader.Read())
            {
                // The byte in ItemType is cast straight to the enum and is not checked. A value
                // that matches no named member falls to the default case, so it still produces a
                // plain ItemSortInfo and does not throw.
                var itemType = (ItemAndPieceType)dataReader.GetByte("ItemType");
                switch (itemType)
                {
                    // Both composite kinds use the same constructor. Unlike the other item rows,
                    // they also read Description and NameSuffix.
                    case ItemAndPieceType.CompositeMember:
                    case ItemAndPieceType.CustomCompositeMember:
                        // A variable declared in one switch section is in scope for the whole
                        // switch block in C#. So the later cases assign to sortInfo without
                        // declaring it again.
                        SortInfo sortInfo = new CompositeItemSortInfo(Guid.Empty, dataReader.GetGuid("StructuresID"),
                                                                      dataReader.GetNullableGuid("SetsID"),
                                                                      dataReader.GetGuid("OwnerId"),
                                                                      dataReader.GetInt32("SortOrder"),
                                                                      dataReader.GetInt64("CreatedTime"),
                                                                      dataReader.GetString("ItemName"),
                                                                      dataReader.GetString("Description"),
                                                                      dataReader.GetInt64("Projects_ID"),
                                                                      dataReader.GetInt64("Structures_ID"),
                                                                      dataReader.GetNullableInt64("Sets_ID"),
                                                                      dataReader.GetInt64("Owner_Id"),
                                                                      dataReader.GetEnum<SortOwnerType>("OwnerType"),
                                                                      dataReader.GetString("NameSuffix"));
                        sortInfoData.Add(sortInfo);
                        break;

                    // Component rows also carry an associated item, read as a nullable Guid and a
                    // nullable database id. This is the only item kind that fills those two
                    // constructor slots.
                    case ItemAndPieceType.Component:
                        sortInfo = new ComponentItemSortInfo(Guid.Empty, dataReader.GetGuid("StructuresID"),
                                                             dataReader.GetNullableGuid("SetsID"),
                                                             dataReader.GetNullableGuid("AssociatedItemsID"),
                                                             dataReader.GetGuid("OwnerId"),
                                                             dataReader.GetInt32("SortOrder"),
                                                             dataReader.GetInt64("CreatedTime"),
                                                             dataReader.GetString("ItemName"),
                                                             dataReader.GetInt64("Projects_ID"),
                                                             dataReader.GetInt64("Structures_ID"),
                                                             dataReader.GetNullableInt64("Sets_ID"),
                                                             dataReader.GetNullableInt64("AssociatedItems_ID"),
                                                             dataReader.GetInt64("Owner_Id"),
                                                             dataReader.GetEnum<SortOwnerType>("OwnerType"));
                        sortInfoData.Add(sortInfo);
                        break;

                    // Any other item type gets a plain ItemSortInfo. The two null arguments fill
                    // the associated item slots that the component case fills from the row.
                    default:
                        sortInfo = new ItemSortInfo(Guid.Empty, dataReader.GetGuid("StructuresID"),
                                                    dataReader.GetNullableGuid("SetsID"),
                                                    null,
                                                    dataReader.GetGuid("OwnerId"),
                                                    dataReader.GetEnum<SortOwnerType>("OwnerType"),
                                                    dataReader.GetInt32("SortOrder"),
                                                    dataReader.GetInt64("CreatedTime"),
                                                    dataReader.GetString("ItemName"),
                                                    dataReader.GetInt64("Projects_ID"),
                                                    dataReader.GetInt64("Structures_ID"),
                                                    dataReader.GetNullableInt64("Sets_ID"),
                                                    null,
                                                    dataReader.GetInt64("Owner_Id"));
                        sortInfoData.Add(sortInfo);
                        break;
                }
            }

            // Moves to the second set, individual items. If the previous set was the last one the
            // procedure returned, the loop below reads no rows.
            dataReader.NextResult();

            while (dataReader.Read())
            {
                // Individual items also read two optional measurements, ActualMeasurement and
                // StockLength, as nullable floats, along with Description and NameSuffix.
                var sortInfo = new IndividualItemSortInfo(Guid.Empty, dataReader.GetGuid("StructuresID"),
                                                          dataReader.GetNullableGuid("SetsID"),
                                                          dataReader.GetGuid("OwnerId"),
                                                          dataReader.GetInt32("SortOrder"),
                                                          dataReader.GetInt64("CreatedTime"),
                                                          dataReader.GetString("ItemName"),
                                                          dataReader.GetString("Description"),
                                                          dataReader.GetNullableFloat("ActualMeasurement"),
                                                          dataReader.GetInt64("Projects_ID"),
                                                          dataReader.GetInt64("Structures_ID"),
                                                          dataReader.GetNullableInt64("Sets_ID"),
                                                          dataReader.GetInt64("Owner_Id"),
                                                          dataReader.GetEnum<SortOwnerType>("OwnerType"),
                                                          dataReader.GetNullableFloat("StockLength"),
                                                          dataReader.GetString("NameSuffix"));
                sortInfoData.Add(sortInfo);
            }

            // The third set holds services. The service name fills the name slot, and Sets_ID is
            // read as an optional value, as in the two sets before it.
            dataReader.NextResult();

            while (dataReader.Read())
            {
                var sortInfo = new ItemSortInfo(Guid.Empty, dataReader.GetGuid("StructuresID"),
                                                dataReader.GetNullableGuid("SetsID"),
                                                null,
                                                dataReader.GetGuid("OwnerId"),
                                                dataReader.GetEnum<SortOwnerType>("OwnerType"),
                                                dataReader.GetInt32("SortOrder"),
                                                dataReader.GetInt64("CreatedTime"),
                                                dataReader.GetString("ServiceName"),
                                                dataReader.GetInt64("Projects_ID"),
                                                dataReader.GetInt64("Structures_ID"),
                                                dataReader.GetNullableInt64("Sets_ID"),
                                                null,
                                                dataReader.GetInt64("Owner_Id"));
                sortInfoData.Add(sortInfo);
            }
        }

        private static void CreateStructureGroupsSortInfoData(List<SortInfo> sortInfoData, TypedDataReader dataReader)
        {
            while (dataReader.Read())
            {
                var sortInfo = new GroupSortInfo(Guid.Empty, dataReader.GetGuid("StructuresID"),
                                                 dataReader.GetGuid("OwnerId"),
                                                 dataReader.GetEnum<SortOwnerType>("OwnerType"),
                                                 dataReader.GetInt32("SortOrder"),
                                                 dataReader.GetInt64("CreatedTime"),
                                                 dataReader.GetString("Reference"),
                                                 dataReader.GetInt64("Projects_Id"),
                                                 dataReader.GetInt64("Structures_Id"),
                                                 dataReader.GetInt64("Owner_Id"));
                sortInfoData.Add(sortInfo);
            }
        }

        /// <summary>
        /// Banding pack rows carry no OwnerType column here. Every entry gets
        /// SortOwnerType.BandingPack, and the parent comes from BandingPackOwnerId and
        /// BandingPackOwner_Id rather than from a structure column.
        /// </summary>
        private static void CreateBandingPacksSortInfoData(List<SortInfo> sortInfoData, TypedDataReader dataReader)
        {
            while (dataReader.Read())
            {
                var sortInfo = new GroupSortInfo(Guid.Empty, dataReader.GetGuid("BandingPackOwnerId"), 
                                                 dataReader.GetGuid("OwnerId"),
                                                 SortOwnerType.BandingPack, 
                                                 dataReader.GetInt32("SortOrder"),
                                                 dataReader.GetInt64("CreatedTime"),
                                                 dataReader.GetString("Reference"),
                                                 dataReader.GetInt64("Projects_ID"),
                                                 dataReader.GetInt64("BandingPackOwner_Id"),
                                                 dataReader.GetInt64("Owner_Id"));
                sortInfoData.Add(sortInfo);
            }
        }

        private static void CreateTransactionGroupsSortInfoData(List<SortInfo> sortInfoData, TypedDataReader dataReader)
        {
            while (dataReader.Read())
            {
                var sortInfo = new GroupSortInfo(Guid.Empty, dataReader.GetGuid("TransactionsID"),
                                                 dataReader.GetGuid("OwnerId"),
                                                 dataReader.GetEnum<SortOwnerType>("OwnerType"),
                                                 dataReader.GetInt32("SortOrder"),
                                                 dataReader.GetInt64("CreatedTime"),
                                                 dataReader.GetString("Reference"),
                                                 dataReader.GetInt64("Projects_ID"),
                                                 dataReader.GetInt64("Transactions_ID"),
                                                 dataReader.GetInt64("Owner_Id"));
                sortInfoData.Add(sortInfo);
            }
        }

        #endregion

        #region Get Children

        /// <summary>
        /// Only order transactions are handled as children of a project. For any other child type
        /// the list is left unchanged and no query runs.
        /// </summary>
        private void CreateSortInfoDataForChildrenOfProject(List<SortInfo> sortInfoData, long projectDbId, Type childType)
        {
            if (childType == typeof(OrderTransaction))
            {
                using (TypedDataReader typedReader = new TypedDataReader(DACHelper.ExecuteStoredProcedureWithOutput(_context,
                                                                                                              GetSortInfoForTransactionsStoredProcSql,
                                                                                                              (Database db, DbCommand cmd) =>
                                                                                                              {
                                                                                                                  DACHelper.AddCommandParameter(cmd, "@Projects_Id", DbType.Int64, projectDbId);
                                                                                                              }), false))
                {
                    // The transaction procedure returns a single result set, so the helper is
                    // called once and no NextResult is needed.
                    CreateOrderTransactionsSortInfoData(sortInfoData, typedReader);
                }
            }
        }

        private void CreateSortInfoDataForChildrenOfOrderTransaction(List<SortInfo> sortInfoData, long transactionDbId, Type childType)
        {
            if (childType == typeof(Structure))
            {
                using (TypedDataReader typedReader = new TypedDataReader(DACHelper.ExecuteStoredProcedureWithOutput(_context,
                                                                                                              GetSortInfoForStructuresStoredProcSql,
                                                                                                              (Database db, DbCommand cmd) =>
                                                                                                              {
                                                                                                                  DACHelper.AddCommandParameter(cmd, "@Transactions_Id", DbType.Int64, transactionDbId);
                                                                                                              }), false))
                {
                    CreateStructuresSortInfoData(sortInfoData, typedReader);
                }
            }
            else if (childType == typeof(InvoiceGroup))
            {
                using (TypedDataReader typedReader = new TypedDataReader(DACHelper.ExecuteStoredProcedureWithOutput(_context,
                                                                                                              GetSortInfoForTransactionGroupsStoredProcSql,
                                                                                                              (Database db, DbCommand cmd) =>
                                                                                                              {
                                                                                                                  DACHelper.AddCommandParameter(cmd, "@Transactions_Id", DbType.Int64, transactionDbId);
                                                                                                                  DACHelper.AddCommandParameter(cmd, "@GroupType", DbType.Int16, GroupType.InvoiceGroup);
                                                                                                              }), false))
                {
                    CreateTransactionGroupsSortInfoData(sortInfoData, typedReader);
                }
            }
            else if (childType == typeof(SupplierGroup))
            {
                using (TypedDataReader typedReader = new TypedDataReader(DACHelper.ExecuteStoredProcedureWithOutput(_context,
                                                                                                              GetSortInfoForTransactionGroupsStoredProcSql,
                                                                                                              (Database db, DbCommand cmd) =>
                                                                                                              {
                                                                                                                  DACHelper.AddCommandParameter(cmd, "@Transactions_Id", DbType.Int64, transactionDbId);
                                                                                                                  DACHelper.AddCommandParameter(cmd, "@GroupType", DbType.Int16, GroupType.SupplierGroup);
                                                                                                              }), false))
                {
                    CreateTransactionGroupsSortInfoData(sortInfoData, typedReader);
                }
            }
        }

        /// <summary>
        /// The branches are tried in order, and only the first match runs. Sets and items need
        /// includeItemsAndSets; delivery groups, production groups and banding packs do not. So,
        /// for example, a request for StructureDeliveryGroup children with the flag false still
        /// queries, while a request for Set children with the flag false returns nothing.
        /// </summary>
        private void CreateSortInfoDataForChildrenOfStructure(List<SortInfo> sortInfoData, long structureDbId, Type childType, bool includeItemsAndSets)
        {
            if (childType == typeof(Set) && includeItemsAndSets)
            {
                using (TypedDataReader typedReader = new TypedDataReader(DACHelper.ExecuteStoredProcedureWithOutput(_context,
                                                                                                              GetSortInfoForSetsStoredProcSql,
                                                                                                              (Database db, DbCommand cmd) =>
                                                                                                              {
                                                                                                                  DACHelper.AddCommandParameter(cmd, "@Structures_Id", DbType.Int64, structureDbId);
                                                                                                              }), false))
                {
                    CreateSetsSortInfoData(sortInfoData, typedReader);
                }
            }
            else if (typeof(Item).IsAssignableFrom(childType) && includeItemsAndSets)
            {
                using (TypedDataReader typedReader = new TypedDataReader(DACHelper.ExecuteStoredProcedureWithOutput(_context,
                                                                                                              GetSortInfoForItemsInStructureStoredProcSql,
                                                                                                              (Database db, DbCommand cmd) =>
                                                                                                              {
                                                                                                                  DACHelper.AddCommandParameter(cmd, "@Structures_Id", DbType.Int64, structureDbId);
                                                                                                              }), false))
                {
                    // The item-by-structure procedure must return the three sets this helper reads
                    // (items, individual items, services), because the helper advances through
                    // them on its own.
                    CreateItemsSortInfoData(sortInfoData, typedReader);
                }
            }
            else if (childType == typeof(StructureDeliveryGroup))
            {
                using (TypedDataReader typedReader = new TypedDataReader(DACHelper.ExecuteStoredProcedureWithOutput(_context,
                                                                                                              GetSortInfoForStructureGroupsStoredProcSql,
                                                                                                              (Database db, DbCommand cmd) =>
                                                                                                              {
                                                                                                                  DACHelper.AddCommandParameter(cmd, "@Structures_Id", DbType.Int64, structureDbId);
                                                                                                                  DACHelper.AddCommandParameter(cmd, "@GroupType", DbType.Int16, GroupType.Delivery);
                                                                                                              }), false))
                {
                    CreateStructureGroupsSortInfoData(sortInfoData, typedReader);
                }
            }
            else if (childType == typeof(StructureProductionGroup))
            {
                using (TypedDataReader typedReader = new TypedDataReader(DACHelper.ExecuteStoredProcedureWithOutput(_context,
                                                                                                              GetSortInfoForStructureGroupsStoredProcSql,
                                                                                                              (Database db, DbCommand cmd) =>
                                                                                                              {
                                                                                                                  DACHelper.AddCommandParameter(cmd, "@Structures_Id", DbType.Int64, structureDbId);
                                                                                                                  DACHelper.AddCommandParameter(cmd, "@GroupType", DbType.Int16, GroupType.Design);
                                                                                                              }), false))
                {
                    CreateStructureGroupsSortInfoData(sortInfoData, typedReader);
                }
            }
            else if (childType == typeof(BandingPack))
            {
                using (TypedDataReader typedReader = new TypedDataReader(DACHelper.ExecuteStoredProcedureWithOutput(_context,
                                                                                                              GetSortInfoForBandingPacksInStructureStoredProcSql,
                                                                                                              (Database db, DbCommand cmd) =>
                                                                                                              {
                                                                                                                  DACHelper.AddCommandParameter(cmd, "@Structures_Id", DbType.Int64, structureDbId);
                                                                                                              }), false))
                {
                    CreateBandingPacksSortInfoData(sortInfoData, typedReader);
                }
            }
        }

        /// <summary>
        /// Handles subsets and items inside a set. Whether items and sets are allowed at all is
        /// already checked by the caller, so there is no flag here. Any other child type leaves the
        /// list unchanged.
        /// </summary>
        private void CreateSortInfoDataForChildrenOfSet(List<SortInfo> sortInfoData, long setDbId, Type childType)
        {
            if (childType == typeof(Set))
            {
                using (TypedDataReader typedReader = new TypedDataReader(DACHelper.ExecuteStoredProcedureWithOutput(_context,
                                                                                                              GetSortInfoForSubSetsStoredProcSql,
                                                                                                              (Database db, DbCommand cmd) =>
                                                                                                              {
                                                                                                                  DACHelper.AddCommandParameter(cmd, "@Sets_Id", DbType.Int64, setDbId);
                                                                                                              }), false))
                {
                    // Subsets come from their own procedure but have the same column layout as
                    // structure-level sets, so the same reader helper serves both.
                    CreateSetsSortInfoData(sortInfoData, typedReader);
                }
            }
            else if (typeof(Item).IsAssignableFrom(childType))
            {
                using (TypedDataReader typedReader = new TypedDataReader(DACHelper.ExecuteStoredProcedureWithOutput(_context,
                                                                                                              GetSortInfoForItemsInSetStoredProcSql,
                                                                                                              (Database db, DbCommand cmd) =>
                                                                                                              {
                                                                                                                  DACHelper.AddCommandParameter(cmd, "@Sets_Id", DbType.Int64, setDbId);
                                                                                                              }), false))
                {
                    // As with items in a structure, the procedure must return all three item sets
                    // in order.
                    CreateItemsSortInfoData(sortInfoData, typedReader);
                }
            }
        }

        #endregion

        private DataTable CreateSortInfoDataTable(IEnumerable<SortInfo> sortInfoList)
        {
            var sortInfoDataTable = new DataTable();
            sortInfoDataTable.Columns.Add("Projects_Id", typeof(long));
            sortInfoDataTable.Columns.Add("Owner_Id", typeof(long));
            sortInfoDataTable.Columns.Add("SortOrder", typeof(int));
            sortInfoDataTable.Columns.Add("OwnerType", typeof(byte));

            foreach (SortInfo sortInfo in sortInfoList)
            {
                // Values are given in the same order as the columns above: project id, owner id,
                // sort order, owner type.
                sortInfoDataTable.Rows.Add(new object[] { sortInfo.ProjectDbId, sortInfo.OwnerDbId, sortInfo.SortOrder, sortInfo.OwnerType });
            }

            return sortInfoDataTable;
        }

        #endregion

        /// <summary>
        /// Set once in the constructor and passed to every procedure call and command this class
        /// makes.
        /// </summary>
        private readonly IDataContext _context;

        /// <summary>
        /// Procedures in the LormeNix schema. The names are resolved by the server at call time.
        /// </summary>
        private const string GetSortInfoForProjectStoredProcSql = "[LormeNix].[Get_ProjectTreeSort]";
        private const string GetSortInfoForProjectWithoutItemsAndSetsStoredProcSql = "[LormeNix].[Get_ProjectTreeSortWithoutItemsAndSets]";
        private const string GetSortInfoForTransactionsStoredProcSql = "[LormeNix].[Get_ProjectTreeSortForTransaction]";
        private const string GetSortInfoForStructuresStoredProcSql = "[LormeNix].[Get_ProjectTreeSortForStructure]";
        private const string GetSortInfoForTransactionGroupsStoredProcSql = "[LormeNix].[Get_ProjectTreeSortForTransactionGroup]";
        private const string GetSortInfoForSetsStoredProcSql = "[LormeNix].[Get_ProjectTreeSortForSet]";
        private const string GetSortInfoForItemsInStructureStoredProcSql = "[LormeNix].[Get_ProjectTreeSortForItemByStructureId]";
        private const string GetSortInfoForStructureGroupsStoredProcSql = "[LormeNix].[Get_ProjectTreeSortForStructureGroup]";
        private const string GetSortInfoForBandingPacksInStructureStoredProcSql = "[LormeNix].[Get_ProjectTreeSortForBandingPacksByStructuresId]";
        private const string GetSortInfoForSubSetsStoredProcSql = "[LormeNix].[Get_ProjectTreeSortForSubSet]";
        private const string GetSortInfoForItemsInSetStoredProcSql = "[LormeNix].[Get_ProjectTreeSortForItemBySetId]";

        private const string SaveSortInfoStoredProcSql = "[LormeNix].[Save_ProjectTreeSort]";
        private const string DeleteSortInfoStoredProcSql = "[LormeNix].[Del_ProjectTreeSort]";
    }
}
