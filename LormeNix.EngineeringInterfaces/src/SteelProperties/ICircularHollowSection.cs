namespace LormeNix.EngineeringInterfaces.SteelProperties
{
    /// <summary>
    /// Section values of a round hollow section.
    /// </summary>
    public interface ICircularHollowSection : ISteelProperties
    {
        float TorsionalConstant { get; }

        float SlendernessRatio { get; }

        float MomentOfInertiaY { get; }

        float TorsionalMomentOfInertia { get; }

        float ElasticSectionModulusY { get; }

        float DesignThicknessOfWall { get; }

        float PlasticSectionModulusY { get; }
    }
}
