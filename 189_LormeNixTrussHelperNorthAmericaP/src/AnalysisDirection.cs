/*
 * Names the X, Y and Z axes with explicit values 1 to 3, so default(AnalysisDirection) is 0 and
 * matches none of them.
 */
namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
  public enum AnalysisDirection
  {
    XDir = 1,
    YDir = 2,
    ZDir = 3,
  }
}
