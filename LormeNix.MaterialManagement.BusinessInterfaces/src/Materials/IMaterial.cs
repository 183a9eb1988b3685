using System;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material of the catalogue, as the engineering properties see it: its id and class.
    /// </summary>
    public interface IMaterial
    {
        Guid Id { get; }

        MaterialClassType MaterialClassType { get; }
    }
}
