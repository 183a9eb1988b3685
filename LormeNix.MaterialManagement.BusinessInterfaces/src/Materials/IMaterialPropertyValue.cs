using System;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The value of a property of a user-defined material.
    /// </summary>
    public interface IMaterialPropertyValue
    {
        IMaterialProperty MaterialProperty { get; }

        Guid PropertyId { get; }

        string Value { get; set; }

        bool IsStandard { get; }
    }
}
