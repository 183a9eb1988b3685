using System;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A property of a user-defined material type.
    /// </summary>
    public interface IMaterialProperty
    {
        Guid Id { get; }

        string Name { get; }

        /// <summary>The enum type the property's values name; null for other values.</summary>
        Type EnumType { get; }

        /// <summary>Whether the property is defined on composite materials only (its values are kept as given).</summary>
        bool IsDefinedAtCompositeMaterialOnly { get; }
    }
}
