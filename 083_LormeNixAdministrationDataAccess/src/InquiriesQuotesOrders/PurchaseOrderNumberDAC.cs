using System;
using System.Collections.Generic;
using System.Data;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Infrastructure.DAC;
using System.Data.Common;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;


namespace LormeNix.Administration.DataAccess.InquiriesQuotesOrders
{
    /// <summary>
    /// Responsible for querying, inserting, updating, and deleting Purchase order number entities
    /// </summary>
    public sealed class PurchaseOrderNumberDAC : RootEntitySPDAC<PurchaseOrderNumber>, IChildrenOfMasterContainerDAC
    {
        #region Statements

        //gets Purchase Order Numbers for Orders and Structures
        /// <summary>
        /// Identifier for the Stored Procedure that returns Child entities
        /// </summary>
        private const string GetPurchaseOrderNumberStoredProc = "EXEC [LormeNix].[Get_PurchaseOrderNumberForTransactions] @Transactions_Id";

        /// <summary>
        /// Column Id to make this Entity unique
        /// </summary>
        private const string IdColumnName = "PurchaseOrderNumbersId";

        ///<summary>
        /// SQL that retrieves a  Purchase Order Number by id
        /// </summary>
        private const string SelectSql = "[LormeNix].[Get_PurchaseOrderNumberById]";

        /// <summary>
        /// SQL that retrieves Purchase Order Number by owner id
        /// </summary>
        private const string GetByParentSql = "[LormeNix].[Get_PurchaseOrderNumberByOwnerId]";

        /// <summary>
        /// SQL that insert a Purchase Order Number
        /// </summary>
        private const string InsertSql = "[LormeNix].[Insert_PurchaseOrderNumbers]";

        /// <summary>
        /// SQL to update a Purchase Order Number
        /// </summary>
        private const string UpdateSql = "[LormeNix].[Update_PurchaseOrderNumbers]";

        ///<summary>
        ///SQL to delete a Purchase Order Number
        ///</summary>
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_PurchaseOrderNumbers]";

        ///<summary>
        /// Returns the delete stored procedure
        ///</summary>
        protected override string DeleteStoredProcedureName { get { return DeleteStoredProcedureSql; } }
        
        /// <summary>
        /// returns the PurchaseOrderNumbersID column name
        /// </summary>
        /// <returns>string PurchaseOrderNumbersID </returns>
        protected override string GetIdColumnName()
        {
            return IdColumnName;  
        }
        /// <summary>
        /// returns select sql anme
        /// </summary>
        /// <returns>string SelectSql</returns>
        protected override string GetEntityQueryStatement()
        {
            return SelectSql;
        }
        /// <summary>
        /// returns update SQL name
        /// </summary>
        /// <returns>string UpdateSql</returns>
        protected override string GetUpdateStatement()
        {
            return UpdateSql;
        }
        /// <summary>
        /// returns insert SQL name
        /// </summary>
        /// <returns>string InsertSql</returns>
        protected override string GetInsertStatement()
        {
            return InsertSql;
        }


        /// <summary>
        /// gets the SQL that will return all items for the specified parent. This is used in the implementation of LoadEntitiesFromParent.
        /// </summary>
        /// <param name="parentType"></param>
        /// <returns></returns>
        public override string GetAllItemsStatement(Type parentType)
        {
            return GetByParentSql;
        }


