/*
 * A proprietary threaded rod with a length and a rod type enum. It adds a diameter, an ultimate
 * stress, and effective and unthreaded areas.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IThreadedRod : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasLength
    {
        ThreadedRodType ThreadedRodType { get; }
        float Diameter { get; }
        float UltimateStress { get; }
        float EffectiveArea { get; }
        float UnthreadedArea { get; }
    }
}
