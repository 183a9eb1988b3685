namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A fastener (nail, screw).
    /// </summary>
    public interface IFastener : IMaterial
    {
    }
}
