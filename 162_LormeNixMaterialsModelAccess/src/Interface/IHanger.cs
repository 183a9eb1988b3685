/*
 * A hanger connector with every base connector member, plus flange width, girder and truss gauges,
 * and a hanger group given as an enum and a name. Its gauges are plain float members rather than
 * IHasGauge.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHanger : IConnectorMaterial, IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasDepth, IHasWeight, IHasWidth, IHasSeries, IHasHeight
    {
        float FlangeWidth { get; }
        float GirderGauge { get; }
        float TrussGauge { get; }
        HangerGroupType HangerGroup { get; }
        string HangerGroupName { get; }
    }
}
