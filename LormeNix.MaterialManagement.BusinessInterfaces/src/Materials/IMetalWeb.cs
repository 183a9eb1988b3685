namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A metal web.
    /// </summary>
    public interface IMetalWeb : IMaterial
    {
    }
}
