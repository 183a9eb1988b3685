/*
 * A plate with area, weight, width, length and size. It adds a type string, a kind enum, a mass
 * per area, a coating, and the name without its coating.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IPlate : IMaterial, ISimpleProduct, IMaterialProduct, IHasArea, IHasWeight, IHasWidth, IHasLength, IHasSize
    {
        string Type { get; }
        PlateKinds Kind { get; }
        float MassPerArea { get; }
        string Coating { get; }
        string NameWithoutCoating { get; }
    }
}
