using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.API.BusinessLogic
{
    /// <summary>
    /// Static helpers that reduce product and stock-length costs to a single comparable number per
    /// unit, so cost lists can be sorted. A false return means no comparable value exists and the
    /// out value is left at -1.
    /// </summary>
    public static class MaterialListCostSortLogic
    {
        /// <summary>
        /// This method will get the cost of passed in cost and convert it to the nominal length based cost.
        /// </summary>
        /// <param name="material">The material that is used for the cost calculation.</param>
        /// <param name="lengthCost">The cost of the material for a specific length.</param>
        /// <param name="cost">Out parameter of the calculated cost per.</param>
        /// <returns>If true, the cost of the material was able to converted to a cost per.  If false, the cost could not be converted and no cost per was found.</returns>
        public static bool GetLengthBasedCostForSorting(MaterialHandle material, LengthCostHandle lengthCost, out float cost)
        {
            var mat = MaterialApi.Definitions.FindMaterialModel(material.Key);

            // Target unit is Length with a rounded length of 1 and quantity 1, so a cost already
            // per length is returned unchanged and any other unit is divided by the material's own
            // length when it has one.
            return MaterialCostLogic.CostPerConverter(out cost, mat, lengthCost, UnitBaseHandle.Length, false, 1f, 1);
        }

        /// <summary>
        /// This method will get the length based price of the passed in cost, if possible.  
        /// This method assumes that if the product is being priced for a length that it should be based off of 
        /// the length cost when initially sorting by price.  If the lengths don't match then it will convert the 
        /// total price to a price per length.
        /// </summary>
        /// <param name="material">The material that is used for the price calculation.</param>
        /// <param name="lengthCost">The cost of the material for a specific length.</param>
        /// <param name="price">Out parameter of the calculated price.</param>
        /// <returns>If true, the price of the material was able to converted to the correct length.  If fals, the price could not be converted and no price per was found.</returns>
        public static bool GetLengthBasedPriceForSorting(MaterialHandle material, LengthCostHandle lengthCost, out float price)
        {
            var mat = MaterialApi.Definitions.FindMaterialModel(material.Key);

            // Same conversion as the cost variant but reads Price instead of Cost, so price and
            // cost sorts use identical unit rules.
            return MaterialCostLogic.CostPerConverter(out price, mat, lengthCost, UnitBaseHandle.Length, true, 1f, 1);
        }

        /// <summary>
        /// This method will get the cost of the part assuming a per piece based cost.
        /// </summary>
        /// <param name="productCost">The product cost.</param>
        /// <param name="cost">The cost, as a piece based cost.</param>
        /// <returns>If true, the cost of the material was able to converted to a cost per.  If false, the cost could not be converted and no cost per was found.</returns>
        public static bool GetPieceBasedCostForSorting(ProductCostHandle productCost, out float cost)
        {
            // Piece is the target, so only the source unit is unwound; a product costed per piece
            // comes back unchanged.
            return MaterialCostLogic.CostPerConverter(out cost, productCost, UnitBaseHandle.Piece, false, 1f);
        }
        /// <summary>
        /// This method will get the cost of the part assuming a per piece based cost.
        /// </summary>
        /// <param name="productCost">The product cost.</param>
        /// <param name="price">The cost, as a piece based price.</param>
        /// <returns>If true, the cost of the material was able to converted to a cost per.  If false, the cost could not be converted and no cost per was found.</returns>
        public static bool GetPieceBasedPriceForSorting(ProductCostHandle productCost, out float price)
        {
            return MaterialCostLogic.CostPerConverter(out price, productCost, UnitBaseHandle.Piece, true, 1f);
        }

        /// <summary>
        /// Prefers the random-length entry, but only when it is both stocked and used for costing.
        /// Otherwise it falls back to the over-length entry, which needs only the costing flag.
        /// Returns null when neither qualifies.
        /// </summary>
        public static LengthCostHandle FindLengthCostForSorting(ProductCostHandle productCost)
        {
            LengthCostHandle validLengthCost = productCost.FindRandomLengthCost();
            if (validLengthCost == null || !validLengthCost.IsStocked || !validLengthCost.IsUsedForCosting)
            {
                validLengthCost = productCost.FindOverLengthCost();
                if (validLengthCost != null && !validLengthCost.IsUsedForCosting)
                    validLengthCost = null;
            }
            return validLengthCost;
        }
    }
}
