namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Design values of a fastener.
    /// </summary>
    public interface IFastenerProperties : IDesignValues
    {
    }
}
