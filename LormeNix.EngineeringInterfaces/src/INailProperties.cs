namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Design values of a nail: limits per member thickness and capacities per wood group.
    /// </summary>
    public interface INailProperties : IFastenerProperties
    {
    }
}
