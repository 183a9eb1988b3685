namespace LormeNix.EngineeringInterfaces.SteelProperties
{
    /// <summary>
    /// Section values of an I-shape with tapered flanges (S shapes).
    /// </summary>
    public interface IIShapeTaperedFlange : ISteelProperties
    {
        float SlendernessRatioOfFlanges { get; }

        float WarpingConstant { get; }

        float MaximumYieldStress { get; }

        float SlendernessRatioOfWeb { get; }

        float MomentOfInertiaY { get; }

        float TorsionalMomentOfInertia { get; }

        float DesignDistanceFromOuterFlangeToWebToe { get; }

        float DetailDistanceFromOuterFlangeToWebToe { get; }

        float StaticalMoment { get; }

        float StaticalMomentAtMidDepth { get; }

        float WarpingStaticalMoment { get; }

        float ElasticSectionModulusY { get; }

        float NormalizedWarpingFunction { get; }

        float BeamBucklingFactorX1 { get; }

        float BeamBucklingFactorX2 { get; }

        float PlasticSectionModulusY { get; }
    }
}
