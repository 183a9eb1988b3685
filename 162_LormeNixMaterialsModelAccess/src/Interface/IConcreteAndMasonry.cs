/*
 * A proprietary concrete-and-masonry connector with the full set of size, weight, series, gauge
 * and thickness interfaces. It adds embedment and seat lengths, a diameter, a group given as an
 * enum and a name, and a container quantity.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IConcreteAndMasonry : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasLength, IHasDepth, IHasWeight, IHasWidth, IHasSeries, IHasHeight, IHasGauge, IHasThickness
    {
        float EmbedmentLength { get; }
        float SeatLength { get; }
        float Diameter { get; }
        ConcreteAndMasonryGroupType ConnectorGroup { get; }
        string ConnectorGroupName { get; }
        int ContainerQuantity { get; }
    }
}
