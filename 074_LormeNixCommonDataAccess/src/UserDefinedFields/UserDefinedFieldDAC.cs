namespace LormeNix.Common.DataAccess.UserDefinedFields
{
  using Microsoft.Practices.EnterpriseLibrary.Data;
  using LormeNix.Common.BusinessEntities;
  using LormeNix.Common.BusinessEntities.Calendars;
  using LormeNix.Common.BusinessEntities.Calendars.Conditions;
  using LormeNix.Common.BusinessEntities.Calendars.WorkstationAutoAssignTimings;
  using LormeNix.Common.BusinessEntities.Calendars.WorkstationClosures;
  using LormeNix.Common.BusinessEntities.FilterConfiguration;
  using LormeNix.Common.BusinessEntities.Formulas;
  using LormeNix.Common.BusinessEntities.Interfaces;
  using LormeNix.Common.BusinessEntities.ReportDefinitions;
  using LormeNix.Common.BusinessEntities.ReportDefinitions.ReportBlocks;
  using LormeNix.Common.BusinessEntities.SalesDeliveryAreaControls;
  using LormeNix.Common.BusinessEntities.SalesDeliveryAreaControls.Exceptions;
  using LormeNix.Common.BusinessEntities.ScheduledEvents;
  using LormeNix.Common.BusinessEntities.ScheduledEvents.Actions;
  using LormeNix.Common.BusinessEntities.ScheduledEvents.Actions.Emails;
  using LormeNix.Common.BusinessEntities.ScheduledEvents.Conditions;
  using LormeNix.Common.BusinessEntities.Selections;
  using LormeNix.Common.BusinessEntities.SelectionSources;
  using LormeNix.Common.BusinessEntities.Triggers;
  using LormeNix.Common.BusinessEntities.UserDefinedFields;
  using LormeNix.Common.DataAccess.Formulas;
  using LormeNix.Common.Resources;
  using LormeNix.Foundation.Core.Exceptions;
  using LormeNix.Infrastructure.DAC;
  using LormeNix.Infrastructure.Entity;
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.Common;
  using System.Data.SqlTypes;
  using System.Linq;
  using System.Text;

  /// <summary>
  /// Data Access Component for <see cref="T:LormeNix.Common.BusinessEntities.UserDefinedFields.UserDefinedField"/> entity object.
  /// </summary>
  public sealed class UserDefinedFieldDAC : RootEntitySPDAC<UserDefinedField>, IChildrenOfMasterContainerDAC, IEntityCreator
  {
    #region Overridden methods

    /// <summary>
    /// Gets the name of the delete stored procedure.
    /// </summary>
    /// <value>The name of the delete stored procedure.</value>
    protected override string DeleteStoredProcedureName
    {
      // The base class runs this procedure for deletes, with the parameters set in
      // FillDeleteStoredProcedureParameters.
      get { return Sql.Delete; } 
    }
    #endregion

    /// <summary>
    /// User-defined field names must be unique amongst other user-defined fields at the same user-defined-field level.
    /// </summary>
    /// <param name="name">The user-defined field name to check.</param>
    /// <param name="level">The level of the user-defined field.</param>
    /// <param name="userDefinedFieldId">The ID of the user-defined field.</param>
    /// <returns><c>True</c> if unique.</returns>
    public bool IsUserDefinedFieldNameUniquePerLevel(string name, UserDefinedFieldLevel level, Guid userDefinedFieldId)
    {
      Database db = this.CreateDatabase();
      using (DbCommand cmd = DACHelper.CreateCommand(db, Sql.CheckUniqueNamePerLevel, false))
      {
        // The field's own ID is excluded in the SQL, so re-saving an existing field does not clash
        // with itself. A new field's ID is not yet in the table, so nothing is excluded.
        DACHelper.AddCommandParameter(cmd, "@p_UserDefinedFieldsId", DbType.Guid, userDefinedFieldId);
        // Names need only be unique within one business object type. The same name may be reused
        // at another level.
        DACHelper.AddCommandParameter(cmd, "@p_BusinessObjectType", DbType.Byte, level);
        DACHelper.AddCommandParameter(cmd, "@p_FieldName", DbType.String, name);
        DbParameter unique = DACHelper.AddCommandParameter(cmd, "@p_Unique", DbType.Boolean);
        unique.Direction = ParameterDirection.Output;
        this.ExecuteNonQuery(db, cmd);
        // The Boolean output parameter is read back through its string form, "True" or "False",
        // and parsed.
        return bool.Parse(db.GetParameterValue(cmd, "@p_Unique").ToString());
      }
    }

    /// <summary>
    /// User-defined field reporting fields must be unique amongst other user-defined field reporting fields.
    /// </summary>
    /// <param name="reportingField">The user-defined field reporting field to check.</param>
    /// <param name="userDefinedFieldId">The ID of the user-defined field.</param>
    /// <returns><c>True</c> if unique.</returns>
    public bool IsUserDefinedFieldReportingFieldUnique(string reportingField, Guid userDefinedFieldId)
    {
      Database db = this.CreateDatabase();
      using (DbCommand cmd = DACHelper.CreateCommand(db, Sql.CheckUniqueReportingField, false))
      {
        // Unlike the field name, the reporting field must be unique across all levels, because the
        // SQL has no BusinessObjectType filter.
        DACHelper.AddCommandParameter(cmd, "@p_UserDefinedFieldsId", DbType.Guid, userDefinedFieldId);
        DACHelper.AddCommandParameter(cmd, "@p_ReportingField", DbType.String, reportingField);
        DbParameter unique = DACHelper.AddCommandParameter(cmd, "@p_Unique", DbType.Boolean);
        unique.Direction = ParameterDirection.Output;
        this.ExecuteNonQuery(db, cmd);
        return bool.Parse(db.GetParameterValue(cmd, "@p_Unique").ToString());
      }
    }

    /// <summary>
    /// Determines whether user defined field is in use.
    /// </summary>
    /// <param name="entity">User Defined Field</param>
    /// <returns>true if user defined field is in use, otherwise, false.</returns>
    public bool IsUserDefinedFieldUsed(BaseEntity entity)
    {
      // Stored values are checked first. The query check runs only when no value exists, which
      // saves a second round trip for fields that are already in use.
      if (this.IsUserDefinedFieldUsedInUserDefinedValues(entity))
      {
        return true;
      }
      else
      {
        return this.IsUserDefinedFieldUsedInQueries(entity.Id);
      }  
    }
    #region Overridden methods

    /// <summary>
    /// Gets the IDs query statement name.
    /// </summary>
    /// <param name="parentType">Type of the entity's parent.</param>
    /// <returns>SQL Query Statement</returns>
    protected override string GetIdsQueryStatement(Type parentType)
    {
      // Only ConfigureUserDefinedField is a supported parent. Any other parent type gets no
      // statement.
      if (parentType == typeof(ConfigureUserDefinedField))
      {
        return Sql.GetIdByConfigureUserDefinedField;
      }
      return null;
    }

    /// <summary>
    /// Gets the entity query statement.
    /// </summary>
    /// <returns>The entity query statement.</returns>
    protected override string GetEntityQueryStatement()
    {
      return Sql.GetUserDefinedFieldById;
    }

    /// <summary>
    /// Get the id column name.
    /// </summary>
    /// <returns>The id column name.</returns>
    protected override string GetIdColumnName()
    {
      // Column read as the entity key by the base class, matching the reader in CreateEntity.
      return "UserDefinedFieldsId";
    }

    /// <summary>
    /// Get the update statement.
    /// </summary>
    /// <returns>The update statement.</returns>
    protected override string GetUpdateStatement()
    {
      return Sql.Update;
    }

    /// <summary>
    /// Get the insert statement.
    /// </summary>
    /// <returns>The insert statement.</returns>
    protected override string GetInsertStatement()
    {
      return Sql.Insert;
    }

    /// <summary>
    /// Gets the query statement that returns a collection of fixed items of type T.
    /// </summary>
    /// <param name="parentType">The application level.</param>
    /// <returns>A query statement.</returns>
    public override string GetAllItemsStatement(Type parentType)
    {
      return Sql.GetAllItems;
    }

    /// <summary>
    /// Fills the ids query command params.
    /// </summary>
    /// <param name="db">The db.</param>
    /// <param name="dbCommand">The db command.</param>
    /// <param name="parentType">Type of the parent.</param>
    /// <param name="parentId">The parent type.</param>
    protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
    {
      // No parameter is added for other parent types, which matches the null statement returned
      // for them.
      if (parentType == typeof(ConfigureUserDefinedField))
      {
        DACHelper.AddCommandParameter(dbCommand, "@ConfigureUserDefinedFieldsId", DbType.Guid, parentId);
      }
    }

    /// <summary>
    /// Fills the entity query command params.
    /// </summary>
    /// <param name="db">The db.</param>
    /// <param name="dbCommand">The db command.</param>
    /// <param name="id">The id.</param>
    protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
    {
      DACHelper.AddCommandParameter(dbCommand, "@UserDefinedFieldsId", DbType.Guid, id);
    }

    /// <summary>
    /// Fills the insert command params.
    /// </summary>
    /// <param name="db">The db.</param>
    /// <param name="dbCommand">The db command.</param>
    /// <param name="entity">The entity.</param>
    protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, UserDefinedField entity)
    {
      DACHelper.AddCommandParameter(dbCommand, "@UserDefinedFieldsId", DbType.Guid, entity.Id);
      // Level and data type are written as their byte values. CreateEntity reads them back with
      // GetEnum, so the enum values must fit in a byte.
      DACHelper.AddCommandParameter(dbCommand, "@BusinessObjectType", DbType.Byte, (byte)entity.BusinessObjectType);
      DACHelper.AddCommandParameter(dbCommand, "@FieldName", DbType.String, entity.FieldName);
      DACHelper.AddCommandParameter(dbCommand, "@FieldDataType", DbType.Byte, (byte)entity.DataType);
      DACHelper.AddCommandParameter(dbCommand, "@IsActive", DbType.Boolean, entity.IsActiveForSystem);
      DACHelper.AddCommandParameter(dbCommand, "@IsHidden", DbType.Boolean, entity.IsHiddenForSystem);
      if (entity.DataType == BusinessEntities.DataType.Date)
      {
        // For date-time fields, the range and default values pass through the shared date
        // conversion before being stored as strings. CreateEntity reverses it on read, so the two
        // calls must stay paired.
        DACHelper.AddCommandParameter(dbCommand, "@MinRange", DbType.String, UserDefinedValueDAC.ConvertDateTimeZoneAndFormat(entity.MinRange, false));
        DACHelper.AddCommandParameter(dbCommand, "@MaxRange", DbType.String, UserDefinedValueDAC.ConvertDateTimeZoneAndFormat(entity.MaxRange, false));
        DACHelper.AddCommandParameter(dbCommand, "@DefaultValue", DbType.String, UserDefinedValueDAC.ConvertDateTimeZoneAndFormat(entity.SystemDefaultValue, false));
      }
      else
      {
        DACHelper.AddCommandParameter(dbCommand, "@MinRange", DbType.String, entity.MinRange);
        DACHelper.AddCommandParameter(dbCommand, "@MaxRange", DbType.String, entity.MaxRange);
        DACHelper.AddCommandParameter(dbCommand, "@DefaultValue", DbType.String, entity.SystemDefaultValue);
      }

      // Decimal places are sent as a byte. CreateEntity maps a null byte back to a null int.
      DACHelper.AddCommandParameter(dbCommand, "@ScaleOfDecimal", DbType.Byte, entity.DecimalPlaces);
      DACHelper.AddCommandParameter(dbCommand, "@DefaultId", DbType.Guid, entity.SystemDefaultId);
      DACHelper.AddCommandParameter(dbCommand, "@ApplicationSelectionListCategoriesId", DbType.Guid, entity.SelectionListCategoryId);
      DACHelper.AddCommandParameter(dbCommand, "@ReportingField", DbType.String, entity.ReportingField);
    }

    /// <summary>
    /// Fills the update command params.
    /// </summary>
    /// <param name="db">The db.</param>
    /// <param name="dbCommand">The db command.</param>
    /// <param name="entity">The entity.</param>
    protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, UserDefinedField entity)
    {
      // add the common fields to the update
      this.FillInsertCommandParams(ref db, ref dbCommand, entity);

      // add the Time Stamp
      DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
    }

    /// <summary>
    /// Fills the stored procedure parameters for the stored procdure used to delete the entity.
    /// </summary>
    /// <param name="db">The Enterprise Library's abstract Database type</param>
    /// <param name="dbCommand">The stored procedure command that will be filled in by this method.</param>
    /// <param name="id">The ID of the entity that is to be deleted from the database.</param>
    /// <param name="timeStamp">The time stamp of the entity that is to be deleted.</param>
    protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
    {
      DACHelper.AddCommandParameter(dbCommand, "@UserDefinedFieldsId", DbType.Guid, id);
      // The time stamp goes with the key so the delete procedure can match the row version the
      // caller last read.
      DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
    }

    /// <summary>
    /// Creates and initializes the entity.
    /// </summary>
    /// <param name="dataReader">The data reader.</param>
    /// <returns>A UserDefinedField object</returns>
    protected override UserDefinedField CreateEntity(TypedDataReader dataReader)
    {
      Guid id = dataReader.GetGuid("UserDefinedFieldsId");
      UserDefinedFieldLevel businessObjectType = dataReader.GetEnum<UserDefinedFieldLevel>("BusinessObjectType");
      string fieldName = dataReader.GetString("FieldName");
      BusinessEntities.DataType dataType = dataReader.GetEnum<BusinessEntities.DataType>("FieldDataType");
      bool isActive = dataReader.GetBoolean("IsActive");
      bool isHidden = dataReader.GetBoolean("IsHidden");
      string minRange = dataReader.GetString("MinRange");
      string maxRange = dataReader.GetString("MaxRange");
      byte? nullableDecimal = dataReader.GetNullableByte("ScaleofDecimal");
      UserDefinedField userDefinedField = new UserDefinedField(
                id,
                businessObjectType,
                fieldName,
                dataType,
                isActive,
                isHidden,
                minRange,
                maxRange,
                nullableDecimal == null ? (int?)null : (int)nullableDecimal.Value,
                dataReader.GetString("DefaultValue"),
                dataReader.GetNullableGuid("DefaultId"),
                dataReader.GetNullableGuid("ApplicationSelectionListCategoriesId"),
                dataReader.GetTimeStamp("RecordVersion"),
                dataReader.GetString("ReportingField"));
      // Date-time ranges and the default are stored as text in a converted form, so they are
      // turned back here with the flag set to true. This mirrors the false-flag conversion in
      // FillInsertCommandParams. Change one direction only together with the other, or the values
      // will drift on every save.
      if (userDefinedField.DataType == BusinessEntities.DataType.Date)
      {
        userDefinedField.MaxRange = UserDefinedValueDAC.ConvertDateTimeZoneAndFormat(userDefinedField.MaxRange, true);
        userDefinedField.MinRange = UserDefinedValueDAC.ConvertDateTimeZoneAndFormat(userDefinedField.MinRange, true);
        userDefinedField.SystemDefaultValue = UserDefinedValueDAC.ConvertDateTimeZoneAndFormat(userDefinedField.SystemDefaultValue, true);
      }

      return userDefinedField;
    }
    #endregion

    /// <summary>
    /// Determines whether User Defined Field entity in use.
    /// </summary>
    /// <param name="entity">User Defined Field</param>
    /// <returns>true if any user defined value has a reference to Udf otherwise false.</returns>
    private bool IsUserDefinedFieldUsedInUserDefinedValues(BaseEntity entity)
    {
      try
      {
        Database db = this.CreateDatabase();
        using (var cmd = DACHelper.CreateCommand(db, Sql.CheckUserDefinedFieldInUse, false))
        {
          DACHelper.AddCommandParameter(cmd, "@p_UserDefinedFieldsId", DbType.Guid, entity.Id);
          DbParameter isUsed = DACHelper.AddCommandParameter(cmd, "@p_IsUsed", DbType.Boolean);
          isUsed.Direction = ParameterDirection.Output;

          // Execute the non query and return isUsed output parameter.
          this.ExecuteNonQuery(db, cmd);
          // The procedure always sets @p_IsUsed in one branch or the other, so the output is never
          // DBNull when the command succeeds.
          return (bool)db.GetParameterValue(cmd, "@p_IsUsed");
        }
      }
      catch (Exception exception)
      {
        // The exception is handed to the shared handler first. The bare throw then re-raises it
        // with its original stack trace.
        ExceptionHelper.Instance.ProcessException(exception);
        throw;
      }
    }

    /// <summary>
    /// Determines whether user defined field is in use in queries.
    /// </summary>
    /// <param name="dynamicId">The DynamicId</param>
    /// <returns><c>True</c>, if Dynamic Property is in use, otherwise <c>False</c>.</returns>
    private bool IsUserDefinedFieldUsedInQueries(Guid dynamicId)
    {
      try
      {
        Database db = this.CreateDatabase();
        using (var cmd = DACHelper.CreateCommand(db, Sql.CheckDynamicPropertyInUse, false))
        {
          DACHelper.AddCommandParameter(cmd, "@p_DynamicId", DbType.Guid, dynamicId);

          // COUNT(*) returns an SQL int, so the scalar unboxes directly to int.
          int count = (int)this.ExecuteScalar(db, cmd);
          return count > 0;
        }
      }
      catch (Exception exception)
      {
        // The exception is processed and then re-raised unchanged, as in the value check.
        ExceptionHelper.Instance.ProcessException(exception);
        throw;
      }
    }

    /// <summary>
    /// Gets the select statement for selecting child entities for a given master container type.
    /// </summary>
    /// <param name="masterContainerType">Type of the master container.</param>
    /// <returns>The select statement.</returns>
    public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
    {
      // The container type is only null-checked. Every non-null type gets the same statement.
      if (masterContainerType == null)
      {
        throw new ArgumentNullException("masterContainerType");
      }

      return Sql.GetAllItemsForTransactions;
    }

    /// <summary>
    /// Gets the usage information for a given user defined field.
    /// </summary>
    /// <param name="userDefinedField">The user defined field.</param>
    /// <returns>The list of calculation usage information objects.</returns>
    public IEnumerable<CalculationUsageInformation> GetUserDefinedFieldUsageInformation(UserDefinedField userDefinedField)
    {
      var calculationUsageInformation = new List<CalculationUsageInformation>();
      // A null field yields an empty list without touching the database.
      if (userDefinedField != null)
      {
        try
        {
          Database db = this.CreateDatabase();
          using (var cmd = DACHelper.CreateCommand(db, Sql.GetUDFReferencesSql, true))
          {
            DACHelper.AddCommandParameter(cmd, "@UserDefinedFieldsId", DbType.Guid, userDefinedField.Id);
            using (var dataReader = new TypedDataReader(this.ExecuteReader(db, cmd), false))
            {
              // Query
              while (dataReader.Read())
              {
                string queryName = dataReader.GetString("QueryName");
                FilterType filterType = dataReader.GetEnum<FilterType>("FilterType");
                // The flags are tested in a fixed order, so a row carrying several flags is
                // reported under the first match, with Query first. A row with none of the
                // listed flags keeps the Search default.
                var calculationUsageType = CalculationUsageType.Search;
                if (filterType.HasFlag(FilterType.Query))
                {
                  calculationUsageType = CalculationUsageType.Search;
                }
                else if (filterType.HasFlag(FilterType.Gadget))
                {
                  calculationUsageType = CalculationUsageType.Gadget;
                }
                else if (filterType.HasFlag(FilterType.Navigational))
                {
                  calculationUsageType = CalculationUsageType.NavigationalFilter;
                }
                else if (filterType.HasFlag(FilterType.Reporting))
                {
                  calculationUsageType = CalculationUsageType.ReportingGadget;
                }
                else if (filterType.HasFlag(FilterType.Mobile))
                {
                  calculationUsageType = CalculationUsageType.MobileGadget;
                }
                else if (filterType.HasFlag(FilterType.Portal))
                {
                  calculationUsageType = CalculationUsageType.PortalGadget;
                }
                calculationUsageInformation.Add(new CalculationUsageInformation(calculationUsageType, string.Format(Resource.CalculationUsageType_QueryGeneralFormat, queryName)));
              }

              // Scheduled Events
              dataReader.NextResult();
              while (dataReader.Read())
              {
                string scheduledEventName = dataReader.GetString("ScheduledEventName");
                calculationUsageInformation.Add(new CalculationUsageInformation(CalculationUsageType.ScheduledEvent, string.Format(Resource.CalculationUsageType_ScheduledEventFormat, scheduledEventName)));
              }

              // Formulas
              dataReader.NextResult();
              while (dataReader.Read())
              {
                string formulaName = dataReader.GetString("FormulaName");
                var serializedInstruction = dataReader.GetValue("Instruction") as byte[];
                Instruction instruction = FormulaDAC.DeserializeInstruction(serializedInstruction);
                // A formula whose instruction deserializes to null is treated as empty text, so it
                // is never reported.
                string formulaString = instruction == null ? string.Empty : instruction.FormulaString;
                // A formula counts as a use only if its formula text contains the field name as an
                // ordinal, case-sensitive substring. A name that appears inside a longer
                // identifier also matches. A blank field name never matches, so no formula is
                // listed for it.
                if (!string.IsNullOrWhiteSpace(userDefinedField.FieldName)
                  && formulaString.Contains(userDefinedField.FieldName))
                {
                  calculationUsageInformation.Add(new CalculationUsageInformation(CalculationUsageType.Formula, string.Format(Resource.CalculationUsageType_FormulaFormat, formulaName)));
                }
              }

              // Methods
              dataReader.NextResult();
              while (dataReader.Read())
              {
                string methodName = dataReader.GetString("MethodName");
                calculationUsageInformation.Add(new CalculationUsageInformation(CalculationUsageType.Method, string.Format(Resource.CalculationUsageType_MethodFormat, methodName)));
              }

              // Shortcuts
              dataReader.NextResult();
              while (dataReader.Read())
              {
                string shortcutName = dataReader.GetString("ShortcutName");
                var isPrivate = dataReader.GetBoolean("IsPrivate");
                var userName = dataReader.GetString("UserName");
                // The owner's user name appears only for private shortcuts. Public ones show the
                // shortcut name alone.
                if (isPrivate)
                {
                  calculationUsageInformation.Add(new CalculationUsageInformation(CalculationUsageType.Shortcut, string.Format(Resource.CalculationUsageType_PrivateShortcutFormat, shortcutName, userName)));
                }
                else
                {
                  calculationUsageInformation.Add(new CalculationUsageInformation(CalculationUsageType.Shortcut, string.Format(Resource.CalculationUsageType_PublicShortcutFormat, shortcutName)));
                }
              }

              // Calendars
              dataReader.NextResult();
              while (dataReader.Read())
              {
                var calendarName = dataReader.GetString("CalendarName");
                calculationUsageInformation.Add(new CalculationUsageInformation(CalculationUsageType.Calendar, string.Format(Resource.CalculationUsageType_CalendarWorkOrderOrSchedulingLevelFormat, calendarName)));
              }

              // This second calendar set is reported as conditional formatting use. The set before
              // it is reported as work-order or scheduling-level use.
              dataReader.NextResult();
              while (dataReader.Read())
              {
                var calendarName = dataReader.GetString("CalendarName");
                calculationUsageInformation.Add(new CalculationUsageInformation(CalculationUsageType.Calendar, string.Format(Resource.CalculationUsageType_CalendarConditionalFormattingFormat, calendarName)));
              }

              // Workstation auto assign rules
              dataReader.NextResult();
              while (dataReader.Read())
              {
                var calendarName = dataReader.GetString("CalendarName");
                var workstationName = dataReader.GetString("WorkStationName");
                calculationUsageInformation.Add(new CalculationUsageInformation(CalculationUsageType.Calendar, string.Format(Resource.CalculationUsageType_CalendarWorkstationAutoAssignRulesFormat, calendarName, workstationName)));
              }

              // This calendar set is reported as auto-schedule condition use.
              dataReader.NextResult();
              while (dataReader.Read())
              {
                var calendarName = dataReader.GetString("CalendarName");
                calculationUsageInformation.Add(new CalculationUsageInformation(CalculationUsageType.Calendar, string.Format(Resource.CalculationUsageType_CalendarAutoScheduleConditionsFormat, calendarName)));
              }

              // Exception rules
              dataReader.NextResult();
              while (dataReader.Read())
              {
                var saleDeliveryAreaName = dataReader.GetString("SaleDeliveryAreaName");
                var restrictionDate = dataReader.GetDateTime("RestrictionDate");
                var businessObjectLevelInteger = dataReader.GetByte("BusinessObjectLevel");
                var businessObjectLevel = string.Empty;
                // Unknown level values leave the level text empty, but the rule is still listed.
                if (businessObjectLevelInteger == (byte)UserDefinedFieldLevel.OrderTransaction)
                {
                  businessObjectLevel = Resource.CommonBusinessObjectType_OrderTransaction;
                }
                else if (businessObjectLevelInteger == (byte)UserDefinedFieldLevel.Structure)
                {
                  businessObjectLevel = Resource.CommonBusinessObjectType_Structure;
                }
                else if (businessObjectLevelInteger == (byte)UserDefinedFieldLevel.DeliveryGroup)
                {
                  businessObjectLevel = Resource.CommonBusinessObjectType_DeliveryGroup;
                }
                else if (businessObjectLevelInteger == (byte)UserDefinedFieldLevel.ProductionGroup)
                {
                  businessObjectLevel = Resource.CommonBusinessObjectType_ProductionGroup;
                }
                else if (businessObjectLevelInteger == (byte)UserDefinedFieldLevel.Item)
                {
                  businessObjectLevel = Resource.CommonBusinessObjectType_Item;
                }
                // The restriction date is formatted with the current culture's short date pattern.
                calculationUsageInformation.Add(new CalculationUsageInformation(CalculationUsageType.SalesDeliveryArea, string.Format(Resource.CalculationUsageType_SalesDeliveryAreaExceptionDateRuleFormat, saleDeliveryAreaName, restrictionDate.ToShortDateString(), businessObjectLevel)));
              }

              // Trigger rules  - Notify Users
              dataReader.NextResult();
              while (dataReader.Read())
              {
                var triggerName = dataReader.GetString("TriggerName");
                calculationUsageInformation.Add(new CalculationUsageInformation(CalculationUsageType.Trigger, string.Format(Resource.CalculationUsageType_TriggerNotifyUsersConditionsFormat, triggerName)));
              }

              // Reports
              dataReader.NextResult();
              while (dataReader.Read())
              {
                var reportName = dataReader.GetString("ReportName");
                calculationUsageInformation.Add(new CalculationUsageInformation(CalculationUsageType.Report, string.Format(Resource.CalculationUsageType_ReportFormat, reportName)));
              }

              // Report Block
              dataReader.NextResult();
              while (dataReader.Read())
              {
                var reportBlockName = dataReader.GetString("ReportBlockName");
                calculationUsageInformation.Add(new CalculationUsageInformation(CalculationUsageType.ReportBlock, string.Format(Resource.CalculationUsageType_ReportBlockFormat, reportBlockName)));
              }
            }
          }
        }
        catch (Exception exception)
        {
          // Any failure while reading any result set goes through the shared handler and is
          // re-raised, so callers never receive a partial list.
          ExceptionHelper.Instance.ProcessException(exception);
          throw;
        }
      }

      return calculationUsageInformation;
    }

    /// <summary>
    /// A static internal class containing all SQL commands
    /// </summary>
    private static class Sql
    {
      public const string GetAllItems = "[LormeNix].[Get_UserDefinedFields]";
      public const string GetUserDefinedFieldById = "[LormeNix].[Get_UserDefinedFieldsById]";
      public const string Delete = "[LormeNix].[Del_UserDefinedFields]";
      public const string Insert = "[LormeNix].[Insert_UserDefinedFields]";
      public const string Update = "[LormeNix].[Update_UserDefinedFields]";
      public const string GetIdByConfigureUserDefinedField = "[LormeNix].[Get_UserDefinedFieldsByConfigureUserDefinedFieldsId]";
      public const string GetAllItemsForTransactions = "EXEC [LormeNix].[Get_UserDefinedFieldsForTransactions]  @Transactions_Id";
      public const string GetUDFReferencesSql = "[LormeNix].[Get_UserDefinedFieldReferences]";
      public const string CheckUniqueNamePerLevel = @"
            IF EXISTS (SELECT 1 
                       FROM [BusinessMgmt].[UserDefinedFields] 
                       WHERE [FieldName] = @p_FieldName
                         AND [UserDefinedFieldsId] != @p_UserDefinedFieldsId
                         AND [BusinessObjectType] = @p_BusinessObjectType
                       )
                         SET @p_Unique = 0 
            ELSE 
               SET @p_Unique = 1
            ";
      public const string CheckUniqueReportingField = @"
            IF EXISTS (SELECT 1 
                       FROM [BusinessMgmt].[UserDefinedFields] 
                       WHERE [ReportingField] = @p_ReportingField
                         AND [UserDefinedFieldsId] != @p_UserDefinedFieldsId
                       )
                         SET @p_Unique = 0 
            ELSE 
               SET @p_Unique = 1
            ";
      /// <summary>
      /// Any single stored value for the field is enough to mark the field as used.
      /// </summary>
      public const string CheckUserDefinedFieldInUse = @"              
            IF EXISTS (
              SELECT 1
              FROM
                 [BusinessMgmt].[UserDefinedValues]                     
              WHERE [UserDefinedFieldsId] = @p_UserDefinedFieldsId            
           )
              SET @p_IsUsed = 1
           ELSE 
              SET @p_IsUsed = 0";

      /// <summary>
      /// This counts saved queries whose XML content has a Select/Property element with a DynamicId
      /// attribute equal to the given ID. value() turns the XQuery comparison into a bit, and the
      /// row counts when that bit is 1.
      /// </summary>
      public const string CheckDynamicPropertyInUse = @"
            SELECT COUNT(*) FROM [BusinessMgmt].[NewQueries] 
            WHERE [QueryContent].value('/QueryContent/Select/Property/attribute::DynamicId=sql:variable(""@p_DynamicId"")', 'bit') = cast(1 as bit);
           ";
    }
  }
}
