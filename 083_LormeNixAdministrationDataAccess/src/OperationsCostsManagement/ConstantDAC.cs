using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.DataAccess.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Globalization;
using Core = Microsoft.Practices.EnterpriseLibrary.Data;
using Resource = LormeNix.Common.Resources.Resource;
using TypedReader = LormeNix.Infrastructure.DAC.TypedDataReader;

namespace LormeNix.Administration.DataAccess.OperationsCostsManagement
{
    /// <summary>
    /// Provides methods that allow users to access constant data in the database.
    /// </summary>
    public sealed class ConstantDAC : LormeNix.Infrastructure.DAC.RootEntityDAC<Constant>
    {
        /// <summary>
        /// Name of database column for ID.
        /// </summary>
        const string _idColumnName = "ConstantsID";

        /// <summary>
        /// Query used to obtain a single constant.
        /// </summary>
        const string _getConstantByIdSql = @"
         SELECT
            ConstantsID,
            ConstantName,
            CategoryID,
            DataType,
            MinRange,
            MaxRange,
            DefaultValue,
            DefaultId,
            ScaleOfDecimal,
            ObjectType,
            Description,
            RecordVersion
         FROM [BusinessMgmt].[Constants]
         WHERE ConstantsID = @p_ConstantsID";

        /// <summary>
        /// Query used to obtain all constant IDs.
        /// </summary>
        const string _getAllConstantsIdsSql = @"
         SELECT ConstantsID
         FROM [BusinessMgmt].[Constants]";

        /// <summary>
        /// Query used to obtain all constant ID's based on labor calculation ID.
        /// </summary>
        private const string _getConstantsIdsByLaborCostCalculationsIdSql = @"
         SELECT C.ConstantsID
         FROM
            [BusinessMgmt].[Constants] AS C         
            INNER JOIN [BusinessMgmt].[LaborCostCalculations] AS L ON C.ConstantsID = L.LaborRateID
         WHERE L.LaborCostCalculationsID = @p_LaborCostCalculationsID";

        /// <summary>
        /// Query used to obtain all constants.
        /// </summary>
        const string _getAllConstantsSql = @"
         SELECT
            ConstantsID,
            ConstantName,
            CategoryID,
            DataType,
            MinRange,
            MaxRange,
            DefaultValue,
            DefaultId,
            ScaleOfDecimal,
            ObjectType,
            Description,
            RecordVersion
         FROM [BusinessMgmt].[Constants]
         ORDER BY ConstantName";

        /// <summary>
        /// Command text for deleting the entity.
        /// </summary>
        const string _deleteStoredProcedureSql = "[LormeNix].[Del_Constants]";

        /// <summary>
        /// Command text for inserting the entity.
        /// </summary>
        const string _insertConstantSql = @"
         INSERT [BusinessMgmt].[Constants]
         (
            [ConstantsID],
            [ConstantName],
            [CategoryID],
            [DataType],
            [MinRange],
            [MaxRange],
            [DefaultValue],
            [DefaultId],
            [ScaleOfDecimal],
            [ObjectType],
            [Description]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_ConstantsID,
            @p_ConstantName,
            @p_CategoryID,
            @p_DataType,
            @p_MinRange,
            @p_MaxRange,
            @p_DefaultValue,
            @p_DefaultId,
            @p_ScaleOfDecimal,
            @p_ObjectType,
            @p_Description
         )";

        /// <summary>
        /// Command text for updating the entity.
        /// </summary>
        const string _updateConstantSql = @"
         UPDATE [BusinessMgmt].[Constants]
         SET
            [ConstantName] = @p_ConstantName,
            [CategoryID] = @p_CategoryID,
            [DataType] = @p_DataType,
            [MinRange] = @p_MinRange,
            [MaxRange] = @p_MaxRange,
            [DefaultValue] = @p_DefaultValue,
            [DefaultId] = @p_DefaultId,
            [ScaleOfDecimal] = @p_ScaleOfDecimal,
            [ObjectType] = @p_ObjectType,
            [Description] = @p_Description
         OUTPUT INSERTED.RecordVersion
         WHERE
            [ConstantsID] = @p_ConstantsID
            AND [RecordVersion] = @p_TimeStamp";

