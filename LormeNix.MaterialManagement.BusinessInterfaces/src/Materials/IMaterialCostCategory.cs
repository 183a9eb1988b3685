using System;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A category of material costs.
    /// </summary>
    public interface IMaterialCostCategory
    {
        Guid Id { get; }
    }
}
