/*
 * Models a rod coupler as an immutable proprietary material carrying two diameters, a grade, a
 * series and a weight. The internal constructor forwards the shared material fields to
 * ProprietaryMaterial and stores the rest in readonly fields. The getters return those fields
 * unchanged, and MaterialClassType reports MaterialClassType.RodCoupler.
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
    public sealed class RodCoupler : ProprietaryMaterial, IRodCoupler
    {
        /// <summary>
        /// Diameter1 and Diameter2 are stored independently; nothing orders them or requires them
        /// to differ.
        /// </summary>
        private readonly float _diameter1;
        private readonly float _diameter2;
        private readonly RodCouplerGrades _grade;
        private readonly string _series;
        private readonly float _weight;

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        public RodCoupler() { }

        /// <summary>
        /// Stores each argument as given. The base gets an empty string after alias and two false
        /// flags, fixed for every rod coupler, while isObsolete and timestamp pass through.
        /// </summary>
        internal RodCoupler( Guid materialsId,
                           Guid materialCategoriesId, Guid manufacturerId,
                           string name, string description, string alias, Guid? imagesId, object image,
                             float  diameter1, float diameter2, RodCouplerGrades grade,
                           string series, float weight, bool isObsolete, SqlBinary timestamp )
            : base( materialsId, materialCategoriesId, manufacturerId,
                    name, description, alias, string.Empty, imagesId, image, false, false, isObsolete, timestamp )
        {
            _diameter1 = diameter1;
            _diameter2 = diameter2;
            _grade = grade;
            _series = series;
            _weight = weight;
        }

        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType
        {
            get { return MaterialClassType.RodCoupler; }
        }

        public float Diameter1
        {
            get { return _diameter1; }
        }

        public float Diameter2
        {
            get { return _diameter2; }
        }

        public RodCouplerGrades Grade
        {
            get { return _grade; }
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
