using System.Collections.Generic;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A composite material that carries values of its own composite properties (the package
    /// properties), beside the values of its material type's properties; the user-defined
    /// composite (part 158) is one.
    /// </summary>
    public interface ICompositePackage
    {
        IEnumerable<IMaterialPropertyValue> CompositeMaterialPropertyValues { get; }
    }
}
