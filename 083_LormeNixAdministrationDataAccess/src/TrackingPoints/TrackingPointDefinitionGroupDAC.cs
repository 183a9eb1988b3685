/*
 * Persists tracking point definition groups in the BusinessMgmt.TrackingPointGroups table. It
 * supplies the RootEntityDAC base with the SQL text, parameter binding and row mapping for select,
 * insert, update and delete. Groups form a tree through ParentTrackingPointGroupsId, so a group's
 * children are fetched by that column, and a group with an empty parent is stored with a NULL
 * parent. Insert and update read each row's RecordVersion back through OUTPUT, and update and
 * delete send it back as a concurrency check. A separate public query reports whether a group name
 * is free before the group is saved.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Core.Exceptions;

namespace LormeNix.Administration.DataAccess.TrackingPoints
{
    public sealed class TrackingPointDefinitionGroupDAC : RootEntityDAC<TrackingPointDefinitionGroup>
    {
        #region Constants
        // Check if tracking point definition group name already exists
        const string CheckTrackingPointDefinitionSubGroupNameIsUniqueSql = @"if not exists (select 1 from BusinessMgmt.TrackingPointGroups
            where [Name] = @p_Name
            and BusinessObjectType = @p_BusinessObjectType
            and TrackingPointGroupsId <> @p_TrackingPointGroupsId
            and ParentTrackingPointGroupsId = @p_ParentTrackingPointGroupsId)

         SET @p_Unique = 1
         else
         SET @p_Unique = 0";

        /// <summary>
        /// This is the top-level variant, with no parent filter. A name clashes with any other
        /// group of the same BusinessObjectType anywhere in the tree, sub-groups included. The id
        /// test lets a group that is already saved keep its own name.
        /// </summary>
        const string CheckTrackingPointDefinitionGroupNameIsUniqueSql = @"if not exists (select 1 from BusinessMgmt.TrackingPointGroups
            where [Name] = @p_Name
            and TrackingPointGroupsId <> @p_TrackingPointGroupsId
            and BusinessObjectType = @p_BusinessObjectType)

         SET @p_Unique = 1
         else
         SET @p_Unique = 0";

        /// <summary>
        /// Key column, read by CreateEntity and returned from GetIdColumnName.
        /// </summary>
        const string IdColumn = "TrackingPointGroupsId";

        const string SelectByTrackingPointDefinitionGroupIdSql = @"
            SELECT   TrackingPointGroupsId,
                     Name,
                     Description,
                     BusinessObjectType,
                     ListOrder,
                     IsPreDefined,
                     ParentTrackingPointGroupsId,
                     RecordVersion
            FROM [BusinessMgmt].[TrackingPointGroups]
            WHERE ParentTrackingPointGroupsId = @p_ParentTrackingPointGroupsId
           ";

        const string SelectSql = @"
            SELECT   TrackingPointGroupsId,
                     Name,
                     Description,
                     BusinessObjectType,
                     ListOrder,
                     IsPreDefined,
                     ParentTrackingPointGroupsId,
                     RecordVersion
            FROM [BusinessMgmt].[TrackingPointGroups]
            WHERE TrackingPointGroupsId = @p_TrackingPointGroupsId
            ";

        const string SelectAllSql = @"
            SELECT   TrackingPointGroupsId,
                     Name,
                     Description,
                     BusinessObjectType,
                     ListOrder,
                     IsPreDefined,
                     ParentTrackingPointGroupsId,
                     RecordVersion
            FROM [BusinessMgmt].[TrackingPointGroups]
            ";

        /// <summary>
        /// RecordVersion is not supplied because the database generates it, and OUTPUT
        /// INSERTED.RecordVersion returns the new value from the same statement.
        /// </summary>
        const string InsertSql = @"
            INSERT INTO [BusinessMgmt].[TrackingPointGroups](
                        TrackingPointGroupsId,
                        Name,
                        Description,
                        BusinessObjectType,
                        ListOrder,
                        IsPreDefined,
                        ParentTrackingPointGroupsId)
            OUTPUT INSERTED.RecordVersion
            VALUES(
                     @p_TrackingPointGroupsId,
                     @p_Name,
                     @p_Description,
                     @p_BusinessObjectType,
                     @p_ListOrder,
                     @p_IsPreDefined,
                     @p_ParentTrackingPointGroupsId)
            ";

        /// <summary>
        /// The RecordVersion match makes this an optimistic concurrency update. If another writer
        /// changed the row since it was read, no row matches, nothing is updated and OUTPUT returns
        /// no row. TrackingPointGroupsId itself is never changed.
        /// </summary>
        const string UpdateSql = @"
            UPDATE [BusinessMgmt].[TrackingPointGroups]
            SET 
                  Name = @p_Name,
                  Description = @p_Description,
                  BusinessObjectType = @p_BusinessObjectType,
                  ListOrder = @p_ListOrder,
                  IsPreDefined = @p_IsPreDefined,
                  ParentTrackingPointGroupsId = @p_ParentTrackingPointGroupsId
            OUTPUT INSERTED.RecordVersion
            WHERE TrackingPointGroupsId = @p_TrackingPointGroupsId
            AND RecordVersion = @p_TimeStamp
            ";

        /// <summary>
        /// Delete goes through a stored procedure rather than inline SQL, with its parameters bound
        /// in FillDeleteStoredProcedureParameters.
        /// </summary>
        const string DeleteStoredProcedureSql = "[LormeNix].[Del_TrackingPointGroups]";

        #endregion

        #region Override
        protected override string DeleteStoredProcedureName
        {
            get { return DeleteStoredProcedureSql; }
        }
        protected override TrackingPointDefinitionGroup CreateEntity(TypedDataReader dataReader)
        {
            // Columns are read by name, so every select above must return all eight of them. The
            // parent is read as a nullable Guid because top-level groups store NULL there.
            TrackingPointDefinitionGroup entity = new TrackingPointDefinitionGroup( dataReader.GetGuid(IdColumn),
                                                                dataReader.GetString("Name"),
                                                                dataReader.GetString("Description"),
                                                                dataReader.GetEnum<BusinessObjectType>("BusinessObjectType"),
                                                                dataReader.GetByte("ListOrder"),
                                                                dataReader.GetBoolean("IsPreDefined"),
                                                                dataReader.GetNullableGuid("ParentTrackingPointGroupsId"),
                                                                dataReader.GetTimeStamp("RecordVersion"));
            return entity;
        }
        protected override string GetEntityQueryStatement()
        {
            return SelectSql;
        }
        protected override string GetIdsQueryStatement(Type parentType)
        {
            // Only the children of a group can be queried by parent. Any other parent type gets
            // null here and no parameter in FillIdsQueryCommandParams, so both methods must keep
            // the same type test.
            if (parentType == typeof(TrackingPointDefinitionGroup))
                return SelectByTrackingPointDefinitionGroupIdSql;

            return null;
        }
        protected override string GetUpdateStatement()
        {
            return UpdateSql;
        }
        protected override string GetInsertStatement()
        {
            return InsertSql;
        }
        protected override string GetIdColumnName()
        {
            return IdColumn;
        }

        public override string GetAllItemsStatement(Type parentType)
        {
            // Ignores parentType and returns every group in the table, both top-level and nested.
            return SelectAllSql;
        }
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_TrackingPointGroupsId", DbType.Guid, id);
        }
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            if (parentType == typeof(TrackingPointDefinitionGroup))
                DACHelper.AddCommandParameter(dbCommand, "@p_ParentTrackingPointGroupsId", DbType.Guid, parentId);
        }
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TrackingPointDefinitionGroup entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_TrackingPointGroupsId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_Name", DbType.String, entity.Name);
            DACHelper.AddCommandParameter(dbCommand, "@p_Description", DbType.String, entity.Description);
            // The enum goes through int and its decimal text to a byte: value 3 becomes "3" and
            // then 3. byte.Parse throws OverflowException for any value outside 0 to 255.
            DACHelper.AddCommandParameter(dbCommand, "@p_BusinessObjectType", DbType.Byte, byte.Parse(((int)entity.BusinessObjectType).ToString()));
            DACHelper.AddCommandParameter(dbCommand, "@p_ListOrder", DbType.Byte, entity.ListOrder);
            DACHelper.AddCommandParameter(dbCommand, "@p_IsPreDefined", DbType.Boolean, entity.IsPreDefined);
            // Guid.Empty stands for no parent and is written as DBNull, giving a NULL parent
            // column. SelectByTrackingPointDefinitionGroupIdSql never returns such a top-level
            // group for any parent id.
            if (entity.ParentId != Guid.Empty)
                DACHelper.AddCommandParameter(dbCommand, "@p_ParentTrackingPointGroupsId", DbType.Guid, entity.ParentId);
            else
                DACHelper.AddCommandParameter(dbCommand, "@p_ParentTrackingPointGroupsId", DbType.Guid, DBNull.Value);
        }
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TrackingPointDefinitionGroup entity)
        {
            // Binds the same values as FillInsertCommandParams, but here the id only selects the
            // row in the WHERE clause instead of being written.
            DACHelper.AddCommandParameter(dbCommand, "@p_TrackingPointGroupsId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_Name", DbType.String, entity.Name);
            DACHelper.AddCommandParameter(dbCommand, "@p_Description", DbType.String, entity.Description);
            DACHelper.AddCommandParameter(dbCommand, "@p_BusinessObjectType", DbType.Byte, byte.Parse(((int)entity.BusinessObjectType).ToString()));
            DACHelper.AddCommandParameter(dbCommand, "@p_ListOrder", DbType.Byte, entity.ListOrder);
            DACHelper.AddCommandParameter(dbCommand, "@p_IsPreDefined", DbType.Boolean, entity.IsPreDefined);
            if (entity.ParentId != Guid.Empty)
                DACHelper.AddCommandParameter(dbCommand, "@p_ParentTrackingPointGroupsId", DbType.Guid, entity.ParentId);
            else
                DACHelper.AddCommandParameter(dbCommand, "@p_ParentTrackingPointGroupsId", DbType.Guid, DBNull.Value);
            // This is the RecordVersion read along with the entity. It must still match the stored
            // row, or UpdateSql changes nothing.
            DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
        }
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            // These names carry no p_ prefix because a stored procedure call binds by the
            // procedure's own parameter names.
            DACHelper.AddCommandParameter(dbCommand, "@TrackingPointGroupsId", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Returns true when no other group would clash with this group's name, choosing the
        /// sub-group or top-level check according to its parent.
        /// </summary>
        public bool IsTrackingPointDefinitionGroupNameUnique(TrackingPointDefinitionGroup trackingPointDefinitionGroup)
        {
            DbCommand dbCommand = null;
            try
            {
                Database db = CreateDatabase();

                // ParentId is compared with both null and Guid.Empty. Insert and update treat
                // Guid.Empty as "no parent", so an empty parent takes the top-level branch.
                if (trackingPointDefinitionGroup.ParentId != null && trackingPointDefinitionGroup.ParentId != Guid.Empty)
                {
                    // A group with a real parent is checked only against its siblings, so the
                    // parent id is bound only on this branch.
                    dbCommand = DACHelper.CreateCommand(db, CheckTrackingPointDefinitionSubGroupNameIsUniqueSql, false, 1);
                    DACHelper.AddCommandParameter(dbCommand, "@p_ParentTrackingPointGroupsId", DbType.Guid, trackingPointDefinitionGroup.ParentId);
                }
                else
                {
                    dbCommand = DACHelper.CreateCommand(db, CheckTrackingPointDefinitionGroupNameIsUniqueSql, false, 1);
                }

                DACHelper.AddCommandParameter(dbCommand, "@p_Name", DbType.String, trackingPointDefinitionGroup.Name);
                DACHelper.AddCommandParameter(dbCommand, "@p_BusinessObjectType", DbType.Byte, (byte)trackingPointDefinitionGroup.BusinessObjectType);
                // The group's own id is excluded from the search, so re-saving an existing group
                // under its current name still counts as unique. A new group's id is not in the
                // table yet, so nothing is excluded for it.
                DACHelper.AddCommandParameter(dbCommand, "@p_TrackingPointGroupsId", DbType.Guid, trackingPointDefinitionGroup.Id);

                // The batch returns its answer in this output parameter rather than as a result
                // set, so the value can only be read after execution.
                DbParameter unique = DACHelper.AddCommandParameter(dbCommand, "@p_Unique", DbType.Boolean);
                unique.Direction = ParameterDirection.Output;

                ExecuteNonQuery(db, dbCommand);

                // Holds the bit the batch set: 1 when the name is free and 0 when it is taken.
                return (bool)db.GetParameterValue(dbCommand, "@p_Unique");
            }
            catch (Exception exception)
            {
                // The exception goes to the shared handler and is then rethrown with a bare throw,
                // so the caller still gets the original exception and stack trace.
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            finally
            {
                // The command is disposed whether the check succeeds or throws. It is still null
                // if CreateDatabase or CreateCommand failed.
                if (dbCommand != null) dbCommand.Dispose();
            }
        }
        #endregion
    }
}
