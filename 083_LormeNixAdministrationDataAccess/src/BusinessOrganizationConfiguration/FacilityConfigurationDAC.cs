/*
 * Reads and writes facility configuration rows entirely through named stored procedures, plugging
 * into the RootEntitySPDAC base class through its overrides. Each Get*Statement override supplies
 * a procedure name and is paired with a Fill*Params override that adds that procedure's
 * parameters. Insert and update share one parameter builder. The by-id query and the by-facility
 * query both turn rows into entities through CreateEntity. GetFacilityConfigurationsByFacilityId
 * loads all configurations of one facility in a single call.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data.SqlTypes;

using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.Resources;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration
{
    public sealed class FacilityConfigurationDAC : RootEntitySPDAC<FacilityConfiguration>
    {
        #region Fields

        private const string InsertFacilityConfigurationSql
            = "[LormeNix].[Insert_FacilityConfigurations]";
        private static readonly string DeleteStoredProcedureSql = "[LormeNix].[Del_FacilityConfigurations]";

        private const string UpdateFacilityConfigurationSql
            = "[LormeNix].[Update_FacilityConfigurations]";

        private const string GetFacilityConfigurationsByFacilityIdSql
            = "[LormeNix].[Get_FacilityConfigurationsByFacilitiesId]";

        private const string GetFacilityConfigurationsByIdSql
            = "[LormeNix].[Get_FacilityConfigurationsById]";

        /// <summary>
        /// Delete runs the procedure named here, with its parameters added by
        /// FillDeleteStoredProcedureParameters.
        /// </summary>
        protected override string DeleteStoredProcedureName
        {
            get { return DeleteStoredProcedureSql; }
        }
        #endregion

        #region Methods

        public override string GetAllItemsStatement(Type parentType)
        {
            return string.Empty;
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            return string.Empty;
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand,
            Type parentType, Guid parentId)
        {
        }

        protected override string GetEntityQueryStatement()
        {
            // Paired with FillEntityQueryCommandParams, which supplies the
            // @FacilityConfigurationId key this procedure is called with.
            return GetFacilityConfigurationsByIdSql;
        }

        /// <summary>
        /// Runs the by-facility procedure and maps each returned row with CreateEntity, keeping the
        /// reader's order. A facility with no rows yields an empty list, never null. Any failure is
        /// handed to ExceptionHelper and then rethrown with `throw;`, which keeps the original
        /// stack trace, so callers still receive the exception.
        /// </summary>
        public IList<FacilityConfiguration> GetFacilityConfigurationsByFacilityId(Guid facilityId)
        {
            IList<FacilityConfiguration> facilityConfigurations = new List<FacilityConfiguration>();
            try
            {
                Database database = CreateDatabase();
                using (DbCommand command = DACHelper.CreateCommand
                    (database, GetFacilityConfigurationsByFacilityIdSql, true, CommandTimeout.Default))
                {
                    // The name must match the procedure's declared parameter; it is the same name
                    // the insert/update builder uses for the owning facility.
                    DACHelper.AddCommandParameter(command, "@FacilitiesId", System.Data.DbType.Guid, facilityId);

                    // The reader is disposed before the command, releasing the open result set
                    // even if CreateEntity throws on a row.
                    using (TypedDataReader reader = new TypedDataReader(database.ExecuteReader(command)))
                    {
                        while (reader.Read())
                            facilityConfigurations.Add(CreateEntity(reader));
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);

                throw;
            }
            return facilityConfigurations;
        }

        protected override string GetIdColumnName()
        {
            return string.Empty;
        }

        protected override string GetUpdateStatement()
        {
            return UpdateFacilityConfigurationSql;
        }

        protected override string GetInsertStatement()
        {
            return InsertFacilityConfigurationSql;
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, FacilityConfiguration entity)
        {
            CreateFacilityConfigurationParams(dbCommand, entity);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, FacilityConfiguration entity)
        {
            CreateFacilityConfigurationParams(dbCommand, entity);
        }

        /// <summary>
        /// Insert and update send the same five parameters, so both procedures must declare these
        /// exact names. No row version is sent here, unlike the delete parameters below.
        /// </summary>
        private static void CreateFacilityConfigurationParams(DbCommand dbCommand, FacilityConfiguration entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@FacilityConfigurationId", System.Data.DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", System.Data.DbType.Guid, entity.FacilitiesId);

            DACHelper.AddCommandParameter(
                dbCommand, "@ApplicationSelectionListsID",
                System.Data.DbType.Guid, entity.ApplicationSelectionListsId);

            DACHelper.AddCommandParameter(dbCommand, "@Attributes", System.Data.DbType.String, entity.Attributes);
            DACHelper.AddCommandParameter(dbCommand, "@IsActive", System.Data.DbType.Boolean, entity.IsActive);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@FacilityConfigurationId", System.Data.DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", System.Data.DbType.Binary, timeStamp);
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@FacilityConfigurationId", System.Data.DbType.Guid, id);
        }

        /// <summary>
        /// Column names must match the result sets of both the by-id and the by-facility
        /// procedures, since rows from each are read here. Attributes is read as a single string,
        /// and no row version is read, so the entity carries none.
        /// </summary>
        protected override FacilityConfiguration CreateEntity(TypedDataReader dataReader)
        {
            return new FacilityConfiguration(
                dataReader.GetGuid("FacilityConfigurationId")
                , dataReader.GetGuid("FacilitiesId")
                , dataReader.GetGuid("ApplicationSelectionListsID")
                , dataReader.GetString("Attributes")
                , dataReader.GetBoolean("IsActive"));
        }       
        #endregion
    }
}
