using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

using Microsoft.Practices.EnterpriseLibrary.Data;

using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.DataAccess.ProjectsAssociatesProvider;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Management.ApplicationFramework.AssociateParameters;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Administration.DataAccess.MaterialsLaborCostingConfiguration
{
    /// <summary>
    /// Data access component to support retrieval and persistence for
    /// <see cref="LaborCostScheme" /> business entities.
    /// </summary>
    public sealed class LaborCostSchemeDAC :
        RootEntitySPDAC<LaborCostScheme>,
        IAssociatesProviderDAC
    {
        #region Constants
        /// <summary>
        /// Runs as a stored procedure. It copies the schemes of the parent block into the new
        /// block, and it reports success through a return code rather than a result set.
        /// </summary>
        private const string CopyCostingProc = "[LormeNix].[ConfigBlock_CopyCosting]";

        /// <summary>
        /// Removes every labor cost scheme that belongs to one configuration block. Its return code
        /// is read the same way as the copy procedure's.
        /// </summary>
        private const string DelLaborCostSchemesProc = "[LormeNix].[ConfigBlock_DelLaborCostSchemes]";

        /// <summary>
        /// This column name is shared by CreateEntity and GetIdColumnName, so the reader column and
        /// the ID lookup always match.
        /// </summary>
        private const string IdColumnName = "LaborCostSchemesID";

        private const string SelectLaborCostSchemeByIdSql =
            "[LormeNix].[Get_LaborCostSchemeById]";
        private const string SelectLaborCostSchemesByBlocksIdSql =
            "[LormeNix].[Get_LaborCostSchemesByBlocksId]";
        private const string SelectLaborCostSchemesByFacilitiesIdSql =
           "EXEC [LormeNix].[Get_LaborCostSchemesByFacilitiesId] @FacilitiesID";

        private const string InsertLaborCostSchemesSql =
            "[LormeNix].[Insert_LaborCostSchemes]";
        private const string UpdateLaborCostSchemesSql =
            "[LormeNix].[Update_LaborCostSchemes]";
        private const string UpdateElementDependencySql =
            "[LormeNix].[Update_LaborCostSchemeElementDependency]";

        private const string DeleteCostSchemesByBlockIdSql =
            "[LormeNix].[Del_LaborCostSchemesByBlockID]";

        private const string DeleteStoredProcedureSql =
            "[LormeNix].[Del_LaborCostSchemes]";

        private const string CheckLaborCostSchemeNameUniqueSql =
            "[LormeNix].[Check_LaborCostSchemeNameUnique]";
        private const string Get_LCSNameForProdGroupsbyProjectIdStoreProc =
            "EXEC [LormeNix].[Get_LCSNameForProdGroupsByProjectsId] @GroupContainer_Id";
        private const string Get_LCSNameForProdGroupsbyStructureIdStoreProc =
            "EXEC [LormeNix].[Get_LCSNameForProdGroupsByStructuresId] @GroupContainer_Id";
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Gets the name of the delete stored procedure.
        /// </summary>
        /// <value>The name of the delete stored procedure.</value>
        protected override string DeleteStoredProcedureName
        {
            get
            {
                return DeleteStoredProcedureSql;
            }
        }

        /// <summary>
        /// Creates the entity.
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        /// <returns>Newly created <see cref="LaborCostScheme" /> entity.</returns>
        protected override LaborCostScheme CreateEntity(TypedDataReader dataReader)
        {
            return new LaborCostScheme(
                dataReader.GetGuid(IdColumnName),
                dataReader.GetString("CostSchemeName"),
                dataReader.GetString("Description"),
                dataReader.GetString("Note"),
                dataReader.GetGuid("BlocksID"),
                dataReader.GetTimeStamp("RecordVersion"));
        }

        /// <summary>
        /// Gets the SQL insert statement for creating new entities.
        /// </summary>
        /// <returns>The SQL insert statement used to persist new <see cref="LaborCostScheme" />.</returns>
        protected override string GetInsertStatement()
        {
            return InsertLaborCostSchemesSql;
        }

        /// <summary>
        /// Gets the SQL update statement for persisting updates to an entity.
        /// </summary>
        /// <returns>SQL update statement used to persist <see cref="LaborCostScheme" />.</returns>
        protected override string GetUpdateStatement()
        {
            return UpdateLaborCostSchemesSql;
        }

        /// <summary>
        /// Gets the SQL statement to retrieve an entity by ID.
        /// </summary>
        /// <returns>SQL statement to retrieve a <see cref="LaborCostScheme" />.</returns>
        protected override string GetEntityQueryStatement()
        {
            return SelectLaborCostSchemeByIdSql;
        }

        /// <summary>
        /// Gets the SQL statement to retrieve an enumeration of ID values based
        /// on the parent ID.
        /// </summary>
        /// <returns>
        /// SQL statement to retrieve an enumeration of ID based on the
        /// specified parent ID in order to load child objects.
        /// </returns>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            // Schemes are only ever children of a configuration block, so the same by-block query
            // serves every parent type.
            return SelectLaborCostSchemesByBlocksIdSql;
        }

        /// <summary>
        /// Gets the name of the column containing the object ID.
        /// </summary>
        /// <returns>The ID column name of a labor cost scheme.</returns>
        protected override string GetIdColumnName()
        {
            return IdColumnName;
        }

        /// <summary>
        /// Gets the SQL statement to return all entities from the database.
        /// </summary>
        /// <returns>
        /// SQL statement that returns all <see cref="LaborCostScheme" />.
        /// </returns>
        public override string GetAllItemsStatement(Type parentType)
        {
            // The "all items" query is still scoped to one block, so its parameter must be the
            // block ID rather than an empty filter.
            return SelectLaborCostSchemesByBlocksIdSql;
        }

        #endregion

        #region Overridden Stored Procedure Implementations - Query

        /// <summary>
        /// Fills the database input parameter collection of a command.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="command">The command.</param>
        /// <param name="type">The type</param>
        /// <param name="guid">A globally unique identifier.</param>
        public override void FillParentIdsQueryCommandParams(
            Database database, DbCommand command, Type type, Guid guid)
        {
            // The parameter name differs in case from the one in FillIdsQueryCommandParams. Both
            // are passed to the same procedure, which relies on SQL Server parameter names being
            // matched without regard to case.
            DACHelper.AddCommandParameter(
                command, "@BlocksId", DbType.Guid, guid);
        }

        /// <summary>
        /// Fills the database input parameter collection of an entity query
        /// database command.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="id">The ID to retrieve entity.</param>
        protected override void FillEntityQueryCommandParams(
            ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(
                dbCommand, "@LaborCostSchemesID", DbType.Guid, id);
        }

        /// <summary>
        /// Fills the database input parameter collection of the IDs query
        /// database command.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="parentType">The parent entity type.</param>
        /// <param name="parentId">The parent ID.</param>
        protected override void FillIdsQueryCommandParams(
            ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(
                dbCommand, "@BlocksID", DbType.Guid, parentId);
        }
        #endregion

        #region Overridden Stored Procedure Implementations - Insert

        /// <summary>
        /// Fills the database input parameter collection of an insert database
        /// command.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The entity.</param>
        protected override void FillInsertCommandParams(
            ref Database db, ref DbCommand dbCommand, LaborCostScheme entity)
        {
            DACHelper.AddCommandParameter(
               dbCommand, "@LaborCostSchemesID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(
                dbCommand, "@CostSchemeName", DbType.String, entity.Name);
            DACHelper.AddCommandParameter(
                dbCommand, "@Description", DbType.String, entity.Description);
            DACHelper.AddCommandParameter(
                dbCommand, "@Note", DbType.String, entity.Note);
            DACHelper.AddCommandParameter(
                dbCommand, "@BlocksID", DbType.Guid, entity.ConfigurationBlockId);
        }
        #endregion

        #region Overridden Stored Procedure Implementations - Update

        /// <summary>
        /// Fills the database input parameter collection of an update database
        /// command.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The entity.</param>
        protected override void FillUpdateCommandParams(
            ref Database db, ref DbCommand dbCommand, LaborCostScheme entity)
        {
            DACHelper.AddCommandParameter(
               dbCommand, "@LaborCostSchemesID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(
                dbCommand, "@CostSchemeName", DbType.String, entity.Name);
            DACHelper.AddCommandParameter(
                dbCommand, "@Description", DbType.String, entity.Description);
            DACHelper.AddCommandParameter(
                dbCommand, "@Note", DbType.String, entity.Note);
            DACHelper.AddCommandParameter(
                dbCommand, "@BlocksID", DbType.Guid, entity.ConfigurationBlockId);
            // The record version is sent back for optimistic concurrency. A stale timestamp lets
            // the update procedure reject changes made by someone else.
            DACHelper.AddCommandParameter(
                dbCommand, "@TimeStamp", DbType.Binary, entity.TimeStamp);
        }
        #endregion

        #region Overridden Stored Procedure Implementations - Delete
        /// <summary>
        /// Fills the delete stored procedure parameters.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="id">The ID of the entity being deleted.</param>
        /// <param name="timeStamp">The time stamp of the entity being deleted.</param>
        protected override void FillDeleteStoredProcedureParameters(
            Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@LaborCostSchemesID", DbType.Guid, id);
            // The delete procedure checks this timestamp, so a row that changed since it was
            // loaded is not removed blindly.
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Copies the labor cost schemes to new block.
        /// </summary>
        /// <param name="newBlockID">The new block ID.</param>
        /// <param name="parentBlockID">The parent block ID.</param>
        /// <returns>
        /// 	<see langword="true" /> if the labor cost schemes are copied to new block,
        ///     otherwise <see langword="false" />.
        /// </returns>
        public bool CopyLaborCostSchemesToNewBlock(Guid newBlockID, Guid parentBlockID)
        {
            try
            {
                Database database = CreateDatabase();

                // The "true" argument marks the command as a stored procedure. That is required
                // here because the constant holds only the procedure name.
                using (DbCommand dbCommand = DACHelper.CreateCommand(
                    database, CopyCostingProc, true, 1))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@BlocksID", DbType.Guid, parentBlockID);
                    DACHelper.AddCommandParameter(dbCommand, "@NewBlocksID", DbType.Guid, newBlockID);
                    // The procedure's RETURN value is captured through a ReturnValue parameter.
                    // Zero means success, and any other code maps to false.
                    DbParameter returnValParam = DACHelper.AddCommandParameter(dbCommand, "@ReturnValue", DbType.Int16);
                    returnValParam.Direction = ParameterDirection.ReturnValue;

                    ExecuteNonQuery(database, dbCommand);
                    // The value is unboxed with an int cast even though the parameter is declared
                    // Int16. This relies on the provider returning a boxed Int32 for a RETURN
                    // value; a boxed short here would throw an InvalidCastException.
                    int returnValue = (int)database.GetParameterValue(dbCommand, "@ReturnValue");
                    return returnValue == 0;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                // The exception goes through the shared handler for logging or policy, and is then
                // rethrown with its original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Deletes the labor cost schemes from block.
        /// </summary>
        /// <param name="blockID">The block ID.</param>
        /// <returns>
        /// 	<see langword="true" /> if the labor cost schemes are deleted from
        /// block,
        ///     otherwise <see langword="false" />.
        /// </returns>
        public bool DeleteLaborCostSchemesFromBlock(Guid blockID)
        {
            try
            {
                Database database = CreateDatabase();

                using (DbCommand dbCommand = DACHelper.CreateCommand(
                    database, DelLaborCostSchemesProc, true, 1))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@BlocksID", DbType.Guid, blockID);
                    DbParameter returnValParam = DACHelper.AddCommandParameter(dbCommand, "@ReturnValue", DbType.Int16);
                    returnValParam.Direction = ParameterDirection.ReturnValue;

                    ExecuteNonQuery(database, dbCommand);
                    int returnValue = (int)database.GetParameterValue(dbCommand, "@ReturnValue");
                    return returnValue == 0;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Determines whether [is cost scheme name unique] [the specified cost scheme
        /// id].
        /// </summary>
        /// <param name="costSchemeId">The cost scheme id.</param>
        /// <param name="name">The name.</param>
        /// <param name="blockId">The block id.</param>
        /// <returns>
        /// 	<c>true</c> if [is cost scheme name unique] [the specified cost scheme
        /// id]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsCostSchemeNameUnique(Guid costSchemeId, string name, Guid blockId)
        {
            try
            {
                Database database = CreateDatabase();

                using (DbCommand dbCommand = DACHelper.CreateCommand(
                    database, CheckLaborCostSchemeNameUniqueSql, true, 1))
                {
                    // Passing the scheme's own ID lets the check ignore that scheme. An existing
                    // scheme can then be saved under its current name without being reported as a
                    // duplicate.
                    DACHelper.AddCommandParameter(dbCommand, "@LaborCostSchemesID", DbType.Guid, costSchemeId);
                    // This name is "@CostSchemesName", which differs from "@CostSchemeName" used
                    // for insert and update. It must match the uniqueness procedure's signature.
                    DACHelper.AddCommandParameter(dbCommand, "@CostSchemesName", DbType.String, name);
                    DACHelper.AddCommandParameter(dbCommand, "@BlocksID", DbType.Guid, blockId);
                    DbParameter returnValParam = DACHelper.AddCommandParameter(dbCommand, "@Unique", DbType.Boolean);
                    // The result comes back as an OUTPUT parameter, not as the RETURN value used
                    // by the copy and delete methods.
                    returnValParam.Direction = ParameterDirection.Output;

                    ExecuteNonQuery(database, dbCommand);
                    // Going through ToString and bool.Parse means a DBNull output, one the
                    // procedure never set, becomes an empty string. That throws a FormatException
                    // instead of returning false.
                    return bool.Parse(database.GetParameterValue(dbCommand, "@Unique").ToString());
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the available labor cost schemes.
        /// </summary>
        /// <param name="facilityId">The Facility ID.</param>
        /// <returns>The available labor cost schemes.</returns>
        public IEnumerable<Tuple<Guid, string, bool>> GetAvailableLaborCostSchemes(Guid facilityId)
        {
            // The list is created before the try block, so an empty result set yields an empty
            // list, never null.
            List<Tuple<Guid, string, bool>> laborCostSchemes = new List<Tuple<Guid, string, bool>>();
            try
            {
                Database database = CreateDatabase();

                // "false" means the command is sent as text, because
                // SelectLaborCostSchemesByFacilitiesIdSql is a full EXEC statement.
                using (DbCommand dbCommand = DACHelper.CreateCommand(
                    database, SelectLaborCostSchemesByFacilitiesIdSql, false,
                    1))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, facilityId);

                    using (TypedDataReader dataReader = new TypedDataReader(
                        ExecuteReader(database, dbCommand),
                        false))
                    {
                        while (dataReader.Read())
                        {
                            // Each tuple holds the scheme ID, the scheme name, and whether it is
                            // the facility's default.
                            laborCostSchemes.Add(
                                new Tuple<Guid, string, bool>(
                                    dataReader.GetGuid("LaborCostSchemesId"),
                                    dataReader.GetString("CostSchemeName"),
                                    dataReader.GetBoolean("IsDefault")));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return laborCostSchemes;
        }

        /// <summary>
        /// Updates the dependency.
        /// </summary>
        /// <param name="blockId">The block id.</param>
        /// <param name="oldLaborCostCategoryId">The old labor cost category id.</param>
        /// <param name="newLaborCostCategoryId">The new labor cost category id.</param>
        public void UpdateElementDependency(Guid blockId, Guid oldLaborCostCategoryId, Guid newLaborCostCategoryId)
        {
            try
            {
                Database database = CreateDatabase();

                using (DbCommand dbCommand = DACHelper.CreateCommand(
                    database, UpdateElementDependencySql, true,
                    1))
                {
                    // Within one block, every scheme element that points at the old labor cost
                    // category is re-pointed to the new one. Nothing is returned, so zero affected
                    // rows is not reported.
                    DACHelper.AddCommandParameter(dbCommand, "@newLaborCostCategoriesID", DbType.Guid, newLaborCostCategoryId);
                    DACHelper.AddCommandParameter(dbCommand, "@oldLaborCostCategoriesID", DbType.Guid, oldLaborCostCategoryId);
                    DACHelper.AddCommandParameter(dbCommand, "@BlocksID", DbType.Guid, blockId);
                    ExecuteNonQuery(database, dbCommand);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Fills the exists parameters.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="command">The command.</param>
        /// <param name="associatesParameter">The associates parameter.</param>
        public void FillParameters(
            Database db, DbCommand command, ISupplyAssociatesParameter associatesParameter)
        {
            // Only a GroupAssociatesParameter with a container ID gets @GroupContainer_Id. Any
            // other parameter falls back to @FacilitiesID.
            GroupAssociatesParameter laborCostSchemeAssociatesParameter = associatesParameter as GroupAssociatesParameter;
            // This test must stay consistent with GetAssociateSqlStatement. A Project or Structure
            // owner needs @GroupContainer_Id, and the facility statement needs @FacilitiesID; a
            // mismatch leaves the EXEC placeholder undefined.
            if ((laborCostSchemeAssociatesParameter != null) && (laborCostSchemeAssociatesParameter.GroupContainerId != null))
            {
                DACHelper.AddCommandParameter(
                    command, "@GroupContainer_Id", DbType.Int64, laborCostSchemeAssociatesParameter.GroupContainerId);
            }
            else
            {
                // This branch reads BusinessLevelParameter from the original argument, which is
                // not cast. A null associatesParameter fails here with a NullReferenceException.
                DACHelper.AddCommandParameter(
                    command, "@FacilitiesID", DbType.Guid, associatesParameter.BusinessLevelParameter.FacilityId);
            }
        }

        /// <summary>
        /// Gets the associate SQL statement.
        /// </summary>
        /// <param name="ownerType">Type of the owner.</param>
        /// <returns>The SQL Statement to be executed for getting the labor cost schemes.</returns>
        public string GetAssociateSqlStatement(Type ownerType)
        {
            // Owner types are compared exactly. A subclass of Project or Structure falls through
            // to the facility query.
            if (ownerType == typeof(Project))
            {
                return Get_LCSNameForProdGroupsbyProjectIdStoreProc;
            }
            if (ownerType == typeof(Structure))
            {
                return Get_LCSNameForProdGroupsbyStructureIdStoreProc;
            }
            return SelectLaborCostSchemesByFacilitiesIdSql;
        }

        /// <summary>
        /// Gets the cost schemes id and name.
        /// </summary>
        /// <param name="dataReader">Type safe IDataReader.</param>
        /// <returns>Labor Cost schemes name and value.</returns>
        public IEnumerable<IdValuePair> GetCostSchemesIdAndName(TypedDataReader dataReader)
        {
            // The caller owns the reader, and this method does not dispose it. The rows are read
            // to the end and materialized before returning.
            List<IdValuePair> dataValues = new List<IdValuePair>();
            while (dataReader.Read())
            {
                dataValues.Add(
                    new IdValuePair(
                        dataReader.GetGuid("LaborCostSchemesId"),
                        dataReader.GetString("CostSchemeName")));
            }
            return dataValues;
        }

        /// <summary>
        /// Gets the labor cost schemes for production groups.
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        /// <returns>List of ID value pair.</returns>
        public IEnumerable<IdValuePair> GetLaborCostSchemeNamesForProductionGroups(TypedDataReader dataReader)
        {
            // The ID in each pair is the production group, not the scheme. The value is the name
            // of the scheme assigned to that group.
            List<IdValuePair> dataValues = new List<IdValuePair>();
            while (dataReader.Read())
            {
                dataValues.Add(
                    new IdValuePair(
                        dataReader.GetGuid("ProductionGroupId"),
                        dataReader.GetString("CostSchemeName")));
            }
            return dataValues;
        }

        #endregion
    }
}
