/*
 * Holds a wall bracing strap as an immutable material. The internal constructor forwards shared
 * data to ProprietaryMaterial and keeps width, thickness, length, gauge, strap shape, mass per
 * unit length and series, which the IWallBracing getters return unchanged. Depth and NominalDepth
 * both read the thickness and NominalWidth reads the width, so nominal and actual sizes are always
 * equal for this class.
 */
using System;

using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Materials.Common;

namespace LormeNix.MaterialManagement.BusinessEntities{

    [Serializable]
    [IncludeInOutputGroup("material")]
    public sealed class WallBracing : ProprietaryMaterial, IWallBracing {
        /// <summary>
        /// Readonly and set only by the internal constructor; instances made with the parameterless
        /// constructor keep zeros, a null series and the default strap shape.
        /// </summary>
        private readonly float _massPerUnitLength;
        private readonly float _width;
        private readonly float _thickness;
        private readonly float _length;
        private readonly float _gauge;
        private readonly StrapShapes _strapShape;
        private readonly string _series;

        public WallBracing() : base() {
        }

        /// <summary>
        /// The manufacturer id is passed only to the base constructor. It comes after length, gauge
        /// and strap shape here, so the argument order differs from RolledStripBracing and callers
        /// must match it.
        /// </summary>
        internal WallBracing(Guid materialsID, Guid materialCategoriesId, String name, String description, string alias, Guid? imagesID,
            object image, float width, float thickness, float length, float gauge,
            StrapShapes strapShape, Guid manufacturersId, float massPerUnitLength, string series,
            Boolean isObsolete, System.Data.SqlTypes.SqlBinary timestamp)
            :base(materialsID, materialCategoriesId, manufacturersId, name, description, alias, String.Empty, imagesID, image, false, false, isObsolete, timestamp) {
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
            get { return MaterialClassType.WallBracing; }
        }

        #region IWallBracing Members

        public float MassPerUnitLength {
            get { return _massPerUnitLength; }
        }

        public float Width { get { return _width; } }

        public float Thickness { get { return _thickness; } }

        /// <summary>
        /// Repeats Thickness and is marked to stay out of output.
        /// </summary>
        [ExcludeFromOutput]
        public float Depth {
            get { return _thickness; }
        }

        [ExcludeFromOutput]
        public float NominalWidth {
            get { return _width; }
        }

        [ExcludeFromOutput]
        public float NominalDepth {
            get { return _thickness; }
        }

        public float Length { get { return _length; } }

        public float Gauge { get { return _gauge; } }

        public StrapShapes StrapShape { get { return _strapShape; } }

        public string Series { get { return _series; } }

        #endregion
    }
}
