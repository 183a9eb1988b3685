namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// The spacing and penetration limits of a fastener in one member thickness.
    /// </summary>
    public interface IFastenerPropertyValues
    {
    }
}
