/*
 * A proprietary holdown with depth, gauge, height, length, series, weight and width. It adds
 * anchor bolt, bolt and face hole measurements, embedment length, concrete space, center length, a
 * second height, a Length1 value, a connector group given as an enum and a name, and a container
 * quantity. It does not extend IConnectorMaterial, although it declares its own ContainerQuantity.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHoldown : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasDepth, IHasGauge, IHasHeight, IHasLength, IHasSeries, IHasWeight, IHasWidth
    {
        float AnchorBoltDiameter { get; }
        float BoltHeight { get; }
        float BoltSpacing { get; }
        float CenterLength { get; }
        float ConcreteSpace { get; }
        HoldownGroupType ConnectorGroup { get; }
        string ConnectorGroupName { get; }
        int ContainerQuantity { get; }
        float EmbedmentLength { get; }
        float FaceHoleDiameter { get; }
        int FaceHoleQuantity { get; }
        float Height2 { get; }
        float Length1 { get; }
    }
}