        /// <summary>
        /// Query used to check if a name is unique.
        /// </summary>
        const string _checkUniqueNameSql = @"
         IF EXISTS
         (
            SELECT 1
            FROM [BusinessMgmt].[Constants]
            WHERE
               [ConstantName] = @p_ConstantName
               AND [ConstantsID] != @p_ConstantsID
         )
            SET @p_Unique = 0
         ELSE
            SET @p_Unique = 1";

        /// <summary>
        /// SQL command string that call stored procedure to get constant references.
        /// </summary>
        private const string GetConstantReferencesSql = @"[LormeNix].[Get_ConstantReferences]";

        #region "Public Methods"

        /// <summary>
        /// Gets the name of the stored procedure used for deleting.
        /// </summary>
        protected override string DeleteStoredProcedureName
        {
            get { return _deleteStoredProcedureSql; }
        }

        /// <summary>
        /// Determine if constant name is unique.
        /// </summary>
        /// <param name="name">Name to check.</param>
        /// <param name="constantId">The constantsId.</param>
        /// <returns>True if unique, otherwise false.</returns>
        public bool IsUniqueConstantName(string name, Guid constantId)
        {
            Core.Database database = CreateDatabase();
            using (DbCommand dbCommand = LormeNix.Infrastructure.DAC.DACHelper.CreateCommand(database, _checkUniqueNameSql))
            {
                LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_ConstantsID", DbType.Guid, constantId);
                LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_ConstantName", DbType.String, name);
                DbParameter isUnique = LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_Unique", DbType.Boolean);
                isUnique.Direction = ParameterDirection.Output;
                this.ExecuteNonQuery(database, dbCommand);
                // The output parameter is set to 0 or 1 in every branch of the batch, so it is
                // never null when read here. Excluding the constant's own ID lets a constant keep
                // its current name when it is updated. Pass a new ID when checking a name for a
                // constant that is not saved yet.
                return Boolean.Parse(database.GetParameterValue(dbCommand, "@p_Unique").ToString());
            }
        }

        /// <summary>
        /// Updates the given Constant.
        /// </summary>
        /// <param name="entity">The constant information to use for the update.</param>
        /// <returns>True if update is successful, otherwise false.</returns>
        public bool UpdateEntity(Constant entity)
        {
            // Update runs the update statement with the record version check. It returns the base
            // class's result, which reports whether the row was saved.
            return this.Update(entity);
        }
        #endregion

        #region "Protected Methods"

        /// <summary>
        /// Returns the query to use when getting an entity by ID.
        /// </summary>
        /// <remarks>The query statement may include database parameters, but these will be populated in the FillEntityQueryCommandParams function.</remarks>
        /// <returns>The query statement to use.</returns>
        protected override string GetEntityQueryStatement()
        {
            return _getConstantByIdSql;
        }

        /// <summary>
        /// Returns the query to use when getting all IDs for this entity type.
        /// </summary>
        /// <param name="parentType">The parent type or null.</param>
        /// <returns>The query statement to use.</returns>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            // Only LaborCostCalculation narrows the ID list, to the constant used as that
            // calculation's labor rate. Any other parent type, or null, returns every constant ID.
            // FillIdsQueryCommandParams adds the matching parameter only for the same type, so the
            // two methods must change together.
            if (parentType == typeof(LaborCostCalculation))
            {
                return _getConstantsIdsByLaborCostCalculationsIdSql;
            }
            return _getAllConstantsIdsSql;
        }

        /// <summary>
        /// Returns the name of the column that has the ID, assuming it is not the same as the table primary key.
        /// </summary>
        /// <returns>If the select statement uses the ID column for the primary key, then the column name should be returned.  Otherwise null should be returned.</returns>
        protected override string GetIdColumnName()
        {
            return _idColumnName;
        }

        /// <summary>
        /// Returns the SQL statement to use when updating the entity.
        /// </summary>
        /// <remarks>The statement may include database parameters, but these will be populated in the FillUpdateCommandParams function.</remarks>
        /// <returns>The SQL statement to use.</returns>
        protected override string GetUpdateStatement()
        {
            return _updateConstantSql;
        }

