namespace LormeNix.EngineeringInterfaces.SteelProperties
{
    /// <summary>
    /// Section values of a T-shape with parallel flanges.
    /// </summary>
    public interface ITShapeParallelFlange : ISteelProperties
    {
        float WarpingConstant { get; }

        float FlexuralConstant { get; }

        float SlendernessRatio { get; }

        float MomentOfInertiaY { get; }

        float TorsionalMomentOfInertia { get; }

        float DesignDistanceFromOuterFlangeToWebToe { get; }

        float DetailDistanceFromOuterFlangeToWebToe { get; }

        float ReductionFactor { get; }

        float PolarRadiusOfGyrationAboutShearCenter { get; }

        float ElasticSectionModulusY { get; }

        float VerticalDistanceFromEdgeToCentroidalAxis { get; }

        float VerticalDistanceFromEdgeToPlasticNeutralAxis { get; }

        float PlasticSectionModulusY { get; }
    }
}
