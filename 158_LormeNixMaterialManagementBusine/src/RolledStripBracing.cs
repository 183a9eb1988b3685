/*
 * Represents rolled strip bracing as an immutable material. The internal constructor hands shared
 * fields to ProprietaryMaterial and stores width, thickness, mass per unit length, length, gauge,
 * strap shape and series, and the IStrip getters return them as stored. The class type and Depth
 * are marked ExcludeFromOutput, while the other getters stay in the "material" output group.
 */
using System;

using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;

namespace LormeNix.MaterialManagement.BusinessEntities {
    [Serializable]
    [IncludeInOutputGroup("material")]
    public class RolledStripBracing : ProprietaryMaterial, IStrip {
        // Internal setters
        private readonly float _width;
        /// <summary>
        /// All fields are readonly and set only by the database constructor; the parameterless
        /// constructor leaves them at zero, with a null series and the default strap shape.
        /// </summary>
        private readonly float _thickness;
        private readonly float _massPerUnitLength;
        private readonly float _length;
        private readonly float _gauge;
        private readonly StrapShapes _strapShape;
        private readonly string _series;

        public RolledStripBracing() : base() {
        }

        /// <summary>
        /// Internal constructor for deserializing this record from the database
        /// </summary>
        internal RolledStripBracing(Guid materialsId, Guid materialCategoriesId, String name, String description, string alias, Guid? imagesID, object image,
            float width, float thickness, Guid manufacturersId, float massPerUnitLength, float length, float gauge, StrapShapes strapShape, string series,
            Boolean isObsolete, System.Data.SqlTypes.SqlBinary timestamp)
            : base(materialsId, materialCategoriesId, manufacturersId, name, description, alias, string.Empty, imagesID, image, false, false, isObsolete, timestamp) {
            _width = width;
            _thickness = thickness;
            _massPerUnitLength = massPerUnitLength;
            _length = length;
            _gauge = gauge;
            _strapShape = strapShape;
            _series = series;
        }

        //*******************
        //  Instance Methods
        //*******************
        [ExcludeFromOutput]
        public override MaterialClassType MaterialClassType {
            // Fixed tag that lets callers holding the base type tell this subclass apart.
            get { return MaterialClassType.RolledStripBracing; }
        }

        public float MassPerUnitLength {
            get { return _massPerUnitLength; }
        }

        public float Width {
            get { return _width; }
        }

        public float Thickness {
            get { return _thickness; }
        }

        public float Length {
            get { return _length; }
        }

        public float Gauge {
            get { return _gauge; }
        }

        public StrapShapes StrapShape {
            get { return _strapShape; }
        }

        public string Series {
            get { return _series; }
        }

        /// <summary>
        /// Depth is an alias of Thickness: both read _thickness, so changing that field changes
        /// both values.
        /// </summary>
        [ExcludeFromOutput]
        public float Depth {
            get { return _thickness; }
        }
    }
}
