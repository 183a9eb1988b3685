namespace LormeNix.Materials.API
{
    /// <summary>
    /// Container for a Length and Quantity tuple
    /// </summary>
    public sealed class LengthsAndQuantity
    {
        /// <summary>
        /// Length of the piece to be cut, with its matching stock length and the number of pieces
        /// required.
        /// </summary>
        public double Length { get; set; }


        public double StockLength { get; set; }


        public int Quantity { get; set; }
    }
}
