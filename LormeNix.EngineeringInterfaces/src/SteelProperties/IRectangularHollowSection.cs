namespace LormeNix.EngineeringInterfaces.SteelProperties
{
    /// <summary>
    /// Section values of a rectangular hollow section.
    /// </summary>
    public interface IRectangularHollowSection : ISteelProperties
    {
    }
}
