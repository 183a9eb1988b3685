namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Design values of an eliminator connector.
    /// </summary>
    public interface IEliminatorProperties : IDesignValues
    {
    }
}
