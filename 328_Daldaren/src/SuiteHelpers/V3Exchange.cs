/*
 * Converts inventory user-defined materials into the material API's handle types. Material
 * dispatches on the runtime interface of its input to one converter per shape, and each converter
 * builds a handle from the material key. Names and grades are copied as they are, lengths pass
 * through DistanceToSuite and weights through DensityToSuite of the default units instance.
 */
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Shared;
using LormeNix.Common;
using LormeNix.Materials;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.MainWindow;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;

namespace Daldaren.SuiteHelpers
{
    public static class V3Exchange
    {
        /// <summary>
        /// Expression-bodied, so UnitsFactory.DefaultInstance is read on every access instead of
        /// being captured once.
        /// </summary>
        private static Units _unitsConverter => UnitsFactory.DefaultInstance;

        /// <summary>
        /// The type checks run in order and the first matching interface wins, so an object
        /// implementing several of them is converted by the earliest match. Input matching none,
        /// including null, returns null.
        /// </summary>
        public static MaterialHandle Material(IInventoryMaterial v3)
        {
            MaterialHandle MaterialSet = null;
            if (v3 is IInventoryUserDefinedIShapeMaterial)
                return UDMIShapeND((IInventoryUserDefinedIShapeMaterial)v3);
            if (v3 is IInventoryUserDefinedRectangleMaterial)
                return UDMRectangularND((IInventoryUserDefinedRectangleMaterial)v3);
            if (v3 is IInventoryUserDefinedFlatMaterial)
                return UDMSheet((IInventoryUserDefinedFlatMaterial)v3);
            if (v3 is IInventoryUserDefinedCShapeMaterial)
                return UDMCShape((IInventoryUserDefinedCShapeMaterial)v3);
            if (v3 is IInventoryUserDefinedFastenerMaterial)
                return UDMFastener((IInventoryUserDefinedFastenerMaterial)v3);
            return MaterialSet;
        }



        public static UDMIShapeNDHandle UDMIShapeND(IInventoryUserDefinedIShapeMaterial v3)
        {
            var handle = new UDMIShapeNDHandle(v3.MaterialKey)
            {
                OriginalName = v3.Name
            };

            // The shape properties are set through the base handle type, and the same ND handle
            // object is returned.
            UDMIShapeHandle shape = handle;
            shape.FlangeDepth = _unitsConverter.DistanceToSuite(v3.FlangeDepth);
            shape.Grade = v3.Grade;
            shape.ManufactureDepth = _unitsConverter.DistanceToSuite(v3.ActualDepth);
            shape.ManufactureWidth = _unitsConverter.DistanceToSuite(v3.ActualWidth);
            shape.WebThickness = _unitsConverter.DistanceToSuite(v3.WebThickness);
            shape.MassPerLength = _unitsConverter.DensityToSuite(v3.ProductWeight);
            return handle;
        }

        public static UDMRectangularNDHandle UDMRectangularND(IInventoryUserDefinedRectangleMaterial v3)
        {
            var handle = new UDMRectangularNDHandle(v3.MaterialKey)
            {
                OriginalName = v3.Name
            };

            // The rectangle properties are set through the base handle type; both Condition and
            // Treatment receive the text of v3.Condition.
            UDMRectangularHandle rectangle = handle;
            rectangle.ActualDepth = _unitsConverter.DistanceToSuite(v3.ActualDepth);
            rectangle.ActualWidth = _unitsConverter.DistanceToSuite(v3.ActualWidth);
            rectangle.MassPerLength = _unitsConverter.DensityToSuite(v3.ProductWeight);
            rectangle.Condition = v3.Condition.ToString();
            rectangle.Grade = v3.Grade;
            rectangle.Treatment = v3.Condition.ToString();
            return handle;
        }

        public static UDMSheetHandle UDMSheet(IInventoryUserDefinedFlatMaterial v3)
        {
            return new UDMSheetHandle(v3.MaterialKey)
            {
                OriginalName = v3.Name,
                Grade = v3.Grade,
                Length = _unitsConverter.DistanceToSuite(v3.Length),
                Thickness = _unitsConverter.DistanceToSuite(v3.Thickness),
                MassPerArea = _unitsConverter.DensityToSuite(v3.ProductWeight),
                Width = _unitsConverter.DistanceToSuite(v3.ActualWidth)
            };
        }

        /// <summary>
        /// Unlike the other converters, this one copies no name or grade, only key, diameter,
        /// length and weight.
        /// </summary>
        public static UDMFastenerHandle UDMFastener(IInventoryUserDefinedFastenerMaterial v3)
        {
            return new UDMFastenerHandle(v3.MaterialKey)
            {
                Diameter = _unitsConverter.DistanceToSuite(v3.Diameter),
                Length = _unitsConverter.DistanceToSuite(v3.Length),
                Weight = _unitsConverter.DensityToSuite(v3.ProductWeight)
            };
        }

        public static UDMCShapeHandle UDMCShape(IInventoryUserDefinedCShapeMaterial v3)
        {
            return new UDMCShapeHandle(v3.MaterialKey)
            {
                OriginalName = v3.Name,
                FlangeDepth = _unitsConverter.DistanceToSuite(v3.FlangeDepth),
                Grade = v3.Grade,
                ManufactureDepth = _unitsConverter.DistanceToSuite(v3.ActualDepth),
                ManufactureWidth = _unitsConverter.DistanceToSuite(v3.ActualWidth),
                WebThickness = _unitsConverter.DistanceToSuite(v3.WebThickness),
                MassPerLength = _unitsConverter.DensityToSuite(v3.ProductWeight)
            };
        }
    }
}
