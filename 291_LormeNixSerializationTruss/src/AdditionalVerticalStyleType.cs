/*
 * Two styles for an additional vertical: Full, which is 0, or Overlap.
 */
namespace LormeNix.Serialization.Truss
{
    public enum AdditionalVerticalStyleType
    {
        Full,
        Overlap,
    }
}
