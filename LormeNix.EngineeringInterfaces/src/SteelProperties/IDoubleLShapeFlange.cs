namespace LormeNix.EngineeringInterfaces.SteelProperties
{
    /// <summary>
    /// Section values of a double angle (two L-shapes).
    /// </summary>
    public interface IDoubleLShapeFlange : ISteelProperties
    {
    }
}
