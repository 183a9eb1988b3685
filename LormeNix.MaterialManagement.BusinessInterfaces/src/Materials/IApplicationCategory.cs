namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A category of the applications materials are used for.
    /// </summary>
    public interface IApplicationCategory : ICategory
    {
        IApplicationCategory ParentApplicationCategory { get; }
    }
}
