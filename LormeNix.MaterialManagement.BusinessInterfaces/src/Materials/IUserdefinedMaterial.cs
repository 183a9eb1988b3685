using System.Collections.Generic;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material the user defined, described by the values of its material type's properties.
    /// </summary>
    public interface IUserdefinedMaterial : IMaterial
    {
        IEnumerable<IMaterialPropertyValue> MaterialPropertyValues { get; }
    }
}
