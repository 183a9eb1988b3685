/*
 * A proprietary column cap or base with length, weight, width, series, height and gauge. It adds a
 * separate base gauge, a second height and width, a Length1 value, a group given as an enum and a
 * name, and a container quantity.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IColumnCapAndBase : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasLength, IHasWeight, IHasWidth, IHasSeries, IHasHeight, IHasGauge
    {
        float GaugeBase { get; }
        float Height2 { get; }
        float Width2 { get; }
        float Length1 { get; }
        ColumnCapAndBaseGroupType ConnectorGroup { get; }
        string ConnectorGroupName { get; }
        int ContainerQuantity { get; }
    }
}
