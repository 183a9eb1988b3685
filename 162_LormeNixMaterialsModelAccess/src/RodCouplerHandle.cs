/*
 * Read-only handle for a rod coupler material. The constructor copies the manufacturer id, the two
 * diameters, the grade, the series and the weight from the provider's TypedMaterial into readonly
 * fields, and the getters return those captured values. CreateConsiderMaterial wraps the handle in
 * the generic consider item.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class RodCouplerHandle : TypedMaterialHandle<RodCoupler>, IRodCoupler
    {
        private readonly Guid _manufacturerId;
        private readonly float _diameter1;
        private readonly float _diameter2;
        private readonly RodCouplerGrades _grade;
        private readonly string _series;
        private readonly float _weight;

        /// <summary>
        /// Reads TypedMaterial once and keeps only these six values.
        /// </summary>
        internal RodCouplerHandle(ITypedMaterialProvider<RodCoupler> materialProvider) : base(materialProvider)
        {
            var tm = materialProvider.TypedMaterial;
            _manufacturerId = tm.ManufacturerId;
            _diameter1 = tm.Diameter1;
            _diameter2 = tm.Diameter2;
            _grade = tm.Grade;
            _series = tm.Series;
            _weight = tm.Weight;
        }

        public override MaterialType MaterialType => MaterialType.RodCoupler;

        public Guid ManufacturerId => _manufacturerId;

        public float Diameter1 => _diameter1;

        public float Diameter2 => _diameter2;

        public RodCouplerGrades Grade => _grade;

        public string Series => _series;

        public float Weight => _weight;

        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            // Uses the generic ConsiderMaterialHandle directly, with no overrides, and ignores
            // dataHandle.
            return new ConsiderMaterialHandle<RodCouplerHandle>(considerListId, this);
        }
    }
}
