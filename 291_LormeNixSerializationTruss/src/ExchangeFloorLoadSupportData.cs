/*
 * Pairs one ExchangeFloorBottomChordIntermediateData with the Guid of the load source it belongs
 * to. Unlike the detail classes beside it, it does not implement ITrussDetailData.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    public sealed class ExchangeFloorLoadSupportData
    {
        public ExchangeFloorBottomChordIntermediateData ExchangeFloorBottomChordIntermediateData { get; set; }

        /// <summary>
        /// Not nullable, so this property always holds some Guid, even after the parameterless
        /// constructor.
        /// </summary>
        public Guid LoadSourceId { get; set; }

        public ExchangeFloorLoadSupportData()
        {
        }

        public ExchangeFloorLoadSupportData(ExchangeFloorBottomChordIntermediateData exchangeFloorBottomChordIntermediateData, Guid loadSourceId)
        {
            this.ExchangeFloorBottomChordIntermediateData = exchangeFloorBottomChordIntermediateData;
            LoadSourceId = loadSourceId;
        }
    }
}
