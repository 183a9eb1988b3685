/*
 * Flattens an array of Piece entities into a DataTable with 25 typed columns, one row per piece in
 * array order. For each piece, the two costing flags are packed into one byte. Before the row is
 * built, the piece's item database id is resolved, first from the supplied parent info and then
 * from the shared Item cache. The resolved item id and the component member database id are
 * written back onto the Piece objects, so callers also see the entities changed.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;

namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
    /// <summary>
    /// This class contains methods to create the Piece table.
    /// </summary>
    public class PieceTableDataFactory
    {
        /// <summary>
        /// This method create Piece DataTable .
        /// </summary>
        /// <param name="entities">list of Piece</param>
        /// <returns>DataTable</returns>
        public static DataTable CreatePieceTable(Piece[] entities,
            EntityParentInfo[] entityParentInfoCollection)
        {
            // Columns are positional: Rows.Add below fills them by index. Adding, removing or
            // reordering a column therefore needs the same change in the Rows.Add argument list,
            // or values land in the wrong column or fail type conversion.
            DataTable pieceTable = new DataTable();
            pieceTable.Columns.Add("PiecesID", typeof(Guid));
            pieceTable.Columns.Add("Pieces_ID", typeof(Int64));
            pieceTable.Columns.Add("Items_ID", typeof(Int64));
            pieceTable.Columns.Add("ComponentPieces_Id", typeof(Int64));
            pieceTable.Columns.Add("ComponentPiecesId", typeof(Guid));
            pieceTable.Columns.Add("MaterialsID", typeof(Guid));
            pieceTable.Columns.Add("MaterialCategoriesId", typeof(Guid));
            pieceTable.Columns.Add("BasedUnitsType", typeof(Byte));
            pieceTable.Columns.Add("Cost", typeof(Decimal));
            pieceTable.Columns.Add("Usage", typeof(String));
            pieceTable.Columns.Add("StockLength", typeof(float));
            pieceTable.Columns.Add("ActualMeasurement", typeof(float));
            pieceTable.Columns.Add("Width", typeof(float));
            pieceTable.Columns.Add("Depth", typeof(float));
            pieceTable.Columns.Add("PlyCount", typeof(Byte));
            pieceTable.Columns.Add("UnitCost", typeof(Decimal));
            pieceTable.Columns.Add("PieceType", typeof(Byte));
            pieceTable.Columns.Add("ParentPiecesDbId", typeof(Int64));
            pieceTable.Columns.Add("Quantity", typeof(float));
            pieceTable.Columns.Add("CostingFactor", typeof(byte));
            pieceTable.Columns.Add("RecordVersion", typeof(SqlBinary));
            pieceTable.Columns.Add("ModelEntityPieceId", typeof(Guid));
            pieceTable.Columns.Add("ActualVolume", typeof(Double));
            pieceTable.Columns.Add("NominalVolume", typeof(Double));
            pieceTable.Columns.Add("Weight", typeof(Double));

            // Groups parent info by EntityId, and only the first entry per piece is used. A null
            // collection becomes an empty lookup, which makes the Any() check below false and
            // skips all item id resolution.
            var entityParentInfoLookUp = entityParentInfoCollection != null
               ? entityParentInfoCollection.ToLookup(e => e.EntityId)
               : Enumerable.Empty<EntityParentInfo>().ToLookup(x => default(Guid));

            // The cache is fetched once and reused for every piece in the loop.
            var itemsCache = EntityCacheFactory.Instance.GetCache<Item>();
            // A null entities array throws here; an empty one returns a table with columns but no
            // rows.
            foreach (Piece entity in entities)
            {
                // The flags are OR-ed together, so with both set the value is RoundToStockLength |
                // AlternateLengthCosting, and with neither it stays 0. It is stored in a Byte
                // column, so the combined flags must fit in a byte.
                PieceCostingFactors costingFactor = 0;
                if (entity.IsRoundedToStockLength)
                {
                    costingFactor = costingFactor | PieceCostingFactors.RoundToStockLength;
                }

                if (entity.IsAlternateLengthCosting)
                {
                    costingFactor = costingFactor | PieceCostingFactors.AlternateLengthCosting;
                }

                // The cache fallback is also inside this block. Without any parent info, ItemsDbId
                // keeps whatever value the entity already held.
                if (entityParentInfoLookUp.Any())
                {
                    EntityParentInfo parentInfo = entityParentInfoLookUp[entity.Id].FirstOrDefault();
                    if (parentInfo != null)
                    {
                        if (parentInfo.ParentDbId.HasValue)
                        {
                            // Only a piece with no parent piece takes its parent's database id as
                            // its item id, and only when that parent is an Item or a subclass of
                            // Item.
                            if (!entity.ParentPiecesID.HasValue)
                            {
                                if (parentInfo.ParentType == typeof(Item) ||
                                    parentInfo.ParentType.IsSubclassOf(typeof(Item)))
                                {
                                    entity.ItemsDbId = parentInfo.ParentDbId.Value;
                                }
                            }
                        }
                    }
                    // This is the fallback when no item id came from parent info. If the cached
                    // item is missing or has no DatabaseId, ItemsDbId stays 0 and 0 is written to
                    // Items_ID.
                    if (entity.ItemsDbId == 0)
                    {
                        Item item = itemsCache.GetValue(entity.ItemsId);
                        if (item != null)
                        {
                            if (item.DatabaseId != null)
                            {
                                entity.ItemsDbId = item.DatabaseId.Value;
                            }
                        }
                    }
                }

                // When ComponentMember is null, ComponentMemberDbId keeps its existing value.
                if (entity.ComponentMember != null)
                {
                    entity.ComponentMemberDbId = entity.ComponentMember.DatabaseId;
                }

                // Some values go to differently named columns: ActualWidth fills Width,
                // ActualThickness fills Depth, and the packed flags fill CostingFactor.
                pieceTable.Rows.Add(entity.Id,
                                    entity.DatabaseId,
                                    entity.ItemsDbId,
                                    entity.ComponentMemberDbId,
                                    entity.ComponentMemberId,
                                    entity.MaterialId,
                                    entity.MaterialCategoriesID,
                                    (byte)entity.BasedUnitsType,
                                    entity.Cost,
                                    entity.Usage,
                                    entity.StockLength,
                                    entity.ActualMeasurement,
                                    entity.ActualWidth,
                                    entity.ActualThickness,
                                    entity.PlyCount,
                                    entity.UnitCost,
                                    entity.PieceType,
                                    entity.ParentPiecesDbID,
                                    entity.Quantity,
                                    (byte)costingFactor,
                                    entity.TimeStamp,
                                    entity.ModelEntityPieceId,
                                    entity.ActualVolume,
                                    entity.NominalVolume,
                                    entity.Weight);
            }
            return pieceTable;
        }
    }
}
