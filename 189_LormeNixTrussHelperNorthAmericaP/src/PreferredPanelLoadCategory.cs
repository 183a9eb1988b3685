/*
 * Three load categories from light to heavy, numbered 0 to 2.
 */
namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
  public enum PreferredPanelLoadCategory
  {
    Light,
    Medium,
    Heavy,
  }
}
