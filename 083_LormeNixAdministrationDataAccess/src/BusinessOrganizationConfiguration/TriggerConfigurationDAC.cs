/*
 * Reads and writes trigger configurations through stored procedures. The class gives its
 * RootEntitySPDAC base the procedure names and parameters it needs, and its public methods load
 * and save each trigger's action settings and lists of linked items. Insert and update pick one of
 * five procedures from the runtime type of the trigger's ActionConfiguration, and
 * FillUpdateCommandParams reuses FillInsertCommandParams between the database id and the
 * timestamp. A trigger has two ids: the long ConfigureTriggers_Id, used by the action, link-list
 * and delete calls, and the Guid ConfigureTriggersId, used as the id column and in the name check.
 * Each lookup and save method creates its own Database and command with the same routing constant,
 * hands any failure to ExceptionHelper and then rethrows it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.DataAccess;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ManagementApp.Interfaces.Production;

namespace LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration
{
    /// <summary>
    /// Route DAC for Database OB_iProduction and Schema LormeNix
    /// </summary>
    public sealed class TriggerConfigurationDAC : RootEntitySPDAC<TriggerConfiguration>
    {
        #region Constants
        /// <summary>
        /// Passed as the last argument of every DACHelper.CreateCommand call in this class, so all
        /// of its commands share this one value. Changing it here changes the argument for every
        /// lookup and save at once.
        /// </summary>
        private const byte ProductionDatabaseRouting = 1;

        /// <summary>
        /// Insert procedures, one per action type. GetInsertStatement(TriggerConfiguration) picks
        /// one of these five, and the parameters that FillInsertCommandParams adds for that action
        /// type must match the chosen procedure's signature.
        /// </summary>
        private const string InsertTriggerWithRecostActionSql = "[LormeNix].[Insert_RecostActions]";
        private const string InsertTriggerWithReportActionSql = "[LormeNix].[Insert_ReportActions]";
        private const string InsertTriggerWithProductionCommunicationActionSql = "[LormeNix].[Insert_ProductionCommunicationActions]";
        private const string InsertTriggerWithExternalActionSql = "[LormeNix].[Insert_ExternalActions]";
        private const string InsertTriggerWithNotifyUsersActionSql = "[LormeNix].[Insert_NotifyUserActions]";

        private const string UpdateTriggerWithRecostActionSql = "[LormeNix].[Update_RecostActions]";
        private const string UpdateTriggerWithReportActionSql = "[LormeNix].[Update_ReportActions]";
        private const string UpdateTriggerWithExternalActionSql = "[LormeNix].[Update_ExternalActions]";
        private const string UpdateTriggerWithProductionCommunicationActionSql = "[LormeNix].[Update_ProductionCommunicationActions]";
        private const string UpdateTriggerWithNotifyUsersActionSql = "[LormeNix].[Update_NotifyUserActions]";
        /// <summary>
        /// One delete procedure for all action types. It is keyed by the long database id and a
        /// timestamp, as filled in FillDeleteStoredProcedureParameters(Database, DbCommand, Int64,
        /// SqlBinary).
        /// </summary>
        private const string DeleteTriggerSql = "[LormeNix].[Del_ConfigureTriggers]";
        /// <summary>
        /// Returned by GetIdsQueryStatement for every parent type. Its parameters come from
        /// FillIdsQueryCommandParams, which always adds a facility id and the trigger type.
        /// </summary>
        private const string GetTriggerIdsSql = "[LormeNix].[Get_ConfigureTriggerIds]";
        /// <summary>
        /// Single-entity query returned by GetEntityQueryStatement. It takes the long database id
        /// parameter that FillEntityQueryCommandParams(…, Int64) adds.
        /// </summary>
        private const string GetTriggerByIdSql = "[LormeNix].[Get_ConfigureTriggerById]";
        /// <summary>
        /// GetAllItemsStatement returns this when the parent type is anything other than Facility.
        /// </summary>
        private const string GetAllTriggersSql = "[LormeNix].[Get_ConfigureTriggers]";

        /// <summary>
        /// Per-action readers keyed by the long database id. Each is used by the matching
        /// Get…ActionByConfigureTriggers_Id method, which builds the action from the first row
        /// only.
        /// </summary>
        private const string GetRecostActionsByConfigureTriggers_IdSql = "[LormeNix].[Get_RecostActionByConfigureTriggers_Id]";
        private const string GetReportActionsByConfigureTriggers_IdSql = "[LormeNix].[Get_ReportActionByConfigureTriggers_Id]";
        private const string GetExternalActionsByConfigureTriggers_IdSql = "[LormeNix].[Get_ExternalActionByConfigureTriggers_Id]";
        private const string GetProductionCommunicationActionsByConfigureTriggers_IdSql = "[LormeNix].[Get_ProductionCommunicationActionByConfigureTriggers_Id]";
        private const string GetNotifyUsersActionsByConfigureTriggers_IdSql = "[LormeNix].[Get_NotifyUserActionByConfigureTriggers_Id]";

        /// <summary>
        /// Save procedures that each take a table-valued list plus the trigger's database id, one
        /// for each kind of link. The methods that call them send the whole list in a single
        /// command.
        /// </summary>
        private const string SaveTrackingPointTriggersSql = "[LormeNix].[Save_TrackingPointTriggers]";
        private const string SaveDataTriggersSql = "[LormeNix].[Save_DataTriggers]";
        private const string SaveCalendarUnitsTriggersSql = "[LormeNix].[Save_CalendarUnitsTriggers]";
        private const string SaveGroupTypeTriggersSql = "[LormeNix].[Save_GroupTypeTriggers]";
        private const string SaveStructureCategoryTriggersSql = "[LormeNix].[Save_StructureCategoryTriggers]";
        private const string SaveTransactionStatusTriggersSql = "[LormeNix].[Save_TransactionStatusTriggers]";
        private const string SaveAuditTriggersSql = "[LormeNix].[Save_AuditTriggers]";

        /// <summary>
        /// Reverse lookups: given the Guid of a linked item, these return the database ids of the
        /// triggers that reference it. Each is called by one GetTriggerConfigurationIdsBy… method.
        /// </summary>
        private const string GetTrackingPointTriggersByTrackingPointId = "[LormeNix].[Get_TrackingPointTriggersByTrackingPointId]";
        private const string GetTransactionStatusTriggersByTransactionStatusId = "[LormeNix].[Get_TransactionStatusTriggersByTransactionStatusId]";
        private const string GetAuditTriggerIdsByAuditConfigurationId = "[LormeNix].[Get_AuditTriggerIdsByAuditConfigurationId]";
        private const string GetGroupTypeTriggersBySelectionListsId = "[LormeNix].[Get_GroupTypeTriggersBySelectionListsId]";
        private const string GetStructureCategoryTriggersBySelectionListsId = "[LormeNix].[Get_StructureCategoryTriggersBySelectionListsId]";
        private const string GetCalendarTriggersByConfigureCalendarsId = "[LormeNix].[Get_CalendarTriggersByConfigureCalendarsId]";
        /// <summary>
        /// Returns trigger database id and DataOption pairs for data triggers in one result set.
        /// GetAllDataTriggers reads it into a dictionary.
        /// </summary>
        private const string GetDataTrigger = "[LormeNix].[Get_AllDataTriggers]";

        /// <summary>
        /// Forward lookups: given a trigger's database id, these return the Guids or data options
        /// it is linked to. They are the read side of the Save procedures above.
        /// </summary>
        private const string GetTrackingPointTriggersByConfigureTrigger_IdSql = "[LormeNix].[Get_TrackingPointTriggersByTrigger_Id]";
        private const string GetDataTriggersByConfigureTriggersId = "[LormeNix].[Get_DataTriggersByTrigger_Id]";
        private const string GetCalendarUnitsTriggersByConfigureTriggersId = "[LormeNix].[Get_CalendarUnitsTriggersByTrigger_Id]";
        private const string GetGroupTypeTriggersByConfigureTriggersId = "[LormeNix].[Get_GroupTypeTriggersByTrigger_Id]";
        private const string GetStructureCategoryTriggersByConfigureTriggersId = "[LormeNix].[Get_StructureCategoryTriggersByTrigger_Id]";
        private const string GetTransactionStatusTriggersByConfigureTriggersId = "[LormeNix].[Get_TransactionStatusTriggersByTrigger_Id]";
        private const string GetAuditTriggersByConfigureTriggersId = "[LormeNix].[Get_AuditTriggersByTrigger_Id]";
        private const string CheckConfigureTriggerNameUnique = "[LormeNix].[Check_ConfigureTriggerNameUnique]";
        private const string CheckConfigureTriggerNameUniqueForFacility = "[LormeNix].[Check_ConfigureTriggerNameForFacilityUnique]";
        /// <summary>
        /// Returned by GetAllItemsStatement only when the parent type is Facility.
        /// </summary>
        private const string GetByFacilityIdStoredProcedure = "[LormeNix].[Get_ConfigureTriggersByFacilityId]";
        #endregion

        #region Protected Overriden Methods

        /// <summary>
        /// Creates the specific entity using the specified data reader.
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        /// <returns>populated entity.</returns>
        protected override TriggerConfiguration CreateEntity(TypedDataReader dataReader)
        {
            // Maps one result row to a TriggerConfiguration by column name. ConfigureTriggers_Id
            // is the long database id, ConfigureTriggersId is the Guid and FacilitiesId may be
            // null. ActionType is read as a single byte and cast straight to the enum without a
            // range check. The constructor is given no action settings. Those rows are read
            // separately by the Get…ActionByConfigureTriggers_Id methods.
            return new TriggerConfiguration(dataReader.GetInt64("ConfigureTriggers_Id"),
                dataReader.GetGuid("ConfigureTriggersId"),
                dataReader.GetString("Name"),
                (ActionType) dataReader.GetByte("ActionType"),
                dataReader.GetNullableGuid("FacilitiesId"),
                dataReader.GetTimeStamp("RecordVersion"),
                dataReader.GetEnum<LormeNix.Common.BusinessEntities.FilterConfiguration.ExecuteTriggers>("ExecuteTriggers"));
        }

        /// <summary>
        /// Gets the insert sql statement, note this method will get the insert statement based on the data type.
        /// </summary>
        /// <returns>insert sql statement</returns>
        /// <exception cref="NotImplementedException">Method not implemented</exception>
        protected override string GetInsertStatement()
        {
            throw new NotImplementedException();
        }      

        /// <summary>
        /// Gets the insert sql statement, note this method will get the insert statement based on the data type.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>insert sql statement</returns>
        /// <exception cref="NotImplementedException">Action type not supported</exception>
        protected override string GetInsertStatement(TriggerConfiguration entity)
        {
            string sql;
            // The type checks run in order and the first match decides the procedure. A null
            // ActionConfiguration fails every is test and falls through to the exception, and so
            // does any type not listed. Example: a ReportAction returns
            // [LormeNix].[Insert_ReportActions]. A new action type needs a branch here, in
            // GetUpdateStatement and in FillInsertCommandParams, or the three will disagree.
            if (entity.ActionConfiguration is RecostAction)
            {
                sql = InsertTriggerWithRecostActionSql;
            }
            else if (entity.ActionConfiguration is ReportAction)
            {
                sql = InsertTriggerWithReportActionSql;
            }
            else if (entity.ActionConfiguration is ProductionCommunicationAction)
            {
                sql = InsertTriggerWithProductionCommunicationActionSql;
            }
            else if (entity.ActionConfiguration is ExternalAction)
            {
                sql = InsertTriggerWithExternalActionSql;
            }
            else if (entity.ActionConfiguration is NotifyUsersAction)
            {
                sql = InsertTriggerWithNotifyUsersActionSql;
            }
            else
            {
                throw new NotImplementedException();
            }

            // The returned name is a procedure name, not SQL text. The commands this class builds
            // itself pass true to CreateCommand alongside such names.
            return sql;
        }

        /// <summary>
        /// Gets the update sql statement, note this method will get the update statement based on the data type.
        /// </summary>
        /// <returns>update sql statement</returns>
        /// <exception cref="System.NotImplementedException">Method not implemented</exception>
        protected override string GetUpdateStatement()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the update sql statement, note this method will get the update statement based on the data type.
        /// </summary>
        /// <param name="entity">The entity to get the update statement for.</param>
        /// <returns>update sql statement</returns>
        /// <exception cref="System.NotImplementedException">Action type not supported</exception>
        protected override string GetUpdateStatement(BaseEntity entity)
        {
            string sql;
            // The direct cast throws InvalidCastException for any entity that is not a
            // TriggerConfiguration. After it, the branches follow GetInsertStatement's type order
            // exactly, so insert and update resolve the same action type to matching procedures.
            var trigger = (TriggerConfiguration) entity;
            if (trigger.ActionConfiguration is RecostAction)
            {
                sql = UpdateTriggerWithRecostActionSql;
            }
            else if (trigger.ActionConfiguration is ReportAction)
            {
                sql = UpdateTriggerWithReportActionSql;
            }
            else if (trigger.ActionConfiguration is ProductionCommunicationAction)
            {
                sql = UpdateTriggerWithProductionCommunicationActionSql;
            }
            else if (trigger.ActionConfiguration is ExternalAction)
            {
                sql = UpdateTriggerWithExternalActionSql;
            }
            else if (trigger.ActionConfiguration is NotifyUsersAction)
            {
                sql = UpdateTriggerWithNotifyUsersActionSql;
            }
            else
            {
                throw new NotImplementedException();
            }

            // As with insert, a null or unlisted ActionConfiguration never reaches this return.
            return sql;
        }

        /// <summary>
        /// Gets the specific entity Query statement.
        /// </summary>
        /// <returns>entity query statement</returns>
        protected override string GetEntityQueryStatement()
        {
            // Returns the same procedure whichever id form the caller holds. Only the Int64
            // overload of FillEntityQueryCommandParams supplies its parameter.
            return GetTriggerByIdSql;
        }

        /// <summary>
        /// Gets all items statement.
        /// </summary>
        /// <param name="parentType">Type of the parent.</param>
        /// <returns>get all items sql statement</returns>
        public override string GetAllItemsStatement(Type parentType)
        {
            // Example: typeof(Facility) gives [LormeNix].[Get_ConfigureTriggersByFacilityId]. Any
            // other type, and also a null parentType (null never equals typeof(Facility)), gives
            // [LormeNix].[Get_ConfigureTriggers].
            return parentType == typeof(Facility) ? GetByFacilityIdStoredProcedure : GetAllTriggersSql;
        }

        /// <summary>
        /// Gets the ids query statement.
        /// </summary>
        /// <param name="parentType">Type of the parent.</param>
        /// <returns>ids query sql statement</returns>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            // parentType is not consulted here. Any difference between parents has to come from
            // the parameters that FillIdsQueryCommandParams adds.
            return GetTriggerIdsSql;
        }

        /// <summary>
        /// Gets the name of the id column.
        /// </summary>
        /// <returns>id column name</returns>
        protected override string GetIdColumnName()
        {
            // Names the Guid column ConfigureTriggersId, not the long ConfigureTriggers_Id that
            // most procedures in this class take as their key.
            return "ConfigureTriggersId";
        }

        /// <summary>
        /// Gets the name of the delete stored procedure.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>The name of the Delete Stored Procedure.</returns>
        protected override string GetDeleteStoredProcedureName(BaseEntity entity)
        {
            // The entity argument is ignored. Unlike insert and update, deletion does not depend
            // on the action type.
            return DeleteTriggerSql;
        }

        /// <summary>
        /// Fills the insert command params.
        /// </summary>
        /// <param name="db">The db.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="triggerConfiguration">The trigger.</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TriggerConfiguration triggerConfiguration)
        {
            // Common parameters come first and are shared by all five insert procedures. Through
            // FillUpdateCommandParams, the update procedures receive them too. Id is the Guid form
            // of the trigger's identity.
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureTriggersId", DbType.Guid, triggerConfiguration.Id);
            DACHelper.AddCommandParameter(dbCommand, "@Name", DbType.String, triggerConfiguration.Name);
            DACHelper.AddCommandParameter(dbCommand, "@ActionType", DbType.Byte, triggerConfiguration.ActionType);
            DACHelper.AddCommandParameter(dbCommand, "@ExecuteTriggers", DbType.Byte, triggerConfiguration.ExecuteTriggers);

            // FacilitiesId is sent as a Guid parameter but may be null, matching the nullable read
            // of the same column in CreateEntity.
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, triggerConfiguration.FacilitiesId);
            // Uses the same type order as GetInsertStatement, so the action-specific parameters
            // always belong to the procedure already chosen. Each branch casts ActionConfiguration
            // to the type it just tested, and a null or unlisted action throws here as well.
            if (triggerConfiguration.ActionConfiguration is RecostAction)
            {
                var trigger = (RecostAction) triggerConfiguration.ActionConfiguration;
                // Property names and parameter names differ for the material settings:
                // UseCurrentMaterialCostScheme and MaterialCostSchemeId go out as
                // @UseCurrentMaterialCostCategory and @MaterialCostCategoriesId. The procedure
                // matches the parameter names, so those must stay as they are.
                DACHelper.AddCommandParameter(dbCommand, "@UseCurrentLaborCostScheme", DbType.Boolean, trigger.UseCurrentLaborCostScheme);
                DACHelper.AddCommandParameter(dbCommand, "@LaborCostSchemesId", DbType.Guid, trigger.LaborCostSchemeId);
                DACHelper.AddCommandParameter(dbCommand, "@UseCurrentMaterialCostCategory", DbType.Boolean, trigger.UseCurrentMaterialCostScheme);
                DACHelper.AddCommandParameter(dbCommand, "@MaterialCostCategoriesId", DbType.Guid, trigger.MaterialCostSchemeId);
                // RecostItemTypes and RecostOptions are sent as Int32.
                // GetRecostActionByConfigureTriggers_Id reads both back as single bytes.
                DACHelper.AddCommandParameter(dbCommand, "@RecostItemTypes", DbType.Int32, trigger.RecostItemTypes);
                DACHelper.AddCommandParameter(dbCommand, "@RecostOptions", DbType.Int32, trigger.RecostOptions);
                // MaterialCostEffectiveDate is read back as a nullable DateTime, so the stored
                // value may be absent.
                DACHelper.AddCommandParameter(dbCommand, "@MaterialCostEffectiveDate", DbType.DateTime, trigger.MaterialCostEffectiveDate);
            }
            else if (triggerConfiguration.ActionConfiguration is ReportAction)
            {
                var trigger = (ReportAction) triggerConfiguration.ActionConfiguration;
                // A report action contributes only its output scheme Guid.
                DACHelper.AddCommandParameter(dbCommand, "@OutputSchemesId", DbType.Guid, trigger.OutputSchemesId);
            }
            else if (triggerConfiguration.ActionConfiguration is ProductionCommunicationAction)
            {
                var trigger = (ProductionCommunicationAction) triggerConfiguration.ActionConfiguration;
                DACHelper.AddCommandParameter(dbCommand, "@MessageType", DbType.Int16, trigger.MessageType);
                // ProductionContext goes out as @BusinessObjectType.
                // GetProductionCommunicationActionByConfigureTriggers_Id reads it back from the
                // BusinessObjectType column as a ProductionMessageContext.
                DACHelper.AddCommandParameter(dbCommand, "@BusinessObjectType", DbType.Int16, trigger.ProductionContext);
                DACHelper.AddCommandParameter(dbCommand, "@MessageOptions", DbType.Int32, trigger.MessageOptions);
            }
            else if (triggerConfiguration.ActionConfiguration is ExternalAction)
            {
                var trigger = (ExternalAction) triggerConfiguration.ActionConfiguration;
                // External actions store an action Guid, an assembly file string and an export
                // data type sent as Int16.
                DACHelper.AddCommandParameter(dbCommand, "@ActionId", DbType.Guid, trigger.ActionId);
                DACHelper.AddCommandParameter(dbCommand, "@AssemblyFile", DbType.String, trigger.AssemblyFile);
                DACHelper.AddCommandParameter(dbCommand, "@ExportDataType", DbType.Int16, trigger.ExportDataType);
            }
            else if (triggerConfiguration.ActionConfiguration is NotifyUsersAction)
            {
                var trigger = (NotifyUsersAction) triggerConfiguration.ActionConfiguration;
                // Conditions goes out typed as XML, and GetNotifyUsersActionByConfigureTriggers_Id
                // reads it back as a plain string. ConditionsLevel is sent as @ConditionLevel, and
                // the reader turns that column into a BusinessObjectType.
                DACHelper.AddCommandParameter(dbCommand, "@Conditions", DbType.Xml, trigger.Conditions);
                DACHelper.AddCommandParameter(dbCommand, "@ConditionLevel", DbType.Byte, trigger.ConditionsLevel);
                DACHelper.AddCommandParameter(dbCommand, "@JobTitle", DbType.String, trigger.JobTitle);
                DACHelper.AddCommandParameter(dbCommand, "@SkillsId", DbType.Guid, trigger.SkillsId);
                // SkillsId and EmployeesId are read back as nullable Guids, so either may be
                // absent for a notify action.
                DACHelper.AddCommandParameter(dbCommand, "@EmployeesId", DbType.Guid, trigger.EmployeesId);
                DACHelper.AddCommandParameter(dbCommand, "@SendCustomerEmail", DbType.Boolean, trigger.SendCustomerEmail);
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Fills the update command params.
        /// </summary>
        /// <param name="db">The database to use to fill the parameter.</param>
        /// <param name="dbCommand">The database command to add the parameters to.</param>
        /// <param name="triggerConfiguration">The trigger configuration for the parameter values.</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TriggerConfiguration triggerConfiguration)
        {
            // Reading .Value requires the entity to already carry a DatabaseId, that is, to have
            // been stored before. The parameters go in this order: database id, then every insert
            // parameter, then the timestamp. The update procedures therefore accept the full
            // insert set plus these two.
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureTriggers_Id", DbType.Int32, triggerConfiguration.DatabaseId.Value);
            // Reusing the insert filler keeps insert and update parameters identical. A parameter
            // added there reaches both procedure families, so both must accept it.
            FillInsertCommandParams(ref db, ref dbCommand, triggerConfiguration);
            // Sends the entity's TimeStamp as @PrimaryKeyTimeStamp, the same parameter name the
            // delete procedure receives with the timestamp passed to it.
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, triggerConfiguration.TimeStamp);
        }

        /// <summary>
        /// Fills the delete stored procedure parameters.
        /// </summary>
        /// <param name="db">The db.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="id">The id.</param>
        /// <param name="timeStamp">The time stamp.</param>
        /// <exception cref="NotImplementedException">Method not implemented</exception>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Fills the delete stored procedure parameters.
        /// </summary>
        /// <param name="db">The db.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="databaseId">The database id.</param>
        /// <param name="timeStamp">The time stamp.</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Int64 databaseId, SqlBinary timeStamp)
        {
            // Delete identifies the row by the long database id and passes the caller's timestamp
            // as @PrimaryKeyTimeStamp alongside it.
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureTriggers_Id", DbType.Int64, databaseId);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Fills the entity query command params.
        /// </summary>
        /// <param name="db">The db.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="id">The id.</param>
        /// <exception cref="NotImplementedException">Method not implemented</exception>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Fills the parent ids query command params.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="command">The command.</param>
        /// <param name="type">The type.</param>
        /// <param name="guid">The unique identifier.</param>
        public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
        {
            // Only a Facility parent adds the facility filter; the trigger type filter is always
            // added, so only triggers come back.
            if (type == typeof(Facility))
            {
                DACHelper.AddCommandParameter(command, "@FacilitiesId", DbType.Guid, guid);
            }

            // Passing TriggerType.Trigger restricts results to triggers (not scheduled events) regardless of
            // parent.
            DACHelper.AddCommandParameter(command, "@TriggerType", DbType.Byte, TriggerType.Trigger);
        }

        /// <summary>
        /// Fills the entity query command params.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="databaseId">The database id.</param>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Int64 databaseId)
        {
            // Loads one trigger by its long database id for [LormeNix].[Get_ConfigureTriggerById].
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureTriggers_Id", DbType.Int64, databaseId);
        }

        /// <summary>
        /// Fills the ids query command params.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="parentType">Type of the parent.</param>
        /// <param name="parentId">The parent id.</param>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            // Unlike FillParentIdsQueryCommandParams, this adds @FacilitiesId for every
            // parentType, so parentId is always sent as the facility filter. @TriggerType is added
            // here too, with the same TriggerType.Trigger value.
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, parentId);
            DACHelper.AddCommandParameter(dbCommand, "@TriggerType", DbType.Byte, TriggerType.Trigger);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the trigger configuration ids by tracking point id.
        /// </summary>
        /// <param name="trackingPointDefinitionId">The tracking point definition id.</param>
        /// <returns>get trigger configuration ids by tracking point id</returns>
        public IEnumerable<Int64> GetTriggerConfigurationIdsByTrackingPointId(Guid trackingPointDefinitionId)
        {
            // Returns the database ids of the triggers linked to one tracking point, in the order
            // the procedure returns them. No rows give an empty list, never null, and duplicate
            // ids are kept because the list does no de-duplication.
            IList<Int64> triggerIds = new List<Int64>();
            try
            {
                var db = CreateDatabase();
                // The command and the reader are both disposed by their using blocks, even when
                // reading throws partway through.
                using (var cmd = DACHelper.CreateCommand(db, GetTrackingPointTriggersByTrackingPointId, true, ProductionDatabaseRouting))
                {
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTrackingPointsId", DbType.Guid, trackingPointDefinitionId);
                    // The reader wraps the result of the base-class ExecuteReader(db, cmd). Each
                    // row adds its ConfigureTriggers_Id as a long.
                    using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd), false))
                    {
                        while (dataReader.Read())
                        {
                            triggerIds.Add(dataReader.GetInt64("ConfigureTriggers_Id"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception goes to ExceptionHelper and is then rethrown with throw;, which
                // keeps the original stack trace. Callers therefore see the failure rather than a
                // partial or empty list.
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }

            return triggerIds;
        }

        /// <summary>
        /// Gets the trigger configuration ids by group type id.
        /// </summary>
        /// <param name="groupTypeId">The group type id.</param>
        /// <returns>get trigger configuration ids by group type id</returns>
        public IEnumerable<Int64> GetTriggerConfigurationIdsByGroupTypeId(Guid groupTypeId)
        {
            // Same loop as the tracking point lookup, but keyed by the Guid of a group type's
            // selection list.
            IList<Int64> triggerIds = new List<Int64>();
            try
            {
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, GetGroupTypeTriggersBySelectionListsId, true, ProductionDatabaseRouting))
                {
                    // Group types and structure categories both pass their Guid as
                    // @SelectionListsId. Only the procedure name separates the two lookups.
                    DACHelper.AddCommandParameter(cmd, "@SelectionListsId", DbType.Guid, groupTypeId);
                    using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd), false))
                    {
                        while (dataReader.Read())
                        {
                            triggerIds.Add(dataReader.GetInt64("ConfigureTriggers_Id"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }

            return triggerIds;
        }

        /// <summary>
        /// Gets the trigger configuration ids by structure category id.
        /// </summary>
        /// <param name="structureCategoryId">The structure category id.</param>
        /// <returns>get trigger configuration ids by structure category id</returns>
        public IEnumerable<Int64> GetTriggerConfigurationIdsByStructureCategoryId(Guid structureCategoryId)
        {
            // Structure category lookup. It sends the Guid as @SelectionListsId to the structure
            // category procedure and collects one trigger database id per row.
            IList<Int64> triggerIds = new List<Int64>();
            try
            {
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, GetStructureCategoryTriggersBySelectionListsId, true, ProductionDatabaseRouting))
                {
                    DACHelper.AddCommandParameter(cmd, "@SelectionListsId", DbType.Guid, structureCategoryId);
                    using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd), false))
                    {
                        while (dataReader.Read())
                        {
                            triggerIds.Add(dataReader.GetInt64("ConfigureTriggers_Id"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }

            return triggerIds;
        }

        /// <summary>
        /// Gets the trigger configuration ids by calendar id.
        /// </summary>
        /// <param name="calendarId">The calendar id.</param>
        /// <returns>get trigger configuration ids by calendar id</returns>
        public IEnumerable<Int64> GetTriggerConfigurationIdsByCalendarId(Guid calendarId)
        {
            // Returns the database ids of triggers linked to the given calendar Guid, sent as
            // @ConfigureCalendarsId. No rows give an empty list.
            IList<Int64> triggerIds = new List<Int64>();
            try
            {
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, GetCalendarTriggersByConfigureCalendarsId, true, ProductionDatabaseRouting))
                {
                    DACHelper.AddCommandParameter(cmd, "@ConfigureCalendarsId", DbType.Guid, calendarId);
                    using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd), false))
                    {
                        while (dataReader.Read())
                        {
                            triggerIds.Add(dataReader.GetInt64("ConfigureTriggers_Id"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }

            return triggerIds;
        }

        /// <summary>
        /// Gets the trigger configuration ids by transaction status id.
        /// </summary>
        /// <param name="transactionStatusId">The transaction status id.</param>
        /// <returns>get the trigger configuration ids by transaction status id</returns>
        public IEnumerable<Int64> GetTriggerConfigurationIdsByTransactionStatusId(Guid transactionStatusId)
        {
            // The parameter name is plural, @TransactionStatusesId, but it carries a single Guid
            // here. The save method uses the same name for a whole table.
            IList<Int64> triggerIds = new List<Int64>();
            try
            {
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, GetTransactionStatusTriggersByTransactionStatusId, true, ProductionDatabaseRouting))
                {
                    DACHelper.AddCommandParameter(cmd, "@TransactionStatusesId", DbType.Guid, transactionStatusId);
                    using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd), false))
                    {
                        while (dataReader.Read())
                        {
                            triggerIds.Add(dataReader.GetInt64("ConfigureTriggers_Id"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }

            return triggerIds;
        }

        /// <summary>
        /// Gets the trigger configuration ids by audit configuration id.
        /// </summary>
        /// <param name="auditConfigurationId">The audit configuration id.</param>
        /// <returns>get trigger configuration ids by audit configuration id</returns>
        public IEnumerable<Int64> GetTriggerConfigurationIdsByAuditConfigurationId(Guid auditConfigurationId)
        {
            // Audit lookup by audit configuration Guid. Each row contributes its
            // ConfigureTriggers_Id, in the procedure's order.
            IList<Int64> triggerIds = new List<Int64>();
            try
            {
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, GetAuditTriggerIdsByAuditConfigurationId, true, ProductionDatabaseRouting))
                {
                    DACHelper.AddCommandParameter(cmd, "@AuditConfigurationId", DbType.Guid, auditConfigurationId);
                    using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd), false))
                    {
                        while (dataReader.Read())
                        {
                            triggerIds.Add(dataReader.GetInt64("ConfigureTriggers_Id"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }

            return triggerIds;
        }

        /// <summary>
        /// Gets all data triggers.
        /// </summary>
        public IDictionary<long, short> GetAllDataTriggers()
        {
            // Builds a map from trigger database id to its DataOption value, read as a 16-bit
            // integer rather than as the DataTriggerOptions enum that
            // GetDataTriggerIdsByConfigureTriggers_Id returns.
            var result = new Dictionary<long, short>();

            try
            {
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, GetDataTrigger, true, ProductionDatabaseRouting))
                {
                    // This command has no parameters. The reader is opened by calling
                    // ExecuteReader on the Database object itself, not the base-class
                    // ExecuteReader(db, cmd) that the other readers in this class use.
                    using (var dataReader = new TypedDataReader(db.ExecuteReader(cmd), false))
                    {
                        while (dataReader.Read())
                        {
                            var key = dataReader.GetInt64("ConfigureTriggers_Id");
                            var value = dataReader.GetInt16("DataOption");
                            // Dictionary.Add throws ArgumentException on a repeated key, so the
                            // procedure must return at most one row per trigger. Example: if two
                            // rows carry id 5, the second Add throws, the catch processes and
                            // rethrows it, and no partial map is returned.
                            result.Add(key, value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Gets the recost action configuration by configure triggers id.
        /// </summary>
        /// <param name="databaseId">The database id.</param>
        /// <returns>gets the recost action by configure triggers id</returns>
        public RecostAction GetRecostActionByConfigureTriggers_Id(long databaseId)
        {
            // Stays null when the procedure returns no row, so a trigger without a recost action
            // yields null rather than a default action.
            RecostAction trigger = null;
            try
            {
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, GetRecostActionsByConfigureTriggers_IdSql, true, ProductionDatabaseRouting))
                {
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTriggers_Id", DbType.Int64, databaseId);

                    using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd),true))
                    {
                        // Only the first row is used, and any further rows are ignored.
                        if (dataReader.Read())
                        {
                            // The databaseId argument, not a column, becomes the action's id.
                            // RecostItemTypes and RecostOptions are read as single bytes and cast
                            // straight to TrackedProducts and RecostOptions, so any byte value
                            // passes without a range check. Both cost scheme ids and the effective
                            // date are nullable.
                            trigger = new RecostAction(databaseId,
                                dataReader.GetBoolean("UseCurrentLaborCostScheme"),
                                dataReader.GetNullableGuid("LaborCostSchemesId"),
                                dataReader.GetBoolean("UseCurrentMaterialCostCategory"),
                                dataReader.GetNullableGuid("MaterialCostCategoriesId"),
                                (TrackedProducts) dataReader.GetByte("RecostItemTypes"),
                                (RecostOptions) dataReader.GetByte("RecostOptions"),
                                dataReader.GetNullableDateTime("MaterialCostEffectiveDate"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }

            return trigger;
        }

        /// <summary>
        /// Gets the report action configuration by configure triggers id.
        /// </summary>
        /// <param name="databaseId">The database id.</param>
        /// <returns>gets the report action by configure triggers id</returns>
        public ReportAction GetReportActionByConfigureTriggers_Id(long databaseId)
        {
            // Null when no report action row exists for this trigger.
            ReportAction trigger = null;
            try
            {
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, GetReportActionsByConfigureTriggers_IdSql, true, ProductionDatabaseRouting))
                {
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTriggers_Id", DbType.Int64, databaseId);

                    using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd),false))
                    {
                        if (dataReader.Read())
                        {
                            // OutputSchemesId is read as a non-nullable Guid, unlike the nullable
                            // Guids in the recost and notify readers.
                            trigger = new ReportAction(databaseId, dataReader.GetGuid("OutputSchemesId"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }

            return trigger;
        }

        /// <summary>
        /// Gets the production communication action by configure triggers id.
        /// </summary>
        /// <param name="databaseId">The database id.</param>
        /// <returns>gets the production communication action by configure triggers id</returns>
        public ProductionCommunicationAction GetProductionCommunicationActionByConfigureTriggers_Id(long databaseId)
        {
            // Null when the trigger has no production communication row.
            ProductionCommunicationAction trigger = null;
            try
            {
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, GetProductionCommunicationActionsByConfigureTriggers_IdSql, true, ProductionDatabaseRouting))
                {
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTriggers_Id", DbType.Int64, databaseId);

                    using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd),false))
                    {
                        if (dataReader.Read())
                        {
                            // The three settings are read with GetEnum into the message type,
                            // context and options enums. The context comes from the
                            // BusinessObjectType column, the same name FillInsertCommandParams
                            // writes it under.
                            trigger = new ProductionCommunicationAction(databaseId, 
                                dataReader.GetEnum<ProductionMessageType>("MessageType"),
                                dataReader.GetEnum<ProductionMessageContext>("BusinessObjectType"),
                                dataReader.GetEnum<ProductionMessageOptions>("MessageOptions"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                
                throw;
            }

            return trigger;
        }

        /// <summary>
        /// Gets the external action by configure triggers id.
        /// </summary>
        /// <param name="databaseId">The database id.</param>
        /// <returns>gets the External action by configure triggers id</returns>
        public ExternalAction GetExternalActionByConfigureTriggers_Id(long databaseId)
        {
            // Null when no external action row exists.
            ExternalAction trigger = null;
            try
            {
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, GetExternalActionsByConfigureTriggers_IdSql, true, ProductionDatabaseRouting))
                {
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTriggers_Id", DbType.Int64, databaseId);

                    using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd),false))
                    {
                        if (dataReader.Read())
                        {
                            // Arguments are positional: assembly file, then action id, then export
                            // type. That differs from the order in which FillInsertCommandParams
                            // adds the matching parameters.
                            trigger = new ExternalAction(databaseId, 
                                dataReader.GetString("AssemblyFile"), 
                                dataReader.GetGuid("ActionId"), 
                                dataReader.GetEnum<ExportDataType>("ExportDataType"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }

            return trigger;
        }

        /// <summary>
        /// Gets the notify users action by configure triggers id.
        /// </summary>
        /// <param name="databaseId">The database id.</param>
        /// <returns>gets the Notify users action by configure triggers id</returns>
        public NotifyUsersAction GetNotifyUsersActionByConfigureTriggers_Id(long databaseId)
        {
            // Null when the trigger has no notify users row.
            NotifyUsersAction trigger = null;
            try
            {
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, GetNotifyUsersActionsByConfigureTriggers_IdSql, true, ProductionDatabaseRouting))
                {
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTriggers_Id", DbType.Int64, databaseId);

                    using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd),false))
                    {
                        if (dataReader.Read())
                        {
                            // Employee and skill ids are nullable. Conditions comes back as a
                            // string even though it is sent as XML, and the ConditionLevel column
                            // is read as a BusinessObjectType.
                            trigger = new NotifyUsersAction(databaseId, 
                                dataReader.GetNullableGuid("EmployeesId"),
                                dataReader.GetString("Conditions"),
                                dataReader.GetEnum<BusinessObjectType>("ConditionLevel"),
                                dataReader.GetNullableGuid("SkillsId"),
                                dataReader.GetString("JobTitle"),
                                dataReader.GetBoolean("SendCustomerEmail"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }

            return trigger;
        }

        /// <summary>
        /// Gets the AuditTrigger IDs by configure triggers id.
        /// </summary>
        /// <param name="databaseId">The database id.</param>
        /// <returns>gets the AuditTrigger IDs by configure triggers id</returns>
        public IList<Guid> GetAuditTriggerIdsByConfigureTriggers_Id(long databaseId)
        {
            // Returns the audit tracking configuration Guids linked to one trigger. It is the read
            // side of SaveAuditTriggers and gives an empty list when nothing is linked.
            IList<Guid> auditTriggerIds = new List<Guid>();
            try
            {
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, GetAuditTriggersByConfigureTriggersId, true, ProductionDatabaseRouting))
                {
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTriggers_Id", DbType.Int32, databaseId);
                    using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd),false))
                    {
                        while (dataReader.Read())
                        {
                            auditTriggerIds.Add(dataReader.GetGuid("AuditTrackingConfigurationsId"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }

            return auditTriggerIds;
        }

        /// <summary>
        /// Gets the tracking point TriggerIDs by configure triggers id.
        /// </summary>
        /// <param name="databaseId">The database id.</param>
        /// <returns>gets the tracking point TriggerIDs by configure triggers id</returns>
        public IList<Guid> GetTrackingPointTriggerIdsByConfigureTriggers_Id(long databaseId)
        {
            // Read side of SaveTrackingPointTriggers. It returns the tracking point Guids of one
            // trigger, taken from ConfigureTrackingPointsId, and an empty list when there are
            // none.
            IList<Guid> details = new List<Guid>();
            try
            {
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, GetTrackingPointTriggersByConfigureTrigger_IdSql, true, ProductionDatabaseRouting))
                {
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTriggers_Id", DbType.Int32, databaseId);
                    using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd),false))
                    {
                        while (dataReader.Read())
                        {
                            details.Add(dataReader.GetGuid("ConfigureTrackingPointsId"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }

            return details;
        }

        /// <summary>
        /// Gets the transaction status TriggerIDs by configure triggers Database id.
        /// </summary>
        /// <param name="databaseId">The database id.</param>
        /// <returns>gets the transaction status TriggerIDs by Database Id.</returns>
        public IList<Guid> GetTransactionStatusTriggerIdsByConfigureTriggers_Id(long databaseId)
        {
            // Read side of SaveTransactionStatusTriggers. Each row supplies one
            // TransactionStatusId Guid.
            IList<Guid> details = new List<Guid>();
            try
            {
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, GetTransactionStatusTriggersByConfigureTriggersId, true, ProductionDatabaseRouting))
                {
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTriggers_Id", DbType.Int32, databaseId);
                    using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd),false))
                    {
                        while (dataReader.Read())
                        {
                            details.Add(dataReader.GetGuid("TransactionStatusId"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }

            return details;
        }

        /// <summary>
        /// Gets the calendarUnits TriggerIDs by configure triggers id.
        /// </summary>
        /// <param name="databaseId">The database id.</param>
        public IList<Guid> GetCalendarUnitsTriggerIdsByConfigureTriggers_Id(long databaseId)
        {
            // Read side of SaveCalendarUnitsTriggers. Each row supplies one ConfigureCalendarsId
            // Guid.
            IList<Guid> details = new List<Guid>();
            try
            {
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, GetCalendarUnitsTriggersByConfigureTriggersId, true, ProductionDatabaseRouting))
                {
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTriggers_Id", DbType.Int32, databaseId);
                    using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd),false))
                    {
                        while (dataReader.Read())
                        {
                            details.Add(dataReader.GetGuid("ConfigureCalendarsId"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }

            return details;
        }

        /// <summary>
        /// Gets the group type TriggerIDs by configure triggers id.
        /// </summary>
        /// <param name="databaseId">The database id.</param>
        /// <returns>gets the group type TriggerIDs by configure triggers id</returns>
        public IList<Guid> GetGroupTypeTriggerIdsByConfigureTriggers_Id(long databaseId)
        {
            // Read side of SaveGroupTypeTriggers. The Guids come from the SelectionListsId column.
            IList<Guid> details = new List<Guid>();
            try
            {
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, GetGroupTypeTriggersByConfigureTriggersId, true, ProductionDatabaseRouting))
                {
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTriggers_Id", DbType.Int32, databaseId);
                    using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd), false))
                    {
                        while (dataReader.Read())
                        {
                            details.Add(dataReader.GetGuid("SelectionListsId"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }

            return details;
        }

        /// <summary>
        /// Gets the structure category TriggerIDs by configure triggers id.
        /// </summary>
        /// <param name="databaseId">The database id.</param>
        /// <returns>gets the structure category TriggerIDs by configure triggers id</returns>
        public IList<Guid> GetStructureCategoryTriggerIdsByConfigureTriggers_Id(long databaseId)
        {
            // Read side of SaveStructureCategoryTriggers. It reads the same SelectionListsId
            // column name as the group type read, but from a different procedure.
            IList<Guid> details = new List<Guid>();
            try
            {
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, GetStructureCategoryTriggersByConfigureTriggersId, true, ProductionDatabaseRouting))
                {
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTriggers_Id", DbType.Int32, databaseId);
                    using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd), false))
                    {
                        while (dataReader.Read())
                        {
                            details.Add(dataReader.GetGuid("SelectionListsId"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }

            return details;
        }

        /// <summary>
        /// Gets the data TriggerIDs by configure triggers id.
        /// </summary>
        /// <param name="databaseId">The database id.</param>
        /// <returns>gets the data TriggerIDs by configure triggers id</returns>
        public IList<DataTriggerOptions> GetDataTriggerIdsByConfigureTriggers_Id(long databaseId)
        {
            // Returns the trigger's data options as enum values. It is the read side of
            // SaveDataTriggers, which stores them as integers.
            IList<DataTriggerOptions> details = new List<DataTriggerOptions>();
            try
            {
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, GetDataTriggersByConfigureTriggersId, true, ProductionDatabaseRouting))
                {
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTriggers_Id", DbType.Int32, databaseId);
                    using (var dataReader = new TypedDataReader(ExecuteReader(db, cmd), false))
                    {
                        while (dataReader.Read())
                        {
                            // GetEnum turns the stored DataOption number back into a
                            // DataTriggerOptions value.
                            details.Add(dataReader.GetEnum<DataTriggerOptions>("DataOption"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }

            return details;
        }

        /// <summary>
        /// Saves the audit triggers.
        /// </summary>
        /// <param name="databaseId">The database id.</param>
        /// <param name="auditTriggerIds">The audit trigger ids.</param>
        public void SaveAuditTriggers(long databaseId, IEnumerable<Guid> auditTriggerIds)
        {
            // Sends every audit id in one call as a table-valued parameter, together with the
            // trigger's database id. Whether existing links are replaced or added to is left to
            // the procedure.
            try
            {
                var db = CreateDatabase();
                using (var command = DACHelper.CreateCommand(db, SaveAuditTriggersSql, true, ProductionDatabaseRouting))
                {
                    // CreateDataTableForIdList turns the Guid sequence into a DataTable.
                    // SqlDbType.Structured marks the SqlParameter as table-valued, so the command
                    // must be a SQL Server command that accepts a SqlParameter.
                    var dataTable = DACHelper.CreateDataTableForIdList(auditTriggerIds);
                    var parameter = new SqlParameter("@AuditTrackingConfigurationsIds", dataTable);
                    parameter.SqlDbType = SqlDbType.Structured;
                    command.Parameters.Add(parameter);

                    DACHelper.AddCommandParameter(command, "@ConfigureTriggers_Id", DbType.Int32, databaseId);

                    // One command and one round trip. Each save method runs on its own, and none
                    // of them shares a transaction with another within this class.
                    base.ExecuteNonQuery(db, command);
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Saves the tracking point triggers.
        /// </summary>
        /// <param name="databaseId">The database id.</param>
        /// <param name="trackingPointTriggerIds">The tracking point trigger ids.</param>
        public void SaveTrackingPointTriggers(long databaseId, IEnumerable<Guid> trackingPointTriggerIds)
        {
            try
            {
                var db = CreateDatabase();
                using (var command = DACHelper.CreateCommand(db, SaveTrackingPointTriggersSql, true, ProductionDatabaseRouting))
                {
                    // The tracking point Guids travel as @ConfigureTrackingPointsIds in one table
                    // parameter, beside the trigger's database id.
                    var dataTable = DACHelper.CreateDataTableForIdList(trackingPointTriggerIds);
                    var parameter = new SqlParameter("@ConfigureTrackingPointsIds", dataTable);
                    parameter.SqlDbType = SqlDbType.Structured;
                    command.Parameters.Add(parameter);

                    DACHelper.AddCommandParameter(command, "@ConfigureTriggers_Id", DbType.Int32, databaseId);

                    base.ExecuteNonQuery(db, command);
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Saves the data triggers.
        /// </summary>
        /// <param name="databaseId">The database id.</param>
        /// <param name="dataOptions">The data options.</param>
        public void SaveDataTriggers(long databaseId, IEnumerable<DataTriggerOptions> dataOptions)
        {
            // Same shape as the Guid saves, except that the list holds enum values that are stored
            // as integers.
            try
            {
                var db = CreateDatabase();
                using (var command = DACHelper.CreateCommand(db, SaveDataTriggersSql, true, ProductionDatabaseRouting))
                {
                    // get the int representation of the data option to store since the database will
                    // rely on a numeric id value
                    var dataTable = DACHelper.CreateDataTableForIdList(dataOptions.Cast<int>(), "ID");
                    // Cast<int> unboxes each enum value, which succeeds only while
                    // DataTriggerOptions has int as its underlying type. Its list column is named
                    // ID explicitly, whereas the Guid saves call the helper without a column name.
                    var parameter = new SqlParameter("@DataOptions", dataTable);
                    parameter.SqlDbType = SqlDbType.Structured;
                    command.Parameters.Add(parameter);

                    DACHelper.AddCommandParameter(command, "@ConfigureTriggers_Id", DbType.Int32, databaseId);

                    base.ExecuteNonQuery(db, command);
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Saves the transaction status triggers.
        /// </summary>
        /// <param name="databaseId">The database id.</param>
        /// <param name="transactionStatusesIds">The transaction statuses ids.</param>
        public void SaveTransactionStatusTriggers(long databaseId, IEnumerable<Guid> transactionStatusesIds)
        {
            try
            {
                var db = CreateDatabase();
                using (var command = DACHelper.CreateCommand(db, SaveTransactionStatusTriggersSql, true, ProductionDatabaseRouting))
                {
                    var dataTable = DACHelper.CreateDataTableForIdList(transactionStatusesIds);
                    // The whole list of transaction status Guids goes out under
                    // @TransactionStatusesId, the name the single-Guid lookup also uses.
                    var parameter = new SqlParameter("@TransactionStatusesId", dataTable);
                    parameter.SqlDbType = SqlDbType.Structured;
                    command.Parameters.Add(parameter);

                    DACHelper.AddCommandParameter(command, "@ConfigureTriggers_Id", DbType.Int32, databaseId);

                    base.ExecuteNonQuery(db, command);
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Saves the calendar units triggers.
        /// </summary>
        /// <param name="databaseId">The database id.</param>
        /// <param name="configureCalendarsIds">The configure calendars ids.</param>
        public void SaveCalendarUnitsTriggers(long databaseId, IEnumerable<Guid> configureCalendarsIds)
        {
            try
            {
                var db = CreateDatabase();
                using (var command = DACHelper.CreateCommand(db, SaveCalendarUnitsTriggersSql, true, ProductionDatabaseRouting))
                {
                    var dataTable = DACHelper.CreateDataTableForIdList(configureCalendarsIds);
                    // The calendar Guids go out as @ConfigureCalendarsId, singular despite holding
                    // a table.
                    var parameter = new SqlParameter("@ConfigureCalendarsId", dataTable);
                    parameter.SqlDbType = SqlDbType.Structured;
                    command.Parameters.Add(parameter);

                    DACHelper.AddCommandParameter(command, "@ConfigureTriggers_Id", DbType.Int32, databaseId);

                    base.ExecuteNonQuery(db, command);
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Saves the group type triggers.
        /// </summary>
        /// <param name="databaseId">The database id.</param>
        /// <param name="selectionListsIds">The selection lists ids.</param>
        public void SaveGroupTypeTriggers(long databaseId, IEnumerable<Guid> selectionListsIds)
        {
            try
            {
                var db = CreateDatabase();
                using (var command = DACHelper.CreateCommand(db, SaveGroupTypeTriggersSql, true, ProductionDatabaseRouting))
                {
                    var dataTable = DACHelper.CreateDataTableForIdList(selectionListsIds);
                    // Group types send their table as @SelectionListsId, the same name the
                    // structure category save uses with its own procedure.
                    var parameter = new SqlParameter("@SelectionListsId", dataTable);
                    parameter.SqlDbType = SqlDbType.Structured;
                    command.Parameters.Add(parameter);

                    DACHelper.AddCommandParameter(command, "@ConfigureTriggers_Id", DbType.Int32, databaseId);

                    base.ExecuteNonQuery(db, command);
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Saves the structure category triggers.
        /// </summary>
        /// <param name="databaseId">The database id.</param>
        /// <param name="selectionListsIds">The selection lists ids.</param>
        public void SaveStructureCategoryTriggers(long databaseId, IEnumerable<Guid> selectionListsIds)
        {
            try
            {
                var db = CreateDatabase();
                using (var command = DACHelper.CreateCommand(db, SaveStructureCategoryTriggersSql, true, ProductionDatabaseRouting))
                {
                    var dataTable = DACHelper.CreateDataTableForIdList(selectionListsIds);
                    // Same parameter name as the group type save. Only
                    // SaveStructureCategoryTriggersSql makes this a structure category save.
                    var parameter = new SqlParameter("@SelectionListsId", dataTable);
                    parameter.SqlDbType = SqlDbType.Structured;
                    command.Parameters.Add(parameter);

                    DACHelper.AddCommandParameter(command, "@ConfigureTriggers_Id", DbType.Int32, databaseId);

                    base.ExecuteNonQuery(db, command);
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Determines whether [is trigger configuration name unique] [the specified id].
        /// </summary>
        /// <param name="id">The id of the trigger.</param>
        /// <param name="name">The name of the trigger.</param>
        /// <param name="facilityID">The id of the facility for this trigger.</param>
        /// <returns>true if unique</returns>
        public bool IsTriggerConfigurationNameUnique(Guid id, String name, Guid facilityID)
        {
            // Asks the facility-scoped check procedure whether the name is free, passing the
            // trigger's own Guid along with the name and facility. The answer comes back in the
            // @Unique output parameter rather than a result set.
            try
            {
                var db = CreateDatabase();
                using (var cmd = DACHelper.CreateCommand(db, CheckConfigureTriggerNameUniqueForFacility, true, ProductionDatabaseRouting))
                {
                    DACHelper.AddCommandParameter(cmd, "@ConfigureTriggersId", DbType.Guid, id);
                    DACHelper.AddCommandParameter(cmd, "@Name", DbType.String, name);
                    DACHelper.AddCommandParameter(cmd, "@FacilitiesId", DbType.Guid, facilityID);
                    var param = DACHelper.AddCommandParameter(cmd, "@Unique", DbType.Boolean);
                    // Marked as Output before execution. Its value is only available after
                    // ExecuteNonQuery returns.
                    param.Direction = ParameterDirection.Output;
                    ExecuteNonQuery(db, cmd);
                    // The output value is turned into text and parsed, so True or False comes back
                    // as the matching bool. A null output value does not parse as a Boolean and
                    // throws FormatException, which the catch processes and rethrows. The command
                    // is disposed after the return value has been computed.
                    return Boolean.Parse(db.GetParameterValue(cmd, "@Unique").ToString());
                }
            }
            catch (Exception ex)
            {
                var exceptionHelper = ExceptionHelper.Instance;
                exceptionHelper.ProcessException(ex);
                throw;
            }
        }
        #endregion
    }
}