        /// <summary>
        /// queries and entire purchase order number by id
        /// </summary>
        /// <param name="db">the database connection being used</param>
        /// <param name="dbCommand">the command being used</param>
        /// <param name="databaseId">the data base id of the Order Transaction/Structure</param>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, long databaseId)
        {
            // The parameter name and Int64 type must match the id lookup stored procedure; the
            // value is the numeric database id, not the Guid.
            DACHelper.AddCommandParameter(dbCommand, "@PurchaseOrderNumbers_Id", DbType.Int64, databaseId);
        }
        /// <summary>
        /// Fills the owner-based lookup with both the numeric owner id and an owner kind, so an
        /// order and a structure that share a numeric id return separate rows.
        /// </summary>
        public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, long parentDatabaseId)
        {
            DACHelper.AddCommandParameter(command, "@Owner_Id", DbType.Int64, parentDatabaseId);
            // Sent as a Byte because the owner kind is stored as a small integer; the enum value
            // must stay in byte range.
            DACHelper.AddCommandParameter(command, "@OwnerType", DbType.Byte, GetOwnerTypeByParentType(type));
        }
        /// <summary>
        /// Maps a parent CLR type to the owner kind stored with each row. Only OrderTransaction and
        /// Structure are matched by exact type; any other type, including a subclass or null, falls
        /// back to Inquiry.
        /// </summary>
        private PurchaseOrderNumberType GetOwnerTypeByParentType(Type type)
        {
            PurchaseOrderNumberType purchaseOrderNumberType = PurchaseOrderNumberType.Inquiry;
            if (type == typeof(OrderTransaction))
            {
                purchaseOrderNumberType = PurchaseOrderNumberType.OrderTransaction;
            }
            else if (type == typeof(Structure))
            {
                purchaseOrderNumberType = PurchaseOrderNumberType.Structure;
            }
            return purchaseOrderNumberType;
        }
        /// <summary>
        /// updates a purchase order number in the database
        /// </summary>
        /// <param name="db">the database connection being used</param>
        /// <param name="dbCommand">the command being used</param>
        /// <param name="entity">the assigned PurchaseOrderNumber entity</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, PurchaseOrderNumber entity)
        {
            // The update command reuses every insert parameter and then adds the numeric id and
            // row version, so any parameter added to the insert is also sent on update.
            FillInsertCommandParams(ref db, ref dbCommand, entity);
            DACHelper.AddCommandParameter(dbCommand, "@PurchaseOrderNumbers_Id", DbType.Int64, entity.DatabaseId);
            // The row version is sent with the update so the procedure can compare it with the
            // stored version and reject a row another user has changed.
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
        }
        /// <summary>
        /// inserts a new purchase order number in the database
        /// </summary>
        /// <param name="db">the database connection being used</param>
        /// <param name="dbCommand">the command being used</param>
        /// <param name="entity">the assigned PurchaseOrderNumber entity</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, PurchaseOrderNumber entity)
        {

            // Parameters are matched by name, so their order here does not matter, but each name
            // must match the insert procedure exactly.
            DACHelper.AddCommandParameter(dbCommand, "@PurchaseOrderNumber", DbType.String, entity.PurchaseOrderNumberValue);
            DACHelper.AddCommandParameter(dbCommand, "@Description", DbType.String, entity.Description);
            DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, entity.OwnerDbId);
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, entity.PurchaseOrderNumberTypeValue);
            DACHelper.AddCommandParameter(dbCommand, "@PurchaseOrderNumbersId", DbType.Guid, entity.Id);
        }
        /// <summary>
        /// Purchase order number is being deleted from the database
        /// </summary>
        /// <param name="db">the database connection being used</param>
        /// <param name="dbCommand">the command being used</param>
        /// <param name="entity">the assigned PurchaseOrderNumber entity</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, BaseEntity entity)
        {
            // The cast throws InvalidCastException if an entity of another type is passed in,
            // before any parameter is added.
            PurchaseOrderNumber purchaseOrderNumber = (PurchaseOrderNumber)entity;
            DACHelper.AddCommandParameter(dbCommand, "@PurchaseOrderNumbersId", DbType.Guid, entity.Id);
            // Both the Guid and the numeric id are sent, together with the row version and owner,
            // so the delete procedure has every key it might check.
            DACHelper.AddCommandParameter(dbCommand, "@PurchaseOrderNumbers_Id", DbType.Int64, (long)entity.DatabaseId);
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, purchaseOrderNumber.TimeStamp);
            DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, purchaseOrderNumber.OwnerDbId);
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, purchaseOrderNumber.PurchaseOrderNumberTypeValue);
        }
        /// <summary>
        /// uses the TypedDataReader to return a new Purchase Order Number entity
        /// </summary>
        /// <param name="dataReader">A typed data reader that fills with items from a database, specific to LormeNix data logic</param>
        /// <returns>A new PurchaseOrderNumber entity</returns>
        protected override PurchaseOrderNumber CreateEntity(TypedDataReader dataReader)
        {
            // Argument order must match the PurchaseOrderNumber constructor; both Guid and Int64
            // ids are read for the entity and for its owner.
            return new PurchaseOrderNumber(
                dataReader.GetGuid(IdColumnName),
                dataReader.GetGuid("OwnerId"),
                dataReader.GetEnum<PurchaseOrderNumberType>("OwnerType"),
                dataReader.GetString("PurchaseOrderNumber"),
                dataReader.GetString("Description"),
                dataReader.GetInt64("Owner_Id"),
                dataReader.GetTimeStamp("RecordVersion"),
                dataReader.GetInt64("PurchaseOrderNumbers_Id"));
        }
        /// <summary>
        /// Returns Child Entities on the  master container type
        /// </summary>
        /// <param name="masterContainerType">the type of master container (OrderTransaction/Structure)</param>
        /// <returns>SelectSql statement</returns>
        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            // The argument is checked but not otherwise used; every master container type gets the
            // same procedure text.
            if (masterContainerType == null)
            {
                throw new ArgumentNullException("Master container type can't be null!");
            }
            // Unlike the other statements this is full EXEC text with a @Transactions_Id
            // placeholder, so the caller must supply that parameter and run it as text.
            return GetPurchaseOrderNumberStoredProc; 
        }

        /// <summary>
        /// Retrieves all PurchaseOrderNumbers associated with a structure by structure Id.
        /// </summary>
        /// <param name="structureId">structure Id</param>
        /// <returns>List of PurchaseOrderNumbers</returns>
        public List<PurchaseOrderNumber> GetPurchaseOrderNumbersByStructureId(long structureId)
        {
            var purchaseOrderNumbers = new List<PurchaseOrderNumber>();
            try
            {
                Database database = CreateDatabase();
                // The owner kind is passed here to CreateCommand as well as bound below as a
                // parameter.
                using (DbCommand command = DACHelper.CreateCommand(database, GetByParentSql, true, PurchaseOrderNumberType.Structure.GetValue<byte>()))
                {
                    DACHelper.AddCommandParameter(command, "@Owner_Id", DbType.Int64, structureId);
                    // This name differs in case from "@OwnerType" used elsewhere; SQL Server
                    // parameter names are case-insensitive under the usual collation.
                    DACHelper.AddCommandParameter(command, "@ownerType", DbType.Byte, PurchaseOrderNumberType.Structure.GetValue<byte>());
                    // Returns an empty list when the structure has no purchase order numbers.
                    using (var reader = new TypedDataReader(this.ExecuteReader(database, command)))
                    {
                        while (reader.Read())
                        {
                            purchaseOrderNumbers.Add(CreateEntity(reader));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // The exception is processed, then rethrown with its original stack, so callers
                // still see the failure.
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return purchaseOrderNumbers;
        }
        #endregion Statements
    }
}
//     END OF CLASS
