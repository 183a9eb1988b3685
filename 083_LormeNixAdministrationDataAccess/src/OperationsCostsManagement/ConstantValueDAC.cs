/*
 * Maps ConstantValue entities to rows of the BusinessMgmt.ConstantValues table by supplying SQL
 * text, command parameters and a reader-to-entity step to the RootEntityDAC base class through
 * overrides. A row is read either by its own ConstantValuesID or as a set under a parent. A
 * Constant parent selects by ConstantsID, and any other parent type selects by FacilitiesID.
 * Inserts and updates hand back the row's RecordVersion. Updates and deletes send the entity's
 * last known RecordVersion along with its id. Values of date-typed constants are rewritten into a
 * UTC, en-US text form before they are written.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;

using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.Administration.DataAccess.OperationsCostsManagement
{
   public sealed class ConstantValueDAC : RootEntityDAC<LormeNix.Administration.BusinessEntities.OperationsCostsManagement.ConstantValue>
   {
      /// <summary>
      /// Key column name, used when CreateEntity reads the id and returned as the answer of
      /// GetIdColumnName.
      /// </summary>
      private const string _idColumnName = "ConstantValuesID";

      private const string _getConstantValueByConstantIdSql = @"
         SELECT
            [ConstantValuesID],
            [ConstantValue],
            [UseDefault],
            [FacilitiesID],
            [ConstantsID],
            [SelectionListsID],
            [BusinessObjectType],
            [RecordVersion]
         FROM [BusinessMgmt].[ConstantValues]
         WHERE [ConstantsID] = @p_ConstantsID";

      private const string _getConstantValueByConstantValueIdSql = @"
         SELECT
            [ConstantValuesID],
            [ConstantValue],
            [UseDefault],
            [FacilitiesID],
            [ConstantsID],
            [SelectionListsID],
            [BusinessObjectType],
            [RecordVersion]
         FROM [BusinessMgmt].[ConstantValues]
         WHERE [ConstantValuesID] = @p_ConstantValuesID";

      /// <summary>
      /// Used for any parent type other than Constant, so the parent id is taken as a facility id.
      /// </summary>
      private const string _getConstantValueByFacilityIdSql = @"
         SELECT
            [ConstantValuesID],
            [ConstantValue],
            [UseDefault],
            [FacilitiesID],
            [ConstantsID],
            [SelectionListsID],
            [BusinessObjectType],
            [RecordVersion]
         FROM [BusinessMgmt].[ConstantValues]
         WHERE [FacilitiesID] = @p_FacilitiesID";

      /// <summary>
      /// The RecordVersion match makes the update touch no row when the stored version has changed
      /// since the entity was read. OUTPUT returns the version written by this update.
      /// </summary>
      private const string _updateConstantValueSql = @"
         UPDATE [BusinessMgmt].[ConstantValues]
         SET
            [ConstantValue] = @p_ConstantValue,
            [UseDefault] = @p_UseDefault,
            [SelectionListsID] = @p_SelectionListsID,
            [FacilitiesID] = @p_FacilitiesID,
            [ConstantsID] = @P_ConstantsID,
            [BusinessObjectType] = @p_BusinessObjectType
         OUTPUT INSERTED.RecordVersion
         WHERE
            [ConstantValuesID] = @p_ConstantValuesID
            AND [RecordVersion] = @p_TimeStamp";

      /// <summary>
      /// RecordVersion is not in the column list, so the database supplies it and OUTPUT hands the
      /// new value back.
      /// </summary>
      private const string _insertConstantValueSql = @"
         INSERT [BusinessMgmt].[ConstantValues]
         (
            [ConstantValuesID],
            [ConstantValue],
            [UseDefault],
            [ConstantsID],
            [SelectionListsID],
            [BusinessObjectType],
            [FacilitiesID]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_ConstantValuesID,
            @p_ConstantValue,
            @p_UseDefault,
            @p_ConstantsID,
            @p_SelectionListsID,
            @p_BusinessObjectType,
            @p_FacilitiesID
         )";

      private const string _deleteStoredProcedureSql = "[LormeNix].[Del_ConstantValues]";

      protected override string DeleteStoredProcedureName
      {
         get { return _deleteStoredProcedureSql; }
      }

      /// <summary>
      /// Builds the entity from one reader row. SelectionListsID may be NULL and is read as a
      /// nullable Guid, and BusinessObjectType is turned back into the ApplyToLevel enum.
      /// </summary>
      protected override ConstantValue CreateEntity(TypedDataReader dataReader)
      {
         return new ConstantValue(
            dataReader.GetGuid(_idColumnName),
            dataReader.GetString("ConstantValue"),
            dataReader.GetBoolean("UseDefault"),
            dataReader.GetGuid("FacilitiesID"),
            dataReader.GetGuid("ConstantsID"),
            dataReader.GetEnum<LormeNix.Administration.BusinessEntities.OperationsCostsManagement.ApplyToLevel>("BusinessObjectType"),
            dataReader.GetNullableGuid("SelectionListsID"),
            dataReader.GetTimeStamp("RecordVersion")
            );
      }

      protected override string GetEntityQueryStatement()
      {
         return _getConstantValueByConstantValueIdSql;
      }

      /// <summary>
      /// A Constant parent picks the ConstantsID query, and every other type falls through to the
      /// FacilitiesID query. FillIdsQueryCommandParams applies the same test, so the parameter it
      /// binds matches the SQL chosen here, and the two must change together.
      /// </summary>
      protected override string GetIdsQueryStatement(Type parentType)
      {
         return parentType == typeof(LormeNix.Administration.BusinessEntities.OperationsCostsManagement.Constant)
            ? _getConstantValueByConstantIdSql
            : _getConstantValueByFacilityIdSql;
      }

      /// <summary>
      /// Returns the same parent-filtered query, so all items means all items under one parent,
      /// whose id FillIdsQueryCommandParams binds.
      /// </summary>
      public override string GetAllItemsStatement(Type parentType)
      {
         return GetIdsQueryStatement(parentType);
      }

      protected override string GetIdColumnName()
      {
         return _idColumnName;
      }

      protected override string GetUpdateStatement()
      {
         return _updateConstantValueSql;
      }

      protected override string GetInsertStatement()
      {
         return _insertConstantValueSql;
      }

      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_ConstantValuesID", System.Data.DbType.Guid, id);
      }

      protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         if (parentType == typeof(LormeNix.Administration.BusinessEntities.OperationsCostsManagement.Constant))
         {
            DACHelper.AddCommandParameter(dbCommand, "@p_ConstantsID", System.Data.DbType.Guid, parentId);
         }
         else
         {
            DACHelper.AddCommandParameter(dbCommand, "@p_FacilitiesID", System.Data.DbType.Guid, parentId);
         }
      }

      /// <summary>
      /// Public entry that forwards to the ref-based overload, passing its own parameter variables
      /// by reference.
      /// </summary>
      public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
      {
         FillIdsQueryCommandParams(ref database, ref command, type,guid);
      }

      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, ConstantValue entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_ConstantValuesID", System.Data.DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_FacilitiesID", System.Data.DbType.Guid, entity.FacilityId);
         // Only a date-typed constant is converted. If Constant is null, the value is written
         // exactly as given, even when it holds a date.
         if(entity.Constant != null && entity.Constant.DataType == Common.BusinessEntities.DataType.Date)
         {
            DACHelper.AddCommandParameter(dbCommand, "@p_ConstantValue", System.Data.DbType.String, ConvertDateTimeZoneAndFormat(entity.Value, false));
         }
         else
         {
            DACHelper.AddCommandParameter(dbCommand, "@p_ConstantValue", System.Data.DbType.String, entity.Value);
         }
         DACHelper.AddCommandParameter(dbCommand, "@p_UseDefault", System.Data.DbType.Boolean, entity.UseDefault);
         DACHelper.AddCommandParameter(dbCommand, "@P_ConstantsID", System.Data.DbType.Guid, entity.ConstantId);
         // ApplyToLevel is sent as a byte, the same column CreateEntity turns back into the enum.
         DACHelper.AddCommandParameter(dbCommand, "@p_BusinessObjectType", System.Data.DbType.Byte, entity.ApplyToLevel);
         DACHelper.AddCommandParameter(dbCommand, "@p_SelectionListsID", System.Data.DbType.Guid, entity.SelectionListId);
         // The version read with the entity. It must equal the stored RecordVersion for the WHERE
         // clause of the UPDATE to find the row.
         DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", System.Data.DbType.Binary, entity.TimeStamp);
      }

      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, "@ConstantValuesID", System.Data.DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", System.Data.DbType.Binary, timeStamp);
      }

      /// <summary>
      /// Binds the same values as the update except the timestamp, which the database generates for
      /// a new row.
      /// </summary>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ConstantValue entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_FacilitiesID", System.Data.DbType.Guid, entity.FacilityId);
         DACHelper.AddCommandParameter(dbCommand, "@p_ConstantsID", System.Data.DbType.Guid, entity.ConstantId);
         DACHelper.AddCommandParameter(dbCommand, "@p_ConstantValuesID", System.Data.DbType.Guid, entity.Id);
         if (entity.Constant != null && entity.Constant.DataType == Common.BusinessEntities.DataType.Date)
         {
            DACHelper.AddCommandParameter(dbCommand, "@p_ConstantValue", System.Data.DbType.String, ConvertDateTimeZoneAndFormat(entity.Value, false));
         }
         else
         {
            DACHelper.AddCommandParameter(dbCommand, "@p_ConstantValue", System.Data.DbType.String, entity.Value);
         }
         DACHelper.AddCommandParameter(dbCommand, "@p_UseDefault", System.Data.DbType.Boolean, entity.UseDefault);
         DACHelper.AddCommandParameter(dbCommand, "@p_BusinessObjectType", System.Data.DbType.Byte, entity.ApplyToLevel);
         DACHelper.AddCommandParameter(dbCommand, "@p_SelectionListsID", System.Data.DbType.Guid, entity.SelectionListId);
      }

      /// <summary>
      /// Converts a date string between the stored form and a local display form. With toLocal
      /// true, the text is parsed as en-US and as UTC, moved into local time, and returned as a
      /// short date in the current culture. With toLocal false, it is parsed in the current culture
      /// as local time, set to noon, converted to UTC, and printed in the en-US general format.
      /// Text that does not parse is returned unchanged.
      /// </summary>
      public static string ConvertDateTimeZoneAndFormat(string original, bool toLocal)
      {
         // With AssumeUniversal the parsed value comes back already converted to local time.
         // AssumeLocal keeps it as local for the later UTC conversion.
         var success = DateTime.TryParse(original, toLocal ? CultureInfo.GetCultureInfo("en-us") : CultureInfo.CurrentCulture, toLocal ? DateTimeStyles.AssumeUniversal : DateTimeStyles.AssumeLocal, out DateTime result);
         if(success)
         {
            if(toLocal)
            {
               return result.ToString("d", CultureInfo.CurrentCulture);
            }
            else
            {
               //Need to set the time to midday so that the conversion to UTC doesn't convert to the day before.
               result = new DateTime(result.Year, result.Month, result.Day, 12, 0, 0);
               // At UTC+10, local noon becomes 02:00 UTC on the same day, while local midnight
               // would have become 14:00 UTC on the previous day. The rebuilt DateTime has Kind
               // Unspecified, which ToUniversalTime treats as local.
               return result.ToUniversalTime().ToString(CultureInfo.GetCultureInfo("en-us"));
            }
         }
         else
         {
            return original;
         }
      }

      /// <summary>
      /// Public wrapper that exposes the base class Update and returns its Boolean result
      /// unchanged.
      /// </summary>
      public Boolean UpdateEntity(LormeNix.Administration.BusinessEntities.OperationsCostsManagement.ConstantValue entity)
      {
         return this.Update(entity);
      }
   }
}
