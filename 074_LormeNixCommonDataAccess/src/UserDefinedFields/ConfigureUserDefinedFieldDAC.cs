/*
 * Maps ConfigureUserDefinedField rows to and from stored procedures by overriding hooks of a
 * child-entity data access base class. Statement getters return procedure names, and the fill
 * methods add the matching parameters to the command. CreateEntity turns each result row into an
 * entity. Child lists are loaded by facility for any Organization type or by user defined field,
 * and any other parent type throws NotSupportedException. Insert and update send the same field
 * parameters, and update also sends the record version.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Reflection;

using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Common.DataAccess.UserDefinedFields
{
    #region ConfigureUserDefinedFieldDAC

    public sealed class ConfigureUserDefinedFieldDAC : ChildEntitySPDAC<ConfigureUserDefinedField>, IChildrenOfMasterContainerDAC
    {
        private static class Sql
        {
            public const string Insert = "[LormeNix].[Insert_ConfigureUserDefinedFields]";
            public const string Update = "[LormeNix].[Update_ConfigureUserDefinedFields]";
            public const string GetByParentFacility = "[LormeNix].[Get_ConfigureUserDefinedFieldsByFacilityId]";
            public const string GetByParentUserDefinedField = "[LormeNix].[Get_ConfigureUserDefinedFieldsByUserDefinedFieldsId]";
            public const string GetById = "[LormeNix].[Get_ConfigureUserDefinedFields]";
            public const string GetAllItemsByFacility = "EXEC [LormeNix].[Get_ConfigureUserDefinedFieldsByFacilityId] @p_FacilityId";
        }

        protected override string ChildEntityQueryStatement { get { return Sql.GetById; } }

        /// <summary>
        /// Column names here must match the result sets of all three Get procedures. DefaultId is
        /// read as a nullable Guid and FieldSort as a 16-bit integer, matching the parameter types
        /// sent on insert and update.
        /// </summary>
        protected override ConfigureUserDefinedField CreateEntity(TypedDataReader dataReader)
        {
            return new ConfigureUserDefinedField(
                dataReader.GetGuid("ConfigureUserDefinedFieldsId"),
                dataReader.GetGuid("FacilitiesID"),
                dataReader.GetGuid("UserDefinedFieldsId"),
                dataReader.GetString("DefaultValue"),
                dataReader.GetNullableGuid("DefaultId"),
                dataReader.GetBoolean("IsActive"),
                dataReader.GetBoolean("UseSystemDefault"),
                dataReader.GetInt16("FieldSort"),
                dataReader.GetTimeStamp("RecordVersion"));
        }

        protected override string GetUpdateStatement()
        {
            return Sql.Update;
        }

        /// <summary>
        /// Used only with the GetById procedure, so its one parameter has the same name as the id
        /// parameter sent on insert and update.
        /// </summary>
        protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand,
            Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureUserDefinedFieldsId", DbType.Guid, id);
        }

        protected override string GetInsertStatement()
        {
            return Sql.Insert;
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand,
            ConfigureUserDefinedField entity)
        {
            AddConfigureUserDefinedFieldsParms(dbCommand, entity);
            // The timestamp read in CreateEntity is sent back only on update, after the shared
            // field parameters.
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
        }

        /// <summary>
        /// parentType and parentId are not used here; the facility comes from entity.FacilityId
        /// instead.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand,
            ConfigureUserDefinedField entity, Type parentType, Guid parentId)
        {
            AddConfigureUserDefinedFieldsParms(dbCommand, entity);
        }

        private static void AddConfigureUserDefinedFieldsParms(DbCommand dbCommand, ConfigureUserDefinedField entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@ConfigureUserDefinedFieldsId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, entity.FacilityId);
            DACHelper.AddCommandParameter(dbCommand, "@UserDefinedFieldsId", DbType.Guid, entity.UserDefinedFieldId);
            // entity.UserDefinedField is dereferenced, so it must be loaded before insert or
            // update. For Date fields the default text goes through ConvertDateTimeZoneAndFormat
            // with false before it is stored, while other data types are stored exactly as given.
            if (entity.UserDefinedField.DataType == DataType.Date)
            {
                DACHelper.AddCommandParameter(dbCommand, "@DefaultValue", DbType.String,
                    UserDefinedValueDAC.ConvertDateTimeZoneAndFormat(entity.FacilityDefaultValue, false));
            }
            else
            {
                DACHelper.AddCommandParameter(dbCommand, "@DefaultValue", DbType.String, entity.FacilityDefaultValue);
            }
            DACHelper.AddCommandParameter(dbCommand, "@DefaultId", DbType.Guid, entity.FacilityDefaultId);
            DACHelper.AddCommandParameter(dbCommand, "@IsActive", DbType.Boolean, entity.IsActiveForFacility);
            DACHelper.AddCommandParameter(dbCommand, "@UseSystemDefault", DbType.Boolean, entity.UseSystemDefault);
            DACHelper.AddCommandParameter(dbCommand, "@FieldSort", DbType.Int16, entity.FieldSort);
        }

        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            // Organization and every subtype choose the facility query. UserDefinedField must
            // match exactly, so a subtype of it falls through to the exception.
            if (parentType == typeof(Organization) || typeof(Organization).IsAssignableFrom(parentType))
            {
                // Facility
                return Sql.GetByParentFacility;
            }

            if (parentType == typeof(UserDefinedField))
            {
                // user defined field
                return Sql.GetByParentUserDefinedField;
            }

            throw new NotSupportedException();
        }

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType,
            Guid parentId)
        {
            // The branches mirror GetEntitiesQueryStatement so that each parameter name fits the
            // procedure chosen there. For example, an Organization parent adds @FacilityId for the
            // facility procedure.
            if (parentType == typeof(Organization) || typeof(Organization).IsAssignableFrom(parentType))
            {
                // Facility
                DACHelper.AddCommandParameter(dbCommand, "@FacilityId", DbType.Guid, parentId);
            }
            else if (parentType == typeof(UserDefinedField))
            {
                // user defined field
                DACHelper.AddCommandParameter(dbCommand, "@UserDefinedFieldsId", DbType.Guid, parentId);
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            return Sql.GetAllItemsByFacility;
        }
    }

    #endregion
}
