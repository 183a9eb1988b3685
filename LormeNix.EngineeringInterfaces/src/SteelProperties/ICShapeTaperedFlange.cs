namespace LormeNix.EngineeringInterfaces.SteelProperties
{
    /// <summary>
    /// Section values of a C-shape (channel) with tapered flanges.
    /// </summary>
    public interface ICShapeTaperedFlange : ISteelProperties
    {
    }
}
