/*
 * Maps facility-to-matrix link rows in BusinessMgmt.FacilityMatrices using inline SQL text for
 * reads, insert and update, and a stored procedure only for delete. The RootEntityDAC base class
 * pairs each statement getter with a parameter-fill override. Lookups by facility bind
 * @p_FacilitiesId for both the key list and the full rows, while a single row is fetched by its
 * own key. Insert and update share one parameter builder. Both statements return the row's new
 * RecordVersion through OUTPUT, and the update's WHERE clause matches on that version.
 */
using System;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;

using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Administration.Resources;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;

namespace LormeNix.Administration.DataAccess.Calculations
{
    public sealed class FacilityMatrixDAC : RootEntityDAC<FacilityMatrix>
    {
        #region Fields 

        /// <summary>
        /// Key column name handed to the base class through GetIdColumnName.
        /// </summary>
        private const string IdColumnName = "FacilityMatricesID";

        /// <summary>
        /// Shares its column list with GetAllFacilityMatricesSql, so CreateEntity can read rows
        /// from either statement.
        /// </summary>
        private const string GetByIdSql = @"
            SELECT
                [FacilityMatricesId]
                ,[FacilitiesId]
                ,[MatricesId]
                ,[UseDefault]
                ,[RecordVersion]
            FROM
                [BusinessMgmt].[FacilityMatrices]
            WHERE   
                [FacilityMatricesId] = @p_FacilityMatricesId
            ";

        private const string GetAllFacilityMatrixIdsSql = @"
            SELECT
                [FacilityMatricesId]
            FROM    
                [BusinessMgmt].[FacilityMatrices]
            WHERE
                [FacilitiesId] = @p_FacilitiesId
            ";

        private const string GetAllFacilityMatricesSql = @"
            SELECT
                [FacilityMatricesId]
                ,[FacilitiesId]
                ,[MatricesId]
                ,[UseDefault]
                ,[RecordVersion]
            FROM
                [BusinessMgmt].[FacilityMatrices]
            WHERE
                [FacilitiesId] = @p_FacilitiesId
            ";

        private const string UpdateSql = @"
            UPDATE  [BusinessMgmt].[FacilityMatrices]
            SET     [FacilitiesId] = @p_FacilitiesId
                    ,[UseDefault]  = @p_UseDefault
            OUTPUT  INSERTED.RecordVersion
            WHERE   [FacilityMatricesId] = @p_FacilityMatricesId
                    AND [RecordVersion] = @p_Timestamp
            ";


        /// <summary>
        /// RecordVersion is not in the column list; the table produces it, and OUTPUT returns the
        /// value created for the new row.
        /// </summary>
        private const string InsertSql = @"
                            INSERT [BusinessMgmt].[FacilityMatrices] (
                               [FacilityMatricesID]
                               ,[FacilitiesID]
                               ,[MatricesID]
                               ,[UseDefault]
                            )
                            OUTPUT INSERTED.RecordVersion
                            VALUES (
                                @p_FacilityMatricesId
                               ,@p_FacilitiesId 
                               ,@p_MatricesId
                               ,@p_UseDefault
                            )
            ";

        private static readonly string DeleteStoredProcedureSql = "[LormeNix].[Del_FacilityMatrices]";
        #endregion
        #region Overrides

        protected override string DeleteStoredProcedureName
        {
            get
            {
                return DeleteStoredProcedureSql;
            }
        }

        protected override string GetIdColumnName()
        {
            return IdColumnName;
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            return GetAllFacilityMatrixIdsSql;
        }

        protected override string GetEntityQueryStatement()
        {
            return GetByIdSql;
        }

        protected override string GetUpdateStatement()
        {
            return UpdateSql;
        }

        protected override string GetInsertStatement()
        {
            return InsertSql;
        }

        public override string GetAllItemsStatement(Type parentType)
        {
            return GetAllFacilityMatricesSql;
        }

        #endregion

        #region Methods

        public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
        {
            DACHelper.AddCommandParameter(command, "@p_FacilitiesId", System.Data.DbType.Guid, guid);
        }

        #endregion    

        /// <summary>
        /// Insert reuses the update builder, so one method defines the parameter names for both
        /// statements.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, FacilityMatrix entity)
        {
            this.FillUpdateCommandParams(ref db, ref dbCommand, entity);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, FacilityMatrix entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_FacilityMatricesId", System.Data.DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_FacilitiesId", System.Data.DbType.Guid, entity.FacilityId);
            DACHelper.AddCommandParameter(dbCommand, "@p_MatricesId", System.Data.DbType.Guid, entity.MatrixId);
            DACHelper.AddCommandParameter(dbCommand, "@p_UseDefault", System.Data.DbType.Boolean, entity.UseDefaultValues);
            DACHelper.AddCommandParameter(dbCommand, "@p_Timestamp", System.Data.DbType.Binary, entity.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@FacilityMatricesID", System.Data.DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", System.Data.DbType.Binary, timeStamp);
        }

        protected override FacilityMatrix CreateEntity(TypedDataReader dataReader)
        {
            return new FacilityMatrix(
                dataReader.GetGuid("FacilityMatricesId")
                ,dataReader.GetGuid("FacilitiesId")
                ,dataReader.GetGuid("MatricesId")
                ,dataReader.GetBoolean("UseDefault")
                ,dataReader.GetTimeStamp("RecordVersion")
                );
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_FacilitiesId", System.Data.DbType.Guid, parentId);
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            // Supplies the row key that GetByIdSql filters on.
            DACHelper.AddCommandParameter(dbCommand, "@p_FacilityMatricesID", System.Data.DbType.Guid, id);
        }
    }
}
