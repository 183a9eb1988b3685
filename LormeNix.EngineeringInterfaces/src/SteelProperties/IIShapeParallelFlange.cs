namespace LormeNix.EngineeringInterfaces.SteelProperties
{
    /// <summary>
    /// Section values of an I-shape with parallel flanges (W, HP and M shapes).
    /// </summary>
    public interface IIShapeParallelFlange : ISteelProperties
    {
    }
}
