namespace LormeNix.EngineeringInterfaces.SteelProperties
{
    /// <summary>
    /// Section values of a round hollow section.
    /// </summary>
    public interface ICircularHollowSection : ISteelProperties
    {
    }
}
