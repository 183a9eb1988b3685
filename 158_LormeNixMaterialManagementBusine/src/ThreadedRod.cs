/*
 * Describes a threaded rod as an immutable proprietary material: rod type, length, diameter,
 * grade, ultimate stress, effective and unthreaded areas, series and weight. The internal
 * constructor passes the shared material data to ProprietaryMaterial and copies the remaining nine
 * values into readonly fields. The getters return those fields unchanged, and MaterialClassType
 * reports MaterialClassType.ThreadedRod.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    [Serializable]
    [IncludeInOutputGroup( "material" )]
    public sealed class ThreadedRod : ProprietaryMaterial, IThreadedRod
    {
        /// <summary>
        /// All nine fields are readonly. After the parameterless constructor the floats stay at 0,
        /// series stays null and both enums hold their zero value.
        /// </summary>
        private readonly ThreadedRodType _threadedRodType;
        private readonly float _length;
        private readonly float _diameter;
        private readonly ThreadedRodGrades _grade;
        /// <summary>
        /// Stress and the two areas are stored as separate inputs; nothing here derives one from
        /// another or checks them against each other.
        /// </summary>
        private readonly float _ultimateStress;
        private readonly float _effectiveArea;
        private readonly float _unthreadedArea;
        private readonly string _series;
        private readonly float _weight;

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        public ThreadedRod() { }

        /// <summary>
        /// No validation: zero or negative lengths, diameters, areas or stresses are stored as
        /// given. The base receives an empty string and two false flags in fixed positions for
        /// every threaded rod.
        /// </summary>
        internal ThreadedRod( Guid materialsId,
                              Guid materialCategoriesId, Guid manufacturerId,
                              string name, string description, string alias, Guid? imagesId, object image,
                              ThreadedRodType threadedRodType, float length, float diameter, ThreadedRodGrades grade, float ultimateStress, float effectiveArea, float unthreadedArea,
                              string series, float weight, bool isObsolete, SqlBinary timestamp )
            : base( materialsId, materialCategoriesId, manufacturerId,
                    name, description, alias, string.Empty, imagesId, image, false, false, isObsolete, timestamp )
        {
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

        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType
        {
            get { return MaterialClassType.ThreadedRod; }
        }

        public ThreadedRodType ThreadedRodType
        {
            get { return _threadedRodType; }
        }

        public float Length
        {
            get { return _length; }
        }

        public float Diameter
        {
            get { return _diameter; }
        }

        public ThreadedRodGrades Grade
        {
            get { return _grade; }
        }

        public float UltimateStress
        {
            get { return _ultimateStress; }
        }

        public float EffectiveArea
        {
            get { return _effectiveArea; }
        }

        public float UnthreadedArea
        {
            get { return _unthreadedArea; }
        }

        public string Series
        {
            get { return _series; }
        }

        public float Weight
        {
            get { return _weight; }
        }
    }
}
