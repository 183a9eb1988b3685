namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
    /// <summary>
    /// None comes first, so it is the default value for an assignment with no owner.
    /// </summary>
    public enum WorkAssignmentOwnerType
    {
        None,
        Project,
        OrderTransaction,
        Structure
    }
}
