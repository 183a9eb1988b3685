/*
 * Reads and writes tracking point rows for business objects such as groups, structures, items and
 * transactions, all through stored procedures. TrackingPointDAC plugs into a child-entity base
 * class. It fills that base class's bulk insert and update hooks with table-valued parameters, and
 * exposes many query methods beside them. Reads go through CreateEntity, which maps one reader row
 * to a TrackingPoint. SetParentTrackingPointIdList then attaches parent link rows from a later
 * result set, matching them by database id. Most methods follow one pattern: create a Database,
 * build a command, read result sets in the order the procedure emits them, and send any exception
 * to ExceptionHelper before rethrowing it. The class keeps no mutable fields of its own, and each
 * call builds and disposes its own command.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;

using Microsoft.Practices.EnterpriseLibrary.Data;

using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;

namespace LormeNix.ProjectManagement.DataAccess.TrackingPoints
{
    /// <summary>
    /// Acts as the stored-procedure data access class for TrackingPoint children. It also
    /// implements the bulk save, entity creation and master-container child loading interfaces, so
    /// other data access code can reach it through any of these roles.
    /// </summary>
    public sealed class TrackingPointDAC
        : ChildEntitySPDAC<TrackingPoint>, IChildrenOfMasterContainerDAC, IEntityCreator, ISaveBulkChangesDAC<TrackingPoint>
    {
        /// <summary>
        /// Compared with each row's DataSetType column in GetTrackingPointFromDB. Rows whose value
        /// equals this field are read as full tracking point entities. Every other row is read as a
        /// link from a tracking point to one of its parents.
        /// </summary>
        private readonly int _trackingPointEntityDataSet;
        private const string GetTrackingPointsForRepairStoredProc
        = "[LormeNix].[Admin_GetTrackingPointsForRepair]";
        private const string GetTrackingPointsStoredProc
            = "EXEC [LormeNix].[Get_TrackingPoints] @Transactions_Id";
        private const string InsertStoredProc
            = "[LormeNix].[Insert_TrackingPoints]";
        #region Fields
        /// <summary>
        /// Each constant in this region is a schema-qualified procedure name passed to
        /// DACHelper.CreateCommand. The methods that use them read columns by name or ordinal and
        /// step through result sets in a fixed order. A procedure that renames columns or reorders
        /// its result sets therefore breaks the matching reader code here.
        /// </summary>
        private const string GetInstanceAndChildTrackingPointIdsSql =
            "[LormeNix].[Get_InstanceAndChildTrackingPoints]";
        private const string GetParentChildrenAndSuccessorTrackingPointIdsSql =
            "[LormeNix].[Get_Parent_ChildTrackingPoints]";
        private const string GetTrackingPointsAndCheckIfParentCanBeCompletedSql =
            "[LormeNix].[Get_TrackingPoints_CheckIsComplete]";
        private const string SaveParentTrackingPointDetailsSql =
            "[LormeNix].[Save_ParentTrackingPointDetails]";
        private const string RefreshTrackingPointsSQL =
            "[LormeNix].[Get_TrackingPoints_ChildrenByOwner]";
        private const string GetTrackingPointNamesSql =
            "[LormeNix].[Get_ConfigureTrackingPointNames]";
        private const string GetPersonnelById =
            "[LormeNix].[Get_PersonnelById]";
        private const string DeleteTrackingPointStoredProc
            = "[LormeNix].[Del_TrackingPointDetails]";
        private const string CopyTrackingPointsSql = "[LormeNix].[Copy_TrackingPoints]";
        private const string UpdateTrackingPointForSchedulingSql =
            "[LormeNix].[Update_TrackingPoint_ScheduleChange]";
        private const string UpdateDelGroupTrackingPointForSchedulingSql =
            "[LormeNix].[Update_TrackingPointDeliveryGroup_ScheduleChange]";
        private const string UpdateStoredProc
            = "[LormeNix].[Update_TrackingPoints]";
        private const string GetTrackingPointDefintionIdsForOTStatusSql =
            "[LormeNix].[Get_TrackingPointDefinitionIdsForOTStatusSql]";
        private const string CheckTrackingPointHasIncompletePredecessorsSp =
            "[LormeNix].[Check_TrackingPointHasIncompletePredecessors]";
        private const string GetSelectionListsSql =
            "[LormeNix].[Get_TrackingPointSelectionLists]";
        private const string GetTrackingPointByProductionTypeSql =
            "[LormeNix].[Get_TrackingPointDetailsByProductionType]";
        private const string GetTrackingPointByProductionTrackingOptionsSql =
            "[LormeNix].[Get_TrackingPointDetailsByProductionTrackingOptions]";
        private const string LogFailedTriggerSql =
            "[LormeNix].[Save_TriggerErrorLog]";
        private const string InsertParentTrackingPointDetails =
            "[LormeNix].[Insert_ParentTrackingPointDetails]";
        private const string GetTrackingPointRelationshipOptions =
            "[LormeNix].[Get_ParentConfigureTrackingPoints]";
        private const string MergeTrackingPointRelationshipsSql =
            "[LormeNix].[Merge_ParentConfigureTrackingPoints]";
        private const string GetAllTrackingPointRelationshipsSql =
          "[LormeNix].[GetAllParentChildTrackingPointRelationships]";
        private const string GetTrackingPointDetailsMinMaxByIdList =
            "[LormeNix].[Get_TrackingPointDetailsMinMaxByIdList]";
        private const string GetParentAndChildTrackingPointFromIdSql =
            "[LormeNix].[Get_TrackingPointDetailsById]";
        private const string GetTrackingPointByConfigureTPIdSql =
            "[LormeNix].[Get_TrackingPointDetailsByConfigureTPId]";
        private const string GetTrackingPointsByIds =
            "[LormeNix].[Get_TrackingPointsByIds]";
        private const string GetDependentTrackingPointsSql =
            "[LormeNix].[Get_TrackingPointDetailsByIndependentTrackingPointDetailsDbId]";
        private const string GetDependentTrackingPointsByStructureSql =
            "[LormeNix].[Get_TrackingPointDetailsForManufacturingFacility]";
        private const string GetExceptionalTrackingPointByConfigureTrackingPointsId =
            "[LormeNix].[Get_ExceptionalTrackingPointByConfigureTrackingPointsId]";
        private const string InsertAuditHistoryForTrackingPointsSql =
            "[LormeNix].[InsertAuditHistoryForTrackingPoints]";
        private const string GetInstanceTrackingPointSql =
            "[LormeNix].[Get_TrackingPointDetailByConfigureTrackingPointsId]";
        private const string GetRestrictedStructureTrackingPointDefinitionIdSql =
            "[LormeNix].[Get_ConfigureTrackingPointsIdByTrackingPointsIdAndRestrictedStructuresId]";
        private const string UpdateStructuresForJobRestrictorTrackingPointChangesSql =
            "[LormeNix].[Update_StructuresForJobRestrictorTrackingPointChanges]";
        #endregion
        #region Protected Methods
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TrackingPoint entity, Type parentType, Guid parentId) => throw new NotImplementedException();
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TrackingPoint entity) => throw new NotImplementedException();
        protected override string GetUpdateStatement(TrackingPoint[] entities) => UpdateStoredProc;
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp) => throw new NotImplementedException();
        /// <summary>
        /// Deletion identifies the row by its bigint TrackingPointDetails_Id together with its
        /// RecordVersion value. The timestamp is passed as a binary parameter, so the procedure
        /// receives the exact version the entity was loaded with.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, long databaseId, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@TrackingPointDetails_Id", DbType.Int64, databaseId);
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, timeStamp);
        }

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId) => throw new NotImplementedException();

        /// <summary>
        /// Bulk insert sends two structured parameters on the same command. The first is the main
        /// tracking point table built by CreateDataTable. The second is a table of parent links, so
        /// one procedure call can store both the points and their parent relationships.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TrackingPoint[] entities,
            EntityParentInfo[] entityParentInfoCollection)
        {
            // CreateDataTable runs before the parent table is built, and it writes OwnerDbId back
            // onto each entity. It throws if any entity has no resolvable owner, so in that case
            // no parameters at all are added to the command.
            var dataTable = CreateDataTable(entities, entityParentInfoCollection);
            var parameter = new System.Data.SqlClient.SqlParameter("@tvpTrackingPoint", dataTable)
            {
                SqlDbType = SqlDbType.Structured
            };
            _ = dbCommand.Parameters.Add(parameter);

            // Holds one row per parent link, keyed by the entity Guid, which is the same value
            // CreateDataTable writes to TrackingPointDetailsId. For example, an entity whose
            // ParentTrackingPointDetailIds holds 10 and 11 adds the rows (Id, 10) and (Id, 11). An
            // entity with no parents adds no rows.
            var parentTable = new DataTable();
            parentTable.Columns.Add("Guid_Id", typeof(Guid));
            parentTable.Columns.Add("Int_Id", typeof(long));
            foreach(var t in entities)
                foreach(var p in t.ParentTrackingPointDetailIds)
                    parentTable.Rows.Add(t.Id, p);
            
            var parentParameter = new System.Data.SqlClient.SqlParameter("@tvpParentTrackingPoint", parentTable)
            {
                SqlDbType = SqlDbType.Structured
            };
            _ = dbCommand.Parameters.Add(parentParameter);
        }

        /// <summary>
        /// Bulk update sends only the key, the editable fields and RecordVersion; owner, facility
        /// and definition columns are not included. A SQL Server table-valued parameter matches
        /// DataTable columns by position, so the order of these Add calls must follow the table
        /// type the update procedure declares.
        /// </summary>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TrackingPoint[] entities)
        {
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("TrackingPointDetails_Id", typeof(long));
            dataTable.Columns.Add("IsCompleted", typeof(bool));
            dataTable.Columns.Add("PersonnelId", typeof(Guid));
            dataTable.Columns.Add("TrackingPointsDate", typeof(DateTime));
            dataTable.Columns.Add("TextEntry", typeof(string));
            dataTable.Columns.Add("SelectionListId", typeof(Guid));
            dataTable.Columns.Add("RecordVersion", typeof(SqlBinary));

            foreach (var item in entities)
            {
                // Row values are passed in the same order as the columns above. Nullable values
                // such as PersonnelId, TrackingPointDate and SelectionListId go into rows exactly
                // as the entity holds them.
                dataTable.Rows.Add(item.DatabaseId,
                    item.IsCompleted,
                    item.PersonnelId,
                    item.TrackingPointDate,
                    item.TextEntry,
                    item.SelectionListId,
                    item.TimeStamp
                    );
            }

            var parameter = new System.Data.SqlClient.SqlParameter("@tvpTrackingPoint", dataTable)
            {
                SqlDbType = SqlDbType.Structured
            };
            _ = dbCommand.Parameters.Add(parameter);
        }

        /// <summary>
        /// Builds the main insert table with eleven columns. It resolves each entity's owner
        /// database id from entityParentInfoCollection by matching EntityParentInfo.EntityId to the
        /// entity's Guid Id. That resolved id is written both into the table and back onto the
        /// entity, so callers see OwnerDbId filled in once parameters are built.
        /// </summary>
        private DataTable CreateDataTable(TrackingPoint[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            var dataTable = new DataTable();
            dataTable.Columns.Add("TrackingPointDetailsId", typeof(Guid));
            dataTable.Columns.Add("TrackingPointDetails_Id", typeof(long));
            dataTable.Columns.Add("Owner_Id", typeof(long));
            dataTable.Columns.Add("OwnerType", typeof(byte));
            dataTable.Columns.Add("FacilitiesID", typeof(Guid));
            dataTable.Columns.Add("ConfigureTrackingPointsId", typeof(Guid));
            dataTable.Columns.Add("IsCompleted", typeof(bool));
            dataTable.Columns.Add("PersonnelId", typeof(Guid));
            dataTable.Columns.Add("TrackingPointsDate", typeof(DateTime));
            dataTable.Columns.Add("TextEntry", typeof(string));
            dataTable.Columns.Add("SelectionListId", typeof(Guid));

            // A null collection becomes an empty lookup, so the code below handles it the same way
            // as an empty array. Several EntityParentInfo entries with the same EntityId collapse
            // into one group, and only the first entry is used.
            var entityIdGroups = entityParentInfoCollection?.ToLookup(e => e.EntityId) ?? Enumerable.Empty<EntityParentInfo>().ToLookup(x => default(Guid));
            foreach (var item in entities)
            {
                long? ownerDbId = null;
                // When the lookup is empty, ownerDbId stays null and the ArgumentNullException
                // below is thrown. When the lookup has entries but none for this entity's Id, the
                // indexer returns an empty sequence and First throws InvalidOperationException
                // instead. Either way, the insert fails before any row is sent.
                if (entityIdGroups.Any())
                    ownerDbId = entityIdGroups[item.Id].First().ParentDbId;
                if (ownerDbId is null)
                    throw new ArgumentNullException("OwnerDbId parent database id of the TrackingPoint\'s parent should not be null!");
                else
                    item.OwnerDbId = ownerDbId.Value;
                #pragma warning disable S2133 // member with 11 arguments should be done this way, this is more readable
                // Values follow the column order declared above. OwnerType is cast to byte to
                // match its column. Both the Guid Id and any existing DatabaseId are sent, so the
                // procedure receives both keys for each row.
                dataTable.Rows.Add(item.Id,
                    item.DatabaseId,
                    ownerDbId,
                    (byte)item.OwnerType,
                    item.FacilityId,
                    item.TrackingPointDefinitionId,
                    item.IsCompleted,
                    item.PersonnelId,
                    item.TrackingPointDate,
                    item.TextEntry,
                    item.SelectionListId
                    );
                #pragma warning restore S2133
            }

            return dataTable;
        }

        protected override string GetUpdateStatement() => throw new NotImplementedException();

        protected override string GetInsertStatement() => InsertStoredProc;
        protected override string GetDeleteStoredProcedureName(BaseEntity entity) => DeleteTrackingPointStoredProc;
        protected override string GetEntitiesQueryStatement(Type parentType) => throw new NotImplementedException();

        /// <summary>
        /// Returns every parent-child relationship between tracking point definitions, one object
        /// per reader row, in the order the procedure emits them. The three option columns are read
        /// as enums by name. The method has no catch block, so reader errors reach the caller
        /// without going through ExceptionHelper.
        /// </summary>
        public List<Administration.BusinessEntities.TrackingPoints.TrackingPointRelationships> GetAllTrackingPointRelationships()
        {
            var result = new List<Administration.BusinessEntities.TrackingPoints.TrackingPointRelationships>();
            Administration.BusinessEntities.TrackingPoints.TrackingPointRelationships tpr = null;
            var db = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(db, GetAllTrackingPointRelationshipsSql))
            {
                using (var reader = new TypedDataReader(this.ExecuteReader(db, dbCommand)))
                {
                    while (reader.Read())
                    {
                        Guid parentId = reader.GetGuid("ParentConfigureTrackingPointsId");
                        Guid childId = reader.GetGuid("ConfigureTrackingPointsId");

                        Administration.BusinessEntities.TrackingPoints.ParentCompleteType parentCompleteType =
                        reader.GetEnum<Administration.BusinessEntities.TrackingPoints.ParentCompleteType>("ParentCompleteType");
                        Administration.BusinessEntities.TrackingPoints.ParentDateType parentDateType =
                            reader.GetEnum<Administration.BusinessEntities.TrackingPoints.ParentDateType>("ParentDateType");
                        Administration.BusinessEntities.TrackingPoints.AddChildToCompleteParentType addChildToCompleteParentType =
                            reader.GetEnum<Administration.BusinessEntities.TrackingPoints.AddChildToCompleteParentType>("AddChildToCompleteParentType");
                        tpr = new Administration.BusinessEntities.TrackingPoints.TrackingPointRelationships(parentId, childId, parentCompleteType, parentDateType, addChildToCompleteParentType);
                        result.Add(tpr);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Sends a parent definition id plus a set of child tracking point database ids. It returns
        /// two things: the minimum and maximum child dates from the first result set, and the
        /// ParentDateType values from the second result set, widened from byte to long.
        /// </summary>
        public Tuple<Tuple<DateTime?, DateTime?>, List<long>> GetTrackingPointDetailsMinMaxIdList(Guid parentId, IEnumerable<long> childrenIdList)
        {
            Tuple<Tuple<DateTime?, DateTime?>, List<long>> result = null;
            Tuple<DateTime?, DateTime?> minMaxDate = null;
            var offsetTypeList = new List<long>();
            try
            {
                Database db = base.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, GetTrackingPointDetailsMinMaxByIdList))
                using (DataTable childrenDataTable = DACHelper.CreateDataTableForIdList(childrenIdList.Distinct().ToArray()))
                {
                    DACHelper.AddCommandParameter(cmd, "@ParentConfigureTrackingPointsId", DbType.Guid, parentId);
                    var childrenTable = new DataTable();
                    childrenTable.Columns.Add("ID", typeof(long));
                    childrenTable.Columns.Add("ItemOrder", typeof(byte));
                    var index = 1;
                    Array.ForEach(childrenIdList.ToArray(), delegate (long p)
                    {
                        childrenTable.Rows.Add(p);
                        index++;
                    });
                    var parent = new System.Data.SqlClient.SqlParameter("@tvpChildrenDatabseIds", childrenDataTable)
                    {
                        SqlDbType = SqlDbType.Structured,
                        TypeName = "[LormeNix].[Generic_BigintType]"
                    };
                    var param = cmd.Parameters.Add(parent);
                    using (var reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        // The dates are read with Unspecified kind, unlike CreateEntity, which
                        // marks dates as UTC. If the first set returns several rows, the last row
                        // wins. If it returns none, minMaxDate stays null inside the returned
                        // tuple.
                        while (reader.Read())
                        {
                            DateTime? min = reader.GetNullableDateTime("Min_TrackingPointsDate", System.DateTimeKind.Unspecified);
                            DateTime? max = reader.GetNullableDateTime("Max_TrackingPointsDate", System.DateTimeKind.Unspecified);
                            minMaxDate = new Tuple<DateTime?, DateTime?>(min, max);
                        }
                        // The second result set must follow the min/max set. Its ParentDateType
                        // bytes are collected in row order and may repeat.
                        reader.NextResult();
                        while (reader.Read())
                        {
                            offsetTypeList.Add(reader.GetByte("ParentDateType"));
                            childrenTable.Dispose();
                        }
                        result = new Tuple<Tuple<DateTime?, DateTime?>, List<long>>(minMaxDate, offsetTypeList);


                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            // Result is assigned only after both result sets have been read. An exception before
            // that point is rethrown, so the caller never receives a partly filled tuple.
            return result;
        }

        /// <summary>
        /// Looks up one person by id and joins the name parts with single spaces.
        /// </summary>
        public string GetPersonnelNameById(Guid personnelId)
        {
            string userName = null;
            try
            {
                Database db = base.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, GetPersonnelById))
                {
                    DACHelper.AddCommandParameter(cmd, "@PersonnelId", DbType.Guid, personnelId);
                    using (TypedDataReader reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        // An unknown personnel id leaves the reader with no current row, so null
                        // is returned before the reads below run.
                        if (!reader.Read()) return null;
                        // For example, FirstName "A", LastName "B" and Suffix "Jr" give "A B Jr".
                        // A null Suffix leaves "A B" with no trailing space.
                        userName = reader.GetString("FirstName") + " " + reader.GetString("LastName");
                        if (reader.GetString("Suffix") != null)
                            userName += " " + reader.GetString("Suffix");
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return userName;
        }

        /// <summary>
        /// Supports only parent types that derive from Group. The enum value is parsed from the
        /// parent type's class name, and parentDbId must have a value, because .Value throws
        /// InvalidOperationException on null.
        /// </summary>
        internal override TrackingPoint[] GetByParent(Type parentType, Guid parentId, long? parentDbId = null)
        {
            if (parentType.IsSubclassOf(typeof(Group)))
            {
                // This parse works only when the Group subclass name is also a BusinessObjectType
                // member name, for example a class named DeliveryGroup maps to
                // BusinessObjectType.DeliveryGroup.
                var businessObjectType = EnumHelper.Parse<Administration.BusinessEntities.TrackingPoints.BusinessObjectType>(parentType.Name);
                return GetTrackingPointFromDB(parentId, parentDbId.Value, businessObjectType).ToArray();
            }

            throw new NotImplementedException("The code should not call this method if the ParentType is not Group");
        }

        /// <summary>
        /// Loads the tracking points of one owner from a single result set. That set mixes entity
        /// rows and parent-link rows, told apart by DataSetType. By default only points whose
        /// OwnerType equals ownerType are returned. With includeChildTrackingPoints set, points of
        /// other owner types from the same result set are returned too.
        /// </summary>
        public IList<TrackingPoint> GetTrackingPointFromDB(Guid ownerId, long ownerDatabaseId, Administration.BusinessEntities.TrackingPoints.BusinessObjectType ownerType, bool includeChildTrackingPoints = false)
        {
            var result = new List<TrackingPoint>();
            try
            {
                Database db = base.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, RefreshTrackingPointsSQL))
                {
                    //add the parent database Id
                    DACHelper.AddCommandParameter(cmd, "@Owner_Id", DbType.Int64, ownerDatabaseId);
                    // add the TrackingPoint owner type
                    DACHelper.AddCommandParameter(cmd, "@OwnerType", DbType.Byte, ownerType);
                    using (TypedDataReader reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        var trackingPointIdTracker = new Dictionary<long, IList<long>>();
                        while (reader.Read())
                        {
                            //create the entity
                            if (reader.GetInt32("DataSetType") == this._trackingPointEntityDataSet)
                            {
                                TrackingPoint trackingPoint = this.CreateEntity(reader);
                                // BusinessObjectId is set only on points owned directly by the
                                // requested owner, which means both the database id and the type
                                // must match. Child points owned by other objects keep whatever
                                // BusinessObjectId CreateEntity left on them.
                                if (trackingPoint.OwnerDbId == ownerDatabaseId && trackingPoint.OwnerType == ownerType)
                                    trackingPoint.BusinessObjectId = ownerId;

                                // The filter runs after BusinessObjectId is assigned. With
                                // includeChildTrackingPoints false, a row whose OwnerType differs
                                // from ownerType is read and then discarded.
                                if (includeChildTrackingPoints || trackingPoint.OwnerType == ownerType)
                                    result.Add(trackingPoint);
                            }
                            else
                            {
                                // Link rows are grouped by child id into lists. For example, the
                                // rows (7, 2) and (7, 3) give the dictionary entry 7 → [2, 3].
                                // Parents are attached only after all rows are read, so link rows
                                // may appear before or after their entity row.
                                long trackingPointId = reader.GetInt64("TrackingPointDetails_Id");
                                if (trackingPointIdTracker.ContainsKey(trackingPointId))
                                    trackingPointIdTracker[trackingPointId].Add(reader.GetInt64("ParentTrackingPointDetails_Id"));
                                else
                                    trackingPointIdTracker.Add(trackingPointId, new List<long>() { reader.GetInt64("ParentTrackingPointDetails_Id") });
                            }
                        }

                        _ = reader.NextResult();

                        // Link rows whose tracking point was filtered out of result, or never
                        // appeared as an entity row, find no match and are skipped.
                        SetParentTrackingPointIdList(result, trackingPointIdTracker);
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
        /// Calls the procedure with one tracking point database id and returns a pair of lists. The
        /// first result set fills Item1, and the second, read after NextResult, fills Item2. An
        /// empty set leaves its list empty but never null.
        /// </summary>
        public Tuple<List<TrackingPoint>, List<TrackingPoint>> GetParentAndChildTrackingPointFromId(long trackingPointId)
        {
            Tuple<List<TrackingPoint>, List<TrackingPoint>> result = null;
            var parentTrackingPoints = new List<TrackingPoint>();
            var childTrackingPoints = new List<TrackingPoint>();

            try
            {
                Database db = base.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, GetParentAndChildTrackingPointFromIdSql))
                {
                    DACHelper.AddCommandParameter(cmd, "@TrackingPointId", DbType.Int64, trackingPointId);
                    using (TypedDataReader reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        while (reader.Read())
                        {
                            parentTrackingPoints.Add(this.CreateEntity(reader));
                        }

                        reader.NextResult();

                        while (reader.Read())
                        {
                            childTrackingPoints.Add(this.CreateEntity(reader));
                        }

                        result = new Tuple<List<TrackingPoint>, List<TrackingPoint>>(parentTrackingPoints, childTrackingPoints);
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
        /// Returns every row from the repair procedure's first result set as a TrackingPoint. It
        /// takes no parameters and does not attach parent ids, so ParentTrackingPointDetailIds
        /// keeps whatever CreateEntity gives it.
        /// </summary>
        public IList<TrackingPoint> GetTrackingPointsForRepair()
        {
            var result = new List<TrackingPoint>();
            try
            {
                Database db = base.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, GetTrackingPointsForRepairStoredProc))
                {
                    using (TypedDataReader reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        while (reader.Read())
                        {
                            //add the tracking point
                            TrackingPoint trackingPoint = this.CreateEntity(reader);
                            result.Add(trackingPoint);
                        }
                        _ = reader.NextResult();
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
        /// Returns one name per row, taken from the first column, in the order the procedure
        /// returns them. No mapping back to the input ids is kept, so callers cannot tell which
        /// name belongs to which id.
        /// </summary>
        public IList<string> GetTrackingPointNames(IEnumerable<Guid> trackingPointIdList)
        {
            var result = new List<string>();
            try
            {
                Database db = base.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, GetTrackingPointNamesSql))
                {
                    // The id list travels as a single comma-delimited string parameter rather than
                    // a table-valued parameter. DACHelper builds that string from the Guids.
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTrackingPointIdList", DbType.String, DACHelper.BuildCommaDelimitedGuidString(trackingPointIdList));
                    using (TypedDataReader reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        while (reader.Read())
                        {
                            result.Add(reader.GetString(0));
                        }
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
        /// Loads one instance tracking point for a definition and owner, along with its child
        /// tracking points and their owners. The result is a triple: the instance, a list of (child
        /// database id, item Guid) pairs, and a list of (child owner database id, owner type, item
        /// Guid) entries.
        /// </summary>
        public Tuple<TrackingPoint, List<Tuple<long, Guid>>, List<Tuple<long, Administration.BusinessEntities.TrackingPoints.BusinessObjectType, Guid>>>
            GetInstanceAndChildTrackingPoints(Guid configureTrackingPointsId, long ownerdbId)
        {
            Tuple<TrackingPoint, List<Tuple<long, Guid>>, List<Tuple<long, Administration.BusinessEntities.TrackingPoints.BusinessObjectType, Guid>>> result = null;
            var childTrackingPointList = new List<Tuple<long, Guid>>();
            var structurelessOwnerId = new List<Tuple<long, Administration.BusinessEntities.TrackingPoints.BusinessObjectType, Guid>>();
            TrackingPoint trackingPoint = null;
            try
            {
                Database db = base.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, GetInstanceAndChildTrackingPointIdsSql))
                {
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTrackingPointsId", DbType.Guid, configureTrackingPointsId);
                    DACHelper.AddCommandParameter(cmd, "@Owner_Id", DbType.Int64, ownerdbId);
                    using (TypedDataReader reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        // The second and third result sets are read only when the first has a row.
                        // With no instance row, the method returns a tuple whose TrackingPoint is
                        // null and whose two lists are empty.
                        if (reader.Read())
                        {
                            trackingPoint = this.CreateEntity(reader);
                            //model relationship parent and child tracking points
                            reader.NextResult();

                            while (reader.Read())
                            {
                                // Columns are read by ordinal and unboxed directly, so ordinals 0
                                // and 2 must come back as bigint and ordinal 3 as tinyint. Any
                                // other SQL type makes the cast throw InvalidCastException. Each
                                // row adds one entry to each list, and both entries share the Guid
                                // at ordinal 1.
                                long tpDbId = (long)reader[0];
                                Guid itemId = reader.GetGuid(1);
                                long ownerDbId = (long)reader[2];
                                byte ownerType = (byte)reader[3];
                                childTrackingPointList.Add(new Tuple<long, Guid>(tpDbId, itemId));
                                structurelessOwnerId.Add(new Tuple<long, Administration.BusinessEntities.TrackingPoints.BusinessObjectType, Guid>(ownerDbId, (Administration.BusinessEntities.TrackingPoints.BusinessObjectType)ownerType, itemId));
                            }

                            reader.NextResult();

                            // The third result set holds the instance's parent ids. They are
                            // appended straight to the entity read from the first set.
                            while (reader.Read())
                            {
                                trackingPoint.ParentTrackingPointDetailIds.Add(reader.GetInt64("ParentTrackingPointDetails_Id"));
                            }
                        }
                    }
                }
                result = new Tuple<TrackingPoint, List<Tuple<long, Guid>>, List<Tuple<long, Administration.BusinessEntities.TrackingPoints.BusinessObjectType, Guid>>>(trackingPoint, childTrackingPointList, structurelessOwnerId);
            }
            catch (Exception ex)
            {

                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Returns a dictionary with exactly two keys, Parent and Successor, each holding (database
        /// id, Guid) pairs read by ordinal from the procedure's first and second result sets. Empty
        /// sets still produce their key, with an empty list.
        /// </summary>
        public IDictionary<TrackingPointRelationsEnum, IList<Tuple<long, Guid>>> GetParentChildAndSuccessorTrackingPoints(long TrackingPointDetailsdbId)
        {
            IDictionary<TrackingPointRelationsEnum, IList<Tuple<long, Guid>>> result = new Dictionary<TrackingPointRelationsEnum, IList<Tuple<long, Guid>>>();
            var parentList = new List<Tuple<long, Guid>>();
            var successorList = new List<Tuple<long, Guid>>();
            try
            {
                Database db = base.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, GetParentChildrenAndSuccessorTrackingPointIdsSql))
                {
                    DACHelper.AddCommandParameter(cmd, "@TrackingPointDetails_Id", DbType.Int64, TrackingPointDetailsdbId);
                    using (TypedDataReader reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        while (reader.Read())
                        {
                            parentList.Add(new Tuple<long, Guid>((long)reader[0], reader.GetGuid(1)));
                        }

                        reader.NextResult();

                        while (reader.Read())
                        {
                            successorList.Add(new Tuple<long, Guid>((long)reader[0], reader.GetGuid(1)));
                        }
                    }
                    // The keys are added after the reader is disposed but while the command is
                    // still open. Because a fresh dictionary is used on each call, Add never meets
                    // an existing key.
                    result.Add(TrackingPointRelationsEnum.Parent, parentList);
                    result.Add(TrackingPointRelationsEnum.Successor, successorList);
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
        /// Sends one tracking point's new completion state together with its parent and successor
        /// ids. It returns the tracking points the procedure emits, with their parent ids attached,
        /// and a map from parent database id to whether that parent may now be set complete.
        /// </summary>
        public Tuple<List<TrackingPoint>, Dictionary<long, bool>> GetTrackingPointsAndCheckCompletionOfParent(long trackingPointDbId, IEnumerable<long> parentTrackingPointdbIds,
            IEnumerable<long> successorTrackingPointDbIds, bool isCompleted, Guid trackingPointDefinitionId)
        {
            Tuple<List<TrackingPoint>, Dictionary<long, bool>> result = null;
            var trackingPoints = new List<TrackingPoint>();
            var parentDictionary = new Dictionary<long, bool>();
            DataTable parentTable, successorTable;
            try
            {
                Database db = base.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, GetTrackingPointsAndCheckIfParentCanBeCompletedSql))
                {
                    // Parent ids keep their input order through a 1-based ItemOrder column. For
                    // example, the ids 40 and 17 become the rows (40, 1) and (17, 2). ItemOrder is
                    // a byte column, and the type name TrackingPointParentIntIdOrderList tells SQL
                    // Server which table type to expect.
                    parentTable = new DataTable();
                    parentTable.Columns.Add("ID", typeof(long));
                    parentTable.Columns.Add("ItemOrder", typeof(byte));
                    var index = 1;
                    Array.ForEach(parentTrackingPointdbIds.ToArray(), delegate (long p)
                    {
                        parentTable.Rows.Add(p, index);
                        index++;
                    });
                    // Successor ids go through the generic id-list helper, with no ordering column
                    // and no explicit type name.
                    successorTable = DACHelper.CreateDataTableForIdList<long>(successorTrackingPointDbIds);
                    var parent = new System.Data.SqlClient.SqlParameter("@tvpParentTrackingPointId", parentTable)
                    {
                        SqlDbType = SqlDbType.Structured,
                        TypeName = "[LormeNix].[TrackingPointParentIntIdOrderList]"
                    };
                    _ = cmd.Parameters.Add(parent);

                    var successor = new System.Data.SqlClient.SqlParameter("@tvpSuccessorTrackingPointId", successorTable)
                    {
                        SqlDbType = SqlDbType.Structured
                    };
                    _ = cmd.Parameters.Add(successor);

                    DACHelper.AddCommandParameter(cmd, "@TrackingPoint_Id", DbType.Int64, trackingPointDbId);
                    DACHelper.AddCommandParameter(cmd, "@IsCompleted", DbType.Boolean, isCompleted);
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTrackingPointsId", DbType.Guid, trackingPointDefinitionId);
                    using (TypedDataReader reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        // Three result sets are consumed in a fixed order: tracking point
                        // entities, then parent links for those entities, then the per-parent
                        // completion flags.
                        while (reader.Read())
                        {
                            trackingPoints.Add(this.CreateEntity(reader));
                        }
                        //model relationship parent and child tracking points
                        _ = reader.NextResult();
                        SetParentTrackingPointIdList(trackingPoints, reader);

                        _ = reader.NextResult();

                        //get the result
                        while (reader.Read())
                        {
                            long dbId = reader.GetInt64("TrackingPoints_Id");
                            if (!parentDictionary.ContainsKey(dbId))
                                parentDictionary.Add(dbId, reader.GetBoolean("CanSetIsCompleted"));
                        }
                    }

                    result = new Tuple<List<TrackingPoint>, Dictionary<long, bool>>(trackingPoints, parentDictionary);
                    parentTable.Dispose();
                    successorTable.Dispose();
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
        /// Reads the three relationship options for one parent and child definition pair. It
        /// returns null when no row comes back, and the values of the last row when several do. The
        /// returned object is built without the parent and child ids.
        /// </summary>
        public Administration.BusinessEntities.TrackingPoints.TrackingPointRelationships GetParentChildRelationshipOptions(Guid parentId, Guid childId)
        {
            Administration.BusinessEntities.TrackingPoints.TrackingPointRelationships result = null;
            try
            {
                Database db = base.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, GetTrackingPointRelationshipOptions))
                {
                    // These parameters are SqlParameter objects built from the Guid values, so
                    // SqlClient infers the UniqueIdentifier type instead of it being set through
                    // DACHelper.
                    var parentParameter = new System.Data.SqlClient.SqlParameter("@ParentConfigureTrackingPointsId", parentId);
                    _ = cmd.Parameters.Add(parentParameter);
                    var childParameter = new System.Data.SqlClient.SqlParameter("@ConfigureTrackingPointsId", childId);
                    _ = cmd.Parameters.Add(childParameter);

                    using (TypedDataReader reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        //get the result
                        while (reader.Read())
                        {
                            Administration.BusinessEntities.TrackingPoints.ParentCompleteType parentCompleteType =
                            reader.GetEnum<Administration.BusinessEntities.TrackingPoints.ParentCompleteType>("ParentCompleteType");
                            Administration.BusinessEntities.TrackingPoints.ParentDateType parentDateType =
                                reader.GetEnum<Administration.BusinessEntities.TrackingPoints.ParentDateType>("ParentDateType");
                            Administration.BusinessEntities.TrackingPoints.AddChildToCompleteParentType addChildToCompleteParentType =
                                reader.GetEnum<Administration.BusinessEntities.TrackingPoints.AddChildToCompleteParentType>("AddChildToCompleteParentType");
                            result = new Administration.BusinessEntities.TrackingPoints.TrackingPointRelationships(parentCompleteType, parentDateType, addChildToCompleteParentType);
                        }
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
        /// Returns the first table from the selection list procedure, or null when the procedure
        /// yields no tables. The second definition id may be null, and it is passed through as a
        /// nullable Guid parameter.
        /// </summary>
        public DataTable GetTrackingPointSelectionLists(Guid definitionId1, Guid? definitionId2)
        {
            Database db = base.CreateDatabase();
            using (DbCommand cmd = DACHelper.CreateCommand(db, GetSelectionListsSql))
            {
                _ = db.AddInParameter(cmd, "@ConfigureTrackingPointsId1", DbType.Guid, definitionId1);
                _ = db.AddInParameter(cmd, "@ConfigureTrackingPointsId2", DbType.Guid, definitionId2);
                using (DataSet ds = DACHelper.ExecuteDataSet(this.DataContext, db, cmd))
                {
                    if (ds.Tables.Count > 0)
                        return ds.Tables[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the tracking points of one owner that match a production tracking point. This
        /// method and the next two have no try/catch, so exceptions reach the caller without going
        /// through ExceptionHelper.
        /// </summary>
        public IEnumerable<TrackingPoint> GetTrackingPointsByProductionTrackingPoint(long ownerDbId, Administration.BusinessEntities.TrackingPoints.BusinessObjectType ownerType, Guid productionTrackingPointId)
        {
            Database db = base.CreateDatabase();
            var items = new List<TrackingPoint>();
            using (DbCommand cmd = DACHelper.CreateCommand(db, GetTrackingPointByProductionTypeSql))
            {
                _ = db.AddInParameter(cmd, "@Owner_Id", DbType.Int64, ownerDbId);
                _ = db.AddInParameter(cmd, "@OwnerType", DbType.Byte, ownerType);
                _ = db.AddInParameter(cmd, "@ProductionTrackingPointId", DbType.Guid, productionTrackingPointId);
                using (TypedDataReader reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                {
                    while (reader.Read())
                    {
                        items.Add(this.CreateEntity(reader));
                    }
                }
            }
            return items;
        }

        public IEnumerable<TrackingPoint> GetTrackingPointsByProductionTrackingOption(long ownerDbId, Administration.BusinessEntities.TrackingPoints.BusinessObjectType ownerType, Administration.BusinessEntities.TrackingPoints.ProductionCustomTrackingOptions customTrackingOption)
        {
            Database db = base.CreateDatabase();
            var items = new List<TrackingPoint>();
            using (DbCommand cmd = DACHelper.CreateCommand(db, GetTrackingPointByProductionTrackingOptionsSql))
            {
                _ = db.AddInParameter(cmd, "@Owner_Id", DbType.Int64, ownerDbId);
                _ = db.AddInParameter(cmd, "@OwnerType", DbType.Byte, ownerType);
                // The enum is cast to int, but the parameter is declared as Int16. Option values
                // must therefore fit in a smallint for the procedure call to succeed.
                _ = db.AddInParameter(cmd, "@ProductionTrackingOptions", DbType.Int16, (int)customTrackingOption);
                using (TypedDataReader reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                {
                    while (reader.Read())
                    {
                        items.Add(this.CreateEntity(reader));
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Sends many owners at once as a Generic_BigintType table-valued parameter, together with
        /// one owner type and one definition id. Every returned row becomes a TrackingPoint. No
        /// parent ids are loaded.
        /// </summary>
        public IEnumerable<TrackingPoint> GetTrackingPointsByConfigureTrackingPointId(List<long> ownerDbIds, Administration.BusinessEntities.TrackingPoints.BusinessObjectType ownerType, Guid configureTrackingPointId)
        {
            Database db = base.CreateDatabase();
            var items = new List<TrackingPoint>();
            using (DbCommand cmd = DACHelper.CreateCommand(db, GetTrackingPointByConfigureTPIdSql))
            {
                DataTable dataTable = DACHelper.CreateDataTableForIdList(ownerDbIds);
                var ownerIdParameter = new System.Data.SqlClient.SqlParameter("@tvpOwnerIds", dataTable)
                {
                    SqlDbType = SqlDbType.Structured,
                    TypeName = "[LormeNix].[Generic_BigintType]"
                };
                _ = cmd.Parameters.Add(ownerIdParameter);
                _ = db.AddInParameter(cmd, "@OwnerType", DbType.Byte, ownerType);
                _ = db.AddInParameter(cmd, "@configureTrackingPointId", DbType.Guid, configureTrackingPointId);
                using (TypedDataReader reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                {
                    while (reader.Read())
                    {
                        items.Add(this.CreateEntity(reader));
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Reads the tracking point for one definition and owner from the first result set, then
        /// its parent ids from the second. When the first set is empty, the method returns null.
        /// </summary>
        public TrackingPoint GetInstanceTrackingPoint(Guid configureTrackingPointId, long ownerDbId)
        {
            TrackingPoint result = null;
            try
            {
                Database db = base.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, GetInstanceTrackingPointSql))
                {
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTrackingPointsId", DbType.Guid, configureTrackingPointId);
                    DACHelper.AddCommandParameter(cmd, "@Owner_Id", DbType.Int64, ownerDbId);
                    using (TypedDataReader reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        if (reader.Read())
                        {
                            result = this.CreateEntity(reader);
                        }
                        reader.NextResult();
                        while (reader.Read())
                        {
                            result.ParentTrackingPointDetailIds.Add(reader.GetInt64("ParentTrackingPointDetails_Id"));
                        }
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
        /// Loads tracking points by database id and keys the result by DatabaseId. The same id
        /// returned twice would make Dictionary.Add throw ArgumentException, so the procedure is
        /// relied on to return each id at most once.
        /// </summary>
        public Dictionary<long, TrackingPoint> GetTrackingPoints(IEnumerable<long> trackingPointIds)
        {
            var result = new Dictionary<long, TrackingPoint>();
            try
            {
                Database db = base.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, GetTrackingPointsByIds))
                {
                    DataTable dataTable = DACHelper.CreateDataTableForIdList(trackingPointIds);
                    var trackingPointIdParameter = new System.Data.SqlClient.SqlParameter("@trackingPointIdTvp", dataTable)
                    {
                        SqlDbType = SqlDbType.Structured
                    };
                    _ = cmd.Parameters.Add(trackingPointIdParameter);
                    using (TypedDataReader reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        while (reader.Read())
                        {
                            TrackingPoint trackingPoint = this.CreateEntity(reader);
                            result.Add(trackingPoint.DatabaseId.Value, trackingPoint);
                        }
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
        /// Translates an owner's bigint database id into its Guid id through the per-type procedure
        /// that TryGetOwnerIdStoredProcedureAndParameter chooses. An owner type with no mapping
        /// returns null without touching the database. No matching row also gives null, and when
        /// several rows come back the last one wins.
        /// </summary>
        public Guid? GetTrackingPointOwnerId(Administration.BusinessEntities.TrackingPoints.BusinessObjectType ownerType, long ownerDatabaseId)
        {
            Guid? result = null;
            if (TryGetOwnerIdStoredProcedureAndParameter(ownerType, out string procedure, out string parameterName, out string resultName))
            {
                try
                {
                    Database db = base.CreateDatabase();
                    using (DbCommand cmd = DACHelper.CreateCommand(db, procedure))
                    {
                        DACHelper.AddCommandParameter(cmd, parameterName, DbType.Int64, ownerDatabaseId);
                        using (TypedDataReader reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                        {
                            while (reader.Read())
                            {
                                result = reader.GetGuid(resultName);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.Instance.ProcessException(ex);
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// Maps the current reader row to a TrackingPoint by column name. Every query in this class
        /// that returns entity rows relies on these twelve columns being present. OwnerType is read
        /// as an enum, and RecordVersion is read as the concurrency timestamp that updates and
        /// deletes send back.
        /// </summary>
        protected override TrackingPoint CreateEntity(TypedDataReader dataReader)
        {
            Guid trackingPointId = dataReader.GetGuid("TrackingPointDetailsId");
            bool isCompleted = dataReader.GetBoolean("IsCompleted");
            // The date is marked as UTC kind, whereas GetTrackingPointDetailsMinMaxIdList reads
            // its dates as Unspecified.
            DateTime? trackingPointDate = dataReader.GetNullableDateTime("TrackingPointsDate", DateTimeKind.Utc);//let's use UTC representation
            Guid? personnelId = dataReader.GetNullableGuid("PersonnelId");
            Guid facilityId = dataReader.GetGuid("FacilitiesID");
            long dbId = dataReader.GetInt64("TrackingPointDetails_Id");
            long ownerDbId = dataReader.GetInt64("Owner_ID");
            Administration.BusinessEntities.TrackingPoints.BusinessObjectType ownerType = dataReader.GetEnum<Administration.BusinessEntities.TrackingPoints.BusinessObjectType>("OwnerType");
            Guid configureTrackingPointId = dataReader.GetGuid("ConfigureTrackingPointsId");
            string textEntry = dataReader.GetString("TextEntry");
            Guid? selectionListId = dataReader.GetNullableGuid("SelectionListId");
            SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");

            return new TrackingPoint(id: trackingPointId, isCompleted: isCompleted, trackingPointDate: trackingPointDate, personnelId: personnelId,
                facilityId: facilityId, trackingPointDefinitionId: configureTrackingPointId, trackingPointDbId: dbId, ownerdbId: ownerDbId, ownerType: ownerType,
                textEntry: textEntry, selectionListId: selectionListId, timeStamp: timeStamp);
        }

        /// <summary>
        /// Reads entity rows from the reader's current result set, setting BusinessObjectId from an
        /// OwnerID Guid column that single-row CreateEntity does not read. It then moves to the
        /// next result set for parent links. The caller must position the reader at the entity set,
        /// and on return the reader sits past the link set.
        /// </summary>
        public override IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader)
        {
            var result = new List<TrackingPoint>();
            while (dataReader.Read())
            {
                TrackingPoint trackingPoint = this.CreateEntity(dataReader);
                trackingPoint.BusinessObjectId = dataReader.GetGuid("OwnerID");
                result.Add(trackingPoint);
            }
            dataReader.NextResult();
            SetParentTrackingPointIdList(result, dataReader);
            return result.ToArray();
        }

        /// <summary>
        /// Returns the tracking points that depend on one independent tracking point, each paired
        /// with offset days, a work day schedule id and a facility id. A null independent id
        /// returns an empty list without any database call.
        /// </summary>
        public IEnumerable<(TrackingPoint, int? offset, Guid? workDaySchedule, Guid? facilityId)> GetDependentTrackingPoints(long? independentTrackingPointDbId, long? structureDbId, Guid? facilityId)
        {
            var dependentTPDetailsList = new List<(TrackingPoint, int?, Guid?, Guid?)>();
            if (independentTrackingPointDbId != null)
            {
                try
                {
                    Database db = base.CreateDatabase();
                    // When a structure id is given, the structure-specific procedure runs and also
                    // receives the facility id, which may be null. Otherwise only the independent
                    // id is sent.
                    if (structureDbId != null)
                    {
                        using (DbCommand cmd = DACHelper.CreateCommand(db, GetDependentTrackingPointsByStructureSql))
                        {
                            DACHelper.AddCommandParameter(cmd, "@IndependentTrackingPointDetails_Id", DbType.Int64, independentTrackingPointDbId);
                            DACHelper.AddCommandParameter(cmd, "@Structures_Id", DbType.Int64, structureDbId.Value);
                            DACHelper.AddCommandParameter(cmd, "@FacilitiesId", DbType.Guid, facilityId);
                            dependentTPDetailsList.AddRange(GetDependentTrackingPointDetailsFromDatabase(db, cmd));
                        }

                    }
                    else
                    {
                        using (DbCommand cmd = DACHelper.CreateCommand(db, GetDependentTrackingPointsSql))
                        {
                            DACHelper.AddCommandParameter(cmd, "@IndependentTrackingPointDetails_Id", DbType.Int64, independentTrackingPointDbId);
                            dependentTPDetailsList.AddRange(GetDependentTrackingPointDetailsFromDatabase(db, cmd));
                        }
                    }

                }
                catch (Exception ex)
                {

                    ExceptionHelper.Instance.ProcessException(ex);
                    throw;
                }
            }
            return dependentTPDetailsList;
        }

        /// <summary>
        /// Returns the exceptional definition id and business object type for a definition. With no
        /// row, the result is Guid.Empty and the enum's default value. With several rows, the last
        /// row wins.
        /// </summary>
        public (Guid, Administration.BusinessEntities.TrackingPoints.BusinessObjectType) GetExceptionalTrackingPoint(Guid configureTrackingPointsId)
        {
            var result = new ValueTuple<Guid, Administration.BusinessEntities.TrackingPoints.BusinessObjectType>(Guid.Empty, default(Administration.BusinessEntities.TrackingPoints.BusinessObjectType));
            try
            {
                Database db = base.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, GetExceptionalTrackingPointByConfigureTrackingPointsId))
                {
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTrackingPointsId", DbType.Guid, configureTrackingPointsId);
                    using (TypedDataReader reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        while (reader.Read())
                        {
                            result.Item1 = reader.GetGuid("ExceptionalConfigureTrackingPointsId");
                            result.Item2 = reader.GetEnum<Administration.BusinessEntities.TrackingPoints.BusinessObjectType>("BusinessObjectType");
                        }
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
        /// Updates the completion state, personnel and date of scheduled tracking points for one
        /// owner. The command is created inside a branch, so it is declared outside the try block
        /// and disposed in finally rather than with a using block.
        /// </summary>
        public void UpdateTrackingPointForScheduling(Guid[] configureTrackingPointIDs, long ownerDbId, DateTime? trackingPointDate, Guid? personnelId, Administration.BusinessEntities.TrackingPoints.BusinessObjectType schedulingLevel, bool isCompleted)
        {
            DbCommand cmd = null;
            try
            {
                var db = base.CreateDatabase();
                // The two-definition procedure is used only at Group level when at least two ids
                // are given, and in that case any ids beyond the second are ignored. For example,
                // Group with {A, B} updates A and B together, while Group with {A} falls to the
                // single-id procedure. An empty array throws IndexOutOfRangeException at index 0
                // in either branch.
                if (schedulingLevel == Administration.BusinessEntities.TrackingPoints.BusinessObjectType.Group &&
                    configureTrackingPointIDs.Length > 1)
                {
                    cmd = DACHelper.CreateCommand(db, UpdateDelGroupTrackingPointForSchedulingSql);
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTrackingPointsId1", DbType.Guid, configureTrackingPointIDs[0]);
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTrackingPointsId2", DbType.Guid, configureTrackingPointIDs[1]);
                }
                else
                {
                    cmd = DACHelper.CreateCommand(db, UpdateTrackingPointForSchedulingSql);
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTrackingPointsId", DbType.Guid, configureTrackingPointIDs[0]);
                }
                DACHelper.AddCommandParameter(cmd, "@Owner_ID", DbType.Int64, ownerDbId);
                DACHelper.AddCommandParameter(cmd, "@IsCompleted", DbType.Boolean, isCompleted);
                DACHelper.AddCommandParameter(cmd, "@PersonnelId", DbType.Guid, personnelId);
                DACHelper.AddCommandParameter(cmd, "@TrackingPointsDate", DbType.DateTime, trackingPointDate);
                _ = this.ExecuteScalar(db, cmd);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            finally
            {
                cmd?.Dispose();
            }
        }

        /// <summary>
        /// Returns the definition ids linked to one transaction status, read from the first column
        /// of each row.
        /// </summary>
        public IList<Guid> GetTrackingPointDefsForOTStatus(Guid transactionStatusesID)
        {
            var result = new List<Guid>();
            try
            {
                Database db = base.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, GetTrackingPointDefintionIdsForOTStatusSql))
                {
                    DACHelper.AddCommandParameter(cmd, "@TransactionStatusesID", DbType.Guid, transactionStatusesID);
                    using (TypedDataReader reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        while (reader.Read())
                        {
                            result.Add(reader.GetGuid(0));
                        }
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
        /// Works out which group members were added or removed and sends both sets to one
        /// procedure. That procedure adjusts parent tracking point details for the group. Group
        /// items are sent as delivery-group owners; trackable entities are sent with their own
        /// business object type.
        /// </summary>
        public void UpdateParentTrackingPointDetails(IEnumerable<IGroupItem> addedGroupItems, IEnumerable<IGroupItem> removedGroupItems,
            Group group, Administration.BusinessEntities.TrackingPoints.BusinessObjectType trackingPointOwnerType, bool autoPopulateSdg = false)
        {
            try
            {
                List<KeyValuePair<long, int>> addedIdMapping = new List<KeyValuePair<long, int>>();
                List<KeyValuePair<long, int>> removedIdMapping = new List<KeyValuePair<long, int>>();

                // The cached copy of the group is the state before this update. It decides whether
                // an added item is actually new to the group.
                Group sourceGroup = EntityCacheFactory.Instance.GetCache<Group>().GetValue(group.Id);
                IEnumerable<GroupItem> preUpdatedGroupItems = sourceGroup?.GroupItems.OfType<GroupItem>();

                // A group item counts as added only when it is not a ShipTo and one of these
                // holds: there is no cached group, the cached group lacks the item, or
                // autoPopulateSdg is set. For example, with cached items 5 and 6 and added items 6
                // and 7, only 7 is sent.
                foreach (var item in addedGroupItems.OfType<GroupItem>())
                {
                    // exclude ShipTo because it's a part of Group
                    if (item.OwnerType != TransactionGroupItemOwnerType.ShipTo)
                        if (sourceGroup == null || !preUpdatedGroupItems.Any(x => x.ItemDbId == item.ItemDbId) || autoPopulateSdg)
                            addedIdMapping.Add(new KeyValuePair<long, int>(item.ItemDbId, (int)OwnerType.DeliveryGroup));
                }

                // Trackable entities are sent without the cache check, so each one in
                // addedGroupItems is included. Its DatabaseId must have a value.
                foreach (var item in addedGroupItems.OfType<ITrackableEntity>())
                {
                    addedIdMapping.Add(new KeyValuePair<long, int>(item.DatabaseId.Value, (int)item.BusinessObjectType));
                }

                // Removal is checked against the group's current items rather than the cache. For
                // example, removing 5 from a group that now holds 6 and 7 sends 5, but removing an
                // item still present in the group is skipped unless autoPopulateSdg is set.
                var existingGroupItems = group.GroupItems.OfType<GroupItem>();
                foreach (var item in removedGroupItems.OfType<GroupItem>())
                {
                    // exclude ShipTo because it's a part of Group
                    if (item.OwnerType != TransactionGroupItemOwnerType.ShipTo)
                        if (!existingGroupItems.Any(x => x.ItemDbId == item.ItemDbId) || autoPopulateSdg)
                            removedIdMapping.Add(new KeyValuePair<long, int>(item.ItemDbId, (int)OwnerType.DeliveryGroup));
                }

                foreach (var item in removedGroupItems.OfType<ITrackableEntity>())
                {
                    removedIdMapping.Add(new KeyValuePair<long, int>(item.DatabaseId.Value, (int)item.BusinessObjectType));
                }

                var db = base.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, SaveParentTrackingPointDetailsSql))
                {
                    // Distinct compares the id and owner type pairs by value, so an item that
                    // appears through both loops with the same pair is sent once.
                    var addedItemDataTable = DACHelper.CreateDataTableForIdOwnerTypeList(addedIdMapping.Distinct().ToArray());
                    var parent = new System.Data.SqlClient.SqlParameter("@AddedItemIds", addedItemDataTable)
                    {
                        SqlDbType = SqlDbType.Structured
                    };
                    _ = cmd.Parameters.Add(parent);

                    var removedItemDataTable = DACHelper.CreateDataTableForIdOwnerTypeList(removedIdMapping.Distinct().ToArray());
                    var parent1 = new System.Data.SqlClient.SqlParameter("@RemovedItemIds", removedItemDataTable)
                    {
                        SqlDbType = SqlDbType.Structured
                    };
                    _ = cmd.Parameters.Add(parent1);
                    DACHelper.AddCommandParameter(cmd, "@Groups_Id", DbType.Int64, group.DatabaseId.Value);
                    DACHelper.AddCommandParameter(cmd, "@OwnerGroupType", DbType.Byte, trackingPointOwnerType);
                    _ = this.ExecuteNonQuery(db, cmd);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Asks the database whether any predecessor of one or two definitions for this owner is
        /// incomplete. The scalar result is unboxed directly to bool, so the procedure must return
        /// a bit value in its first column.
        /// </summary>
        public bool TrackingPointHasIncompletePredecessors(long ownerId, Administration.BusinessEntities.TrackingPoints.BusinessObjectType ownerType, Guid definitionId1, Guid? definitionId2)
        {
            try
            {
                Database db = base.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, CheckTrackingPointHasIncompletePredecessorsSp))
                {
                    DACHelper.AddCommandParameter(cmd, "@OwnerId", DbType.Int64, ownerId);
                    DACHelper.AddCommandParameter(cmd, "@OwnerType", DbType.Byte, ownerType);
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTrackingPointsId1", DbType.Guid, definitionId1);
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTrackingPointsId2", DbType.Guid, definitionId2);
                    var returnValue = (bool)db.ExecuteScalar(cmd);
                    return returnValue;
                }
            }
            catch (Exception ex)
            {

                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Upserts parent-child relationship options in one call, sending all rows as a
        /// ParentConfigureTrackingPointsType table-valued parameter.
        /// </summary>
        public void MergeTrackingPointRelationshipOptions(List<Administration.BusinessEntities.TrackingPoints.TrackingPointRelationships> parentChildRelationships)
        {
            try
            {
                var db = base.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, MergeTrackingPointRelationshipsSql))
                {
                    var dataTable = new DataTable();
                    // These columns are declared without a type, so DataTable gives them the
                    // string type. The Guids and the enum values, cast to long, are stored as
                    // their text, and SQL Server converts them to the table type's column types.
                    dataTable.Columns.Add("ParentConfigureTrackingPointsId");
                    dataTable.Columns.Add("ConfigureTrackingPointsId");
                    dataTable.Columns.Add("ParentCompleteType");
                    dataTable.Columns.Add("ParentDateType");
                    dataTable.Columns.Add("AddChildToCompleteParentType");
                    foreach (var item in parentChildRelationships)
                    {
                        dataTable.Rows.Add(item.ParentId, item.ChildId, (long)item.ParentCompleteType, (long)item.ParentDateType,
                            (long)item.AddChildToCompleteParentType);
                    }

                    var dataTableParameter = new System.Data.SqlClient.SqlParameter("@tvpPCTPT", dataTable)
                    {
                        SqlDbType = SqlDbType.Structured,
                        TypeName = "[LormeNix].[ParentConfigureTrackingPointsType]"
                    };
                    _ = cmd.Parameters.Add(dataTableParameter);
                    _ = this.ExecuteNonQuery(db, cmd);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Records a trigger failure with the trigger id, owner type and reference, item type and
        /// name, and a message. There is no try/catch, so any failure reaches the caller without
        /// going through ExceptionHelper.
        /// </summary>
        public void LogFailedTrigger(long triggerDatabaseId, string message, Administration.BusinessEntities.TrackingPoints.BusinessObjectType ownerType, string ownerReference,
            Administration.BusinessEntities.BusinessOrganizationConfiguration.TriggerErrorItemType triggerItemType, string triggerItemName)
        {
            var db = base.CreateDatabase();
            using (DbCommand cmd = DACHelper.CreateCommand(db, LogFailedTriggerSql))
            {
                _ = db.AddInParameter(cmd, "@ConfigureTriggers_Id", DbType.Int64, triggerDatabaseId);
                _ = db.AddInParameter(cmd, "@OwnerType", DbType.Byte, ownerType);
                _ = db.AddInParameter(cmd, "@OwnerName", DbType.String, ownerReference);
                _ = db.AddInParameter(cmd, "@TriggerItemType", DbType.Byte, triggerItemType);
                _ = db.AddInParameter(cmd, "@TriggerItemName", DbType.String, triggerItemName);
                _ = db.AddInParameter(cmd, "@Message", DbType.String, message);
                // The reader returned here is never read, only disposed.
                this.ExecuteReader(db, cmd).Dispose();
            }
        }

        /// <summary>
        /// Links one tracking point to one parent. The returned reader is opened only to run the
        /// procedure and is closed straight away without reading.
        /// </summary>
        public void CreateParentTrackingPointDetails(long trackingPointDatabaseId, long parentTrackingPointDatabaseId)
        {
            try
            {
                Database db = base.CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, InsertParentTrackingPointDetails))
                {
                    _ = db.AddInParameter(cmd, "@ParentTrackingPointDetails_Id", DbType.Int64, parentTrackingPointDatabaseId);
                    _ = db.AddInParameter(cmd, "@TrackingPointDetails_Id", DbType.Int64, trackingPointDatabaseId);
                    using (IDataReader dataReader = this.ExecuteReader(db, cmd))
                    {
                        dataReader.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Writes audit history grouped by definition, running one procedure call per distinct
        /// TrackingPointDefinitionId with the owner ids of that group. For example, points with
        /// definitions A, A and B make two calls: A with two owner ids and B with one. Owner ids
        /// are not de-duplicated.
        /// </summary>
        internal void CreateAuditHistoryForTrackingPoints(IEnumerable<TrackingPoint> trackingPoints)
        {
            var grouped = trackingPoints
                .GroupBy(x => x.TrackingPointDefinitionId)
                .ToDictionary(x => x.Key, x => x.AsEnumerable());
            try
            {
                Database db = base.CreateDatabase();
                foreach (var pair in grouped)
                {
                    // Each group gets its own command within one try block, so if a later group
                    // fails, the calls already made for earlier groups stay applied.
                    using (DbCommand cmd = DACHelper.CreateCommand(db, InsertAuditHistoryForTrackingPointsSql))
                    {
                        _ = db.AddInParameter(cmd, "@DynamicId", DbType.Guid, pair.Key);
                        DataTable dataTable = DACHelper.CreateDataTableForIdList(pair.Value.Select(x => x.OwnerDbId));
                        var ownerIdParameter = new System.Data.SqlClient.SqlParameter("@OwnerIdList", dataTable)
                        {
                            SqlDbType = SqlDbType.Structured,
                            TypeName = "[LormeNix].[Generic_BigintType]"
                        };
                        _ = cmd.Parameters.Add(ownerIdParameter);
                        using (IDataReader dataReader = this.ExecuteReader(db, cmd))
                        {
                            dataReader.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Reads tracking points from the next result set of a reader the caller already holds, and
        /// adds each one to its owning Structure or OrderTransaction. The first step advances the
        /// reader, so the caller must leave it on the preceding result set.
        /// </summary>
        internal void LoadTrackingPointsForMultiFamily(TypedDataReader dataReader, IEnumerable<Structure> structures, IEnumerable<OrderTransaction> transactions)
        {
            _ = dataReader.NextResult();
            // ToDictionary throws ArgumentException if two structures or two transactions share a
            // DatabaseId, and each one must have a DatabaseId value.
            var structureDic = structures.ToDictionary(str => str.DatabaseId.Value);
            var transactionDic = transactions.ToDictionary(ot => ot.DatabaseId.Value);
            while (dataReader.Read())
            {
                Guid id = dataReader.GetGuid("TrackingPointDetailsId");
                bool isCompleted = dataReader.GetBoolean("IsCompleted");
                DateTime? trackingPointDate = dataReader.GetNullableDateTime("TrackingPointsDate", DateTimeKind.Utc);//let's use UTC representation
                Guid? personnelId = dataReader.GetNullableGuid("PersonnelId");
                Guid facilityId = dataReader.GetGuid("FacilitiesID");
                long dbId = dataReader.GetInt64("TrackingPointDetails_Id");
                long ownerDbId = dataReader.GetInt64("Owner_ID");
                Administration.BusinessEntities.TrackingPoints.BusinessObjectType ownerType = dataReader.GetEnum<Administration.BusinessEntities.TrackingPoints.BusinessObjectType>("OwnerType");
                Guid configureTrackingPointId = dataReader.GetGuid("ConfigureTrackingPointsId");
                string textEntry = dataReader.GetString("TextEntry");
                Guid? selectionListId = dataReader.GetNullableGuid("SelectionListId");
                SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");

                // The columns are read the same way CreateEntity reads them, including UTC dates,
                // but no parent ids or BusinessObjectId are set here.
                var trackingPoint = new TrackingPoint(id: id, isCompleted: isCompleted, trackingPointDate: trackingPointDate, personnelId: personnelId,
                facilityId: facilityId, trackingPointDefinitionId: configureTrackingPointId, trackingPointDbId: dbId, ownerdbId: ownerDbId, ownerType: ownerType,
                textEntry: textEntry, selectionListId: selectionListId, timeStamp: timeStamp);
                // Only points owned by a Structure or an OrderTransaction present in the given
                // collections are attached. Rows with any other owner type, or an owner not in the
                // dictionaries, are read and dropped.
                if (trackingPoint.OwnerType == Administration.BusinessEntities.TrackingPoints.BusinessObjectType.Structure && structureDic.TryGetValue(trackingPoint.OwnerDbId, out Structure str))
                    str?.TrackingPoints.Add(trackingPoint);
                else if (trackingPoint.OwnerType == Administration.BusinessEntities.TrackingPoints.BusinessObjectType.OrderTransaction && transactionDic.TryGetValue(trackingPoint.OwnerDbId, out OrderTransaction ot))
                    ot?.TrackingPoints.Add(trackingPoint);
            }
        }

        /// <summary>
        /// Chooses the lookup procedure, input parameter name and result column for an owner type.
        /// It returns false and sets all three outputs to null for types it does not map.
        /// </summary>
        private static bool TryGetOwnerIdStoredProcedureAndParameter(Administration.BusinessEntities.TrackingPoints.BusinessObjectType businessObjectType,
            out string storedProcedure, out string parameterName, out string resultName)
        {
            switch (businessObjectType)
            {
                case Administration.BusinessEntities.TrackingPoints.BusinessObjectType.OrderTransaction:
                    storedProcedure = "[LormeNix].[Get_TransactionsIdByTransactions_Id]";
                    parameterName = "@Transactions_Id";
                    resultName = "TransactionsId";
                    return true;
                case Administration.BusinessEntities.TrackingPoints.BusinessObjectType.Structure:
                    storedProcedure = "[LormeNix].[Get_StructuresIdByStructures_Id]";
                    parameterName = "@Structures_Id";
                    resultName = "StructuresId";
                    return true;
                // StructureGroup and FrameGroups share one procedure, as DeliveryGroup and
                // AddressReleaseGroup do below, so each pair is resolved from the same table.
                case Administration.BusinessEntities.TrackingPoints.BusinessObjectType.StructureGroup:
                case Administration.BusinessEntities.TrackingPoints.BusinessObjectType.FrameGroups:
                    storedProcedure = "[LormeNix].[Get_StructureGroupsIdByStructureGroups_Id]";
                    parameterName = "@StructureGroups_Id";
                    resultName = "StructureGroupsId";
                    return true;
                case Administration.BusinessEntities.TrackingPoints.BusinessObjectType.BandingPack:
                    storedProcedure = "[LormeNix].[Get_BandingPacksIdByBandingPacks_Id]";
                    parameterName = "@BandingPacks_Id";
                    resultName = "BandingPacksId";
                    return true;
                case Administration.BusinessEntities.TrackingPoints.BusinessObjectType.Item:
                    storedProcedure = "[LormeNix].[Get_ItemsIdByItems_Id]";
                    parameterName = "@Items_Id";
                    resultName = "ItemsId";
                    return true;
                case Administration.BusinessEntities.TrackingPoints.BusinessObjectType.DeliveryGroup:
                case Administration.BusinessEntities.TrackingPoints.BusinessObjectType.AddressReleaseGroup:
                    storedProcedure = "[LormeNix].[Get_TransactionGroupsIdByTransactionGroups_Id]";
                    parameterName = "@TransactionGroups_Id";
                    resultName = "TransactionGroupsId";
                    return true;
                case Administration.BusinessEntities.TrackingPoints.BusinessObjectType.Project:
                    storedProcedure = "[LormeNix].[Get_ProjectsIdByProjects_Id]";
                    parameterName = "@Projects_Id";
                    resultName = "ProjectsId";
                    return true;
                default:
                    storedProcedure = null;
                    parameterName = null;
                    resultName = null;
                    return false;
            }
        }

        // load parent Tracking Point information into TrackingPoints
        private static void SetParentTrackingPointIdList(IEnumerable<TrackingPoint> trackingPoints, TypedDataReader dataReader)
        {
            // Gathers every parent-link row from the reader's current result set into a dictionary
            // from child database id to parent ids, then hands it to the dictionary overload. The
            // reader is left at the end of that set.
            var parentTrackingPointDetailsDict = new Dictionary<long, IList<long>>();
            while (dataReader.Read())
            {
                long trackingPointDetailsDbId = dataReader.GetInt64("TrackingPointDetails_Id");
                if (parentTrackingPointDetailsDict.ContainsKey(trackingPointDetailsDbId))
                    parentTrackingPointDetailsDict[trackingPointDetailsDbId].Add(dataReader.GetInt64("ParentTrackingPointDetails_Id"));
                else
                    parentTrackingPointDetailsDict.Add(trackingPointDetailsDbId, new List<long>() { dataReader.GetInt64("ParentTrackingPointDetails_Id") });
            }

            SetParentTrackingPointIdList(trackingPoints, parentTrackingPointDetailsDict);
        }

        /// <summary>
        /// Adds parent ids to the matching tracking points by database id. Each point must have a
        /// DatabaseId value, or ToLookup throws. Dictionary keys with no matching point are
        /// skipped, and when two points share an id only the first receives the parents.
        /// </summary>
        private static void SetParentTrackingPointIdList(IEnumerable<TrackingPoint> trackingPoints, Dictionary<long, IList<long>> parentTrackingPointDetailsDict)
        {
            ILookup<long, TrackingPoint> trackingPointLookup = trackingPoints.ToLookup(x => x.DatabaseId.Value, x => x);
            foreach (long key in parentTrackingPointDetailsDict.Keys)
            {
                TrackingPoint tpEntity = trackingPointLookup[key].FirstOrDefault();
                if (tpEntity != null)
                {
                    // Ids are appended, never replaced. Running this twice on the same points,
                    // with link rows such as 7 → [2, 3], would leave point 7 with parents 2, 3, 2,
                    // 3.
                    foreach (long parentTrackingPointDbId in parentTrackingPointDetailsDict[tpEntity.DatabaseId.Value])
                    {
                        tpEntity.ParentTrackingPointDetailIds.Add(parentTrackingPointDbId);
                    }
                }
            }
        }


        /// <summary>
        /// Runs the prepared command and pairs each entity row with three nullable columns:
        /// OffsetDays, WorkDaySchedulesId and FacilitiesId. The command stays owned and disposed by
        /// the caller.
        /// </summary>
        private IEnumerable<(TrackingPoint, int? offset, Guid? workDaySchedule, Guid? facilityId)>
            GetDependentTrackingPointDetailsFromDatabase(Database db, DbCommand cmd)
        {
            var dependentTPDetailsList = new List<(TrackingPoint, int?, Guid?, Guid?)>();

            using (var reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
            {
                while (reader.Read())
                {
                    // primary entity
                    var trackingPoint = this.CreateEntity(reader);
                    dependentTPDetailsList.Add((trackingPoint, reader.GetNullableInt16("OffsetDays"), reader.GetNullableGuid("WorkDaySchedulesId"), reader.GetNullableGuid("FacilitiesId")));
                }
            }
            return dependentTPDetailsList;
        }

        /// <summary>
        /// Returns the same EXEC statement for any master container type; the type is only checked
        /// for null.
        /// </summary>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            if (masterContainerType == null)
                throw new ArgumentNullException("Master container type can't be null!");

            return GetTrackingPointsStoredProc;
        }

        #endregion
        #region Constructor
        public TrackingPointDAC()
        { }

        #endregion

        /// <summary>
        /// Delegates to the base class bulk insert, passing the owner info that CreateDataTable
        /// later uses to resolve each owner database id.
        /// </summary>
        public void Insert(TrackingPoint[] entities, EntityParentInfo[] entityParentInfoCollection) => base.InsertBulkChanges(entities, entityParentInfoCollection);

        /// <summary>
        /// Delegates to the base class bulk update. It returns its result as a bool and reports
        /// entities that could not be saved through conflictingEntities.
        /// </summary>
        public bool Update(TrackingPoint[] entities, out IList<TrackingPoint> conflictingEntities) => base.UpdateBulkChanges(entities, out conflictingEntities);

        public bool Delete(TrackingPoint[] entities) => throw new NotImplementedException();

        /// <summary>
        /// Returns the definition id for a tracking point and structure, or Guid.Empty when no row
        /// is returned. Only the first row is read.
        /// </summary>
        public Guid GetRestrictedStructureTrackingPointDefinitionId(Guid trackingPointsId, long structureDbId)
        {
            Guid result = Guid.Empty;
            try
            {
                Database db = base.CreateDatabase();

                using (DbCommand cmd = DACHelper.CreateCommand(db, GetRestrictedStructureTrackingPointDefinitionIdSql))
                {
                    DACHelper.AddCommandParameter(cmd, "@TrackingPointsId", DbType.Guid, trackingPointsId);
                    DACHelper.AddCommandParameter(cmd, "@Structures_Id", DbType.Int64, structureDbId);
                    using (TypedDataReader reader = new TypedDataReader(this.ExecuteReader(db, cmd)))
                    {
                        if (reader.Read())
                        {
                            result = reader.GetGuid("ConfigureTrackingPointsId");
                        }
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
        /// Sends definition ids whose job restrictor state changed in one table-valued parameter.
        /// The call happens only when both sequences are non-null; if either is null, nothing is
        /// sent, and two empty sequences still run the procedure with an empty table.
        /// </summary>
        public void ProcessJobRestrictorTrackingPointChanges(IEnumerable<Guid> restrictorTPsTurnedOn, IEnumerable<Guid> restrictorTPsTurnedOff)
        {
            try
            {
                if (restrictorTPsTurnedOn != null && restrictorTPsTurnedOff != null)
                {
                    var db = CreateDatabase();
                    using (DbCommand cmd = DACHelper.CreateCommand(db, UpdateStructuresForJobRestrictorTrackingPointChangesSql))
                    {
                        DataTable dataTable = new DataTable();
                        dataTable.Columns.Add("ID", typeof(Guid));
                        dataTable.Columns.Add("String", typeof(string));
                        // Each row carries a text flag: "1" for turned on and "0" for turned off.
                        // For example, on {A} and off {B} gives the rows (A, "1") and (B, "0"). An
                        // id in both sequences produces two rows.
                        foreach (Guid tpOn in restrictorTPsTurnedOn)
                        {
                            dataTable.Rows.Add(tpOn, "1");
                        }
                        foreach (Guid tpOff in restrictorTPsTurnedOff)
                        {
                            dataTable.Rows.Add(tpOff, "0");
                        }

                        var dataTableParameter = new System.Data.SqlClient.SqlParameter("@tvpRestrictorTrackingPoints", dataTable)
                        {
                            SqlDbType = SqlDbType.Structured,
                            TypeName = "[LormeNix].[Generic_GuidNVarcharType]"
                        };


                        _ = cmd.Parameters.Add(dataTableParameter);
                        _ = ExecuteNonQuery(db, cmd);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }
    }
}
