/*
 * Maps QueryModel entities onto stored procedures for the RootEntitySPDAC base class. The override
 * hooks give the procedure names and bind parameters for fetch, id listing, insert, update and
 * delete. CreateEntity turns each result row into a QueryModel, with a GadgetModel attached only
 * for gadget or navigational filters. Updates go through the merge procedure and reuse the insert
 * binding, adding the row timestamp. Two extra methods list a user's query ids for a business
 * object and check whether a query name is unique; both hand failures to ExceptionHelper and
 * rethrow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Common.DataAccess.FilterConfiguration
{
    /// <summary>
    /// QueryModelDAC - Data access component for QueryModel entities
    /// </summary>
    public sealed partial class QueryModelDAC : RootEntitySPDAC<QueryModel>
    {
        #region Fields

        /// <summary>
        /// Returned by GetIdColumnName and also read from each row in
        /// GetGadgetModelIdByBusinessObjectAndUser, so it must match the id column those procedures
        /// return.
        /// </summary>
        private readonly string _idColumn = "QueriesId";
        /// <summary>
        /// Used as the update statement (see GetUpdateStatement), not for inserts.
        /// </summary>
        private readonly string MergeSql = "[LormeNix].[Merge_NavigationGadgets]";
        private readonly string InsertSql = "[LormeNix].[Insert_NavigationGadgets]";
        private readonly string DeleteStoredProcedureSql = "[LormeNix].[Del_NewQueries]";
        private readonly string SelectSql = "[LormeNix].[Get_NavigationGadgetsById]";
        private readonly string GetIdSql = "[LormeNix].[Get_QueryModelIdsByUserId]";
        private readonly string GetAllQueryModels = "[LormeNix].[Get_QueryModels]";
        private readonly string GetGadgetModelIDByBusinessObjectAndUserSql = "[LormeNix].[Get_NewQueriesByBusinessObjectUser]";
        private readonly string CheckPrivateQueryIsUnique = "[LormeNix].[Check_NewQueriesPrivate]";
        private readonly string CheckPublicQueryIsUnique = "[LormeNix].[Check_NewQueriesPublic]";

        #endregion

        #region Overridden methods

        /// <summary>
        /// The matching parameters come from FillDeleteStoredProcedureParameters: the id plus the
        /// timestamp the caller holds.
        /// </summary>
        protected override string DeleteStoredProcedureName
        {
            get { return DeleteStoredProcedureSql; }
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@QueriesId", DbType.Guid, id);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@QueriesId", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// parentType is ignored, so every parent id is bound as a user id and the listed query ids
        /// are always per user.
        /// </summary>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, parentId);
        }

        /// <summary>
        /// Requires entity.GadgetModel to be set, because its properties are read with no check,
        /// even though CreateEntity leaves it unset for filters that are neither gadget nor
        /// navigational.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, QueryModel entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@QueriesId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@QueryName", DbType.String, entity.Name);
            DACHelper.AddCommandParameter(dbCommand, "@QueryContent", DbType.String, entity.Content);
            DACHelper.AddCommandParameter(dbCommand, "@BusinessObjectMetadataId", DbType.Guid, entity.BusinessObjectMetadataId);
            DACHelper.AddCommandParameter(dbCommand, "@IsPublic", DbType.Boolean, entity.IsPublic);
            // RefreshRate and FilterType are sent as single bytes, so their values must fit in the
            // range 0 to 255.
            DACHelper.AddCommandParameter(dbCommand, "@RefreshRate", DbType.Byte, entity.RefreshRate);
            DACHelper.AddCommandParameter(dbCommand, "@Description", DbType.String, entity.Description);
            DACHelper.AddCommandParameter(dbCommand, "@FilterType", DbType.Byte, entity.FilterType);
            DACHelper.AddCommandParameter(dbCommand, "@GadgetType", DbType.Byte, entity.GadgetModel.GadgetDisplayType);
            DACHelper.AddCommandParameter(dbCommand, "@IsInteractive", DbType.Boolean, entity.GadgetModel.IsInteractive);
            DACHelper.AddCommandParameter(dbCommand, "@IsEditable", DbType.Boolean, entity.GadgetModel.IsEditable);
            DACHelper.AddCommandParameter(dbCommand, "@IsRowCountShown", DbType.Boolean, entity.GadgetModel.IsRowCountShown);
            DACHelper.AddCommandParameter(dbCommand, "@BusinessObjectType", DbType.Byte, entity.GadgetModel.OpenToBusinessObjectType);
            DACHelper.AddCommandParameter(dbCommand, "@UsersId", DbType.Guid, entity.UserId);
            DACHelper.AddCommandParameter(dbCommand, "@IncludeHistory", DbType.Boolean, entity.IncludeHistory);
            DACHelper.AddCommandParameter(dbCommand, "@PortalType", DbType.Byte, entity.PortalType);
            DACHelper.AddCommandParameter(dbCommand, "@NumberOfResultsSelectionListId", DbType.Guid, entity.NumberOfResultsSelectionListId);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, QueryModel entity)
        {
            FillInsertCommandParams(ref db, ref dbCommand, entity);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
        }

        protected override string GetEntityQueryStatement()
        {
            return SelectSql;
        }

        protected override string GetIdColumnName()
        {
            return _idColumn;
        }

        /// <summary>
        /// Like the parameter binding, the statement does not depend on parentType.
        /// </summary>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            return GetIdSql;
        }

        public override string GetAllItemsStatement(Type parentType)
        {
            return GetAllQueryModels;
        }

        /// <summary>
        /// Binds the same way as FillIdsQueryCommandParams: the guid is always treated as a user
        /// id.
        /// </summary>
        public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
        {
            DACHelper.AddCommandParameter(command, "@UsersId", DbType.Guid, guid);
        }

        #endregion

        #region Fill entity

        /// <summary>
        /// Create new object of type T based on the data in the reader
        /// </summary>
        /// <param name="dataReader"></param>
        /// <returns></returns>
        protected override QueryModel CreateEntity(TypedDataReader dataReader)
        {
            // Column names are read as the select procedure returns them, for example "UsersID"
            // and "BusinessObjectMetaDataID", which differ in case from the parameter names used
            // for writing.
            QueryModel queryModel = new
                QueryModel(dataReader.GetGuid("QueriesId"),
                           dataReader.GetString("Description"),
                           dataReader.GetString("QueryName"),
                           dataReader.GetNullableGuid("UsersID"),
                           dataReader.GetGuid("BusinessObjectMetaDataID"),
                           dataReader.GetString("QueryContent"),
                           dataReader.GetBoolean("IsPublic"),
                           dataReader.GetEnum<FilterType>("FilterType"),
                           dataReader.GetEnum<RefreshRate>("RefreshRate"),
                           dataReader.GetBoolean("IncludeHistory"),
                           dataReader.GetTimeStamp("RecordVersion"),
                           dataReader.GetEnum<PortalType>("PortalType"),
                           dataReader.GetNullableGuid("NumberOfResultsSelectionListId"),
                           dataReader.GetBoolean("RefreshOnFocus"),
                           dataReader.GetBoolean("AllowPerUserRefreshRates"));

            // Gadget settings exist only for filters flagged as gadget or navigational, and FilterType is a flags value, so either flag is enough. For
            // other filters GadgetModel stays unset by this method.
            if (queryModel.FilterType.HasFlag(FilterType.Gadget) ||
                queryModel.FilterType.HasFlag(FilterType.Navigational))
            {
                // For example, a FilterType with only Navigational set still reaches this branch,
                // so the select procedure must return the gadget columns for such rows as well.
                queryModel.GadgetModel = new
                    GadgetModel(dataReader.GetEnum<GadgetType>("GadgetType"),
                               dataReader.GetBoolean("IsInteractive"),
                               dataReader.GetBoolean("IsEditable"),
                               dataReader.GetBoolean("IsRowCountShown"),
                               dataReader.GetBoolean("IsSortable"),
                               dataReader.GetEnum<OpenToBusinessObjectType>("BusinessObjectType"));
            }

            return queryModel;
        }

        protected override string GetInsertStatement()
        {
            return InsertSql;
        }

        protected override string GetUpdateStatement()
        {
            // Updates call the merge procedure rather than a separate update procedure.
            return MergeSql;
        }
        #endregion

        #region QueryModel Specific Methods

        /// <summary>
        /// Returns one id per result row, in row order, without removing duplicates; with no
        /// matching rows the result is an empty array, never null.
        /// </summary>
        public Guid[] GetGadgetModelIdByBusinessObjectAndUser(Guid businessObjectGuid, Guid userId)
        {
            List<Guid> gadgetModelIds = new List<Guid>();

            try
            {
                Database database = this.CreateDatabase();
                using (DbCommand command = DACHelper.CreateCommand(database, GetGadgetModelIDByBusinessObjectAndUserSql, true, (byte)1))
                {
                    DACHelper.AddCommandParameter(command, "@BusinessObjectMetadataId", DbType.Guid, businessObjectGuid);
                    DACHelper.AddCommandParameter(command, "@UsersId", DbType.Guid, userId);
                    // Nested using blocks dispose the reader before the command, and both are
                    // disposed even when reading throws.
                    using (TypedDataReader resultReader = new TypedDataReader(ExecuteReader(database, command), false))
                    {
                        while (resultReader.Read())
                        {
                            gadgetModelIds.Add(resultReader.GetGuid(_idColumn));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is logged or processed first, and the bare throw then rethrows it
                // with its original stack trace, so callers still see the failure.
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
            return gadgetModelIds.ToArray();
        }

        /// <summary>
        /// Public queries are checked without a user; private queries are checked only within the
        /// owning user, so the same name can exist privately for different users.
        /// </summary>
        public bool IsUnique(Query model)
        {
            bool retVal = false;
            // Declared outside the try so the finally block can dispose it; there is no using here
            // because the procedure is chosen inside the try.
            DbCommand command = null;

            try
            {
                Database database = this.CreateDatabase();
                if (model.IsPublic)
                {
                    command = DACHelper.CreateCommand(database, CheckPublicQueryIsUnique, true, (byte)1);
                }
                else
                {
                    command = DACHelper.CreateCommand(database, CheckPrivateQueryIsUnique, true, (byte)1);
                    // Only the private check is scoped to a user, so @UsersId is added on this
                    // branch alone.
                    DACHelper.AddCommandParameter(command, "@UsersId", DbType.Guid, model.UserId);
                }

                // These three parameters are bound for both procedures, after the branch has
                // created the command.
                DACHelper.AddCommandParameter(command, "@QueryId", DbType.Guid, model.Id);
                DACHelper.AddCommandParameter(command, "@QueryName", DbType.String, model.Name);
                DACHelper.AddCommandParameter(command, "@FilterType", DbType.Byte, model.FilterType);
                // The value is written by the procedure and read back after execution, so it needs
                // no input value.
                DbParameter parameter = DACHelper.AddCommandParameter(command, "@IsUnique", DbType.Boolean);
                parameter.Direction = ParameterDirection.Output;

                this.ExecuteNonQuery(database, command);
                // If the procedure leaves the output as DBNull, this cast throws, and the catch
                // block processes and rethrows that exception.
                retVal = (bool)database.GetParameterValue(command, "@IsUnique");
            }
            catch (Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
                throw;
            }
            finally
            {
                // command stays null when CreateDatabase or CreateCommand throws, so the check
                // avoids a second exception while the first is propagating.
                if (command != null)
                {
                    command.Dispose();
                }
            }

            return retVal;
        }
        #endregion
    }
}
