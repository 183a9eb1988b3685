/*
 * Holds a read-only catalog record for a threaded rod. The constructor passes key, names, group
 * and obsolete flag to SystemMaterial and copies the manufacturer, rod type, geometry, grade,
 * strength, area, series and weight values into readonly fields, which getters expose. Nothing is
 * checked or derived here, so zero or negative sizes or a null series come back exactly as passed.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.Model
{
    public sealed class ThreadedRod : SystemMaterial
    {
        /// <summary>
        /// This value is fixed for every instance, so code that switches on MaterialType can
        /// recognize a threaded rod without a type test.
        /// </summary>
        public override MaterialType MaterialType => MaterialType.ThreadedRod;

        private readonly Guid _manufacturerId;
        private readonly ThreadedRodType _threadedRodType;
        private readonly float _length;
        private readonly float _diameter;
        private readonly ThreadedRodGrades _grade;
        private readonly float _ultimateStress;
        /// <summary>
        /// EffectiveArea and UnthreadedArea are stored as two separate inputs; neither is computed
        /// from Diameter.
        /// </summary>
        private readonly float _effectiveArea;
        private readonly float _unthreadedArea;
        private readonly string _series;
        private readonly float _weight;

        public Guid ManufacturerId => _manufacturerId;
        public ThreadedRodType ThreadedRodType => _threadedRodType;
        public float Length => _length;
        public float Diameter => _diameter;
        public ThreadedRodGrades Grade => _grade;
        public float UltimateStress => _ultimateStress;
        public float EffectiveArea => _effectiveArea;
        public float UnthreadedArea => _unthreadedArea;
        public string Series => _series;
        public float Weight => _weight;

        /// <summary>
        /// manufacturerId comes second, right after key, not after isObsolete as in the Timber and
        /// tiedown constructors, so positional callers must follow this order.
        /// </summary>
        public ThreadedRod(
              MaterialKey key
            , Guid manufacturerId
            , string name
            , string description
            , string alias
            , ApplicationGroup applicationGroup
            , bool isObsolete
            , ThreadedRodType threadedRodType
            , float length
            , float diameter
            , ThreadedRodGrades grade
            , float ultimateStress
            , float effectiveArea
            , float unthreadedArea
            , string series
            , float weight
            ) : base(key, name, description, alias, applicationGroup, isObsolete)
        {
            _manufacturerId = manufacturerId;
            _threadedRodType = threadedRodType;
            _length = length;
            _diameter = diameter;
            _grade = grade;
            _ultimateStress = ultimateStress;
            _effectiveArea = effectiveArea;
            _unthreadedArea = unthreadedArea;
            _series = series;
            _weight = weight;
        }
    }
}
