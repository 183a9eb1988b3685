using System;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A list of the materials to consider for a use.
    /// </summary>
    public interface IConsiderList
    {
        Guid Id { get; }

        string Name { get; }

        IApplicationCategory ApplicationCategory { get; }
    }
}
