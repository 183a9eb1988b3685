/*
 * Pairs a shared ExchangeRoofEndDetailData with an end offset distance for a roof flush end.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class ExchangeRoofFlushEndData : ITrussDetailData
    {
        /// <summary>
        /// Held by reference and null after the parameterless constructor, so readers must check it
        /// before using its fields.
        /// </summary>
        public ExchangeRoofEndDetailData ExchangeRoofEndDetailData { get; set; }

        public float? EndOffsetDistance { get; set; }

        public ExchangeRoofFlushEndData()
        {
        }

        public ExchangeRoofFlushEndData(ExchangeRoofEndDetailData exchangeRoofEndDetailData, float? endOffsetDistance)
        {
            this.ExchangeRoofEndDetailData = exchangeRoofEndDetailData;
            EndOffsetDistance = endOffsetDistance;
        }
    }
}
