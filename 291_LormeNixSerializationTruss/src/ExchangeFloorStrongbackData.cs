/*
 * Stores a floor strongback detail as four nullable values: a vertical count, a strongback
 * material Guid, the horizontal placement of the verticals, and a break-zone flag.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    public sealed class ExchangeFloorStrongbackData : ITrussDetailData
    {
        public int? Verticals { get; set; }

        public Guid? StrongbackMaterialID { get; set; }

        /// <summary>
        /// Uses the same horizontal-placement enum as the chase and bottom-chord intermediate
        /// details, but under a different property name.
        /// </summary>
        public StrongbackVerticalsHorizontalPlacement? PlacementOfVerticals { get; set; }

        public bool? BreakZone { get; set; }

        public ExchangeFloorStrongbackData()
        {
        }

        public ExchangeFloorStrongbackData(int? verticals, Guid? strongbackMaterialID, StrongbackVerticalsHorizontalPlacement? placementOfVerticals, bool? breakZone)
        {
            Verticals = verticals;
            StrongbackMaterialID = strongbackMaterialID;
            PlacementOfVerticals = placementOfVerticals;
            BreakZone = breakZone;
        }
    }
}
