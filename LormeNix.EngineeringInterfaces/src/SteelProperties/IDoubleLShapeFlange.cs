namespace LormeNix.EngineeringInterfaces.SteelProperties
{
    /// <summary>
    /// Section values of a double angle (two L-shapes).
    /// </summary>
    public interface IDoubleLShapeFlange : ISteelProperties
    {
        float FlexuralConstant { get; }

        float ReductionFactor { get; }

        float PolarRadiusOfGyrationAboutShearCenter { get; }

        float VerticalDistanceFromEdgeToCentroidalAxis { get; }
    }
}
