/*
 * Picks the left or right side; LEFT is the zero default.
 */
namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
  public enum WhichSide
  {
    LEFT,
    RIGHT,
  }
}
