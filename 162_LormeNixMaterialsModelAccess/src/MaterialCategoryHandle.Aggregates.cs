namespace LormeNix.Materials.ModelAccess
{
    public abstract partial class MaterialCategoryHandle
    {
        /// <summary>
        /// Whether the category's materials can be packed into aggregate products. A package holds a
        /// quantity of pieces and is costed by quantity, so only categories not stocked by length can.
        /// </summary>
        public bool CanBeAggregated => !IsStockLength;
    }
}
