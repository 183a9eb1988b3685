namespace LormeNix.EngineeringInterfaces.SteelProperties
{
    /// <summary>
    /// Section values of a single angle (L-shape).
    /// </summary>
    public interface ISingleLShapeFlange : ISteelProperties
    {
    }
}
