namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A fastener (nail, screw).
    /// </summary>
    public interface IFastener : IMaterial, IMaterialProduct
    {
        float Diameter { get; }

        float Length { get; }

        float Weight { get; }
    }
}
