/*
 * Maps PricingSetting entities to rows of the BusinessMgmt.PricingSettings table for the generic
 * ChildEntityDAC base, which runs the commands and calls into this class for SQL text, parameters
 * and row mapping. Each override supplies one piece: the statement for an operation, the
 * parameters it binds, or the conversion of a result row into an entity. Reads by id and by
 * facility, inserts and updates use inline SQL, while deletes and the master-container lookup go
 * through stored procedures. The facility id acts as the parent key throughout, and RecordVersion
 * travels with each entity so later updates and deletes can detect rows changed in the meantime.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;

namespace LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration
{
   /// <summary>
   ///    The PricingSetting DAC.
   /// </summary>
   public sealed class PricingSettingDAC : ChildEntityDAC<PricingSetting>, IChildrenOfMasterContainerDAC
   {
      #region Constants

      private const string _getPricingSettingsForFacilityStoredProc =
         "EXEC [LormeNix].[Get_PricingSettingsByFacilityId] @p_FacilityId";

      /// <summary>
      ///    The SQL to get an pricingSetting.
      /// </summary>
      private const string _selectPricingSettingSQL =
         @"
         SELECT
            PricingSettingsID,
            FacilitiesID,
            MarginThresholdPercent,
            CalculateMarginPercentMethod,
            MarginThresholdInclude,
            DefaultMarkupPercent,
            DefaultMarkupWorkUnitRate,
            RecordVersion
         FROM [BusinessMgmt].[PricingSettings]
         WHERE PricingSettingsID = @p_PricingSettingsId";

      private const string _selectPricingSettingByFacilitiesSQL =
         @"
         SELECT
            [PricingSettingsID],
            [FacilitiesID],
            [MarginThresholdPercent],
            [CalculateMarginPercentMethod],
            [MarginThresholdInclude],
            [DefaultMarkupPercent],
            [DefaultMarkupWorkUnitRate],
            [RecordVersion]
         FROM [BusinessMgmt].[PricingSettings]
         WHERE [FacilitiesId] = @p_FacilitiesId";

      /// <summary>
      ///    SQL to insert a pricingsetting.
      /// </summary>
      private const string _insertPricingSettingSQL =
         @"
         INSERT INTO [BusinessMgmt].[PricingSettings]
         (
            [PricingSettingsID],
            [FacilitiesId],
            [MarginThresholdPercent],
            [CalculateMarginPercentMethod],
            [MarginThresholdInclude],
            [DefaultMarkupPercent],
            [DefaultMarkupWorkUnitRate]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_PricingSettingsId,
            @p_FacilitiesId,
            @p_MarginThresholdPercent,
            @p_CalculateMarginPercentMethod,
            @p_MarginThresholdInclude,
            @p_DefaultMarkupPercent,
            @p_DefaultMarkupWorkUnitRate
         )";

      /// <summary>
      ///    SQL to update a PricingSetting.
      /// </summary>
      private const string _updatePricingSettingSQL =
         @"
         UPDATE [BusinessMgmt].[PricingSettings]
         SET
            [MarginThresholdPercent] = @p_MarginThresholdPercent,
            [CalculateMarginPercentMethod] = @p_CalculateMarginPercentMethod,
            [MarginThresholdInclude] = @p_MarginThresholdInclude,
            [DefaultMarkupPercent] = @p_DefaultMarkupPercent,
            [DefaultMarkupWorkUnitRate] = @p_DefaultMarkupWorkUnitRate
         OUTPUT INSERTED.RecordVersion
         WHERE
            [PricingSettingsID] = @p_PricingSettingsId
            AND [RecordVersion] = @p_TimeStamp";

      /// <summary>
      ///    Delete stored procedure name.
      /// </summary>
      private const string _deleteStoredProcedureSql = "[LormeNix].[Del_PricingSettings]";

      #endregion

      /// <summary>
      ///    Delete stored procedure name.
      /// </summary>
      protected override string DeleteStoredProcedureName
      {
         // Procedure used for deletes; its id and timestamp parameters come from
         // FillDeleteStoredProcedureParameters.
         get { return _deleteStoredProcedureSql; }
      }

      /// <summary>
      ///    Return the implementation specific sql necessary to retrieve a set of child entities.
      /// </summary>
      /// <param name="parentType">The type of the parent.</param>
      /// <returns>
      ///    The implementation specific sql necessary to retrieve a set of child entities.
      /// </returns>
      protected override string GetEntitiesQueryStatement(Type parentType)
      {
         // The parent type is ignored, so every parent gets the same facility-keyed query.
         return _selectPricingSettingByFacilitiesSQL;
      }

      /// <summary>
      ///    The query string for get child entity.
      /// </summary>
      protected override string ChildEntityQueryStatement
      {
         // Paired with FillChildEntityQueryCommandParams, which binds @p_PricingSettingsId for
         // this select.
         get { return _selectPricingSettingSQL; }
      }

      protected override string GetUpdateStatement()
      {
         // The update is guarded by RecordVersion: if the row changed after the entity was read,
         // the WHERE clause matches no row and OUTPUT returns nothing; on a match OUTPUT hands
         // back the new RecordVersion.
         return _updatePricingSettingSQL;
      }

      protected override string GetInsertStatement()
      {
         // The insert leaves RecordVersion to the database and reads the generated value back
         // through OUTPUT INSERTED.RecordVersion.
         return _insertPricingSettingSQL;
      }

      protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType,
                                                     Guid parentId)
      {
         // The parent id is bound as the facility key; parentType is not consulted, in line with
         // GetEntitiesQueryStatement.
         DACHelper.AddCommandParameter(dbCommand, "@p_FacilitiesId", DbType.Guid, parentId);
      }

      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand,
                                                      PricingSetting entity,
                                                      Type parentType, Guid parentId)
      {
         // The entity's own id becomes the primary key, so it must be assigned before insert,
         // while the facility comes from parentId rather than from the entity.
         DACHelper.AddCommandParameter(dbCommand, "@p_PricingSettingsID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_FacilitiesID", DbType.Guid, parentId);
         DACHelper.AddCommandParameter(dbCommand, "@p_MarginThresholdPercent", DbType.Decimal,
                                       entity.MarginThresholdPercent);
         // Enums are stored as their byte value and CreateEntity turns them back with GetEnum, so
         // their members must fit in a byte and keep their numeric values for stored rows to read
         // back correctly.
         DACHelper.AddCommandParameter(dbCommand, "@p_CalculateMarginPercentMethod", DbType.Byte,
                                       (byte)entity.CalculateMarginPercent);
         DACHelper.AddCommandParameter(dbCommand, "@p_MarginThresholdInclude", DbType.Byte,
                                       (byte)entity.MarginThresholdInclude);
         DACHelper.AddCommandParameter(dbCommand, "@p_DefaultMarkupPercent", DbType.Decimal,
                                       entity.DefaultMarkupPercent);
         DACHelper.AddCommandParameter(dbCommand, "@p_DefaultMarkupWorkUnitRate", DbType.Decimal,
                                       entity.DefaultMarkupWorkUnitRate);
      }

      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand,
                                                      PricingSetting entity)
      {
         // Only the id and the timestamp pick the row; the facility is not part of the update, so
         // a setting cannot move to another facility through this path.
         DACHelper.AddCommandParameter(dbCommand, "@p_PricingSettingsId", DbType.Guid, entity.Id);
         // The timestamp read along with the entity becomes the concurrency check in the WHERE
         // clause.
         DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
         DACHelper.AddCommandParameter(dbCommand, "@p_MarginThresholdPercent", DbType.Decimal,
                                       entity.MarginThresholdPercent);
         DACHelper.AddCommandParameter(dbCommand, "@p_CalculateMarginPercentMethod", DbType.Byte,
                                       (byte)entity.CalculateMarginPercent);
         DACHelper.AddCommandParameter(dbCommand, "@p_MarginThresholdInclude", DbType.Byte,
                                       (byte)entity.MarginThresholdInclude);
         // The decimal values are passed as they are on the entity; no rounding or range check
         // happens here.
         DACHelper.AddCommandParameter(dbCommand, "@p_DefaultMarkupPercent", DbType.Decimal,
                                       entity.DefaultMarkupPercent);
         DACHelper.AddCommandParameter(dbCommand, "@p_DefaultMarkupWorkUnitRate", DbType.Decimal,
                                       entity.DefaultMarkupWorkUnitRate);
      }

      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id,
                                                                  SqlBinary timeStamp)
      {
         // These names carry no @p_ prefix, unlike the inline SQL, and must match the delete
         // procedure's own parameter names.
         DACHelper.AddCommandParameter(dbCommand, "@PricingSettingsId", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         // Binds the id used by ChildEntityQueryStatement.
         DACHelper.AddCommandParameter(dbCommand, "@p_PricingSettingsId", DbType.Guid, id);
      }

      protected override PricingSetting CreateEntity(TypedDataReader dataReader)
      {
         // Column names here must match both select statements; RecordVersion is kept as the
         // entity's timestamp so later updates and deletes can pass it back.
         return new PricingSetting(dataReader.GetGuid("PricingSettingsID"),
                                   dataReader.GetGuid("FacilitiesID"),
                                   dataReader.GetDecimal("MarginThresholdPercent"),
                                   dataReader.GetEnum<CalculateMarginPercentMethod>("CalculateMarginPercentMethod"),
                                   dataReader.GetEnum<MarginThresholdPercentInclude>("MarginThresholdInclude"),
                                   dataReader.GetDecimal("DefaultMarkupPercent"),
                                   dataReader.GetDecimal("DefaultMarkupWorkUnitRate"),
                                   dataReader.GetTimeStamp("RecordVersion"));
      }

      public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
      {
         // Ignores the master container type and returns the facility procedure in every case.
         return _getPricingSettingsForFacilityStoredProc;
      }
   }
}
