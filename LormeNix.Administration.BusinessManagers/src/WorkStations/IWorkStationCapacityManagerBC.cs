namespace LormeNix.Administration.BusinessManagers.WorkStations
{
    /// <summary>
    /// The contract under which the projects shell (part 182) registers the manager controller of
    /// work station capacities, <see cref="WorkStationCapacityManagerBC"/>; no member is called through it yet.
    /// </summary>
    public interface IWorkStationCapacityManagerBC
    {
    }
}
