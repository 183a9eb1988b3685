/*
 * Loads and saves management schemes. Each scheme's owner is identified by a 64-bit database id
 * plus a SchemeOwnerType value rather than by a Guid. Loading by parent goes through the long
 * overload of FillParentIdsQueryCommandParams, which maps the parent's Type to an owner type,
 * while the Guid overload throws NotSupportedException. Insert and update share one parameter
 * list, and update and delete add the record version timestamp. The class also checks name
 * uniqueness for system-admin schemes and exposes CreateEntity for batch loading through
 * ICreateBatchLoadEntityDAC.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.DataAccess;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Administration.DataAccess.Integration
{
    public sealed class MgmtSchemeDAC : RootEntitySPDAC<MgmtScheme>, ICreateBatchLoadEntityDAC
    {
        private const string IdColumnName = "MgmtSchemesId";
        private const string GetMgmtSchemeByParentSql = "[LormeNix].[Get_MgmtSchemeByOwner]";
        private const string GetMgmtSchemeByIdSql = "[LormeNix].[Get_MgmtSchemeById]";
        private const string UpdateMgmtSchemesSql = "[LormeNix].[Update_MgmtSchemes]";
        private const string InsertMgmtSchemesSql = "[LormeNix].[Insert_MgmtSchemes]";
        private const string DeleteMgmtSchemesSql = "[LormeNix].[Del_MgmtSchemes]";
        private const string CheckMgmtSchemeNameIsUniqueSql = "[LormeNix].[Check_SchemeNameIsUnique]";

        protected override string DeleteStoredProcedureName { get { return DeleteMgmtSchemesSql;} }

        protected override MgmtScheme CreateEntity(TypedDataReader dataReader)
        {

            // The Properties column is mapped to the xml argument. Owner_Id is read as Int64 and
            // both enums are read with GetEnum.
            return new MgmtScheme(
                id: dataReader.GetGuid(IdColumnName),
                isActive: dataReader.GetBoolean("IsActive"),
                name: dataReader.GetString("Name"),
                xml: dataReader.GetString("Properties"),
                schemeType:dataReader.GetEnum<SchemeType>("SchemeType"),
                ownerDbId:dataReader.GetInt64("Owner_Id"),
                ownerType:dataReader.GetEnum<SchemeOwnerType>("OwnerType"),
                timestamp: dataReader.GetTimeStamp("RecordVersion")  
                );
        }

        protected override string GetIdColumnName()
        {
            return IdColumnName;
        }

        #region IRootEntityDAC<MgmtScheme> Members

        public override string GetAllItemsStatement(Type parentType)
        {
            return GetMgmtSchemeByParentSql;
        }

        /// <summary>
        /// Owners are identified by a long database id, so a Guid parent id cannot be translated
        /// into this query.
        /// </summary>
        public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
        {
            throw new NotSupportedException();
        }

        public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, long parentDatabaseId)
        {
            DACHelper.AddCommandParameter(command, "@Owner_Id", DbType.Int64, parentDatabaseId);
            // An unmapped parent type sends SchemeOwnerType.SystemAdmin rather than throwing.
            DACHelper.AddCommandParameter(command, "@OwnerType", DbType.Byte, GetOwnerTypeByParentType(type));
        }

        private SchemeOwnerType GetOwnerTypeByParentType(Type type)
        {
            // Worked mapping: typeof(OrderTransaction) gives OrderTransaction and
            // typeof(Structure) gives Structure. Any other Type, including null or a subclass of
            // those two, keeps the SystemAdmin default because the comparison is exact.
            SchemeOwnerType ownerType = SchemeOwnerType.SystemAdmin;
            if (type == typeof(OrderTransaction))
            {
                ownerType = SchemeOwnerType.OrderTransaction;
            }
            else if (type == typeof(Structure))
            {
                ownerType = SchemeOwnerType.Structure;
            }
            return ownerType;
        }
        #endregion

        #region RootEntityDAC<MgmtScheme> Members

        protected override string GetEntityQueryStatement()
        {
            return GetMgmtSchemeByIdSql;
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@MgmtSchemesId", DbType.Guid, id);
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            return String.Empty;
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
        }

        protected override string GetInsertStatement()
        {
            return InsertMgmtSchemesSql;
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, MgmtScheme mgmtScheme)
        {
            DACHelper.AddCommandParameter(dbCommand, "@MgmtSchemesId", DbType.Guid, mgmtScheme.Id);
            DACHelper.AddCommandParameter(dbCommand, "@Name", DbType.String, mgmtScheme.Name);
            DACHelper.AddCommandParameter(dbCommand, "@Properties", DbType.String, mgmtScheme.XML);
            // SchemeType and OwnerType are enum values sent with DbType.Byte, matching how
            // FillParentIdsQueryCommandParams sends the owner type.
            DACHelper.AddCommandParameter(dbCommand, "@SchemeType", DbType.Byte, mgmtScheme.SchemeType);
            DACHelper.AddCommandParameter(dbCommand, "@IsActive", DbType.Boolean, mgmtScheme.IsActive);
            DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, mgmtScheme.OwnerDbId);
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, mgmtScheme.OwnerType);
        }

        protected override string GetUpdateStatement()
        {
            return UpdateMgmtSchemesSql;
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, MgmtScheme mgmtScheme)
        {
            //Even if they are named differently the fields are all the same so lets just define them once.
            FillInsertCommandParams(ref db, ref dbCommand, mgmtScheme);
            // The timestamp read from RecordVersion is appended after the seven shared parameters.
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, mgmtScheme.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@MgmtSchemesId", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }
        #endregion

        /// <summary>
        /// This is a public wrapper that lets callers outside the class hierarchy run the base
        /// class Update for a scheme.
        /// </summary>
        public void UpdateEntity(MgmtScheme scheme)
        { 
            Update(scheme);
        }

        public bool IsSchemeNameUnique( MgmtScheme schemeToCheck)
        {
            // A null scheme, or one owned by anything other than SystemAdmin, is reported as
            // unique without any database call. Only system-admin schemes are actually checked.
            if (schemeToCheck == null
                || schemeToCheck.OwnerType != SchemeOwnerType.SystemAdmin)
            {
                return true;
            }

            bool isUnique = false;
            try
            {
                Database db = CreateDatabase();
                using (DbCommand command = DACHelper.CreateCommand(db, CheckMgmtSchemeNameIsUniqueSql, true, 1))
                {
                    DACHelper.AddCommandParameter(command, "@Name", DbType.String, schemeToCheck.Name);
                    DACHelper.AddCommandParameter(command, "@SchemeType", DbType.Byte, schemeToCheck.SchemeType);
                    // The scheme's own id is sent along with its name and scheme type.
                    DACHelper.AddCommandParameter(command, "@MgmtSchemesId", DbType.Guid, schemeToCheck.Id);
                    // The scalar result is cast directly to bool, so the procedure has to return a
                    // boolean value.
                    isUnique = (bool)ExecuteScalar(db, command); 
                }
            }
            catch (Exception updateException) {
                // The exception is handed to the exception helper and then rethrown with a bare
                // throw, which keeps the original stack trace.
                ExceptionHelper.Instance.ProcessException(updateException);
                throw;
            }
            return isUnique;
        }

        /// <summary>
        /// Batch loaders reach the same row mapping as CreateEntity through this method, with the
        /// result typed as BaseEntity.
        /// </summary>
        public BaseEntity CreateBatchLoadEntity(TypedDataReader dataReader)
        {
            return CreateEntity(dataReader);
        }
    }
}
