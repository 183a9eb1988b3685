/*
 * Combines bottom chord end, fire-cut, rafter cut and trimmable end data into one floor end
 * record. Beside these it carries an EndDetail value from FloorEndDetailType, cantilever data,
 * fire wall hanger values and short bottom chord values.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IFloorEndData : IDetailTrussBottomChordEndData, ITrussDetailData, IDetailTrussFirecutEndData, IRafterCutEndData, IDetailTrussTrimmableEndData
  {
    FloorEndDetailType EndDetail { get; }
    IFloorCantileverEndData FloorCantileverEndData { get; }
    bool FireWallHanger { get; }
    float FireWallHangerInstallGap { get; }
    bool InstallGapRequiresSpanReduction { get; }
    float BottomChordHoldback { get; }
    float ShortBottomChordLength { get; }
    int ShortBottomChords { get; }
  }

}
