/*
 * Read-only box gutter sizes: vertical and parapet counts, depth, width, parapet height, and
 * whether a filler web is placed.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IBoxGutterProperties
  {
    int NoOfVerticals { get; }
    float Depth { get; }
    float Width { get; }

    int NoOfParapets { get; }
    float ParapetHeight { get; }
    bool PlaceBoxGutterFillerWeb { get; }    
  }
}
