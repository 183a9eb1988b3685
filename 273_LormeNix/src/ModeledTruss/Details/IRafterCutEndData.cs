/*
 * Rafter cut end settings: heel height, slope method and slope, top chord extension, webs to
 * bearing, short end blocks, double bottom chord length, holdback, distance to the first vertical,
 * and interior verticals.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IRafterCutEndData
  {
    float RafterHeelHeight { get; }
    bool UseSlopeMethod { get; }
    float RafterSlope { get; }
    float RafterTCExtension { get; }
    int WebsToBearing { get; }
    int RafterShortEndBlocks { get; }
    float RafterDoubleBCLength { get; }

    float RafterHoldback { get; }
    float DistanceToFirstVertical { get; }
    bool PlateExtendPastRafter { get; }
    int InteriorVerticals { get; }
  }
}
