/*
 * Maps CustomizationAttributeValue children through the ChildEntityDAC base, but every override
 * here returns an empty string or null and the parameter fillers add nothing to the command. In
 * the shown code, attribute values are instead created by
 * CustomizationControlDAC.UpdateCustomizationControls and written one at a time through that
 * class's save procedure.
 */
using System;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities.ControlSettings;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Common.DataAccess.ControlSettings
{
   public sealed class CustomizationAttributeValueDAC : ChildEntityDAC<CustomizationAttributeValue>
   {
      #region private stored procedures
      private const string _selectSql = @"";
      private const string _selectAttributesByControlIDSql = @"";
      private const string _deleteStoredProcedureSql = @"";
      private const string _updateSql = @"";
      private const string _insertSql = @"";
      #endregion

      #region ChildEntityDAC Members
      protected override string ChildEntityQueryStatement
      {
         get { return ""; }
      }

      protected override string DeleteStoredProcedureName
      {
         get { return ""; }
      }

      /// <summary>
      /// Returns null for every row instead of reading any columns; CustomizationControlDAC parses
      /// attribute rows itself.
      /// </summary>
      protected override CustomizationAttributeValue CreateEntity(TypedDataReader dataReader)
      {
         return null;
      }

      protected override string GetEntitiesQueryStatement(Type parentType)
      {
         return "";
      }

      protected override string GetUpdateStatement()
      {
         return "";
      }

      protected override string GetInsertStatement()
      {
         return "";
      }

      /// <summary>
      /// Adds nothing to the command, and parentType and parentId go unused; the same is true of
      /// the entity, id and timestamp arguments of the fillers below.
      /// </summary>
      protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {

      }

      protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {

      }

      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, CustomizationAttributeValue entity)
      {

      }

      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, CustomizationAttributeValue entity, Type parentType, Guid parentId)
      {

      }

      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
      {

      }

      #endregion

   }
}
