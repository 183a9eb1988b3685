namespace LormeNix.EngineeringInterfaces.SteelProperties
{
    /// <summary>
    /// Section values of a single angle (L-shape).
    /// </summary>
    public interface ISingleLShapeFlange : ISteelProperties
    {
        float WarpingConstant { get; }

        float FlexuralConstant { get; }

        float MomentOfInertiaY { get; }

        float TorsionalMomentOfInertia { get; }

        float DesignDistanceFromOuterFlangeToWebToe { get; }

        float DetailDistanceFromOuterFlangeToWebToe { get; }

        float ReductionFactor { get; }

        float PolarRadiusOfGyrationAboutShearCenter { get; }

        float RadiusOfGyrationZ { get; }

        float ElasticSectionModulusY { get; }

        float TangentOfAngleYZ { get; }

        float HorizontalDistanceFromEdgeToCentroidalAxis { get; }

        float HorizontalDistanceFromEdgeToPlasticNeutralAxis { get; }

        float VerticalDistanceFromEdgeToCentroidalAxis { get; }

        float VerticalDistanceFromEdgeToPlasticNeutralAxis { get; }

        float PlasticSectionModulusY { get; }
    }
}
