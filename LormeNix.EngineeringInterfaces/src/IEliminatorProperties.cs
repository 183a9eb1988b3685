namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Design values of an eliminator connector.
    /// </summary>
    public interface IEliminatorProperties : IDesignValues
    {
        float Ke66 { get; }

        float Descode { get; }
    }
}
