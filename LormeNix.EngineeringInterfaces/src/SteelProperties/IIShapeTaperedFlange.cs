namespace LormeNix.EngineeringInterfaces.SteelProperties
{
    /// <summary>
    /// Section values of an I-shape with tapered flanges (S shapes).
    /// </summary>
    public interface IIShapeTaperedFlange : ISteelProperties
    {
    }
}
