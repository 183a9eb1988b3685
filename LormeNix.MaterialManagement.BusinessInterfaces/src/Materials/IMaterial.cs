using System;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material of the catalogue, as the engineering properties see it: its id and class, and
    /// as a product in its material category.
    /// </summary>
    public interface IMaterial : IMaterialProduct
    {
        Guid Id { get; }

        Guid MaterialCategoriesId { get; }

        MaterialClassType MaterialClassType { get; }

        bool IsComposite { get; }

        // Read by the truss model (part 168): a material the user defined, kept with the truss.
        bool IsUserdefined { get; }
    }
}
