/*
 * Maps rows of BusinessMgmt.ConditionBuilders to and from ConditionBuilder entities that hang
 * under a parent, either a LaborCostCalculation or a labor cost category. The ChildEntityDAC base
 * asks for SQL text and command parameters through the overrides here. Queries pick their WHERE
 * column from the parent type, inserts and updates share one parameter-filling routine, and
 * deletes go through a stored procedure. Rows come back in ListOrder order and are turned into
 * entities by CreateEntity. Inserts and updates return the new RecordVersion through an OUTPUT
 * clause, and updates and deletes carry the row version last read, for optimistic concurrency.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.DataAccess.MaterialsLaborCostingConfiguration
{
   /// <summary>
   /// Data access class for ConditionBuilder entity.
   /// </summary>
   public sealed class ConditionBuilderDAC : ChildEntityDAC<ConditionBuilder>
   {
       #region Fields

      /// <summary>
      /// Returns the conditions of one labor cost calculation, sorted by ListOrder so they come
      /// back in their stored sequence.
      /// </summary>
      private const string _selectByLaborCostCalculationIdSql = @"
         SELECT
            [ConditionBuildersID],
            [VariableLeftID],
            [VariableLeftType],
            [CalculationInputType],
            [VariableRight],
            [ParentLeft],
            [ParentRight],
            [Criteria],
            [Operand],
            [ListOrder],
            [LaborCostCategoriesID],
            [LaborCostCalculationsID],
            [IsAttributeCondition],
            [FilterValueId],
            [RecordVersion]
         FROM [BusinessMgmt].[ConditionBuilders]
         WHERE LaborCostCalculationsID = @p_LaborCostCalculationsID
         ORDER BY [ListOrder]";

       /// <summary>
       /// Same column list as the calculation query, filtered on the category foreign key instead;
       /// both select lists must keep every column CreateEntity reads.
       /// </summary>
       private const string _selectByLaborCostCategoryIdSql = @"
         SELECT
            [ConditionBuildersID],
            [VariableLeftID],
            [VariableLeftType],
            [CalculationInputType],
            [VariableRight],
            [ParentLeft],
            [ParentRight],
            [Criteria],
            [Operand],
            [ListOrder],
            [LaborCostCategoriesID],
            [LaborCostCalculationsID],
            [IsAttributeCondition],
            [FilterValueId],
            [RecordVersion]
         FROM [BusinessMgmt].[ConditionBuilders]
         WHERE LaborCostCategoriesID = @p_LaborCostCategoriesID
         ORDER BY [ListOrder]";

       /// <summary>
       /// RecordVersion is left out of the column list because the server sets it, and OUTPUT
       /// INSERTED.RecordVersion hands the new value back in the same round trip. The ParentLeft
       /// and ParentRight columns are fed from parameters named Parenthesis, as FillParameters
       /// binds them.
       /// </summary>
       private const string _insertSQL = @"
         INSERT INTO [BusinessMgmt].[ConditionBuilders]
         (
            [ConditionBuildersID],
            [VariableLeftID],
            [VariableLeftType],
            [CalculationInputType],
            [VariableRight],
            [ParentLeft],
            [ParentRight],
            [Criteria],
            [Operand],
            [ListOrder],
            [LaborCostCategoriesID],
            [LaborCostCalculationsID],
            [IsAttributeCondition],
            [FilterValueId]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_ConditionBuildersID,
            @p_VariableLeftID,
            @p_VariableLeftType,
            @p_CalculationInputType,
            @p_VariableRight,
            @p_ParenthesisLeft,
            @p_ParenthesisRight,
            @p_Criteria,
            @p_Operand,
            @p_ListOrder,
            @p_LaborCostCategoriesID,
            @p_LaborCostCalculationsID,
            @p_IsAttributeCondition,
            @p_FilterValueId
         )";

       /// <summary>
       /// The WHERE clause matches both the id and the RecordVersion read earlier. If another
       /// writer changed the row in between, no row is updated and OUTPUT returns nothing. Every
       /// column except the key is rewritten, both parent ids included.
       /// </summary>
       private const string _updateSQL = @"
         UPDATE [BusinessMgmt].[ConditionBuilders]
         SET
            [VariableLeftID] = @p_VariableLeftID,
            [VariableLeftType] = @p_VariableLeftType,
            [CalculationInputType] = @p_CalculationInputType,
            [VariableRight] = @p_VariableRight,
            [ParentLeft] = @p_ParenthesisLeft,
            [ParentRight] = @p_ParenthesisRight,
            [Criteria] = @p_Criteria,
            [Operand] = @p_Operand,
            [ListOrder] = @p_ListOrder,
            [LaborCostCategoriesID] = @p_LaborCostCategoriesID,
            [LaborCostCalculationsID] = @p_LaborCostCalculationsID,
            [IsAttributeCondition] = @p_IsAttributeCondition,
            [FilterValueId] = @p_FilterValueId
         OUTPUT INSERTED.RecordVersion
         WHERE 
            [ConditionBuildersID] = @p_ConditionBuildersID
            AND [RecordVersion] = @p_TimeStamp";

      private const string _deleteStoredProcedureSql = @"[LormeNix].[Del_ConditionBuilders]";

      #endregion Fields

      #region Properties

      protected override string DeleteStoredProcedureName
      {
         get { return _deleteStoredProcedureSql; }
      }

      #endregion Properties

      #region Methods

      /// <summary>
      /// Any parent type other than LaborCostCalculation falls to the category query, so
      /// FillQueryCommandParams must keep the same two-way split or the parameter name will not
      /// match the query text.
      /// </summary>
      protected override string GetEntitiesQueryStatement(Type parentType)
      {
         return (parentType == typeof (LaborCostCalculation)) ? _selectByLaborCostCalculationIdSql : _selectByLaborCostCategoryIdSql;
      }

      protected override string GetInsertStatement()
      {
         return _insertSQL;
      }

      protected override string GetUpdateStatement()
      {
         return _updateSQL;
      }

      protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         if (parentType == typeof (LaborCostCalculation))
         {
            DACHelper.AddCommandParameter(dbCommand, "@p_LaborCostCalculationsID", DbType.Guid, parentId);
         }
         else
         {
            DACHelper.AddCommandParameter(dbCommand, "@p_LaborCostCategoriesID",DbType.Guid, parentId);
         }
      }

      /// <summary>
      /// Shared by insert and update, so both statements must use exactly these parameter names.
      /// Enum-like properties are cast to byte to match DbType.Byte, and the CalculationInputType
      /// column is fed from ComponentDetailOutputType. Both parent ids come from the entity itself.
      /// </summary>
      private void FillParameters(DbCommand dbCommand, ConditionBuilder entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_ConditionBuildersID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_VariableLeftID", DbType.Guid, entity.VariableLeftID);
         DACHelper.AddCommandParameter(dbCommand, "@p_VariableLeftType", DbType.Byte, (byte)entity.VariableLeftType);
         DACHelper.AddCommandParameter(dbCommand, "@p_CalculationInputType", DbType.Byte, (byte)entity.ComponentDetailOutputType);
         DACHelper.AddCommandParameter(dbCommand, "@p_VariableRight", DbType.String, entity.VariableRight);
         DACHelper.AddCommandParameter(dbCommand, "@p_ParenthesisLeft", DbType.String, entity.ParenthesisLeft);
         DACHelper.AddCommandParameter(dbCommand, "@p_ParenthesisRight", DbType.String, entity.ParenthesisRight);
         DACHelper.AddCommandParameter(dbCommand, "@p_Criteria", DbType.Byte, (byte) entity.Criteria);
         DACHelper.AddCommandParameter(dbCommand, "@p_Operand", DbType.Byte, (byte) entity.Operand);
         DACHelper.AddCommandParameter(dbCommand, "@p_ListOrder", DbType.Int16, entity.ItemOrder);
         DACHelper.AddCommandParameter(dbCommand, "@p_LaborCostCategoriesID", DbType.Guid, entity.LaborCostCategoriesID);
         DACHelper.AddCommandParameter(dbCommand, "@p_LaborCostCalculationsID", DbType.Guid, entity.LaborCostCalculationsID);
         DACHelper.AddCommandParameter(dbCommand, "@p_IsAttributeCondition", DbType.Boolean, entity.IsAttributeCondition );
         DACHelper.AddCommandParameter(dbCommand, "@p_FilterValueId", DbType.Guid, entity.FilterValueId);
      }

      /// <summary>
      /// parentType and parentId are not used; the entity's own LaborCostCategoriesID and
      /// LaborCostCalculationsID decide which parent the new row points to.
      /// </summary>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ConditionBuilder entity, Type parentType, Guid parentId)
      {
         FillParameters(dbCommand, entity);
      }

      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, ConditionBuilder entity)
      {
         FillParameters(dbCommand, entity);
         // The row version read with the entity, matched against RecordVersion in the update's
         // WHERE clause.
         DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
      }

      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, "@ConditionBuildersID", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      /// <summary>
      /// Reads columns by name, so column order in the select lists does not matter, but every name
      /// read here must exist in both queries. The two parent ids and FilterValueId are read as
      /// nullable guids, so any of those columns may be empty.
      /// </summary>
      protected override ConditionBuilder CreateEntity(TypedDataReader dataReader)
      {
         return new ConditionBuilder( dataReader.GetGuid("ConditionBuildersID"),
            dataReader.GetGuid("VariableLeftID"),        
            dataReader.GetByte("VariableLeftType"),
            dataReader.GetByte("CalculationInputType"),
            dataReader.GetString("VariableRight"),
            dataReader.GetString("ParentLeft"),
            dataReader.GetString("ParentRight"),
            dataReader.GetByte("Criteria"),
            dataReader.GetByte("Operand"),
            dataReader.GetInt32("ListOrder"),
            dataReader.GetNullableGuid("LaborCostCategoriesID"),
            dataReader.GetNullableGuid("LaborCostCalculationsID"),
            dataReader.GetBoolean("IsAttributeCondition"),
            dataReader.GetNullableGuid("FilterValueId"),
            dataReader.GetTimeStamp("RecordVersion")
            );
      }

      #endregion Methods
   }
}
