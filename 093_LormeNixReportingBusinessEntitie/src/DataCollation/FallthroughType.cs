/*
 * Two fall-through kinds, Choice and Sieve, valued 0 and 1.
 */
namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    public enum FallThroughType
    {
        Choice,
        Sieve
    }
}
