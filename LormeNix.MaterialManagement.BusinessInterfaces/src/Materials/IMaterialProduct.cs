namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material as a product that is costed and listed.
    /// </summary>
    public interface IMaterialProduct
    {
        LormeNix.Materials.Common.MaterialKey Key { get; }

        /// <summary>
        /// The key of the material the product is of (a part code's product gives its parent's).
        /// </summary>
        LormeNix.Materials.Common.MaterialKey MaterialKey { get; }

        string Name { get; }

        string OriginalName { get; }

        string Description { get; }

        bool IsObsolete { get; }

        /// <summary>
        /// Whether the material was defined by a user (not shipped in the catalogue); the import/export
        /// file marks such materials.
        /// </summary>
        bool IsUserdefined { get; }
    }
}
