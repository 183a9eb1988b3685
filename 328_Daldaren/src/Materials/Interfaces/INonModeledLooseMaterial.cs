using System.Runtime.Serialization;

namespace Daldaren.Materials.Interfaces
{
    /// <summary>
    /// A material of which a design holds a raw amount rather than placed pieces (concrete, …),
    /// made by NonModeledLooseMaterialFactory; it lives in memory only.
    /// </summary>
    public interface INonModeledLooseMaterial : IInventoryMaterial, Daldaren.Interfaces.IPersist, ISerializable
    {
    }
}