        /// <summary>
        /// Returns the SQL statement to use when inserting the entity.
        /// </summary>
        /// <remarks>The statement may include database parameters, but these will be populated in the FillInsertCommandParams function.</remarks>
        /// <returns>The SQL statement to use.</returns>
        protected override string GetInsertStatement()
        {
            return _insertConstantSql;
        }

        /// <summary>
        /// Return the SQL statement to be used when getting all items.
        /// </summary>
        /// <param name="parentType">Type of the parent to be returned.</param>
        /// <returns>Query used to obtain all constants.</returns>
        public override string GetAllItemsStatement(Type parentType)
        {
            return _getAllConstantsSql;
        }

        /// <summary>
        /// Fills in the command database parameters needed by the database query used to get an entity by ID.
        /// </summary>
        /// <param name="db">The database object, which can be used to create database parameters.</param>
        /// <param name="dbCommand">The query database command object, which should have parameters added to it.</param>
        /// <param name="id">The ID of the entity being retrieved.</param>
        protected override void FillEntityQueryCommandParams(ref Core.Database db, ref DbCommand dbCommand, Guid id)
        {
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_ConstantsID", DbType.Guid, id);
        }

        /// <summary>
        /// Fills in the command database parameters needed by the query use to get all IDs.
        /// </summary>
        /// <param name="db">The database object, which can be used to create database parameters.</param>
        /// <param name="dbCommand">The query database command object, which should have parameters added to it.</param>
        /// <param name="parentType">The parent type or null.</param>
        /// <param name="parentId">The parent id.</param>
        protected override void FillIdsQueryCommandParams(ref Core.Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            // If laborCostCalculation provide calculation id
            if (parentType == typeof(LaborCostCalculation))
            {
                LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_LaborCostCalculationsID", System.Data.DbType.Guid, parentId);
            }
        }

        /// <summary>
        /// Fills in the command database parameters needed by the database query used to insert the entity.
        /// </summary>
        /// <remarks>This function should not set the output parameter for the primary key.</remarks>
        /// <param name="db">The database object, which can be used to create database parameters.</param>
        /// <param name="dbCommand">The query database command object, which should have parameters added to it.</param>
        /// <param name="entity">The entity being updated.</param>
        protected override void FillInsertCommandParams(ref Core.Database db, ref DbCommand dbCommand, Constant entity)
        {
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_ConstantsID", DbType.Guid, entity.Id);
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_ConstantName", DbType.String, entity.Name);
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_CategoryID", DbType.Guid, entity.ConstantCategoryId);
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_DataType", DbType.Byte, entity.DataType);

            // For date constants, the range and default values are converted to UTC text before
            // saving. CreateEntity converts them back on read, so the two conversions must stay
            // matched.
            if (entity.DataType == DataType.Date)
            {
                // convert date to UTC and format before saving
                LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_MinRange", DbType.String, ConstantValueDAC.ConvertDateTimeZoneAndFormat(entity.MinRange, false));
                LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_MaxRange", DbType.String, ConstantValueDAC.ConvertDateTimeZoneAndFormat(entity.MaxRange, false));
                LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_DefaultValue", DbType.String, ConstantValueDAC.ConvertDateTimeZoneAndFormat(entity.SystemDefaultValue, false));
            }
            else
            {
                LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_MinRange", DbType.String, entity.MinRange);
                LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_MaxRange", DbType.String, entity.MaxRange);
                LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_DefaultValue", DbType.String, entity.SystemDefaultValue);
            }
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_DefaultId", DbType.Guid, entity.SystemDefaultId);
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_ScaleOfDecimal", DbType.Byte, entity.DecimalPlaces);
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_ObjectType", DbType.Byte, entity.ObjectType);
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_Description", DbType.String, entity.Description);
        }

