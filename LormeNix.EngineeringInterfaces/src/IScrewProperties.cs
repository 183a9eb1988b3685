namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Design values of a screw: limits per member thickness and shear capacities per thickness and
    /// wood group.
    /// </summary>
    public interface IScrewProperties : IFastenerProperties
    {
    }
}
