/*
 * Two states: not yet acknowledged, or acknowledged.
 */
namespace LormeNix.Common.BusinessEntities.WorkAssignments
{
    public enum WorkAssignmentUserStatus
    {
        UnAcknowledged,
        Acknowledged,
    }

}
