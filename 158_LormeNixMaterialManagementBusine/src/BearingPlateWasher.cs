/*
 * Describes a bearing plate washer as an immutable proprietary material. The internal constructor
 * hands identity, naming, image and obsolescence data to ProprietaryMaterial, and keeps the eight
 * size, capacity, color, series and weight values in readonly fields that plain getters expose.
 * The type identifies itself through the MaterialClassType override, so code that switches on that
 * value reaches this class. Once built, nothing here can change a value.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    [Serializable]
    [IncludeInOutputGroup( "material" )]
    public sealed class BearingPlateWasher : ProprietaryMaterial, IBearingPlateWasher
    {     
        /// <summary>
        /// Every field is readonly, so its value is fixed by whichever constructor ran; after the
        /// parameterless constructor the floats stay at 0 and the strings stay null.
        /// </summary>
        private readonly float _holeDiameter;
        private readonly float _length;
        private readonly float _width;
        private readonly float _thickness;
        private readonly string _color;
        private readonly float _capacity;
        private readonly string _series;
        private readonly float _weight;

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        public BearingPlateWasher() { }

        /// <summary>
        /// Internal, so instances are created by code in this assembly. The base receives an empty
        /// string after alias and two false flags, fixed for every washer, while isObsolete and
        /// timestamp pass straight through; the other arguments are stored with no range checks.
        /// </summary>
        internal BearingPlateWasher( Guid materialsId,
                                     Guid materialCategoriesId, Guid manufacturerId,
                                     string name, string description, string alias, Guid? imagesId, object image,
                                     float holeDiameter, float length, float width, float thickness, string color, float capacity, string series, float weight,
                                     bool isObsolete, SqlBinary timestamp )
            : base( materialsId, materialCategoriesId, manufacturerId,
                    name, description, alias, string.Empty, imagesId, image, false, false, isObsolete, timestamp )
        {
            _holeDiameter = holeDiameter;
            _length = length;
            _width = width;
            _thickness = thickness;
            _color = color;
            _capacity = capacity;
            _series = series;
            _weight = weight;
        }

        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType
        {
            get { return MaterialClassType.BearingPlateWasher; }
        }

        public float HoleDiameter
        {
            get { return _holeDiameter; }
        }

        public float Length
        {
            get { return _length; }
        }

        public float Width
        {
            get { return _width; }
        }

        public float Thickness
        {
            get { return _thickness; }
        }

        public string Color
        {
            get { return _color; }
        }

        public float Capacity
        {
            get { return _capacity; }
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
