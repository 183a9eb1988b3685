/*
 * Picks the axial factor set for a product by design standard: multi-ply factors when the product
 * has more than one ply and design values run along the single-ply width, otherwise null factors.
 */
namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    internal static class AxialFactorsBuilder
    {
        public static T GetAxialFactors<T>(ProductProperties properties)
        {
            var applyCompositeFactors = properties.Product.Plies > 1 && properties.AxisDesignValues == AxisOrientation.AlongMaterialSinglePlyWidth;
            if (properties is CsaProductProperties)
            {
                // The double cast throws InvalidCastException when T is not the factor type
                // returned.
                T ret = (T)(object)(applyCompositeFactors ? CsaAxialFactors.MultiPlyFactorsInstance : CsaAxialFactors.NullFactors);
                return ret;
            }
            if (properties is NdsProductProperties)
            {
                T ret = (T)(object)(applyCompositeFactors ? NdsAxialFactors.MultiPlyFactorsInstance : NdsAxialFactors.NullFactors);
                return ret;
            }
            // Any other property type gives default(T).
            return default(T);
        }
    }
}
