namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material as a product that is costed and listed.
    /// </summary>
    public interface IMaterialProduct
    {
        string OriginalName { get; }

        string Description { get; }

        bool IsObsolete { get; }
    }
}
