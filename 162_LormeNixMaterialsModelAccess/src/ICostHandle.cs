/*
 * Exposes a material's cost record: a read-only timestamp, plus settable cost, price, costing unit
 * base type, and costing and stocking flags.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    public interface ICostHandle
    {
        Timestamp Timestamp { get; }
        float Cost { get; set; }
        float Price { get; set; }
        CostingUnitBaseType UnitBaseType { get; set; }
        bool IsUsedForCosting { get; set; }
        bool IsStocked { get; set; }
    }
}
