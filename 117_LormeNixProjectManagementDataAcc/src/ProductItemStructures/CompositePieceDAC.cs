using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System.Linq;

namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
    /// <summary>
    /// Bulk data access for composite pieces: insert and update send one table-valued parameter
    /// built by PieceTableDataFactory, and deletes work per owning item.
    /// </summary>
    public sealed class CompositePieceDAC : ChildEntityDAC<CompositePiece>, ISaveBulkChangesDAC<CompositePiece>, ICreateBatchLoadEntityDAC
    {
        private const string InsertPieceStoredProc = "[LormeNix].[Insert_Pieces]";
        private const string IdColumnName = "PiecesID";
        private const string SelectCompositePieceByParentIdSql = "[LormeNix].[Get_PiecesByItemsId]";
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_Pieces]";
        private const string UpdateStoredProc = "[LormeNix].[Update_Pieces]";

        #region state engine methods
        /// <summary>
        /// Fills the insert command parameters
        /// </summary>
        /// <param name="db">The database</param>
        /// <param name="dbCommand">The current db command</param>
        /// <param name="entities">The child entities that are associated with the master container</param>
        /// <param name="entityParentInfoCollection">current parent info for referencing correct FK relations</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, CompositePiece[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            // The array is used as Piece[] because the shared table factory works on the base
            // piece type.
            Piece[] pieces = entities;
            var param = new SqlParameter("@tvpPieces", PieceTableDataFactory.CreatePieceTable(pieces, entityParentInfoCollection));
            param.SqlDbType = SqlDbType.Structured;
            dbCommand.Parameters.Add(param);
        }

        protected override CompositePiece CreateEntity(TypedDataReader dataReader)
        {
            var entity = new CompositePiece(
                    dataReader.GetGuid(CompositePieceDAC.IdColumnName),
                    dataReader.GetInt64("Pieces_ID"),
                    dataReader.GetInt64("Items_ID"),
                    dataReader.GetGuid("ItemsID"),
                    MaterialKey.Create(dataReader.GetNullableInt32("Materials_ID"), dataReader.GetNullableGuid("MaterialsID"), dataReader.GetNullableGuid("BaseMaterialCategoriesId")),
                    dataReader.GetNullableGuid("MaterialCategoriesId"),
                    (CostingUnitBaseType)dataReader.GetByte("BasedUnitsType"),
                    dataReader.GetDecimal("Cost"),
                    dataReader.GetString("Usage"),
                    dataReader.GetFloat("StockLength"),
                    dataReader.GetFloat("ActualMeasurement"),
                    dataReader.GetNullableFloat("Width"),
                    dataReader.GetNullableFloat("Depth"),
                    dataReader.GetDecimal("UnitCost"),
                    dataReader.GetEnum<ItemAndPieceType>("PieceType"),
                    dataReader.GetNullableInt64("ParentPieces_ID"),
                    null,
                    (float)dataReader.GetDecimal("Quantity"),
                    dataReader.GetTimeStamp("RecordVersion"),
                    dataReader.GetNullableGuid("ModelEntityPieceId"),
                    dataReader.GetFloat("ActualVolume"),
                    dataReader.GetFloat("NominalVolume"),
                    dataReader.GetFloat("Weight")
                     );

                
            return (entity);
        }

        #region action implementation methods
        /// <summary>
        /// Deletes by owning item ids, not by piece ids, so all pieces of every listed item are
        /// sent for deletion, not only the ones passed in.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, CompositePiece[] entities)
        {
            var itemIds = entities.Select(e => e.ItemsId).Distinct();
            // The ids go as one comma-separated string, not a table-valued parameter as in the
            // other DACs.
            DACHelper.AddCommandParameter(dbCommand, "@ItemIDList", DbType.String, DACHelper.BuildCommaDelimitedGuidString(itemIds));
        }


        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, CompositePiece entity)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Fills the Update Command Parameters
        /// </summary>
        /// <param name="db">The current database</param>
        /// <param name="dbCommand">The current database command</param>
        /// <param name="entities">The entities to perform the update operation on</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, CompositePiece[] entities)
        {
            Piece[] pieces = entities;
            // No parent info is passed on update, so pieces must already carry their parent
            // database ids.
            var param = new SqlParameter("@tvpPieces", PieceTableDataFactory.CreatePieceTable(pieces, null));
            param.SqlDbType = SqlDbType.Structured;
            dbCommand.Parameters.Add(param);
        }
        /// <summary>
        /// Gets the insert stored procedure
        /// </summary>
        /// <returns>insert stored procedure</returns>
        protected override string GetInsertStatement()
        {
            return InsertPieceStoredProc;
        }

        /// <summary>
        /// Gets the update stored procedure
        /// </summary>
        /// <returns>update stored procedure</returns>
        protected override string GetUpdateStatement()
        {
            return UpdateStoredProc;
        }
        #endregion

        #region query implementation methods

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            // Loads pieces by the parent item's Guid, not its database id.
            DACHelper.AddCommandParameter(dbCommand, "@p_ItemsId", System.Data.DbType.Guid, parentId);
        }

        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            return SelectCompositePieceByParentIdSql;
        }
        #endregion

        #region not implemented methods
        /// <summary>
        /// Fills the Insert Command Parameters
        /// </summary>
        /// <param name="db">The current database</param>
        /// <param name="dbCommand">The current database command</param>
        /// <param name="entity">The entity to perform the insert operation on</param>
        /// <param name="parentType">Parents Type</param>
        /// <param name="parentId">Parents Id</param>        
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, CompositePiece entity, Type parentType, Guid parentId)
        {
            throw new NotImplementedException();
        }
        #endregion
        #endregion

    #region Public Methods
    /// <summary>
    /// Deletes zero or more composite pieces
    /// </summary>
    /// <param name="entities">The pieces to delete</param>
    /// <returns>True on success</returns>
    public bool Delete(CompositePiece[] entities)
    {
        return DeleteBulkChanges(entities);
    }

    /// <summary>
    /// Inserts one or more composite pieces
    /// </summary>
    /// <param name="entities">The composite pieces to insert</param>
    /// <param name="entityParentInfoCollection">current parent info for referencing correct parent id</param>
    public void Insert(CompositePiece[] entities,EntityParentInfo[] entityParentInfoCollection)
    {
        // Child pieces get their parent and item database ids only after the bulk insert, because
        // the parent's DatabaseId is read here; it must be set by then or Value throws.
        base.InsertBulkChanges(entities, entityParentInfoCollection);
        foreach (CompositePiece piece in entities)
        {
            // Only the direct children are updated here; deeper levels are not walked.
            foreach (Piece childPiece in piece.Pieces)
            {
                childPiece.ParentPiecesDbID = piece.DatabaseId.Value;
                childPiece.ItemsDbId = piece.ItemsDbId;                
            }
        }            
    }

    /// <summary>
    /// Updates one or more composite pieces
    /// </summary>
    /// <param name="entities">The composite pieces to update</param>
    /// <param name="conflictingEntities">Entities that were in conflict</param>
    /// <returns>true on success</returns>
    public bool Update(CompositePiece[] entities, out IList<CompositePiece> conflictingEntities)
    {
        return base.UpdateBulkChanges(entities, out conflictingEntities);
    }
    #endregion

    #region IBulkLoader Members

    public BaseEntity CreateBatchLoadEntity(TypedDataReader dataReader)
    {
        return this.CreateEntity(dataReader);
    }

    #endregion
	}
}
