namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Section values of a steel member.
    /// </summary>
    public interface ISteelProperties : IDesignValues
    {
        float CrossSectionalArea { get; }

        float MomentOfInertiaX { get; }

        float RadiusOfGyrationX { get; }

        float RadiusOfGyrationY { get; }

        float ElasticSectionModulusX { get; }

        float PlasticSectionModulusX { get; }
    }
}
