/*
 * Four line positions, center, upper, lower and lip, numbered 0 to 3.
 */
namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
  public enum LineLocation
  {
    CENTER,
    UPPER,
    LOWER,
    LIP,
  }
}
