/*
 * Models a sheet material and exposes its dimensions through several interfaces. The internal
 * constructor loads thickness, width, length, grade, weight, series and product type, and the
 * ISheet getters return them. Area multiplies length by width, and ProductTypeName turns the enum
 * into display text. The explicit IMemberMaterial, IHasDesignDimensions and
 * IHasManufactureDimensions members report the thickness as width and the width as depth, so
 * results depend on which interface a caller uses.
 */
using System;
using System.Collections.Generic;

using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.UI.Converters;

namespace LormeNix.MaterialManagement.BusinessEntities {

    [Serializable]
    [IncludeInOutputGroup("material")]
    public sealed class Sheet : ProprietaryMaterial, ISheet {

        private readonly float _thickness;
        private readonly float _width;
        private readonly float _length;

        private readonly SheetProductTypeEnum _productType;
        private readonly float _weight;
        private readonly String _grade;
        private readonly String _series;

        /// <summary>
        /// Grade and series start as empty strings so a default sheet never returns null from them;
        /// the internal constructor stores whatever it is given.
        /// </summary>
        public Sheet() : base() {
            this._grade = String.Empty;
            this._series = String.Empty;
        }

        /// <summary>
        /// Internal constructor for deserializing this record from the database
        /// </summary>
        internal Sheet(Guid materialsId, Guid materialCategoriesId, Guid manufacturersId, String name, String description, string alias, Guid? imagesID, object image,
                SheetProductTypeEnum productType, float thickness, float width, float length, String grade, float weight,String series,
                Boolean isObsolete, System.Data.SqlTypes.SqlBinary timestamp)
            : base(materialsId, materialCategoriesId, manufacturersId, name, description, alias, String.Empty, imagesID, image, false, false,isObsolete, timestamp) {

                this._productType = productType;
                this._thickness = thickness;
                this._width = width;
                this._length = length;
                this._weight = weight;
                this._grade = grade;
                this._series = series;
        }

        //*******************
        //  Instance Methods
        //*******************

        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType {
            get { return MaterialClassType.SheetModeling; }
        }

        #region ISheet Members

        public float Thickness { get { return _thickness; } }

        [ExcludeFromOutput]
        public float Depth {
            get { return _thickness; }
        }

        public float Width { get { return _width; } }

        public float Length { get { return _length; } }

        /// <summary>
        /// Computed on each read: a sheet 8 long and 4 wide gives 32, in whatever units length and
        /// width use.
        /// </summary>
        [ExcludeFromOutput]
        public float Area { get { return this.Length * this.Width; } }

        /// <summary>
        /// Backed by _weight: the loaded weight is returned as mass per unit area with no
        /// conversion.
        /// </summary>
        public float MassPerUnitArea { get { return _weight; } }

        public String Grade { get { return _grade; } }

        public String Series { get { return _series; } }

        public SheetProductTypeEnum ProductType { get { return _productType; } }

        [ExcludeFromOutput]
        public string ProductTypeName {
            get { return EnumToDisplayConverter.ToDisplayString(_productType); }
        }

        #endregion

        #region IMemberMaterial

        /// <summary>
        /// A sheet reports no parent materials as null rather than as an empty list, so callers
        /// must check for null.
        /// </summary>
        [ExcludeFromOutput]
        IList<IMaterial> IMemberMaterial.ParentMaterials { get { return null; } }

        /// <summary>
        /// The sheet is its own base material.
        /// </summary>
        IMaterial IMemberMaterial.BaseMaterial() { return this; }

        /// <summary>
        /// Member width maps to Thickness and member depth to Width, so a sheet 0.5 thick and 48
        /// wide reads as 0.5 wide and 48 deep through IMemberMaterial.
        /// </summary>
        [ExcludeFromOutput]
        float IMemberMaterial.Width { get { return Thickness; } }

        [ExcludeFromOutput]
        float IMemberMaterial.Depth { get { return Width; } }

        [ExcludeFromOutput]
        float IMemberMaterial.NominalWidth { get { return Thickness; } }

        [ExcludeFromOutput]
        float IMemberMaterial.NominalDepth { get { return Width; } }

        #endregion

        #region IHasDesignDimensions
        [ExcludeFromOutput]
        float IHasDesignDimensions.DesignWidth {
            get {return this.Thickness;}
        }

        [ExcludeFromOutput]
        float IHasDesignDimensions.DesignDepth {
            get { return this.Width; }
        }
        #endregion

        #region IHasManufactureDimensions
        [ExcludeFromOutput]
        float IHasManufactureDimensions.ManufactureWidth {
            get { return this.Thickness; }
        }

        [ExcludeFromOutput]
        float IHasManufactureDimensions.ManufactureDepth {
            get { return this.Width; }
        }
        #endregion

        #region IHasNominals
        /// <summary>
        /// The public nominals return Width and Depth, which is the thickness, whereas the explicit
        /// IMemberMaterial versions return Thickness and Width; the value depends on whether the
        /// call goes through the class or that interface.
        /// </summary>
        [ExcludeFromOutput]
        public float NominalWidth {
            get { return Width; }
        }

        [ExcludeFromOutput]
        public float NominalDepth {
            get { return Depth; }
        }
        #endregion
    }
}
