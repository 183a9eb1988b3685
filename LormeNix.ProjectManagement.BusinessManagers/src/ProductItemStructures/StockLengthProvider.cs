using System;
using LormeNix.ComponentCosting.Interfaces;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// Gives the stock length a piece is costed at: the cost length of its material for its
    /// length under a material cost category (the item's own, or the one the provider was made
    /// with), as the component costing works it out.
    /// </summary>
    public class StockLengthProvider
    {
        private readonly CostCategoryHandle _materialCostCategory;
        private IComponentMaterialCostingAPI _materialCostingAPI;

        /// <summary>
        /// The provider that costs each piece under its item's material cost category.
        /// </summary>
        public static StockLengthProvider Default { get; } = new StockLengthProvider();

        private StockLengthProvider()
        {
        }

        /// <summary>
        /// A provider that costs every piece under the given material cost category.
        /// </summary>
        public StockLengthProvider(CostCategoryHandle materialCostCategory)
        {
            _materialCostCategory = materialCostCategory ?? throw new ArgumentNullException(nameof(materialCostCategory));
        }

        /// <summary>
        /// The stock length of the piece (in the units of its actual measurement). A piece with no
        /// material, or an item with no material cost category, has nothing to be rounded by: its
        /// stock length is its actual measurement.
        /// </summary>
        public float GetStockLengthForPiece(Item item, Piece piece)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (piece == null)
            {
                throw new ArgumentNullException(nameof(piece));
            }

            var costCategory = _materialCostCategory;
            if (costCategory == null && item.MaterialCostCategoryId.HasValue)
            {
                costCategory = MaterialApi.Costs.GetMaterialCostCategory(item.MaterialCostCategoryId.Value)?.Handle;
            }

            var materialKey = piece.MaterialKey;
            if (costCategory == null || materialKey == null)
            {
                return piece.ActualMeasurement;
            }

            // The usage is stored by name; a name that is no stock length usage costs as none.
            StockLengthUsageTypes usage;
            if (string.IsNullOrEmpty(piece.Usage) || !Enum.TryParse(piece.Usage, out usage))
            {
                usage = StockLengthUsageTypes.None;
            }

            return GetCostingAPI().GetCostLengthForMember(costCategory, usage, materialKey, piece.ActualMeasurement, piece.IsAlternateLengthCosting, null);
        }

        private IComponentMaterialCostingAPI GetCostingAPI()
        {
            if (_materialCostingAPI == null)
            {
                _materialCostingAPI = ComponentMaterialCostingAPIFactory.CreateComponentMaterialCostingAPI();
                if (_materialCostingAPI == null)
                {
                    throw new InvalidOperationException("The component costing (LormeNix.ComponentCosting.dll) is not beside the application: no stock length can be worked out.");
                }
            }

            return _materialCostingAPI;
        }
    }
}
