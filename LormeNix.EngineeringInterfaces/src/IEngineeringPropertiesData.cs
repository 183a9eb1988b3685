namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// One stored set of design values: its XML and type name, the design code and the materials
    /// that share it.
    /// </summary>
    public interface IEngineeringPropertiesData
    {
    }
}
