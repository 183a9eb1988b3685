/*
 * Exposes a threaded rod material through a read-only handle. The constructor reads the provider's
 * typed model once and copies its values into readonly fields that the getters return unchanged:
 * type, length, diameter, grade, stress, both areas, series and weight. MaterialType is always
 * ThreadedRod. CreateConsiderMaterial hands this same instance to a generic consider item for the
 * list.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess.Interface;
using ThreadedRod = LormeNix.Materials.Model.ThreadedRod;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class ThreadedRodHandle : TypedMaterialHandle<ThreadedRod>, IThreadedRod
    {
        private readonly Guid _manufacturerId;
        private readonly ThreadedRodType _threadedRodType;
        private readonly float _length;
        private readonly float _diameter;
        private readonly ThreadedRodGrades _grade;
        /// <summary>
        /// The handle stores EffectiveArea and UnthreadedArea as separate values and derives
        /// neither from Diameter. Any relation between them comes from the model alone.
        /// </summary>
        private readonly float _ultimateStress;
        private readonly float _effectiveArea;
        private readonly float _unthreadedArea;
        private readonly string _series;
        private readonly float _weight;

        internal ThreadedRodHandle(Model.ITypedMaterialProvider<ThreadedRod> materialProvider) : base(materialProvider)
        {
            ThreadedRod threadedRod = materialProvider.TypedMaterial;

            _manufacturerId = threadedRod.ManufacturerId;
            _threadedRodType = threadedRod.ThreadedRodType;
            _length = threadedRod.Length;
            _diameter = threadedRod.Diameter;
            _grade = threadedRod.Grade;
            _ultimateStress = threadedRod.UltimateStress;
            _effectiveArea = threadedRod.EffectiveArea;
            _unthreadedArea = threadedRod.UnthreadedArea;
            _series = threadedRod.Series;
            _weight = threadedRod.Weight;
        }

        public override MaterialType MaterialType => MaterialType.ThreadedRod;

        public Guid ManufacturerId => _manufacturerId;

        public ThreadedRodType ThreadedRodType => _threadedRodType;

        public float Length => _length;

        public float Diameter => _diameter;

        /// <summary>
        /// Grade here is a ThreadedRodGrades enum value, not a string as on the sheet and steel
        /// handles.
        /// </summary>
        public ThreadedRodGrades Grade => _grade;

        public float UltimateStress => _ultimateStress;

        public float EffectiveArea => _effectiveArea;

        public float UnthreadedArea => _unthreadedArea;

        public string Series => _series;

        public float Weight => _weight;

        public override ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
            => new ConsiderMaterialHandle<ThreadedRodHandle>(considerListId, this);
    }
}
