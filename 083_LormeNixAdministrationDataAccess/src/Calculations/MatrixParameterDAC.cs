/*
 * Stores the matrix parameters that belong to one labor cost calculation, using inline SQL against
 * BusinessMgmt.MatrixParameters and a stored procedure for delete. As a ChildEntityDAC, this class
 * takes the parent id from the caller rather than from the entity. Insert writes that id into
 * LaborCostCalculationsId, and the by-parent query filters on it. Single rows are read by their
 * own key. Update changes only the owner fields and is guarded by RecordVersion, and both insert
 * and update return the new version through OUTPUT.
 */
using System;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;

using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Administration.Resources;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Core.Exceptions;


namespace LormeNix.Administration.DataAccess.Calculations
{
    public sealed class MatrixParameterDAC : ChildEntityDAC<MatrixParameter>
    {
        /// <summary>
        /// Single-row lookup exposed through ChildEntityQueryStatement;
        /// FillChildEntityQueryCommandParams supplies its key.
        /// </summary>
        private const string SelectSql = @"
          SELECT [MatrixParametersId]
                ,[LaborCostCalculationsId]
                ,[AxisType]
                ,[OwnerType]
                ,[OwnerId]
                ,[RecordVersion]
          FROM  [BusinessMgmt].[MatrixParameters]    
          WHERE [MatrixParametersId] = @p_MatrixParametersId";

        /// <summary>
        /// Returns every parameter of one calculation. The parentType argument of
        /// GetEntitiesQueryStatement is not used, so this one parent filter applies to every
        /// caller.
        /// </summary>
        private const string SelectMatrixParametersByParent = @"
          SELECT [MatrixParametersId]
                ,[LaborCostCalculationsId]
                ,[AxisType]
                ,[OwnerType]
                ,[OwnerId]
                ,[RecordVersion]
          FROM  [BusinessMgmt].[MatrixParameters]    
          WHERE [LaborCostCalculationsId] = @p_LaborCostCalculationsId";

        private const string UpdateSql = @"
	       UPDATE [BusinessMgmt].[MatrixParameters]
	       SET    [OwnerType] = @p_OwnerType,
                 [OwnerId]   = @p_OwnerId
	       OUTPUT INSERTED.RecordVersion
	       WHERE [MatrixParametersId] = @p_MatrixParametersId AND [RecordVersion] = @p_TimeStamp";

        /// <summary>
        /// RecordVersion is left to the table; OUTPUT returns the value created for the new row.
        /// </summary>
        private const string InsertSql = @"
          INSERT INTO [BusinessMgmt].[MatrixParameters](
                  [MatrixParametersId]
                 ,[LaborCostCalculationsId]
                 ,[AxisType]
                 ,[OwnerType]
                 ,[OwnerId])
          OUTPUT INSERTED.RecordVersion
          VALUES (@p_MatrixParametersId
                 ,@p_LaborCostCalculationsId
                 ,@p_AxisType
                 ,@p_OwnerType
                 ,@p_OwnerId)";

        private static readonly string DeleteStoredProcedureSql = "[LormeNix].[Del_MatrixParameters]";

        protected override string ChildEntityQueryStatement
        {
            get { return SelectSql; }
        }

        protected override string DeleteStoredProcedureName
        {
            get
            {
                return DeleteStoredProcedureSql;
            }
        }

        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            return SelectMatrixParametersByParent;
        }

        protected override string GetUpdateStatement()
        {
            return UpdateSql;
        }

        protected override string GetInsertStatement()
        {
            return InsertSql;
        }

        /// <summary>
        /// The parent id comes from the parentId argument, not from the entity, so the caller
        /// decides which calculation owns the new row. AxisValueType is written to the OwnerType
        /// column and AxisValueId to OwnerId; CreateEntity maps them back the same way.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, MatrixParameter entity, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_MatrixParametersId", System.Data.DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_LaborCostCalculationsId", System.Data.DbType.Guid, parentId);
            DACHelper.AddCommandParameter(dbCommand, "@p_AxisType", System.Data.DbType.Byte, entity.AxisType);
            DACHelper.AddCommandParameter(dbCommand, "@p_OwnerType", System.Data.DbType.Byte, entity.AxisValueType);
            DACHelper.AddCommandParameter(dbCommand, "@p_OwnerId", System.Data.DbType.Guid, entity.AxisValueId);
        }

        /// <summary>
        /// Unlike insert, no parent or axis parameters are added, matching the columns UpdateSql
        /// leaves untouched. TimeStamp is the version read by CreateEntity.
        /// </summary>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, MatrixParameter entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_MatrixParametersId", System.Data.DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_OwnerType", System.Data.DbType.Byte, entity.AxisValueType);
            DACHelper.AddCommandParameter(dbCommand, "@p_OwnerId", System.Data.DbType.Guid, entity.AxisValueId);
            DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", System.Data.DbType.Binary, entity.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@MatrixParametersID", System.Data.DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", System.Data.DbType.Binary, timeStamp);
        }

        protected override MatrixParameter CreateEntity(TypedDataReader dataReader)
        {
            return new MatrixParameter(
                dataReader.GetGuid("MatrixParametersId")
                , dataReader.GetGuid("LaborCostCalculationsId")                
                , dataReader.GetEnum<AxisType>("AxisType")
                , dataReader.GetEnum<AxisValueType>("OwnerType")
                , dataReader.GetGuid("OwnerId")
                , dataReader.GetTimeStamp("RecordVersion")
                );
        }

        protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_MatrixParametersID", System.Data.DbType.Guid, id);
        }

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_LaborCostCalculationsId", System.Data.DbType.Guid, parentId);
        }        
    }
}
