/*
 * Maps the per-facility settings of a tracking point definition, the
 * ConfigureTrackingPointFacilities records, to TrackingPointFacility entities for the
 * ChildEntitySPDAC base, using stored procedures for every read and write. Rows are listed by
 * facility. The by-facility procedure serves both the base's child query and, as EXEC text, the
 * master-container lookup. Insert sends the same settings as update plus the two owning keys, and
 * delete sends the id together with the row's RecordVersion.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.DataAccess.TrackingPoints
{
    public sealed class TrackingPointFacilityDAC :
        ChildEntitySPDAC<TrackingPointFacility>,
        IChildrenOfMasterContainerDAC,
    IEntityCreator
    {
        #region Constants
        private const string GetTrackingPointFacilitiesStoredProc = "EXEC [LormeNix].[Get_ConfigureTrackingPointFacilitiesByFacility] @p_FacilityId";
        const string SelectTrackingPointDefinitionByFacilityIdSql = "[LormeNix].[Get_ConfigureTrackingPointFacilitiesByFacility]";
        const string SelectSql = "[LormeNix].[Get_ConfigureTrackingPointFacilities]";
        const string DeleteStoredProcedureSql = "[LormeNix].[Del_ConfigureTrackingPointFacilities]";
        const string InsertSql = "[LormeNix].[Insert_ConfigureTrackingPointFacilities]";
        const string UpdateSql = "[LormeNix].[Update_ConfigureTrackingPointFacilities]";
        #endregion

        #region Override Methods
        protected override string DeleteStoredProcedureName
        {
            get { return DeleteStoredProcedureSql; }
        }
        
        /// <summary>
        /// Returns the by-facility procedure for any parent type, so the parent id is always taken
        /// to be a facility id.
        /// </summary>
        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            return SelectTrackingPointDefinitionByFacilityIdSql;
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
        /// Binds the parent id as the facility whose tracking point settings are listed.
        /// </summary>
        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, parentId);
        }
        protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureTrackingPointsId", DbType.Guid, id);
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TrackingPointFacility entity, Type parentType, Guid parentId)
        {
            // Reuses the update binding for the id and all editable settings, then adds the two
            // keys that tie the new row to its facility and its definition. These keys come from
            // the entity, not from parentId, and the update procedure receives neither of them.
            FillUpdateCommandParams(ref db, ref dbCommand, entity);
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, entity.FacilityId);
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureTrackingPointsId", DbType.Guid, entity.TrackingPointDefinitionId);
        }
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TrackingPointFacility entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureTrackingPointFacilitiesId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@IsActive", DbType.Boolean, entity.IsActive);
            DACHelper.AddCommandParameter(dbCommand, "@ProductionTrackingPointId", DbType.Guid, entity.ProductionTrackingPointId);
            // The options enum is sent as a 16-bit integer, the same width used for OffsetDays.
            DACHelper.AddCommandParameter(dbCommand, "@ProductionTrackingOptions", DbType.Int16, entity.ProductionCustomTrackingOptions);
            DACHelper.AddCommandParameter(dbCommand, "@WorkDaySchedulesId", DbType.Guid, entity.WorkDayScheduleId);
            DACHelper.AddCommandParameter(dbCommand, "@OffsetDays", DbType.Int16, entity.OffsetDays);
            DACHelper.AddCommandParameter(dbCommand, "@SelectionListInitialValueId", DbType.Guid, entity.SelectionListInitialValueId);
            DACHelper.AddCommandParameter(dbCommand, "@TextEntryInitialValue", DbType.String, entity.TextEntryInitialValue);
            DACHelper.AddCommandParameter(dbCommand, "@ScheduledDateId", DbType.Guid, entity.ScheduledDateId);
        }
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureTrackingPointFacilitiesId", DbType.Guid, id);
            // The row's RecordVersion is sent to the delete procedure together with its id.
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }
        protected override TrackingPointFacility CreateEntity(TypedDataReader dataReader)
        {
            // Columns are read by name from the query procedure's result, so that result must
            // include all twelve of them. OffsetDays, ProductionTrackingPointId and
            // SelectionListInitialValueId are read as nullable.
            Guid id = dataReader.GetGuid("ConfigureTrackingPointFacilitiesId");
            Guid trackingPointDefinitionId = dataReader.GetGuid("ConfigureTrackingPointsId");
            Guid facilityId = dataReader.GetGuid("FacilitiesID");
            bool isActive = dataReader.GetBoolean("IsActive");
            Guid? productionTrackingPointId = dataReader.GetNullableGuid("ProductionTrackingPointId");
            System.Data.SqlTypes.SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");
            ProductionCustomTrackingOptions productionTrackingOptions = dataReader.GetEnum<ProductionCustomTrackingOptions>("ProductionTrackingOptions");
            Guid workDaySchedulesId = dataReader.GetGuid("WorkDaySchedulesId");
            int? offsetDays = dataReader.GetNullableInt16("OffsetDays");
            Guid? initialValueId = dataReader.GetNullableGuid("SelectionListInitialValueId");
            string initialTextValue = dataReader.GetString("TextEntryInitialValue");
            Guid? scheduledDateId = dataReader.GetGuid("ScheduledDateId");

            return new TrackingPointFacility(id, trackingPointDefinitionId, facilityId, isActive, productionTrackingPointId, timeStamp,
                productionTrackingOptions, workDaySchedulesId, offsetDays, initialValueId, initialTextValue, scheduledDateId);
        }
        #endregion

        /// <summary>
        /// Ignores the master container type and returns the by-facility EXEC text, fulfilling the
        /// IChildrenOfMasterContainerDAC contract.
        /// </summary>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            return GetTrackingPointFacilitiesStoredProc;
        }
    }
}