        /// <summary>
        /// Fills in the command database parameters needed by the database query used to update the entity.
        /// </summary>
        /// <param name="db">The database object, which can be used to create database parameters.</param>
        /// <param name="dbCommand">The query database command object, which should have parameters added to it.</param>
        /// <param name="entity">The entity being updated.</param>
        protected override void FillUpdateCommandParams(ref Core.Database db, ref DbCommand dbCommand, Constant entity)
        {
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_ConstantsID", DbType.Guid, entity.Id);
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_ConstantName", DbType.String, entity.Name);
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_CategoryID", DbType.Guid, entity.ConstantCategoryId);
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_DataType", DbType.Byte, entity.DataType);

            // Dates are converted to UTC the same way as on insert, so that reading and then
            // updating a constant leaves its stored value unchanged.
            if (entity.DataType == DataType.Date)
            {
                LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_MinRange", DbType.String, ConstantValueDAC.ConvertDateTimeZoneAndFormat(entity.MinRange, false));
                LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_MaxRange", DbType.String, ConstantValueDAC.ConvertDateTimeZoneAndFormat(entity.MaxRange, false));
                LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_DefaultValue", DbType.String, ConstantValueDAC.ConvertDateTimeZoneAndFormat(entity.SystemDefaultValue, false));
            }
            else
            {
                LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_MinRange", DbType.String, entity.MinRange);
                LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_MaxRange", DbType.String, entity.MaxRange);
                LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_DefaultValue", DbType.String, entity.SystemDefaultValue);
            }
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_DefaultId", DbType.Guid, entity.SystemDefaultId);
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_ScaleOfDecimal", DbType.Byte, entity.DecimalPlaces);
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_ObjectType", DbType.Byte, entity.ObjectType);
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_Description", DbType.String, entity.Description);
            // The time stamp read with the entity is matched against RecordVersion in the WHERE
            // clause. If another save has changed the row since it was read, no row is updated and
            // no new version is output.
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
        }

