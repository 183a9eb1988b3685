using System;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.Geometry;
using Plane = Daldaren.Geometry.Plane3D;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.Entity.AutoDimension;

namespace Daldaren.Entity
{
    public interface IDimensionEntity : IDimension, ICanBeCreatedInSubassemblyTemplate, IComparable, ISmartMove, IDimensionType
    {
        #region Dimensioning Entity properties and Methods (Structure Specific)
        /// <summary>
        /// When resetLabel is true, the label position is recalculated along with the layout.
        /// </summary>
        void CalculateLayout(bool resetLabel = true);

        Plane3D LayoutPlane { get; set; }

        DimensionPropertiesBase Properties { get; set; }

        Point3D LineLocation { get; set; }
        Point3D OriginLocation { get; set; }

        float LineLength { get; }
        /// <summary>
        /// Replaces the measured segment with the given one.
        /// </summary>
        void UpdateDimensionSegment(LineSeg updatedSegment);

        /// <summary>
        /// The segment the dimension is constrained to move along.
        /// </summary>
        LineSeg DimensionMovementConstraintSegment { get; }

        Point3D LabelStartPt { get; set; }

        float Offset { get; set; }

        Mask DimLineMask { get; set; }

        Mask DimTextMask { get; set; }

        bool LabelAtEnd { get; set; }

        /// <summary>
        /// This property specifies weather this dimension is constrained to snap vertically or horizontally
        /// </summary>
        SnapOrientation OrientationSnap { get; set; }

        /// <summary>
        /// The chalk line that this dimension belongs to.
        /// Used for storing dimension options for chalk lines.
        /// </summary>
        ChalkLineDimensionsContainer ParentChalkLineForOptions { get; set; }

        /// <summary>
        /// Compares the properties of the dimension and updates them if there are any changes
        /// </summary>
        /// <param name="newProperties">The new dimension properies</param>
        void UpdateProperties(DimensionPropertiesBase newProperties);

        /// <summary>
        /// Contains logic that determines whether or not to auto rotate the item.
        /// </summary>
        bool AutoRotateLabel();

        /// <summary>
        /// Moves the dimension by distance along the given 2D direction.
        /// </summary>
        void OffsetDimensionLocation(FPoint twoDimensionalVectorDirection, float distance);

        /// <summary>
        /// The result reports whether the transform was applied.
        /// </summary>
        bool GeometricTransform(ITransform transform, bool ResetLabel);
        #endregion
    }
}
