using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A hybrid: one material made of several others.
    /// </summary>
    public interface IHybrid : IMaterial, ISimpleProduct, IMaterialProduct
    {
        System.Collections.Generic.IEnumerable<MaterialKey> MaterialKeys { get; }
    }
}