        /// <summary>
        /// Provides an oportunity to fill additional parameters for a stored procedure that is used to delete an entity.
        /// </summary>
        /// <param name="db">The database connection object.</param>
        /// <param name="dbCommand">The command object to which parameters can be added.</param>
        /// <param name="id">The entity's ID.</param>
        /// <param name="timeStamp">The entity's current time stamp.</param>
        protected override void FillDeleteStoredProcedureParameters(Core.Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@ConstantsID", DbType.Guid, id);
            // The delete procedure is given the time stamp too, so it can refuse to delete a row
            // that changed after it was read.
            LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Creates a new constant object from the given data reader.
        /// </summary>
        /// <param name="dataReader">The data reader to use.</param>
        /// <returns>The constant object.</returns>
        protected override Constant CreateEntity(TypedReader dataReader)
        {
            Constant constant = new Constant(
                dataReader.GetGuid(_idColumnName),
                dataReader.GetString("ConstantName"),
                dataReader.GetGuid("CategoryID"),
                dataReader.GetEnum<DataType>("DataType"),
                dataReader.GetString("MinRange"),
                dataReader.GetString("MaxRange"),
                dataReader.GetString("DefaultValue"),
                dataReader.GetByte("ScaleOfDecimal"),
                dataReader.GetEnum<ObjectType>("ObjectType"),
                dataReader.GetString("Description"),
                dataReader.GetNullableGuid("DefaultId"),
                dataReader.GetTimeStamp("RecordVersion"));

            // Date values are stored as text in UTC and turned back into local time here. This
            // must mirror the conversion done on insert and update, or the values shift by the UTC
            // offset on each save.
            if (constant.DataType == DataType.Date)
            {
                // convert date types to local time
                // expects that this is the format that is being stored in the database
                constant.MaxRange = ConstantValueDAC.ConvertDateTimeZoneAndFormat(constant.MaxRange, true);
                constant.MinRange = ConstantValueDAC.ConvertDateTimeZoneAndFormat(constant.MinRange, true);
                constant.SystemDefaultValue = ConstantValueDAC.ConvertDateTimeZoneAndFormat(constant.SystemDefaultValue, true);
            }

            return constant;
        }

        #endregion

        /// <summary>
        /// Return the usage of the constant in modules.
        /// </summary>
        /// <param name="constant">The constant.</param>
        /// <returns>The list of module which is using the constant.</returns>
        public IEnumerable<CalculationUsageInformation> GetConstantUsageInformation(Constant constant)
        {
            // Each usage is added in the order the procedure's result sets are read.
            List<CalculationUsageInformation> usages = new List<CalculationUsageInformation>();
            // A null constant gives an empty list and does not touch the database.
            if (constant != null)
            {
                try
                {
                    Core.Database database = this.CreateDatabase();
                    using (DbCommand sqlCommand = LormeNix.Infrastructure.DAC.DACHelper.CreateCommand(database, GetConstantReferencesSql, isStoredProc: true))
                    {
                        LormeNix.Infrastructure.DAC.DACHelper.AddCommandParameter(sqlCommand, "@ConstantsId", DbType.Guid, constant.Id);
                        // The outer using statement owns the command.
                        using (TypedReader dataReader = new TypedReader(this.ExecuteReader(database, sqlCommand), isStoredProc: false))
                        {
                            while (dataReader.Read())
                            {
                                string calculationName = dataReader.GetString("CalculationName");
                                string categoryName = dataReader.GetString("CategoryName");
                                string costSchemeName = dataReader.GetString("CostSchemeName");

                                usages.Add(new CalculationUsageInformation(CalculationUsageType.LaborCalculation,
                                                                           string.Format(CultureInfo.CurrentCulture,
                                                                                         Resource.CalculationUsageType_LaborCalculationFormat,
                                                                                         costSchemeName,
                                                                                         categoryName,
                                                                                         calculationName)));
                            }
                            // Each NextResult moves to the next result set of the procedure, in a
                            // fixed order: labor calculations, queries, formulas, shortcuts, four
                            // calendar sets, delivery area restrictions, then triggers. The
                            // procedure must return every set in this order, even when a set is
                            // empty, or later rows are read under the wrong column names.
                            dataReader.NextResult();

                            while (dataReader.Read())
                            {
                                string queryName = dataReader.GetString("QueryName");
                                FilterType filterType = dataReader.GetEnum<FilterType>("FilterType");

                                // The usage type starts as ReportingGadget, so a filter type with
                                // none of the flags tested below still counts as a report query.
                                // The flags are tested in this order and the first one set wins,
                                // so a filter with several flags is listed only once.
                                CalculationUsageType usageType = CalculationUsageType.ReportingGadget;
                                if (filterType.HasFlag(FilterType.Reporting))
                                {
                                    usageType = CalculationUsageType.ReportingGadget;
                                }
                                else if (filterType.HasFlag(FilterType.EventResolution))
                                {
                                    usageType = CalculationUsageType.QueryEventResolutions;
                                }
                                else if (filterType.HasFlag(FilterType.WorkOrderOperationColumn))
                                {
                                    usageType = CalculationUsageType.QueryWorkOrderOperationColumns;
                                }
                                else if (filterType.HasFlag(FilterType.CalculatedEventData))
                                {
                                    usageType = CalculationUsageType.QueryCalculatedEventData;
                                }
                                else if (filterType.HasFlag(FilterType.ConditionalFormatting))
                                {
                                    usageType = CalculationUsageType.QueryConditionalFormattingColumns;
                                }
                                else if (filterType.HasFlag(FilterType.ReportLayoutTemplate))
                                {
                                    usageType = CalculationUsageType.QueryReportLayoutTemplates;
                                }

                                usages.Add(new CalculationUsageInformation(usageType,
                                                                           String.Format(CultureInfo.CurrentCulture, Resource.CalculationUsageType_QueryGeneralFormat, queryName)));
                            }
                            dataReader.NextResult();

                            while (dataReader.Read())
                            {
                                string formulaName = dataReader.GetString("FormulaName");
                                byte[] instructionData = dataReader.GetValue("Instruction") as byte[];
                                LormeNix.Common.BusinessEntities.Formulas.Instruction instruction = LormeNix.Common.DataAccess.Formulas.FormulaDAC.DeserializeInstruction(instructionData);
                                // When no instruction comes back from the stored bytes, an empty
                                // string is used, so the name check below finds no match and the
                                // formula is skipped.
                                string formulaString = instruction == null ? String.Empty : instruction.FormulaString;

                                // A formula counts as a use only when its formula string contains
                                // the constant name as a plain substring. So a constant named
                                // "Rate" also matches a formula that refers to "LaborRate". A
                                // blank name never matches, because Contains with an empty string
                                // would be true for every formula.
                                if (!string.IsNullOrWhiteSpace(constant.Name) && formulaString.Contains(constant.Name))
                                {
                                    usages.Add(new CalculationUsageInformation(CalculationUsageType.Formula,
                                                                               String.Format(CultureInfo.CurrentCulture, Resource.CalculationUsageType_FormulaFormat, formulaName)));
                                }
                            }
                            dataReader.NextResult();

                            while (dataReader.Read())
                            {
                                string shortcutName = dataReader.GetString("ShortcutName");
                                bool isPrivate = dataReader.GetBoolean("IsPrivate");
                                string userName = dataReader.GetString("UserName");

                                // Private shortcuts include the owning user's name in the text.
                                // Public shortcuts show only the shortcut name.
                                if (isPrivate)
                                {
                                    usages.Add(new CalculationUsageInformation(CalculationUsageType.Shortcut,
                                                                               string.Format(CultureInfo.CurrentCulture, Resource.CalculationUsageType_PrivateShortcutFormat, shortcutName, userName)));
                                }
                                else
                                {
                                    usages.Add(new CalculationUsageInformation(CalculationUsageType.Shortcut,
                                                                               string.Format(CultureInfo.CurrentCulture, Resource.CalculationUsageType_PublicShortcutFormat, shortcutName)));
                                }
                            }
                            dataReader.NextResult();

                            while (dataReader.Read())
                            {
                                string calendarName = dataReader.GetString("CalendarName");

                                usages.Add(new CalculationUsageInformation(CalculationUsageType.Calendar,
                                                                           String.Format(CultureInfo.CurrentCulture, Resource.CalculationUsageType_CalendarWorkOrderOrSchedulingLevelFormat, calendarName)));
                            }
                            dataReader.NextResult();

                            while (dataReader.Read())
                            {
                                string calendarName = dataReader.GetString("CalendarName");

                                usages.Add(new CalculationUsageInformation(CalculationUsageType.Calendar,
                                                                           String.Format(CultureInfo.CurrentCulture, Resource.CalculationUsageType_CalendarConditionalFormattingFormat, calendarName)));
                            }
                            dataReader.NextResult();

                            while (dataReader.Read())
                            {
                                string calendarName = dataReader.GetString("CalendarName");
                                // The workstation name is read here but does not appear in the
                                // formatted text.
                                string workstationName = dataReader.GetString("WorkStationName");

                                usages.Add(new CalculationUsageInformation(CalculationUsageType.Calendar,
                                                                           String.Format(CultureInfo.CurrentCulture, Resource.CalculationUsageType_CalendarWorkstationAutoAssignRulesFormat, calendarName)));
                            }
                            dataReader.NextResult();

                            while (dataReader.Read())
                            {
                                string calendarName = dataReader.GetString("CalendarName");

                                usages.Add(new CalculationUsageInformation(CalculationUsageType.Calendar,
                                                                           String.Format(CultureInfo.CurrentCulture, Resource.CalculationUsageType_CalendarAutoScheduleConditionsFormat, calendarName)));
                            }

                            dataReader.NextResult();

                            while (dataReader.Read())
                            {
                                string saleDeliveryAreaName = dataReader.GetString("SaleDeliveryAreaName");
                                // The restriction date is shown with ToShortDateString, which uses
                                // the current culture, as the string format does.
                                DateTime restrictionDate = dataReader.GetDateTime("RestrictionDate");
                                BusinessObjectType businessObjectType = dataReader.GetEnum<BusinessObjectType>("BusinessObjectLevel");

                                usages.Add(new CalculationUsageInformation(CalculationUsageType.SalesDeliveryArea,
                                                                           string.Format(CultureInfo.CurrentCulture, Resource.CalculationUsageType_SalesDeliveryAreaExceptionDateRuleFormat,
                                                                                         saleDeliveryAreaName, restrictionDate.ToShortDateString(),
                                                                                         EnumToDisplayConverter.ToDisplayString(businessObjectType)
                                                                                        )));
                            }

                            dataReader.NextResult();

                            while (dataReader.Read())
                            {
                                string triggerName = dataReader.GetString("TriggerName");

                                usages.Add(new CalculationUsageInformation(CalculationUsageType.Trigger,
                                                                           string.Format(CultureInfo.CurrentCulture, Resource.CalculationUsageType_TriggerNotifyUsersConditionsFormat, triggerName)));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged through the helper and then rethrown unchanged, so
                    // callers still see the failure.
                    ExceptionHelper.Instance.ProcessException(ex);
                    throw;
                }
            }

            return usages;
        }
    }
}
