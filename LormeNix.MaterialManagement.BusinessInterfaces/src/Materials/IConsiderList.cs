using System;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A list of the materials to consider for a use.
    /// </summary>
    public interface IConsiderList
    {
        Guid Id { get; }

        // What the older materials API (part 079) reads of a list: its name, its materials in
        // order, the application it serves and the cost category it is priced by.
        string Name { get; }

        System.Collections.Generic.IEnumerable<IMaterial> Materials { get; }

        IApplicationCategory ApplicationCategory { get; }

        IMaterialCostCategory MaterialCostCategory { get; }

        System.Collections.ICollection ConsiderMaterials { get; }
    }
}
