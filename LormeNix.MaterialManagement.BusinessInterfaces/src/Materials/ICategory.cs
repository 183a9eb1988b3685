using System;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A named category.
    /// </summary>
    public interface ICategory
    {
        Guid Id { get; }

        string Name { get; }

        string FullName { get; }

        string Description { get; }

        string Note { get; }

        bool IsUserDefined { get; }
    }
}
