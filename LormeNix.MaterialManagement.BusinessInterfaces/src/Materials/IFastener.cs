namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A fastener (nail, screw).
    /// </summary>
    public interface IFastener : IMaterial, IMaterialProduct, IProprietaryMaterial
    {
        string FastenerTypeName { get; }

        float Diameter { get; }

        float Length { get; }

        float Weight { get; }
    }
}
