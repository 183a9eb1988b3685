using System.Collections;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material the user defined, described by the values of its material type's properties.
    /// </summary>
    public interface IUserdefinedMaterial : IMaterial
    {
        IEnumerable MaterialPropertyValues { get; }
    }
}
