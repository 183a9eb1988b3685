namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material as a product that is costed and listed.
    /// </summary>
    public interface IMaterialProduct
    {
        LormeNix.Materials.Common.MaterialKey Key { get; }

        string Name { get; }

        string OriginalName { get; }

        string Description { get; }

        bool IsObsolete { get; }
    }
}
