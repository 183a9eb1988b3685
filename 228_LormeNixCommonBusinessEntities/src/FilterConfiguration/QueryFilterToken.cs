/*
 * Tokens a query filter can use, each given an explicit value from 0 to 12, so reordering the
 * members keeps every number fixed.
 */
namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
   public enum QueryFilterToken
   {
        CurrentDate = 0,
        CurrentUser = 1,
        HomeFacility = 2,
        CurrentProject = 3,
        Day = 4,
        Week = 5,
        WorkWeek = 6,
        Month = 7,
        Year = 8,
        FiscalYear = 9,
        WorkDay = 10,
        CurrentMarket = 11,
        CurrentRegion = 12

    }
}
