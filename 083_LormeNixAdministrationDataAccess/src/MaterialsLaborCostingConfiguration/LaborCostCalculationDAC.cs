/*
 * Maps LaborCostCalculation entities to rows of [BusinessMgmt].[LaborCostCalculations]. It
 * supplies the SQL text, parameter fillers and row reader that the
 * RootEntityDAC<LaborCostCalculation> overrides require. Reads use a single-row query by id, a
 * full-row query by category, and an id query keyed either on a Constant or on a labor cost
 * category; the Constant form matches factor or labor-rate references. Inserts and updates are
 * inline statements that output the row's RecordVersion, and deletes go through a stored procedure
 * that is passed the entity's timestamp. IsLaborCostCalculationUnique runs on its own to check
 * that a name is unique inside one category.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Administration.DataAccess.MaterialsLaborCostingConfiguration
{
    #region Labor Calculation DAC
    /// <summary>
    /// Each Fill...Params override must bind exactly the parameter names used by the statement that
    /// its matching Get...Statement override returns, so a change to one side needs the same change
    /// on the other.
    /// </summary>
    public sealed class LaborCostCalculationDAC : RootEntityDAC<LaborCostCalculation>
    {
        /// <summary>
        /// Key column name, used by CreateEntity to read the entity id and handed out by
        /// GetIdColumnName.
        /// </summary>
        private const string _idColumn = "LaborCostCalculationsID";

        private const string _dataFields = @"
         [CalculationName],
         [VariableID],
         [VariableType],
         [CalculationInputType],
         [Factor],
         [FactorID],
         [FactorType],
         [FactorOperator],
         [LaborRate],
         [LaborRateID],
         [LaborWorkTypesID],
         [CostLevel],
         [CalculationType],
         [ListOrder],
         [LaborCostCategoriesID],
         [DistributionId],
         [CalculationLevel]";

        /// <summary>
        /// The same column list as _dataFields, with the key column added in front.
        /// </summary>
        private const string _idAndDataFields = @"[LaborCostCalculationsID],
         [CalculationName],
         [VariableID],
         [VariableType],
         [CalculationInputType],
         [Factor],
         [FactorID],
         [FactorType],
         [FactorOperator],
         [LaborRate],
         [LaborRateID],
         [LaborWorkTypesID],
         [CostLevel],
         [CalculationType],
         [ListOrder],
         [LaborCostCategoriesID],
         [DistributionId],
         [CalculationLevel]";

        /// <summary>
        /// Row-version column, returned by the select statements and output by insert and update.
        /// </summary>
        private const string _timeStampField = "[RecordVersion]";

        /// <summary>
        /// Selects every calculation that references the given constant either as its factor
        /// (FactorID) or as its labor rate (LaborRateID). One parameter feeds both tests, and a row
        /// matching both is still returned once because the tests share one WHERE. It is the ids
        /// query when the parent type is Constant.
        /// </summary>
        private const string _selectByConstantsIDSql = @"
         SELECT [LaborCostCalculationsID],
         [CalculationName],
         [VariableID],
         [VariableType],
         [CalculationInputType],
         [Factor],
         [FactorID],
         [FactorType],
         [FactorOperator],
         [LaborRate],
         [LaborRateID],
         [LaborWorkTypesID],
         [CostLevel],
         [CalculationType],
         [ListOrder],
         [LaborCostCategoriesID],
         [DistributionId],
         [CalculationLevel],[RecordVersion]
         FROM [BusinessMgmt].[LaborCostCalculations]
         WHERE
            [FactorID] = @p_ConstantsID
            OR [LaborRateID] = @p_ConstantsID";

        /// <summary>
        /// Single row by primary key, bound by FillEntityQueryCommandParams.
        /// </summary>
        private const string _selectSql = @"
         SELECT [LaborCostCalculationsID],
         [CalculationName],
         [VariableID],
         [VariableType],
         [CalculationInputType],
         [Factor],
         [FactorID],
         [FactorType],
         [FactorOperator],
         [LaborRate],
         [LaborRateID],
         [LaborWorkTypesID],
         [CostLevel],
         [CalculationType],
         [ListOrder],
         [LaborCostCategoriesID],
         [DistributionId],
         [CalculationLevel],[RecordVersion]
         FROM [BusinessMgmt].[LaborCostCalculations]
         WHERE [LaborCostCalculationsID]= @p_LaborCostCalculationsID";

        /// <summary>
        /// Ids of one category's calculations sorted by ListOrder, so rows stored with orders 3, 1,
        /// 2 come back as 1, 2, 3. It is used for every parent type other than Constant.
        /// </summary>
        private const string _selectIdsSql = @"
         SELECT [LaborCostCalculationsID]
         FROM [BusinessMgmt].[LaborCostCalculations]
         WHERE [LaborCostCategoriesID]= @p_LaborCostCategoriesID
         ORDER BY ListOrder";

        /// <summary>
        /// Gets list of labor cost calculation subordinates for a labor cost categories subordinates
        /// </summary>
        private const string _selectByCategorySql = @"
         SELECT [LaborCostCalculationsID],
         [CalculationName],
         [VariableID],
         [VariableType],
         [CalculationInputType],
         [Factor],
         [FactorID],
         [FactorType],
         [FactorOperator],
         [LaborRate],
         [LaborRateID],
         [LaborWorkTypesID],
         [CostLevel],
         [CalculationType],
         [ListOrder],
         [LaborCostCategoriesID],
         [DistributionId],
         [CalculationLevel],[RecordVersion]
         FROM [BusinessMgmt].[LaborCostCalculations]
         WHERE [LaborCostCategoriesID] = @p_LaborCostCategoriesId";

        /// <summary>
        /// Stores the caller-supplied id with all data columns and returns the RecordVersion the
        /// database assigns as a one-row result through OUTPUT.
        /// </summary>
        private const string _insertSql = @"
         INSERT INTO [BusinessMgmt].[LaborCostCalculations]
         ([LaborCostCalculationsID],
         [CalculationName],
         [VariableID],
         [VariableType],
         [CalculationInputType],
         [Factor],
         [FactorID],
         [FactorType],
         [FactorOperator],
         [LaborRate],
         [LaborRateID],
         [LaborWorkTypesID],
         [CostLevel],
         [CalculationType],
         [ListOrder],
         [LaborCostCategoriesID],
         [DistributionId],
         [CalculationLevel])
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_LaborCostCalculationsID,
            @p_CalculationName,
            @p_VariableID,
            @p_VariableType,
            @p_CalculationInputType,
            @p_Factor,
            @p_FactorID,
            @p_FactorType,
            @p_FactorOperator,
            @p_LaborRate,
            @p_LaborRateID,
            @p_LaborWorkTypesID,
            @p_CostLevel,
            @p_CalculationType,
            @p_ListOrder,
            @p_LaborCostCategoriesID,
            @p_DistributionID,
            @p_CalculationLevel
         )";

        /// <summary>
        /// The WHERE needs both the id and the RecordVersion read earlier, so after another write
        /// has changed the row nothing is updated and OUTPUT yields no rows. LaborCostCategoriesID
        /// is absent from SET, so the category value bound by the shared insert filler is not
        /// referenced and a calculation keeps its category.
        /// </summary>
        private const string _updateSql = @"
         UPDATE [BusinessMgmt].[LaborCostCalculations]
         SET
            [CalculationName] = @p_CalculationName,
            [VariableID]  = @p_VariableID,
            [VariableType] =  @p_VariableType,
            [CalculationInputType] = @p_CalculationInputType,
            [Factor] =  @p_Factor,
            [FactorID] = @p_FactorID,
            [FactorType] = @p_FactorType,
            [FactorOperator] = @p_FactorOperator,
            [LaborRate] = @p_LaborRate,
            [LaborRateID] = @p_LaborRateID,
            [LaborWorkTypesID] = @p_LaborWorkTypesID,
            [CostLevel] = @p_CostLevel,
            [CalculationType] = @p_CalculationType,
            [ListOrder] = @p_ListOrder,
            [DistributionId] = @p_DistributionID,
            [CalculationLevel] = @p_CalculationLevel
         OUTPUT INSERTED.RecordVersion
         WHERE 
            [LaborCostCalculationsID] = @p_LaborCostCalculationsID
            AND [RecordVersion] = @p_TimeStamp";

        private const string _checkUniqueSQL = @"
         IF EXISTS
         (
            SELECT 1
            FROM [BusinessMgmt].[LaborCostCalculations]
            WHERE
               [CalculationName] = @p_LaborCostCalculationName
	            AND [LaborCostCalculationsID] != @p_LaborCostCalculationID
               AND [LaborCostCategoriesID] = @p_LaborCostCategoriesID
         )
	         SET @p_Unique = 0
         ELSE
	         SET @p_Unique = 1";

        /// <summary>
        /// Delete stored procedure, whose parameters come from FillDeleteStoredProcedureParameters.
        /// </summary>
        private const string _deleteStoredProcedureSql = "[LormeNix].[Del_LaborCostCalculations]";

        protected override string DeleteStoredProcedureName => _deleteStoredProcedureSql;

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_LaborCostCalculationsID", DbType.Guid, id);
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            if (parentType == typeof(Constant))
            {
                DACHelper.AddCommandParameter(dbCommand, "@p_ConstantsID", DbType.Guid, parentId);
                return;
            }

            DACHelper.AddCommandParameter(dbCommand, "@p_LaborCostCategoriesID", DbType.Guid, parentId);
        }

        /// <summary>
        /// Binds every parameter of _insertSql; enum properties are sent as Byte and ItemOrder
        /// fills ListOrder. FillUpdateCommandParams reuses this method, so a new column must be
        /// added here, to both statements and to CreateEntity.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, LaborCostCalculation entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@p_LaborCostCalculationsID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@p_CalculationName", DbType.String, entity.Name);
            DACHelper.AddCommandParameter(dbCommand, "@p_VariableID", DbType.Guid, entity.ComponentDataId);
            DACHelper.AddCommandParameter(dbCommand, "@p_VariableType", DbType.Byte, entity.ComponentDataType);
            DACHelper.AddCommandParameter(dbCommand, "@p_CalculationInputType", DbType.Byte, entity.ComponentDataOutputType);
            DACHelper.AddCommandParameter(dbCommand, "@p_Factor", DbType.Decimal, entity.Factor);
            DACHelper.AddCommandParameter(dbCommand, "@p_FactorID", DbType.Guid, entity.FactorId);
            DACHelper.AddCommandParameter(dbCommand, "@p_LaborRate", DbType.Decimal, entity.LaborRate);
            DACHelper.AddCommandParameter(dbCommand, "@p_LaborRateID", DbType.Guid, entity.LaborRateId);
            DACHelper.AddCommandParameter(dbCommand, "@p_LaborWorkTypesID", DbType.Guid, entity.LaborWorkTypeId);
            DACHelper.AddCommandParameter(dbCommand, "@p_CostLevel", DbType.Byte, entity.CostLevel);
            DACHelper.AddCommandParameter(dbCommand, "@p_CalculationType", DbType.Byte, entity.CalculationType);
            DACHelper.AddCommandParameter(dbCommand, "@p_ListOrder", DbType.Int32, entity.ItemOrder);
            DACHelper.AddCommandParameter(dbCommand, "@p_LaborCostCategoriesID", DbType.Guid, entity.LaborCostCategoryId);
            DACHelper.AddCommandParameter(dbCommand, "@p_FactorType", DbType.Byte, entity.FactorType);
            DACHelper.AddCommandParameter(dbCommand, "@p_FactorOperator", DbType.Byte, entity.FactorOperator);
            DACHelper.AddCommandParameter(dbCommand, "@p_DistributionID", DbType.Guid, entity.DistributionId);
            DACHelper.AddCommandParameter(dbCommand, "@p_CalculationLevel", DbType.Byte, entity.CalculationLevel);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, LaborCostCalculation entity)
        {
            FillInsertCommandParams(ref db, ref dbCommand, entity);
            // Added last; _updateSql compares it with RecordVersion to detect a concurrent change.
            DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@LaborCostCalculationsID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        public override string GetAllItemsStatement(Type parentType) => _selectByCategorySql;

        public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
        {
            DACHelper.AddCommandParameter(command, "@p_LaborCostCategoriesId", DbType.Guid, guid);
        }

        protected override string GetEntityQueryStatement() => _selectSql;

        protected override string GetIdColumnName() => _idColumn;

        protected override string GetIdsQueryStatement(Type parentType)
        {
            // Only a Constant parent selects the reference query; this choice must match
            // FillIdsQueryCommandParams.
            return parentType == typeof(Constant) ? _selectByConstantsIDSql : _selectIdsSql;
        }

        protected override string GetInsertStatement() => _insertSql;

        protected override string GetUpdateStatement() => _updateSql;

        /// <summary>
        /// Values are read by column name, so the constructor's argument order (FactorType and
        /// FactorOperator come after the category id) need not follow the SELECT order. VariableID,
        /// Factor, FactorID, LaborRate, LaborRateID and DistributionID may be null, and
        /// CalculationInputType is read into the CalculationType enum.
        /// </summary>
        protected override LaborCostCalculation CreateEntity(TypedDataReader dataReader)
        {
            return new LaborCostCalculation(
                dataReader.GetGuid(_idColumn),
                dataReader.GetString("CalculationName"),
                dataReader.GetNullableGuid("VariableID"),
                dataReader.GetEnum<ComponentDataType>("VariableType"),
                dataReader.GetEnum<CalculationType>("CalculationInputType"),
                dataReader.GetNullableDecimal("Factor"),
                dataReader.GetNullableGuid("FactorID"),
                dataReader.GetNullableDecimal("LaborRate"),
                dataReader.GetNullableGuid("LaborRateID"),
                dataReader.GetGuid("LaborWorkTypesID"),
                dataReader.GetEnum<CostLevel>("CostLevel"),
                dataReader.GetEnum<CalculationType>("CalculationType"),
                dataReader.GetInt32("ListOrder"),
                dataReader.GetGuid("LaborCostCategoriesID"),
                dataReader.GetEnum<FactorType>("FactorType"),
                dataReader.GetEnum<OperatorType>("FactorOperator"),
                dataReader.GetNullableGuid("DistributionID"),
                dataReader.GetEnum<CalculationLevel>("CalculationLevel"),
                dataReader.GetTimeStamp("RecordVersion"));
        }
        /// <summary>
        /// Runs _checkUniqueSQL as a non-query and reads its output flag, which is turned into text
        /// and parsed, so "True" or "False" becomes the result. Pass the calculation's own id so
        /// that its existing row is not counted against it. A failure is handed to ExceptionHelper
        /// and rethrown, so a failed check raises an exception instead of returning false.
        /// </summary>
        public bool IsLaborCostCalculationUnique(string calculationName, Guid calculationId, Guid categoryId)
        {
            bool isUnique = false;
            try
            {
                Database database = CreateDatabase();

                using (DbCommand command = DACHelper.CreateCommand(database, _checkUniqueSQL))
                {
                    DACHelper.AddCommandParameter(command, "@p_LaborCostCalculationID", DbType.Guid, calculationId);
                    DACHelper.AddCommandParameter(command, "@p_LaborCostCalculationName", DbType.String, calculationName);
                    DACHelper.AddCommandParameter(command, "@p_LaborCostCategoriesID", DbType.Guid, categoryId);
                    // Output-only Boolean parameter; the batch assigns it in both branches of its
                    // IF.
                    DbParameter outputParameter = DACHelper.AddCommandParameter(command, "@p_Unique", DbType.Boolean);
                    outputParameter.Direction = ParameterDirection.Output;
                    ExecuteNonQuery(database, command);
                    isUnique = bool.Parse(database.GetParameterValue(command, "@p_Unique").ToString());
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return isUnique;
        }
    }
    #endregion
}
