/*
 * Holds the IDs of the costing schemes and the effective date that apply to a structure or to an
 * item.
 */
using System;

namespace LormeNix.ManagementApp.Interfaces.Costing
{
    public interface ICostingFactor
    {
        Guid EntityId { get; }
        Guid MaterialCostCategoryId { get; }
        Guid MaterialCostSchemeId { get; }
        Guid MaterialCostsEffectiveDateId { get; }
        /// <summary>
        /// MaterialCostsEffectiveDate is paired with its own ID, MaterialCostsEffectiveDateId.
        /// </summary>
        DateTime MaterialCostsEffectiveDate { get; }
        Guid LaborCostSchemeId { get; }
        Guid LengthRoundingWastageSchemeId { get; }
        Guid QuantityRoundingWastageSchemeId { get; }
        Guid CostWastageSchemeId { get; }
    }
}
