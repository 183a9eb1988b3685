/*
 * Enumerates navigable items; DatabaseMaintenance is its only member.
 */
namespace LormeNix.DataManager
{
  public enum NavigationItem
  {
    DatabaseMaintenance
  }
}
