namespace LormeNix.EngineeringInterfaces.SteelProperties
{
    /// <summary>
    /// Section values of a T-shape with parallel flanges.
    /// </summary>
    public interface ITShapeParallelFlange : ISteelProperties
    {
    }
}
