/*
 * Sort direction for a query filter; None is 0 and so the default.
 */
namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
   public enum SortCondition
   {
      None,
      Ascending,
      Descending
   }
}
