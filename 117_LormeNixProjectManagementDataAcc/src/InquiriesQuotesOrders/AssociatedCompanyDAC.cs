/*
 * Maps associated-company rows to AssociatedCompany entities that belong to a parent, and gives
 * the child-entity base class the procedures and parameters it runs. The parent type selects both
 * the query and its parameter. Structure children load through a procedure keyed by the
 * structure's database id. Order-transaction children load through the EXEC statement returned by
 * GetSelectChildrenEntitiesSqlString, with @Transactions_Id filled from the same parameter method.
 * Insert records the parent's database id on the entity and writes an owner-type byte derived from
 * the parent type. Update and delete are keyed on the row's database id and send its timestamp.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders
{
    public sealed class AssociatedCompanyDAC : ChildEntitySPDAC<AssociatedCompany>, IChildrenOfMasterContainerDAC, IEntityCreator
    {
        private const string GetOTCompanyStoredProc = "EXEC [LormeNix].[Get_AssociatedCompaniesByTransactionsId] @Transactions_Id";
        private const string GetAssociatedCompanyByStructuresDbIdStoredProc = @"[LormeNix].[Get_AssociatedCompaniesByStructuresId]";
        private const string InsertAssociatedCompanySql = @"[LormeNix].[Insert_AssociatedCompanies]";
        private const string UpdateAssociatedCompanySql = @"[LormeNix].[Update_AssociatedCompanies]";

        private const string DeleteStoredProcedureSql = @"[LormeNix].[Del_AssociatedCompanies]";

        protected override string DeleteStoredProcedureName
        {
            get { return DeleteStoredProcedureSql; }
        }

        /// <summary>
        /// Only Structure parents are mapped here. Any other type, OrderTransaction included,
        /// throws NotImplementedException naming that type.
        /// </summary>
        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            if (parentType == typeof(Structure))
            {
                return GetAssociatedCompanyByStructuresDbIdStoredProc;
            }

            throw new NotImplementedException(string.Format("Parent type {0} not supported", parentType.Name));
        }

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            throw new NotImplementedException();
        }

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, long parentDbId)
        {
            // The parameter name depends on the parent type, and any other parent type adds no
            // parameter.
            if (parentType == typeof(OrderTransaction))
            {
                DACHelper.AddCommandParameter(dbCommand, "@Transactions_Id", DbType.Int64, parentDbId);
            }
            else if (parentType == typeof(Structure))
            {
                DACHelper.AddCommandParameter(dbCommand, "@Structures_Id", DbType.Int64, parentDbId);
            }
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, AssociatedCompany entity, Type parentType, Guid parentId)
        {
            throw new NotImplementedException();
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, AssociatedCompany entity, Type parentType, long parentDatabaseId)
        {
            // If the database, the command or the entity is null, no parameters are added and the
            // command is left unchanged.
            if (db != null && dbCommand != null && entity != null)
            {
                // The entity itself is changed: ParentDbId is set first, and that value is then
                // sent as @Owner_ID.
                entity.ParentDbId = parentDatabaseId;
                // The owner type defaults to OrderTransaction, so any parent type other than
                // Structure is written as an order-transaction owner.
                BusinessObjectType businessObjectType = BusinessObjectType.OrderTransaction;

                if (parentType == typeof(Structure))
                {
                    businessObjectType = BusinessObjectType.Structure;
                }
                
                DACHelper.AddCommandParameter(dbCommand, "@AssociatedCompaniesID", DbType.Guid, entity.Id);
                DACHelper.AddCommandParameter(dbCommand, "@Owner_ID", DbType.Int64, entity.ParentDbId);
                // The BusinessObjectType enum value is passed as the Byte-typed parameter.
                DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, businessObjectType);
                DACHelper.AddCommandParameter(dbCommand, "@CompanyProfilesID", DbType.Guid, entity.CompanyProfilesId);
                DACHelper.AddCommandParameter(dbCommand, "@ContactsId", DbType.Guid, entity.ContactId);
                DACHelper.AddCommandParameter(dbCommand, "@CompanyType", DbType.String, entity.Type);
                DACHelper.AddCommandParameter(dbCommand, "@SortOrder", DbType.Byte, entity.SortOrder);
            }
        }

        protected override AssociatedCompany CreateEntity(TypedDataReader dataReader)
        {
            AssociatedCompany company = null;
            // A null reader yields a null entity instead of an exception.
            if (dataReader != null)
            {
                var reId = dataReader.GetGuid("AssociatedCompaniesID");
                var compId = dataReader.GetGuid("CompanyProfilesID");
                var recordVersion = dataReader.GetTimeStamp("RecordVersion");
                // The owner's Guid comes from a ParentId column, and its database id comes from
                // Owner_ID.
                var ownerId = dataReader.GetGuid("ParentId");
                // ContactsID is read as nullable, so a company row with no contact still maps.
                var conId = dataReader.GetNullableGuid("ContactsID");

                var compDbId = dataReader.GetInt64("AssociatedCompanies_ID");
                var ownerDbId = dataReader.GetInt64("Owner_ID");
                var type = dataReader.GetString("CompanyType");
                var sortOrder = dataReader.GetByte("SortOrder");

                company = new AssociatedCompany(reId, compId, ownerId, ownerDbId, conId, recordVersion, compDbId,
                                                  type, sortOrder);
            }

            return company;

        }

        protected override string GetUpdateStatement()
        {
            return UpdateAssociatedCompanySql;
        }

        protected override string GetInsertStatement()
        {
            return InsertAssociatedCompanySql;
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, AssociatedCompany entity)
        {
            // Only the contact, company type and sort order are sent for change. The company
            // profile and owner are not touched, and RecordVersion carries the timestamp read in
            // CreateEntity.
            DACHelper.AddCommandParameter(dbCommand, "@AssociatedCompanies_Id", DbType.Int64, entity.DatabaseId);
            DACHelper.AddCommandParameter(dbCommand, "@ContactsId", DbType.Guid, entity.ContactId);
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
            DACHelper.AddCommandParameter(dbCommand, "@CompanyType", DbType.String, entity.Type);
            DACHelper.AddCommandParameter(dbCommand, "@SortOrder", DbType.Int16, entity.SortOrder);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, BaseEntity entity)
        {

            var associatedCompany = (AssociatedCompany)entity;
            // The delete is keyed on the database id and sends the timestamp as
            // @PrimaryKeyTimeStamp.
            DACHelper.AddCommandParameter(dbCommand, "@AssociatedCompanies_ID", DbType.Int64, associatedCompany.DatabaseId );
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, associatedCompany.TimeStamp);
        }


        /// <summary>
        /// Only null is rejected; any non-null type gets the same order-transaction statement.
        /// </summary>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            if (masterContainerType == null)
            {
                throw new ArgumentNullException("Master container type can't be null!");
            }

            return GetOTCompanyStoredProc;
        }
    }
}
