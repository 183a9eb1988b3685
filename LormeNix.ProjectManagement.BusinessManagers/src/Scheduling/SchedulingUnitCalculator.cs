namespace LormeNix.ProjectManagement.BusinessManagers.Scheduling
{
    /// <summary>
    /// Works out the scheduling units of priced entities (the pricing details tables show them
    /// beside the pricing).
    /// </summary>
    public class SchedulingUnitCalculator
    {
    }
}
