namespace LormeNix.Administration.BusinessManagers.TrackingPoints
{
    /// <summary>
    /// The contract under which the projects shell (part 182) registers the manager controller of
    /// tracking point definition groups, <see cref="TrackingPointDefinitionGroupManagerBC"/>; no member is called through it yet.
    /// </summary>
    public interface ITrackingPointDefinitionGroupManagerBC
    {
    }
}
