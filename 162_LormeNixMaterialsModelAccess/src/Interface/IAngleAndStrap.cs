/*
 * Describes an angle-and-strap connector with every base connector member, plus extra numbered
 * widths, lengths and depths, an over-strap length, and a connector group given both as an enum
 * and as a name string.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IAngleAndStrap : IConnectorMaterial, IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasDepth, IHasWeight, IHasWidth, IHasSeries, IHasHeight, IHasLength, IHasGauge
    {
        float Width2 { get; }
        float Length1 { get; }
        float Length2 { get; }
        float OverStrapLength { get; }
        float Depth2 { get; }
        float Depth3 { get; }
        float Depth4 { get; }
        AngleAndStrapGroupType ConnectorGroup { get; }
        string ConnectorGroupName { get; }
    }
}
