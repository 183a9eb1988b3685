/*
 * Sort choices: none, left to right, or right to left; SORT_NO is zero.
 */
namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
  public enum SortMethod
  {
    SORT_NO,
    SORT_LEFTRIGHT,
    SORT_RIGHTLEFT,
  }
}
