namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Limits and capacity of a wall strip bracing assembly.
    /// </summary>
    public interface IWallStripBracingAssemblyProperties : IDesignValues
    {
    }
}
