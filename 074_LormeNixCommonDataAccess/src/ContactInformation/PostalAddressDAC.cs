/*
 * Loads and saves postal addresses that belong to an owner entity, through LormeNix stored
 * procedures. The owner's CLR type name is parsed into PostalAddressType, and that decides both
 * the query procedure and the OwnerType value stored with each address. Owners known by a Guid and
 * owners known by a 64-bit database id have separate query and insert overloads. The long-id
 * insert path writes the owner id and type back into the entity before binding them. Updates and
 * ResetDefaultValues share one parameter list that includes the row's timestamp.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Common.DataAccess.ContactInformation
{
    public sealed class PostalAddressDAC : ChildEntitySPDAC<PostalAddress>, IChildrenOfMasterContainerDAC
    {
        #region Private Variables

        private const string GetPostalAddressForFacilityStoredProc = "EXEC [LormeNix].[Get_PostalAddressByFacilityId] @p_FacilityId";
        private const string GetPostalAddressByGuidOwnerIdSql = "[LormeNix].[Get_PostalAddressesByParentGuid]";
        private const string GetPostalAddressByIntOwnerIdSql = "[LormeNix].[Get_PostalAddressesByParentInt]";

        private const string InsertSql = "[LormeNix].[Insert_PostalAddresses]";
        private const string UpdateSql = "[LormeNix].[Update_PostalAddresses]";
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_PostalAddresses]";

        #endregion

        #region IChildEntityDAC
        protected override string DeleteStoredProcedureName
        {
            get
            {
                return DeleteStoredProcedureSql;
            }
        }
        /// <summary>
        /// Purchase and sales order owners are read through the integer-keyed procedure, and every
        /// other owner type through the Guid-keyed one.
        /// </summary>
        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            PostalAddressType ownerType = GetPostalAddressType(parentType);
            if (ownerType == PostalAddressType.PurchaseOrder || ownerType == PostalAddressType.SalesOrder)
            {
                return GetPostalAddressByIntOwnerIdSql;
            }
            else
            {
                return GetPostalAddressByGuidOwnerIdSql;
            }

        }

        /// <summary>
        /// Uses the simple class name with no namespace, so an owner class must be named exactly
        /// like a PostalAddressType member.
        /// </summary>
        private static PostalAddressType GetPostalAddressType(Type parentType)
        {
            return EnumHelper.Parse<PostalAddressType>(parentType.Name);
        }

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@OwnerId", DbType.Guid, parentId);
        }

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, long parentDbId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Owner_ID", DbType.Int64, parentDbId);
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, GetPostalAddressType(parentType));
        }

        /// <summary>
        /// Column names must match the result sets of both query procedures, including the
        /// OwnerType column read as the enum.
        /// </summary>
        protected override PostalAddress CreateEntity(TypedDataReader dataReader)
        {
            return new PostalAddress(
                    dataReader.GetGuid("OwnerID"),
                    dataReader.GetGuid("PostalAddressesID"),
                    dataReader.GetString("Description"),
                    dataReader.GetString("Street"),
                    dataReader.GetString("Street2"),
                    dataReader.GetString("City"),
                    dataReader.GetString("State"),
                    dataReader.GetString("PostalCode"),
                    dataReader.GetBoolean("IsDefault"),
                    dataReader.GetNullableGuid("CountriesID"),
                    dataReader.GetGuid("SelectionListsID"),
                    dataReader.GetInt64("Owner_Id"),
                    dataReader.GetEnum<PostalAddressType>("OwnerType"),
                    dataReader.GetTimeStamp("RecordVersion"));

        }

        protected override string GetUpdateStatement()
        {
            return UpdateSql;
        }

        protected override string GetInsertStatement()
        {
            return InsertSql;
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, PostalAddress entity, Type parentType, Guid parentId)
        {
            FillParams(dbCommand, entity);
            // FillParams does not read OwnerType, so setting it after that call changes only the
            // entity and the @OwnerType value bound below.
            entity.OwnerType = GetPostalAddressType(parentType);

            DACHelper.AddCommandParameter(dbCommand, "@OwnerID", DbType.Guid, parentId);
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, entity.OwnerType);
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, PostalAddress entity, Type parentType, long parentDatabaseId)
        {
            // Owner fields are assigned on the caller's entity before binding, so the entity keeps
            // the owner id and type it was saved with. @OwnerId is bound from whatever Guid the
            // entity already holds.
            entity.OwnerDbId = parentDatabaseId;
            entity.OwnerType = GetPostalAddressType(parentType);
            FillParams(dbCommand, entity);

            DACHelper.AddCommandParameter(dbCommand, "@OwnerId", DbType.Guid, entity.OwnerId);
            DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, entity.OwnerDbId);
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, entity.OwnerType);
        }

        /// <summary>
        /// Shared by insert, update and ResetDefaultValues. It binds the address fields but not the
        /// owner fields or the timestamp, which each caller adds itself.
        /// </summary>
        private void FillParams(DbCommand dbCommand, PostalAddress entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@PostalAddressesId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@Street", DbType.String, entity.Street);
            DACHelper.AddCommandParameter(dbCommand, "@Street2", DbType.String, entity.Street2);
            DACHelper.AddCommandParameter(dbCommand, "@City", DbType.String, entity.City);
            DACHelper.AddCommandParameter(dbCommand, "@State", DbType.String, entity.State);
            DACHelper.AddCommandParameter(dbCommand, "@PostalCode", DbType.String, entity.PostalCode);
            DACHelper.AddCommandParameter(dbCommand, "@IsDefault", DbType.Boolean, entity.IsDefault);
            DACHelper.AddCommandParameter(dbCommand, "@SelectionListsId", DbType.Guid, entity.AddressTypeId);
            DACHelper.AddCommandParameter(dbCommand, "@CountriesId", DbType.Guid, entity.CountryId);
        }

        /// <summary>
        /// Sends all owner fields and the entity's current RecordVersion timestamp along with the
        /// address fields.
        /// </summary>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, PostalAddress postalAddress)
        {
            FillParams(dbCommand, postalAddress);
            DACHelper.AddCommandParameter(dbCommand, "@OwnerId", DbType.Guid, postalAddress.OwnerId);
            DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, postalAddress.OwnerDbId);
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, postalAddress.OwnerType);
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, postalAddress.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@PostalAddressesId", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }
        #endregion

        /// <summary>
        /// Runs the update procedure directly with the full update parameter set. The finally block
        /// disposes the command even when execution throws, and the null check covers a failure
        /// before the command was created.
        /// </summary>
        public void ResetDefaultValues(PostalAddress postalAddress)
        {
            DbCommand dbCommand = null;
            try
            {
                Database db = CreateDatabase();
                dbCommand = DACHelper.CreateCommand(db, UpdateSql, true);

                FillUpdateCommandParams(ref db, ref dbCommand, postalAddress);

                ExecuteNonQuery(db, dbCommand);
            }
            catch (Exception exception)
            {
                LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }
        }

        /// <summary>
        /// The master container type is not used. The same facility query text is returned for
        /// every container type.
        /// </summary>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            return GetPostalAddressForFacilityStoredProc;
        }
    }
}
