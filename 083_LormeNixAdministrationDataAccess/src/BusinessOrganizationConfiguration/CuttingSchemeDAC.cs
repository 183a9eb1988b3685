/*
 * Reads and writes cutting scheme rows of the [BusinessMgmt].[CuttingSorts] table, each owned by a
 * facility. The ChildEntityDAC base is fed through overrides: each one either returns one
 * statement or stored procedure name from the nested Sql struct or fills that statement's
 * parameters, and CreateEntity maps a result row back to a CuttingScheme. Updates and deletes pass
 * the entity's TimeStamp, which the update statement matches against RecordVersion. Two public
 * methods check whether a scheme is used by production details and list a facility's schemes. The
 * IAssociatesProviderDAC members pick a statement by owner type, bind its single parameter and
 * turn the resulting reader into id/name pairs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using LormeNix.Infrastructure.DAC;
using LormeNix.Integration.FramingModel.Implementation;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Core.Exceptions;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.DataAccess.ProjectsAssociatesProvider;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Management.ApplicationFramework.AssociateParameters;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration
{
    public sealed class CuttingSchemeDAC : ChildEntityDAC<CuttingScheme>, IAssociatesProviderDAC
    {
        #region Sql
        struct Sql
        {
            /// <summary>
            /// Private shared SELECT that ends in a line break, so the WHERE clauses appended below
            /// start on their own line; its column names must match the names read in CreateEntity.
            /// </summary>
            const string SelectCuttingSchemeFileSql =
            @"
            SELECT 
               [CuttingSortsId]
               ,[SortFileName]
               ,[IsDefault]
               ,[FacilitiesID]
               ,[RecordVersion]
               ,[IsActive]
            FROM 
               [BusinessMgmt].[CuttingSorts]
";



            /// <summary>
            /// Concatenation of constants happens at compile time, so this stays a const and can be
            /// used from the overrides without building strings at run time.
            /// </summary>
            public const string SelectCuttingSchemeByIdSql = SelectCuttingSchemeFileSql +
@"WHERE [CuttingSortsId] = @p_CuttingSortsId";

            public const string SelectCuttingSchemeByFacilitySql = SelectCuttingSchemeFileSql +
@"WHERE [FacilitiesID] = @p_FacilitiesId";

            /// <summary>
            /// OUTPUT INSERTED.[RecordVersion] returns the row version the database assigns, giving
            /// the caller the token needed for a later update or delete.
            /// </summary>
            public const string InsertCuttingSchemeSql =
            @"
            INSERT INTO [BusinessMgmt].[CuttingSorts]
            (
               [CuttingSortsId]
               ,[SortFileName]
               ,[IsDefault]
               ,[FacilitiesID]
               ,[IsActive]
            )
            OUTPUT INSERTED.[RecordVersion]
            VALUES
            (
               @p_CuttingSortsId
               , @p_SortFileName
               , @p_IsDefault
               , @p_FacilitiesId
               , @p_IsActive
            )";

            /// <summary>
            /// Only file name, default flag and active flag change here; FacilitiesID is not in the
            /// SET list, so a scheme cannot move to another facility through this update. The
            /// RecordVersion condition makes the update affect no row and output nothing when the
            /// row changed after it was read.
            /// </summary>
            public const string UpdateCuttingSchemeSql =
            @"
            UPDATE [BusinessMgmt].[CuttingSorts]
               SET 
                  [SortFileName] = @p_SortFileName
                  ,[IsDefault] = @p_IsDefault
                  ,[IsActive] = @p_IsActive
            OUTPUT INSERTED.[RecordVersion]
            WHERE 
               [CuttingSortsId] = @p_CuttingSortsId
               AND [RecordVersion] = @p_TimeStamp";

            public const string DeleteCuttingSchemeStoredProcedure = "[LormeNix].[Del_CuttingSorts]";


            /// <summary>
            /// Sets the output parameter to 1 when at least one ProductionDetails row references
            /// the scheme and to 0 otherwise, so the result is never left unset.
            /// </summary>
            public const string IsCuttingSchemeInUseSql = @"
            IF EXISTS 
            (
	            SELECT 1
	            FROM [BusinessMgmt].[ProductionDetails]
	            WHERE  [CuttingSortsId] = @p_CuttingSortsId
            )
	            SET @p_IsAssigned = 1
            ELSE 
	            SET @p_IsAssigned = 0";

            public const string Get_CuttingSchemeNameForProdGroupsByProjectIdStoreProc = "EXEC [LormeNix].[Get_CuttingSortsForProdGroupsByProjectsId] @GroupContainer_Id";
            public const string Get_CuttingSchemeNameForProdGroupsByStructureIdStoreProc = "EXEC [LormeNix].[Get_CuttingSortsForProdGroupsByStructuresId] @GroupContainer_Id";
            public const string Get_CuttingSchemeIdsAndNamesByFacilityIdStoreProc = "EXEC [LormeNix].[Get_CuttingSortsByFacilityId] @FacilityId";
        }
        #endregion

        #region Method Overrides

        /// <summary>
        /// Gets query statement for getting collection of entities.
        /// </summary>
        /// <param name="parentType">Parent type.</param>
        /// <returns>Query statement for getting collection of entities.</returns>
        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            // The same facility-filtered query is returned whatever the parent type is, so every
            // parent id is treated as a facility id.
            return Sql.SelectCuttingSchemeByFacilitySql;
        }

        /// <summary>
        /// Gets name of stored procedure for deleting entity.
        /// </summary>
        /// <param name="entity">Instance of entity whose stored procedure is to be gathered</param>
        /// <returns>Stored procedure name</returns>
        protected override string GetDeleteStoredProcedureName(LormeNix.Infrastructure.Entity.BaseEntity entity)
        {
            return Sql.DeleteCuttingSchemeStoredProcedure;
        }

        /// <summary>
        /// Gets insert statement.
        /// </summary>
        /// <returns>Insert statement.</returns>
        protected override string GetInsertStatement()
        {
            return Sql.InsertCuttingSchemeSql;
        }

        /// <summary>
        /// Gets update statement.
        /// </summary>
        /// <returns>Update statement.</returns>
        protected override string GetUpdateStatement()
        {
            return Sql.UpdateCuttingSchemeSql;
        }

        /// <summary>
        /// Fills query command parameters.
        /// </summary>
        /// <param name="db">Database component for ease in creating data access objects.</param>
        /// <param name="dbCommand">Database manipulation command.</param>
        /// <param name="parentType">Parent type.</param>
        /// <param name="parentId">Parent Id.</param>
        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            // Binds parentId to the @p_FacilitiesId placeholder of the facility query; parentType
            // is not used.
            DACHelper.AddCommandParameter(dbCommand, "@p_FacilitiesId", DbType.Guid, parentId);
        }

        /// <summary>
        /// Fills insert command parameters.
        /// </summary>
        /// <param name="db">Database component for ease in creating data access objects.</param>
        /// <param name="dbCommand">Database manipulation command.</param>
        /// <param name="entity">Instance of entity which is to be provide input parameter values.</param>
        /// <param name="parentType">Parent Type.</param>
        /// <param name="parentId">Parent Id.</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, CuttingScheme entity, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_CuttingSortsId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_SortFileName", DbType.String, entity.FileName);
            DACHelper.AddCommandParameter(dbCommand, "@p_IsDefault", DbType.Boolean, entity.IsDefault);
            // The owning facility comes from parentId rather than from the entity, so the caller's
            // parent decides which facility the new row belongs to.
            DACHelper.AddCommandParameter(dbCommand, "@p_FacilitiesId", DbType.Guid, parentId);
            DACHelper.AddCommandParameter(dbCommand, "@p_IsActive", DbType.Boolean, entity.IsActive);
        }

        /// <summary>
        /// Fills update command parameters.
        /// </summary>
        /// <param name="db">Database component for ease in creating data access objects.</param>
        /// <param name="dbCommand">Database manipulation command.</param>
        /// <param name="entity">Instance of entity which is to be provide input parameter values.</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, CuttingScheme entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_CuttingSortsId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_SortFileName", DbType.String, entity.FileName);
            DACHelper.AddCommandParameter(dbCommand, "@p_IsDefault", DbType.Boolean, entity.IsDefault);
            DACHelper.AddCommandParameter(dbCommand, "@p_IsActive", DbType.Boolean, entity.IsActive);
            // The entity's TimeStamp must be the RecordVersion read earlier; if another write
            // changed the row since then, the WHERE clause matches nothing.
            DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
        }

        /// <summary>
        ///  Fills parameters for stored procedure.
        /// </summary>
        /// <param name="db">Database component for ease in creating data access objects</param>
        /// <param name="dbCommand">Database manipulation command</param>
        /// <param name="entity">Instance of entity which is to be provide input parameter values</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, LormeNix.Infrastructure.Entity.BaseEntity entity)
        {
            // Names carry no p_ prefix because they bind to the delete stored procedure's own
            // parameters, not to the inline SQL above.
            DACHelper.AddCommandParameter(dbCommand, "@CuttingSortsId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
        }


        /// <summary>
        /// Creates an instance of entity using data from data reader.
        /// </summary>
        /// <param name="dataReader">Type safe data reader</param>
        /// <returns>An instance of entity</returns>
        protected override CuttingScheme CreateEntity(TypedDataReader dataReader)
        {
            // Argument order is id, file name, IsActive, IsDefault, facility, version; the two
            // flags are swapped compared with the column order, so keep them aligned with the
            // CuttingScheme constructor.
            CuttingScheme cuttingScheme = new CuttingScheme(dataReader.GetGuid("CuttingSortsId"), dataReader.GetString("SortFileName"), dataReader.GetBoolean("IsActive"), dataReader.GetBoolean("IsDefault"), dataReader.GetGuid("FacilitiesID"), dataReader.GetTimeStamp("RecordVersion"));
            return cuttingScheme;
        }

        #endregion

        /// <summary>
        /// Returns true when any production detail references the given scheme id, read from the
        /// output parameter of the IF EXISTS script.
        /// </summary>
        public bool IsCuttingSchemeAssigned(Guid cuttingSchemeId)
        {
            try
            {
                Database db = CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, Sql.IsCuttingSchemeInUseSql))
                {
                    DACHelper.AddCommandParameter(cmd, "@p_CuttingSortsId", DbType.Guid, cuttingSchemeId);
                    // The output parameter is declared without a value and must be set to Output
                    // direction before execution so the database can write back to it.
                    DbParameter param = DACHelper.AddCommandParameter(cmd, "@p_IsAssigned", DbType.Boolean);
                    param.Direction = ParameterDirection.Output;
                    ExecuteNonQuery(db, cmd);
                    // Reads the 1 or 0 written by the script, which Convert.ToBoolean turns into
                    // true or false.
                    bool result = Convert.ToBoolean(db.GetParameterValue(cmd, "@p_IsAssigned"));
                    return result;
                }
            }
            catch (Exception exception)
            {
                // The exception goes to the shared exception helper first, then throw; rethrows it
                // with its original stack trace, so callers still see the failure.
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Lists id and file name of a facility's schemes through the facility stored procedure;
        /// with no matching rows the list is empty.
        /// </summary>
        public List<CuttingSchemeInfo> GetAvailableCuttingSchemes(Guid facilityId)
        {
            List<CuttingSchemeInfo> cuttingSchemes = new List<CuttingSchemeInfo>();
            try
            {
                Database db = CreateDatabase();
                // The same EXEC text as Get_CuttingSchemeIdsAndNamesByFacilityIdStoreProc, so a
                // change to one needs the same change to the other.
                using (DbCommand cmd = DACHelper.CreateCommand(db, "EXEC [LormeNix].[Get_CuttingSortsByFacilityId] @FacilityId"))
                {
                    DACHelper.AddCommandParameter(cmd, "@FacilityId", DbType.Guid, facilityId);
                    using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, cmd)))
                    {
                        while (dataReader.Read())
                        {
                            cuttingSchemes.Add(new CuttingSchemeInfo(dataReader.GetGuid("CuttingSortsId"), dataReader.GetString("SortFileName")));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                // Because the exception is rethrown, a list filled only partly before a failure is
                // never returned.
                throw;
            }
            return cuttingSchemes;
        }

        #region IAssociatesProviderDAC Members
        public void FillParameters(Database db, DbCommand command, ISupplyAssociatesParameter associatesParameter)
        {
            GroupAssociatesParameter groupAssociatesParameter = associatesParameter as GroupAssociatesParameter;
            // Example: a GroupAssociatesParameter with GroupContainerId 42 binds
            // @GroupContainer_Id = 42 as Int64; the same type with a null id falls to the facility
            // branch.
            if (groupAssociatesParameter != null && groupAssociatesParameter.GroupContainerId.HasValue)
            {
                // The Contains check skips binding when the command already has this parameter, so
                // calling this more than once on the same command adds no duplicate.
                if (!command.Parameters.Contains("@GroupContainer_Id"))
                {
                    DACHelper.AddCommandParameter(command, "@GroupContainer_Id", DbType.Int64, groupAssociatesParameter.GroupContainerId);
                }
            }
            else
            {
                if (!command.Parameters.Contains("@FacilityId"))
                {
                    DACHelper.AddCommandParameter(command, "@FacilityId", DbType.Guid, associatesParameter.BusinessLevelParameter.FacilityId);
                }
            }
        }

        /// <summary>
        /// Compares exact types, so a type derived from Project or Structure gets the facility
        /// statement instead of the production-group one.
        /// </summary>
        public string GetAssociateSqlStatement(Type ownerType)
        {
            if (ownerType == typeof(Project))
            {
                return Sql.Get_CuttingSchemeNameForProdGroupsByProjectIdStoreProc;

            }
            else if (ownerType == typeof(Structure))
            {
                return Sql.Get_CuttingSchemeNameForProdGroupsByStructureIdStoreProc;
            }
            else
            {
                return Sql.Get_CuttingSchemeIdsAndNamesByFacilityIdStoreProc;
            }
        }

        /// <summary>
        /// Reads the caller's reader to its end and does not dispose it; expects the CuttingSortsId
        /// and SortFileName columns of the facility statement.
        /// </summary>
        public IEnumerable<IdValuePair> GetCuttingSchemesIdsAndNames(TypedDataReader dataReader)
        {
            List<IdValuePair> cuttingSchemes = new List<IdValuePair>();
            while (dataReader.Read())
            {
               cuttingSchemes.Add(new IdValuePair(dataReader.GetGuid("CuttingSortsId"), dataReader.GetString("SortFileName")));
            }

            return cuttingSchemes;
        }

        /// <summary>
        /// Pairs each production group id, not the scheme id, with its scheme's file name, matching
        /// the columns of the Project and Structure statements.
        /// </summary>
        public IEnumerable<IdValuePair> GetCuttingSchemeNamesForProductionGroups(TypedDataReader dataReader)
        {
            List<IdValuePair> cuttingSchemes = new List<IdValuePair>();
            while (dataReader.Read())
            {
                cuttingSchemes.Add(new IdValuePair((dataReader.GetGuid("ProductionGroupId")), dataReader.GetString("SortFileName")));
            }

            return cuttingSchemes;
        }
        #endregion
    }

}
