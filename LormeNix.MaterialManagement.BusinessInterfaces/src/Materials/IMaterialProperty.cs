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
    }
}
