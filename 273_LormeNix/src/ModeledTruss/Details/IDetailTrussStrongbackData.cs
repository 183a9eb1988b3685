/*
 * Strongback detail settings: vertical count, the verticals' horizontal placement, the strongback
 * material and a break zone flag.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.ModeledTruss.Details
{
  public interface IDetailTrussStrongbackData : ITrussDetailData
  {
    int Verticals { get; }
    StrongbackVerticalsHorizontalPlacement PlacementOfVerticals { get; }
    IMaterial StrongbackMaterial { get; }
    bool BreakZone { get; }
  }

}
