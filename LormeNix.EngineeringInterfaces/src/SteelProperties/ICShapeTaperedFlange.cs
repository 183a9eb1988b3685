namespace LormeNix.EngineeringInterfaces.SteelProperties
{
    /// <summary>
    /// Section values of a C-shape (channel) with tapered flanges.
    /// </summary>
    public interface ICShapeTaperedFlange : ISteelProperties
    {
        float WarpingConstant { get; }

        float HorizontalDistanceFromEdgeToShearCenter { get; }

        float FlexuralConstant { get; }

        float MomentOfInertiaY { get; }

        float TorsionalMomentOfInertia { get; }

        float DesignDistanceFromOuterFlangeToWebToe { get; }

        float DetailDistanceFromOuterFlangeToWebToe { get; }

        float PolarRadiusOfGyrationAboutShearCenter { get; }

        float ElasticSectionModulusY { get; }

        float HorizontalDistanceFromEdgeToCentroidalAxis { get; }

        float BeamBucklingFactorX1 { get; }

        float BeamBucklingFactorX2 { get; }

        float HorizontalDistanceFromEdgeToPlasticNeutralAxis { get; }

        float PlasticSectionModulusY { get; }
    }
}
