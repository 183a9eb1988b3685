/*
 * Carries one set of costing inputs as an immutable object behind ICostingFactor: an entity id,
 * the material cost category, scheme and effective-date references, a labor cost scheme id and
 * three wastage scheme ids. Values are set only in the constructor. Every field is readonly and
 * each property just returns its field, so an instance never changes after creation.
 */
using System;
using LormeNix.ManagementApp.Interfaces.Costing;

namespace LormeNix.Management.Integration.Costing
{
    public class CostingFactor : ICostingFactor
    {
        private readonly Guid _entityId;
        private readonly Guid _materialCostCategoryId;
        private readonly Guid _materialCostSchemeId;
        private readonly Guid _materialCostsEffectiveDateId;
        /// <summary>
        /// This is the only non-Guid value. It is stored exactly as given, so its DateTimeKind and
        /// time-of-day part are whatever the caller passed.
        /// </summary>
        private readonly DateTime _materialCostsEffectiveDate;
        private readonly Guid _laborCostSchemeId;
        private readonly Guid _lengthRoundingWastageSchemeId;
        private readonly Guid _quantityRoundingWastageSchemeId;
        private readonly Guid _costWastageSchemeId;

        /// <summary>
        /// Takes all nine values by position, and most neighbouring parameters are Guids, so
        /// swapping two of them still compiles and quietly mislabels the ids. No argument is
        /// checked; every value is stored as passed.
        /// </summary>
        public CostingFactor(Guid entityId, Guid materialCostCategoryId, Guid materialCostSchemeId,
            Guid materialCostsEffectiveDateId, DateTime materialCostsEffectiveDate, Guid laborCostSchemeId,
            Guid lengthRoundingWastageSchemeId, Guid quantityRoundingWastageSchemeId, Guid costWastageSchemeId)
        {
            _entityId = entityId;
            _materialCostCategoryId = materialCostCategoryId;
            _materialCostSchemeId = materialCostSchemeId;
            _materialCostsEffectiveDateId = materialCostsEffectiveDateId;
            _materialCostsEffectiveDate = materialCostsEffectiveDate;
            _laborCostSchemeId = laborCostSchemeId;
            _lengthRoundingWastageSchemeId = lengthRoundingWastageSchemeId;
            _quantityRoundingWastageSchemeId = quantityRoundingWastageSchemeId;
            _costWastageSchemeId = costWastageSchemeId;
        }

        public Guid EntityId => _entityId;

        public Guid MaterialCostCategoryId => _materialCostCategoryId;

        public Guid MaterialCostSchemeId => _materialCostSchemeId;

        public Guid MaterialCostsEffectiveDateId => _materialCostsEffectiveDateId;

        public DateTime MaterialCostsEffectiveDate => _materialCostsEffectiveDate;

        public Guid LaborCostSchemeId => _laborCostSchemeId;

        public Guid LengthRoundingWastageSchemeId => _lengthRoundingWastageSchemeId;

        public Guid QuantityRoundingWastageSchemeId => _quantityRoundingWastageSchemeId;

        public Guid CostWastageSchemeId => _costWastageSchemeId;
    }
}
