namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A wood material: the codes that pick its lumber treatment factors, its size and what it is
    /// designed for.
    /// </summary>
    public interface IWoodMaterial : IMemberMaterial, IMaterialProduct, IHasSeries, IHasDesignDimensions, IHasManufactureDimensions
    {
        string Treatment { get; }

        string Condition { get; }

        string Species { get; }

        string Size { get; }

        string Grade { get; }

        float Density { get; }

        float MaxLength { get; }

        bool CanBeRotated { get; }

        DesignUsage DesignUsage { get; }
    }
}
