namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A shape cut out of, or making up, a section.
    /// </summary>
    public interface IBaseShape
    {
    }
}
