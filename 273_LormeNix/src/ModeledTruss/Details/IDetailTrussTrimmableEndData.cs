/*
 * Trimmable end settings: length, material, an overlap value, and the trimmable material type
 * taken from FloorEndTrimmableMaterialType.
 */
using LormeNix.Defaults;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.ModeledTruss.Details
{
  public interface IDetailTrussTrimmableEndData : ITrussDetailData
  {
    float TrimmableEndLength { get; }
    IMaterial TrimmableEndMaterial { get; }
    float PosiWebOverlap { get; }
    FloorEndTrimmableMaterialType TrimmableType { get; }
  }
}
