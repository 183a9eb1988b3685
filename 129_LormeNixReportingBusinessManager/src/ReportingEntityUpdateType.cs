/*
 * Names the three kinds of change that a reporting entity update can have.
 */
namespace LormeNix.Reporting.BusinessManagers
{
    public enum ReportingEntityUpdateType
    {
        Added,
        Updated,
        Deleted
    }
}
