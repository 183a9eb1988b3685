namespace LormeNix.EngineeringInterfaces.SteelProperties
{
    /// <summary>
    /// Section values of a T-shape with tapered flanges.
    /// </summary>
    public interface ITShapeTaperedFlange : ISteelProperties
    {
    }
}
