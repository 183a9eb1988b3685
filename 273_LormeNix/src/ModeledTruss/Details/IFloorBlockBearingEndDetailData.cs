/*
 * Block bearing end settings for floors: chord holdback, end vertical and block counts, block top
 * and bottom offsets, and top and bottom chord extensions.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IFloorBlockBearingEndDetailData : ITrussDetailData
  {
    float ChordHoldBack { get; }
    int EndVerticals { get; }
    int NumberOfBlocks { get; }
    float BlockBottomOffset { get; }
    float BlockTopOffset { get; }

    float BottomChordExtension { get; }
    float TopChordExtension { get; }
  }
}
