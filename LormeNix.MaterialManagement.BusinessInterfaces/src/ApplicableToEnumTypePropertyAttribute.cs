using System;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// Marks an enum whose values a material property may hold; a property names its enum type by
    /// the type's short name, and only marked enums are found by it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum, Inherited = false)]
    public sealed class ApplicableToEnumTypePropertyAttribute : Attribute
    {
    }
}
