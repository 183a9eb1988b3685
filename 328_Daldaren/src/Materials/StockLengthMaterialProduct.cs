namespace Daldaren.Materials
{
    using Daldaren.Interfaces;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// This material product contains an inventory material and a stock length
    /// </summary>
    [Serializable]
    internal class StockLengthMaterialProduct : MaterialProductBase, IStockLengthMaterialProduct, IMaterialProduct, IPersist, ISerializable
    {
        /// <summary>
        /// Null means no stock length. Zero or negative values are also reported as undefined by
        /// IsStockLengthDefined.
        /// </summary>
        private readonly float? _stockLength;

        /// <summary>
        /// Creates an instance of StockLengthMaterialProduct with a material that does not have an associated stock length
        /// </summary>
        /// <param name="material">The material</param>
        public StockLengthMaterialProduct(IInventoryMaterial material) : base(material)
        {
            _stockLength = null;
        }

        /// <summary>
        /// Creates an instance of StockLengthMaterialProduct with a material and associated stock length
        /// </summary>
        /// <param name="material">The material</param>
        /// <param name="stockLength">The stock length</param>
        public StockLengthMaterialProduct(IInventoryMaterial material, float stockLength) : base(material)
        {
            // Zero or negative lengths are stored as given but treated as not defined, so
            // StockLength returns 0 for them.
            _stockLength = stockLength;
        }

        /// <summary>
        /// Returns true if the associated stock length is available
        /// </summary>
        public bool IsStockLengthDefined => _stockLength != null && _stockLength > 0;

        /// <summary>
        /// The associated stock length, or 0 if it is not defined
        /// </summary>
        public float StockLength => IsStockLengthDefined ? _stockLength.Value : 0;

        /// <summary>
        /// The formatter finds this constructor by its signature, so the parameter list must stay
        /// as is.
        /// </summary>
        private StockLengthMaterialProduct(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // do nothing
        }

        /// <summary>
        /// String production method
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // A length of 12 with material name "2x4" gives "12 2x4".
            return IsStockLengthDefined ? $"{StockLength} {Material.Name}" : base.ToString();
        }
    }
}
