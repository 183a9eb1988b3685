using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
    /// <summary>
    /// Contains required business logic operations to handle a <see cref="CompositeItem"/>.
    /// </summary>
    public partial class CompositeItemBC : RootEntityBC<CompositeItem>, ICreateBatchLoadEntityBC, ISaveBulkChangesBC
    {
        /// <summary>
        /// The custom functions of composite items: none is named yet, so every call ends in the
        /// not-implemented check.
        /// </summary>
        public enum CustomFunction
        {
        }

        #region Public methods

        /// <summary>
        /// Checks that the enum is a CustomFunction before casting it.
        /// </summary>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);

            return this.ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            VerifyParameters<Guid>(customFunction, parameters);

            // After the parameters are checked, every function ends in the not-implemented check.
            VerifyNotImplementedFunction(customFunction);

            return null;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Orders pieces by ActualMeasurement, then by ActualWidth when sortByLengthOnly is false.
        /// </summary>
        private class CompositeItemPieceComparer : IComparer<Piece>
        {
            private bool _sortByLengthOnly;

            /// <summary>
            /// Initializes a new instance of the <see cref="CompositeItemPieceComparer"/> class.
            /// </summary>
            /// <param name="sortByLengthOnly"></param>
            public CompositeItemPieceComparer(bool sortByLengthOnly)
            {
                _sortByLengthOnly = sortByLengthOnly;
            }

            public int Compare(Piece x, Piece y)
            {
                if (_sortByLengthOnly)
                {
                    // Lengths within the ActualMeasurement tolerance count as equal, so near-equal
                    // pieces keep no fixed order between them after the sort.
                    if (PrecisionHelper.IsWithinTolerance(x.ActualMeasurement, y.ActualMeasurement, PrecisionHelper.PropertyType.Regular))
                    {
                        // IsEqual
                        return 0;
                    }
                    if (x.ActualMeasurement < y.ActualMeasurement)
                    {
                        return -1;
                    }
                    return 1;
                }

                // Width decides only when lengths match within tolerance; otherwise width is
                // ignored and length alone sets the order.
                if (PrecisionHelper.IsWithinTolerance(x.ActualMeasurement, y.ActualMeasurement, PrecisionHelper.PropertyType.Regular))
                {
                    //If lengths are the same, compare by width
                    if (PrecisionHelper.IsWithinTolerance((double?)x.ActualWidth, (double?)y.ActualWidth, PrecisionHelper.PropertyType.Regular))
                    {
                        // IsEqual
                        return 0;
                    }
                    // A null width sorts before a set width.
                    if (x.ActualWidth == null || y.ActualWidth == null)
                    {
                        return x.ActualWidth == null ? (y.ActualWidth == null ? 0 : -1) : 1;
                    }
                    if (x.ActualWidth < y.ActualWidth)
                    {
                        return -1;
                    }
                    return 1;
                }
                if (x.ActualMeasurement < y.ActualMeasurement)
                {
                    return -1;
                }
                return 1;
            }
        }

        /// <summary>
        /// Used to shorten some of the formatting for grouping sub pieces in
        /// <see cref="SortOrCombineSameLengthAndWidthPieces"/>.
        /// </summary>
        private struct PieceInformationContainer
        {
            private float _length;
            private double? _width;

            public PieceInformationContainer(float length, double? width)
            {
                _length = length;
                _width = width;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Encapsulated sorting and telescope logic.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="sortByLength">if set to <c>true</c> [sort by length].</param>
        /// <param name="combineSameLengths">if set to <c>true</c> [combine same lengths].</param>
        /// <exception cref="System.ArgumentNullException">Composite Item is null.</exception>
        public static void SortOrCombineSameLengthPieces(CompositeItem item, bool sortByLength, bool combineSameLengths)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // An empty piece list needs no merging or sorting; CompositePiece itself must be
            // non-null here.
            if (!item.CompositePiece.Pieces.Any())
            {
                return;
            }

            if (combineSameLengths)
            {
                // combines quantities of pieces with same lengths
                var sortedPieces = item.CompositePiece.Pieces.Where(piece => !(piece is CompositePiece))
                    .GroupBy(piece => piece.ActualMeasurement).Where(grouping => grouping.Count() > 1).ToArray();
                foreach (var pieceGroup in sortedPieces)
                {
                    // The first piece of each group keeps the summed quantity and the rest are
                    // removed from the list.
                    var combinedPiece = pieceGroup.First();
                    foreach (var piece in pieceGroup.Skip(1))
                    {
                        combinedPiece.Quantity += piece.Quantity;

                        // remove the piece that we just added to the composite
                        item.CompositePiece.Pieces.Remove(piece);
                    }
                }
            }

            if (sortByLength)
            {
                // sort the composite item by length
                item.CompositePiece.Pieces.Sort(new CompositeItemPieceComparer(true));
            }
        }

        /// <summary>
        /// Encapsulated sorting and telescope logic.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="sortByLengthAndWidth">if set to <c>true</c> [sort by length/width].</param>
        /// <param name="combineSameLengthsAndWidths">if set to <c>true</c> [combine same lengths/widths].</param>
        /// <exception cref="System.ArgumentNullException">Composite Item is null.</exception>
        public static void SortOrCombineSameLengthAndWidthPieces(CompositeItem item, bool sortByLengthAndWidth, bool combineSameLengthsAndWidths)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (!item.CompositePiece.Pieces.Any())
            {
                return;
            }

            if (combineSameLengthsAndWidths)
            {
                // combines quantities of pieces with same lengths and widths
                List<IGrouping<PieceInformationContainer, Piece>> sortedPieces = item.CompositePiece.Pieces
                    .Where(piece => !(piece is CompositePiece))
                    .GroupBy(
                        piece =>
                        new PieceInformationContainer(piece.ActualMeasurement, piece.ActualWidth))
                    .Where(grouping => grouping.Count() > 1).ToList();
                foreach (var pieceGroup in sortedPieces)
                {
                    var combinedPiece = pieceGroup.First();
                    foreach (var piece in pieceGroup.Skip(1))
                    {
                        combinedPiece.Quantity += piece.Quantity;

                        // remove the piece that we just added to the composite
                        item.CompositePiece.Pieces.Remove(piece);
                    }
                }
            }

            if (sortByLengthAndWidth)
            {
                //sort the composite item by length and width
                item.CompositePiece.Pieces.Sort(new CompositeItemPieceComparer(false));
            }

        }

        /// <summary>
        /// Calculates the actual measurement and cost length of all pieces within the <c>compositeItem</c>.
        /// The <c>compositeItem</c>'s <see cref="Piece"/>, <see cref="Item.Piece"/> ActualMeasurement 
        /// and StockLength properties will be updated.
        /// </summary>
        /// <param name="compositeItem">The <see cref="CompositeItem"/> to update.</param>
        public static void CalculateActualMeasurementAndCostLength(CompositeItem compositeItem)
        {
            if (compositeItem != null && compositeItem.CompositePiece != null)
            {
                float totalActualMeasurement = 0;
                float totalCostLength = 0;
                // GetAllPieces is summed here, not CompositePiece.Pieces, so the totals cover
                // whatever that call returns.
                foreach (Piece piece in compositeItem.GetAllPieces())
                {
                    totalActualMeasurement += piece.Quantity*piece.ActualMeasurement;

                    totalCostLength += piece.Quantity * piece.StockLength;
                }

                // Totals overwrite the item's Piece values and are not added to them.
                compositeItem.Piece.ActualMeasurement = totalActualMeasurement;
                compositeItem.Piece.StockLength = totalCostLength;
            }
        }

        public IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity[] entities)
        {
            var brokenRules = new List<BrokenRule>();
            // Configurations are saved through a separate non-entity BC that runs on this BC's
            // DataContext.
            var compositeItemConfigurationBC = (CompositeItemConfigurationBC)NonEntityBCMapper.Instance.GetNonEntityBC(this.DataContext, typeof(CompositeItemConfigurationBC).Name);
            // SelectMany is lazy, so the id assignment happens only when Insert enumerates the
            // configurations.
            var configurations = entities.OfType<CompositeItem>().SelectMany(e =>
            {
                // Each configuration gets its parent's database id, which is known only after the
                // insert, so this must run after saving; DatabaseId.Value throws if the id is
                // still unset.
                e.CompositeItemConfigurations.ForEach(c => c.ItemsDbId = e.DatabaseId.Value);
                return e.CompositeItemConfigurations;
            });
            brokenRules.AddRange(compositeItemConfigurationBC.Insert(configurations));
            return brokenRules;
        }

        public IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> BeforeDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> BeforeDatabaseInsert(BaseEntity[] entities)
        {
            // The first exception stops the loop and becomes a single broken rule; entities after
            // it are not processed.
            var brokenRules = new List<BrokenRule>();
            try
            {
                foreach (var entity in entities)
                {
                    BeforeDatabaseInsert(entity);
                }
            }
            catch (Exception e)
            {
                brokenRules.Add(new BrokenRule(e));
            }
            return brokenRules;
        }

        public IEnumerable<BrokenRule> BeforeDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> Delete(BaseEntity[] entities)
        {
            return DeleteBulkChanges(entities);
        }

        public IEnumerable<BrokenRule> Insert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            return InsertBulkChanges(entities, entityParentInfoCollection);
        }

        public IEnumerable<BrokenRule> Update(BaseEntity[] entities)
        {
            return UpdateBulkChanges(entities);
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseDelete(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities, EntityParentInfo[] entityParentInfoCollection)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseInsert(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        public IEnumerable<BrokenRule> ValidateForDatabaseUpdate(BaseEntity[] entities)
        {
            return new List<BrokenRule>();
        }

        #endregion

        #region CostBreakDown methods

        /// <summary>
        /// Inserts the item cost breakdown to compositeItem's ItemCostBreakdownCollection
        /// </summary>
        /// <param name="compositeItem"></param>
        /// <param name="itemCostBreakdown"></param>
        /// <returns></returns>
        public static BrokenRule InsertItemCostBreakdown(CompositeItem compositeItem, ItemCostBreakdown itemCostBreakdown)
        {
            // Cost breakdowns change only when ItemType is CompositeItem; other types are left as
            // they are, and null is returned either way.
            if (compositeItem.ItemType == ItemAndPieceType.Composite)
            {
                compositeItem.ItemCostBreakDownCollection.Add(itemCostBreakdown);
            }

            return null;
        }

        /// <summary>
        /// Inserts the item cost breakdowns to compositeItem's ItemCostBreakdownCollection
        /// </summary>
        /// <param name="compositeItem"></param>
        /// <param name="itemCostBreakdowns"></param>
        /// <returns></returns>
        public static BrokenRule InsertItemCostBreakdowns(CompositeItem compositeItem,
            IEnumerable<ItemCostBreakdown> itemCostBreakdowns)
        {
            if (compositeItem.ItemType == ItemAndPieceType.Composite)
            {
                compositeItem.ItemCostBreakDownCollection.AddRange(itemCostBreakdowns);
            }

            return null;
        }

        /// <summary>
        /// Removes the item cost breakdown from compositeItem's ItemCostBreakdownCollection
        /// </summary>
        /// <param name="compositeItem"></param>
        /// <param name="itemCostBreakdown"></param>
        /// <returns></returns>
        public static BrokenRule RemoveItemCostBreakdown(CompositeItem compositeItem,
            ItemCostBreakdown itemCostBreakdown)
        {
            // Removal follows the same ItemType rule as the inserts.
            if (compositeItem.ItemType == ItemAndPieceType.Composite)
                BCHelper.RemoveEntityFromCollection(compositeItem.ItemCostBreakDownCollection, itemCostBreakdown);

            return null;
        }


        #endregion

        #region ICreateBatchLoadEntityBC Members

        /// <summary>
        /// Creates a entity for batch-loading functionality.
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        /// <returns>A BaseEntity created for an entity based on the state of the dataReader.</returns>
        public BaseEntity CreateBatchLoadEntity(TypedDataReader dataReader)
        {
            // Assumes this BC's DAC is a CompositeItemDAC; any other DAC type makes the cast
            // throw.
            return ((CompositeItemDAC)this.DAC).CreateBatchLoadEntity(dataReader);
        }
        #endregion
    }
}
