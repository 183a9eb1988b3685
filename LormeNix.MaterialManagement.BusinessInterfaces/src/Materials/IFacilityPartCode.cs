namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A part code of a material, for one facility or system-wide.
    /// </summary>
    public interface IFacilityPartCode
    {
    }
}
