/*
 * Immutable insulation material built by an internal constructor from stored values. It passes
 * name, image and obsolete state on to Material, along with an empty string and two false flags.
 * Thickness, width, length, weight and coverage are kept in readonly fields.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    [Serializable]
    public class Insulation : Material, IMaterial, IMaterialProduct, IHasWidth, IHasDepth, IHasLength, IHasArea
    {
        //Constructors
        public Insulation() { }

        internal Insulation(Guid materialsId
            , Guid materialCategoriesId
            , string name
            , string description
            , string alias
            , Guid? imagesID
            , object image
            , float thickness
            , float width
            , float length
            , float weight
            , float coverage
            , bool isObsolete
            , SqlBinary timestamp) :
            base(materialsId, materialCategoriesId, name, description, alias, string.Empty,
                    imagesID, image, false, false, isObsolete, timestamp)
        {
            _thickness = thickness;
            _width = width;
            _length = length;
            _weight = weight;
            _coverage = coverage;
        }
        //Properties
        public override MaterialClassType MaterialClassType => MaterialClassType.Insulation;

        private readonly float _thickness;
        private readonly float _width;
        private readonly float _length;
        private readonly float _weight;
        private readonly float _coverage;

        public float Thickness => _thickness;
        /// <summary>
        /// Depth and Thickness both return the same stored value.
        /// </summary>
        public float Depth => _thickness;
        public float Width => _width;
        public float Length => _length;
        /// <summary>
        /// Computed on each read; e.g. width 0.6 and length 1.2 give about 0.72.
        /// </summary>
        public float Area => Length * Width;
        /// <summary>
        /// Exposes the constructor's weight argument under this name.
        /// </summary>
        public float MassPerUnitArea => _weight;
        public float Coverage => _coverage;
    }
}
