namespace LormeNix.EngineeringInterfaces.SteelProperties
{
    /// <summary>
    /// Section values of a rectangular hollow section.
    /// </summary>
    public interface IRectangularHollowSection : ISteelProperties
    {
        float SlendernessRatioBT { get; }

        float TorsionalConstant { get; }

        float SlendernessRatioHT { get; }

        float MomentOfInertiaY { get; }

        float TorsionalMomentOfInertia { get; }

        float ElasticSectionModulusY { get; }

        float DesignThicknessOfWall { get; }

        float PlasticSectionModulusY { get; }
    }
}
