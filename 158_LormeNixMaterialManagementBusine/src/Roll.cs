/*
 * Holds a roll material record. The database constructor passes shared material data to
 * ProprietaryMaterial and keeps the manufacturer, product type, weight and the three dimensions in
 * private fields, which the IRoll getters return unchanged. An instance built with the
 * parameterless constructor keeps default values, such as Guid.Empty and zero dimensions, because
 * nothing here sets them later.
 */
using System;
using System.Data.SqlTypes;

using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;

namespace LormeNix.MaterialManagement.BusinessEntities {
    [Serializable]

    public class Roll : ProprietaryMaterial, IRoll {
        // Internal setters
        private Guid _manufacturerId;
        private RollProductTypeEnum _productType;
        private float _weight;
        private float _length;
        private float _width;
        private float _thickness;

        public Roll()
            : base() {
        }

        /// <summary>
        /// Internal constructor for deserializing this record from the database
        /// </summary>
        internal Roll(Guid materialsId, Guid materialCategoriesId, Guid manufacturerId, String name, String description, string alias, Guid? imagesID, object image,
            RollProductTypeEnum productType, float length, float width, float thickness, float weight, Boolean isObsolete, SqlBinary timestamp)
            : base(materialsId, materialCategoriesId, manufacturerId, name, description, alias, string.Empty, imagesID, image, false, false, isObsolete, timestamp) {

            // The manufacturer id also goes to the base constructor; this copy is what
            // ManufacturerId returns.
            _manufacturerId = manufacturerId;
            _productType = productType;
            _weight = weight;
            _length = length;
            _width = width;
            _thickness = thickness;
        }

        //*******************
        //  Instance Methods
        //*******************
        public override MaterialClassType MaterialClassType {
            get { return MaterialClassType.Roll; }
        }

        #region IRoll Members

        public Guid ManufacturerId { get { return _manufacturerId; } }

        public RollProductTypeEnum ProductType { get { return _productType; } }

        public float Weight { get { return _weight; } }

        /// <summary>
        /// Virtual, so a derived type can report a length other than the stored one.
        /// </summary>
        public virtual float Length { get { return _length; } }

        public float Width { get { return _width; } }

        public float Thickness { get { return _thickness; } } 
        
        #endregion
    }
}
