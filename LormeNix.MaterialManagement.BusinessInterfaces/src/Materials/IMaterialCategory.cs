using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A category of materials.
    /// </summary>
    public interface IMaterialCategory : ICategory
    {
        IMaterial this[int index] { get; }

        int Count { get; }

        EntityCollection<IMaterial> Materials { get; }

        IEnumerable<IAggregate> Aggregates { get; }

        ShapeEnum Shape { get; }

        bool IsStockLength { get; }
    }
}
