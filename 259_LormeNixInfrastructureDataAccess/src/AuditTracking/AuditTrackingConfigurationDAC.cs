/*
 * Reads audit tracking configuration rows into entities and fills the stored procedure parameters
 * used to insert, update and delete them. On read, a non-null ChangeType produces an object-level
 * configuration, and a null one produces a property-level configuration built from the business
 * property id and the parsed DynamicId. On write, the parameters shared by both kinds are added
 * first. The as-casts then let only the matching subtype add its own parameters. Update sends the
 * insert parameter set plus the timestamp that was read from RecordVersion, and delete sends the
 * id with that same timestamp.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.BusinessEntities.BusinessObjects;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.DataAccess.AuditTracking
{
    public sealed class AuditTrackingConfigurationDAC
        : RootEntitySPDAC<AuditTrackingConfiguration>
    {
        #region Utility

        /// <summary>
        /// Every column is read before the subtype is chosen, whichever kind of configuration the
        /// row holds, and the values the chosen constructor does not take are dropped.
        /// </summary>
        protected override AuditTrackingConfiguration CreateEntity(TypedDataReader dataReader)
        {
            var id = dataReader.GetGuid("AuditTrackingConfigurationsId");

            var businessObjectId = dataReader.GetGuid("BusinessObjectId");
            // The nullability of ChangeType decides the subtype. For example, a row with any
            // ChangeType value becomes an object configuration, and its BusinessPropertyId and
            // DynamicId are ignored.
            var changeType = dataReader.GetNullableEnum<ChangeType>("ChangeType");

            var dynamicId = DynamicId.Parse(dataReader.GetString("DynamicId"));
            var businessPropertyId = dataReader.GetGuid("BusinessPropertyId");


            AuditTrackingConfiguration entity;
            if (changeType.HasValue)
            {
                entity = new AuditTrackingObjectConfiguration(id, businessObjectId, changeType.Value);
            }
            else
            {
                // Reached only when ChangeType is null. The property configuration keeps the
                // business property id and the dynamic id, but it has no change type.
                entity = new AuditTrackingPropertyConfiguration(id, businessObjectId, businessPropertyId,
                    dynamicId);
            }

            entity.IsTracked = dataReader.GetBoolean("IsTracked");
            // The ReasonType byte is cast straight to AuditReasonSelections, so the stored number
            // must match the enum's underlying values.
            entity.AuditSelection = (AuditReasonSelections)dataReader.GetByte("ReasonType");

            // The timestamp is kept on the entity so that update and delete can send it back as
            // @PrimaryKeyTimeStamp.
            entity.TimeStamp = dataReader.GetTimeStamp("RecordVersion");

            return entity;
        }

        /// <summary>
        /// The update procedure takes the same parameters as insert, filled with no parent (null
        /// type, Guid.Empty), plus the entity's timestamp appended at the end.
        /// </summary>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand,
            AuditTrackingConfiguration entity)
        {
            FillInsertCommandParams(ref db, ref dbCommand, entity, null, Guid.Empty);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", System.Data.DbType.Binary,
                entity.TimeStamp);
        }

        /// <summary>
        /// The parent type and parent id are accepted but not used. Each configuration is written
        /// only from its own fields.
        /// </summary>
        protected override void FillInsertCommandParams(
            ref Database db,
            ref DbCommand dbCommand,
            AuditTrackingConfiguration entity,
            Type parentType,
            Guid parentId
        )
        {
            DACHelper.AddCommandParameter(dbCommand, "@AuditTrackingConfigurationsId",
                System.Data.DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@BusinessObjectId", System.Data.DbType.Guid,
                entity.BusinessObjectId);
            DACHelper.AddCommandParameter(dbCommand, "@IsTracked", System.Data.DbType.Boolean,
                entity.IsTracked);
            DACHelper.AddCommandParameter(dbCommand, "@ReasonType", System.Data.DbType.Int16,
                entity.AuditSelection);
            // At most one of these two calls adds anything, because the as-cast yields null for
            // the other subtype and both helpers skip null. An object configuration adds
            // @ChangeType, while a property configuration adds @BusinessPropertyId and @DynamicId.
            FillObjectParams(dbCommand, entity as AuditTrackingObjectConfiguration);
            FillPropertyParams(dbCommand, entity as AuditTrackingPropertyConfiguration);
        }

        /// <summary>
        /// A delete is identified by the configuration id together with the timestamp the caller
        /// holds for it.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id,
            System.Data.SqlTypes.SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@AuditTrackingConfigurationsId",
                System.Data.DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", System.Data.DbType.Binary,
                timeStamp);
        }

        protected override string GetUpdateStatement()
        {
            return Sql.Update_SP;
        }

        protected override string GetInsertStatement()
        {
            return Sql.Insert_SP;
        }

        protected override string GetDeleteStoredProcedureName(BaseEntity entity)
        {
            return Sql.Delete_SP;
        }

        #endregion // Utility

        #region Not Implemented

        protected override string GetEntityQueryStatement()
        {
            throw new NotImplementedException();
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            throw new NotImplementedException();
        }

        protected override string GetIdColumnName()
        {
            throw new NotImplementedException();
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            throw new NotImplementedException();
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType,
            Guid parentId)
        {
            throw new NotImplementedException();
        }

        protected override void FillInsertCommandParams(
            ref Database db,
            ref DbCommand dbCommand,
            AuditTrackingConfiguration entity
        )
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A null parent type selects the procedure that returns every configuration, and
        /// BusinessObject selects the one filtered by business object. Any other type throws
        /// NotSupportedException.
        /// </summary>
        public override string GetAllItemsStatement(Type parentType)
        {
            if (parentType == null)
            {
                return Sql.GetAll_SP;
            }

            if (parentType == typeof(BusinessObject))
            {
                return Sql.GetAllByBusinessObjectId_SP;
            }

            throw new NotSupportedException(string.Format("GetAllItems not supported for {0}.", parentType));
        }

        public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
        {
            if (type == typeof(BusinessObject))
            {
                DACHelper.AddCommandParameter(command, "@BusinessObjectId", System.Data.DbType.Guid, guid);
            }
            else
            {
                throw new NotSupportedException(string.Format("GetAllItems is not supported for {0}.", type));
            }
        }

        #endregion // Not Implemented

        #region Fill Specifies

        private void FillObjectParams(DbCommand dbCommand, AuditTrackingObjectConfiguration entity)
        {
            if (entity != null)
            {
                DACHelper.AddCommandParameter(dbCommand, "@ChangeType",
                    System.Data.DbType.Int16, entity.ChangeType);
            }
        }

        private void FillPropertyParams(DbCommand dbCommand, AuditTrackingPropertyConfiguration entity)
        {
            if (entity != null)
            {
                // A null DynamicId becomes a null string here instead of throwing, and that null
                // is passed as the @DynamicId value.
                var dynamicValue = entity.DynamicId?.ToString();

                DACHelper.AddCommandParameter(dbCommand, "@BusinessPropertyId",
                    System.Data.DbType.Guid, entity.BusinessPropertyId);
                DACHelper.AddCommandParameter(dbCommand, "@DynamicId", System.Data.DbType.String,
                    dynamicValue);
            }
        }

        #endregion // Fill Specifies

        #region Sql

        /// <summary>
        /// Names of the stored procedures that each operation in this class selects.
        /// </summary>
        private static class Sql
        {
            public const string Insert_SP = "[LormeNix].[Insert_AuditTrackingConfigurations]";
            public const string Update_SP = "[LormeNix].[Update_AuditTrackingConfigurations]";
            public const string Delete_SP = "[LormeNix].[Del_AuditTrackingConfigurations]";
            public const string GetAll_SP = "[LormeNix].[Get_AuditTrackingConfigurations]";
            public const string GetAllByBusinessObjectId_SP = "[LormeNix].[Get_AuditTrackingConfigurationsByObjectId]";
        }

        #endregion // Sql
    }
}
