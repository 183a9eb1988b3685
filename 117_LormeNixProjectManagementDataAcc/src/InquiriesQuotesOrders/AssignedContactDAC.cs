/*
 * Maps assigned-contact rows to AssignedContact entities and back, giving the stored-procedure
 * base class the procedure names and parameter lists it uses to select, insert, update and delete.
 * The base class calls these overrides. CreateEntity reads one row by column name, and
 * CreateEntities repeats it over a whole reader. An owner is identified by its 64-bit database id
 * plus an owner-type byte, and that byte is chosen from the parent type: order transaction or
 * structure. Update reuses the insert parameters and adds the row key and timestamp, so the insert
 * and update procedures share most of their parameter names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders
{
    public sealed class AssignedContactDAC : RootEntitySPDAC<AssignedContact>, IChildrenOfMasterContainerDAC, IEntityCreator
    {
        private const string GetAssignedContactsStoredProc = "EXEC [LormeNix].[Get_AssignedContactsForTransactions] @Transactions_Id";
        private const string SelectSqlById = @"[LormeNix].[Get_AssignedContacts]";
        private const string UpdateSql = @"[LormeNix].[Update_AssignedContacts]";
        private const string InsertSql = @"[LormeNix].[Insert_AssignedContacts]";
        /// <summary>
        /// The same procedure serves every parent type; FillParentIdsQueryCommandParams and
        /// FillIdsQueryCommandParams supply the owner filter.
        /// </summary>
        private const string SelectSqlByOwnerIdOrContactId = @"[LormeNix].[Get_AssignedContactsByOwnerId]";

        private const string DeleteStoredProcedureSql = @"[LormeNix].[Del_AssignedContacts]";

        protected override string DeleteStoredProcedureName
        {
            get { return DeleteStoredProcedureSql; }
        }

        protected override AssignedContact CreateEntity(TypedDataReader dataReader)
        {
            Guid assignedContactsId = dataReader.GetGuid("AssignedContactsId");
            long assignedContacts_id = dataReader.GetInt64("AssignedContacts_Id");
            Guid ownerId = dataReader.GetGuid("OwnerId");
            Guid contactsId = dataReader.GetGuid("ContactsId");
            // The owner type is read as a raw byte and passed straight to the constructor, which
            // takes it as its byte argument.
            byte byteOwnerType = dataReader.GetByte("OwnerType");

            string desc = dataReader.GetString("Description");
            long owner_Id = dataReader.GetInt64("Owner_Id");
            bool isDefault = dataReader.GetBoolean("IsDefault");
            SqlBinary readRecordVersion = dataReader.GetTimeStamp("RecordVersion");

            var newAssignedContact = new AssignedContact(assignedContactsId, contactsId, ownerId, byteOwnerType,
                                desc, owner_Id, assignedContacts_id, isDefault, readRecordVersion);

            return newAssignedContact;
        }

        protected override string GetEntityQueryStatement()
        {
            return SelectSqlById;
        }

        public override string GetAllItemsStatement(Type parentType)
        {
            return SelectSqlByOwnerIdOrContactId;
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            throw new NotImplementedException();
        }

        protected override string GetIdColumnName()
        {
            return "AssignedContacts_Id";
        }

        protected override string GetInsertStatement()
        {
            return InsertSql;
        }

        protected override string GetUpdateStatement()
        {
            return UpdateSql;
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, long id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@AssignedContacts_ID", DbType.Int64, id);
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            throw new NotImplementedException();
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            throw new NotImplementedException();
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType,
                                                     long parentDbId)
        {
            // The owner id is always added. @ownerType is added only for OrderTransaction or
            // Structure parents, so for any other parent type the procedure receives no owner-type
            // parameter at all.
            DACHelper.AddCommandParameter(dbCommand, "@owner_Id", DbType.Int64, parentDbId);

            // For example, an OrderTransaction parent with database id 42 sends @owner_Id = 42 and
            // @ownerType = the byte value of OwnerTypeEnum.OrderTransaction.
            if (parentType == typeof(OrderTransaction))
            {
                DACHelper.AddCommandParameter(dbCommand, "@ownerType", DbType.Byte, (byte)AssignedContact.OwnerTypeEnum.OrderTransaction);
            }
            else if (parentType == typeof (LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure)) 
            {
                DACHelper.AddCommandParameter(dbCommand, "@ownerType", DbType.Byte, (byte)AssignedContact.OwnerTypeEnum.Structure);
            }
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand,
                                                        AssignedContact assignedContact)
        {

            // The entity's Role is stored in the Description column and IsPrimary in IsDefault,
            // and CreateEntity reads both back from those same columns.
            DACHelper.AddCommandParameter(dbCommand, "@Description", DbType.String, assignedContact.Role);
            DACHelper.AddCommandParameter(dbCommand, "@ContactsId", DbType.Guid, assignedContact.ContactsId);
            DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, assignedContact.OwnerDbId);
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, (byte)assignedContact.OwnerType);
            DACHelper.AddCommandParameter(dbCommand, "@AssignedContactsId", DbType.Guid, assignedContact.Id);
            DACHelper.AddCommandParameter(dbCommand, "@IsDefault", DbType.Boolean, assignedContact.IsPrimary);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand,
                                                        AssignedContact assignedContact)
        {
            // Every insert parameter is added first, so the update procedure must accept all of
            // them as well as the row key and timestamp added below.
            FillInsertCommandParams(ref db, ref dbCommand, assignedContact);
            DACHelper.AddCommandParameter(dbCommand, "@AssignedContacts_Id", DbType.Int64,
                                          assignedContact.DatabaseId);
            // This is the RecordVersion value read in CreateEntity, returned so the procedure can
            // compare it with the stored row version.
            DACHelper.AddCommandParameter(dbCommand, "@TimeStamp", DbType.Binary, assignedContact.TimeStamp);

        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, BaseEntity entity)
        {
            var assignedContact = (AssignedContact)entity;

            // The delete sends both keys together with the owner id and owner type.
            DACHelper.AddCommandParameter(dbCommand, "@AssignedContacts_Id", DbType.Int64, assignedContact.DatabaseId);
            DACHelper.AddCommandParameter(dbCommand, "@AssignedContactsId", DbType.Guid, assignedContact.Id);
            DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, assignedContact.OwnerDbId);
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, assignedContact.OwnerType);

        }

        public override void FillParentIdsQueryCommandParams(Database db, DbCommand dbCommand, Type type, long id)
        {
            // ContactsId is sent as null, so the lookup uses the owner id and owner type rather
            // than a contact.
            DACHelper.AddCommandParameter(dbCommand, "@ContactsId", DbType.Guid, null);
            DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, id);

            // As in FillIdsQueryCommandParams, any parent type other than these two leaves
            // @OwnerType unset.
            if (type == typeof(OrderTransaction))
            {
                DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, (byte)AssignedContact.OwnerTypeEnum.OrderTransaction);
            }
            else if (type == typeof(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure))
            {
                DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, (byte)AssignedContact.OwnerTypeEnum.Structure);
            }
        }

        /// <summary>
        /// The reader is read until it runs out, and each row becomes one entity; an empty reader
        /// gives an empty array.
        /// </summary>
        public override IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader)
        {
            var assignedContacts = new List<AssignedContact>();
            while (dataReader.Read())
            {
                assignedContacts.Add(CreateEntity(dataReader));
            }

            return assignedContacts.ToArray();
        }

        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            // Only null is rejected. Any non-null type gets the same statement, because the type
            // is not used otherwise.
            if (masterContainerType == null)
            {
                throw new ArgumentNullException("Master container type can't be null!");
            }

            return GetAssignedContactsStoredProc;
        }
    }
}
