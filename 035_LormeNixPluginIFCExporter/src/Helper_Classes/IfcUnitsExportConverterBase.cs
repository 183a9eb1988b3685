/*
 * Converts internal values into chosen export units and declares matching units on an IFC project.
 * The InternalToExport methods and IntializeProjectConversionUnits read the same five properties,
 * so those properties must be set before either is used if the declared units are to match the
 * values. For each unit type, the default metric choice produces no conversion unit and leaves the
 * project's unit alone. A supported non-default choice (inch, square inch, cubic inch, pound or
 * degree) is built through the abstract CreateCustomConversionUnits and replaces the project's SI
 * unit of that type, while any other choice throws NotImplementedException.
 */
using LormeNix.Foundation.Units;
using Daldaren.Shared;
using System.Linq;
using Xbim.Common;
using Xbim.Ifc4.Interfaces;
using Xbim.Ifc4.MeasureResource;

namespace LormeNix.Plugin.IFCExporter.Helper_Classes
{
    public abstract class IfcUnitsExportConverterBase
    {
        /// <summary>
        /// Source of the conversions from internal values; each InternalToExport method hands it
        /// the matching export unit property.
        /// </summary>
        private Units _units;

        public IfcUnitsExportConverterBase(Units units)
        {
            _units = units;

            // Each of these defaults makes the matching Create method below return null, so a
            // project keeps its own units unless a property is changed first.
            AngleExportUnit = AngleMeasurementUnit.Radian;
            AreaExportUnit = AreaMeasurementUnit.MeterSquare;
            DistanceExportUnit = LengthMeasurementUnit.Millimeter;
            MassExportUnit = MassMeasurementUnit.Kilogram;
            VolumeExportUnit = VolumeMeasurementUnit.MeterCube;
        }

        public AngleMeasurementUnit AngleExportUnit { get; set; }

        public AreaMeasurementUnit AreaExportUnit { get; set; }

        public LengthMeasurementUnit DistanceExportUnit { get; set; }

        public MassMeasurementUnit MassExportUnit { get; set; }

        public VolumeMeasurementUnit VolumeExportUnit { get; set; }

        /// <summary>
        /// With DistanceExportUnit set to Inch, for example, InternalToExportDistance returns
        /// inches, which matches the inch unit that IntializeProjectConversionUnits declares.
        /// </summary>
        public float InternalToExportAngle(float angle) { return _units.InternalToAngle(angle, AngleExportUnit); }

        public float InternalToExportArea(float area) { return _units.InternalToArea(area, AreaExportUnit); }

        public float InternalToExportDistance(float distance) { return _units.InternalToDistance(distance, DistanceExportUnit); }

        public float InternalToExportMass(float mass) { return _units.InternalToMass(mass, MassExportUnit); }

        public float InternalToExportVolume(float volume) { return _units.InternalToVolume(volume, VolumeExportUnit); }

        /// <summary>
        /// Handles length, area, mass, plane angle and volume in that order. With all defaults
        /// nothing on the project changes, and an unsupported choice throws part-way, after the
        /// earlier types have already been replaced.
        /// </summary>
        public void IntializeProjectConversionUnits(IModel model, IIfcProject project)
        {
            SetOrReplaceProjectConversionUnit(model, project, IfcUnitEnum.LENGTHUNIT);
            SetOrReplaceProjectConversionUnit(model, project, IfcUnitEnum.AREAUNIT);
            SetOrReplaceProjectConversionUnit(model, project, IfcUnitEnum.MASSUNIT);
            SetOrReplaceProjectConversionUnit(model, project, IfcUnitEnum.PLANEANGLEUNIT);
            SetOrReplaceProjectConversionUnit(model, project, IfcUnitEnum.VOLUMEUNIT);
        }

        public void SetOrReplaceProjectConversionUnit(IModel model, IIfcProject project, IfcUnitEnum unitType)
        {
            // A unit type outside the five handled cases leaves cUnit null, and the method then
            // does nothing.
            IIfcConversionBasedUnit cUnit = null;
            switch (unitType)
            {
                case IfcUnitEnum.AREAUNIT:
                    cUnit = CreateAreaConversionUnits(model, AreaExportUnit);
                    break;

                case IfcUnitEnum.LENGTHUNIT:
                    cUnit = CreateLengthConversionUnits(model, DistanceExportUnit);
                    break;

                case IfcUnitEnum.MASSUNIT:
                    cUnit = CreateMassConversionUnits(model, MassExportUnit);
                    break;

                case IfcUnitEnum.PLANEANGLEUNIT:
                    cUnit = CreateAngleConversionUnits(model, AngleExportUnit);
                    break;

                case IfcUnitEnum.VOLUMEUNIT:
                    cUnit = CreateVolumeConversionUnits(model, VolumeExportUnit);
                    break;
            }

            if (cUnit != null)
            {
                // Only an SI unit of the same type is replaced. It is taken out of the unit
                // assignment first and then deleted from the model.
                var existingSiUnits = project.UnitsInContext.Units.OfType<IIfcSIUnit>().FirstOrDefault(u => u.UnitType == unitType);
                // When no such SI unit exists, the new unit is simply added alongside the others.
                if (existingSiUnits != null)
                {
                    project.UnitsInContext.Units.Remove(existingSiUnits);
                    try
                    {
                        //Since they were created by a prior unit convert we can delete no worries.
                        model.Delete(existingSiUnits);                        
                    }
                    catch (System.Exception)
                    {
                    }
                }

                project.UnitsInContext.Units.Add(cUnit);
            }
        }

        /// <summary>
        /// Millimetre is the default and returns null, so no unit is declared. Inch yields a unit
        /// worth 25.4 millimetres, and any other value throws.
        /// </summary>
        private IIfcConversionBasedUnit CreateLengthConversionUnits(IModel model, LengthMeasurementUnit strUnit)
        {
            IIfcConversionBasedUnit convertedUnit = null;
            switch (strUnit)
            {
                case LengthMeasurementUnit.Inch:
                    convertedUnit = CreateCustomConversionUnits(model, "inch", 25.4, IfcUnitEnum.LENGTHUNIT,
                        IfcSIUnitName.METRE, IfcSIPrefix.MILLI);
                    break;

                case LengthMeasurementUnit.Millimeter:
                    break;

                default:
                    throw new System.NotImplementedException("LengthMeasurementUnit " + strUnit.ToString() + " Conversion has not been implemented.");
            }

            return convertedUnit;
        }

        /// <summary>
        /// Follows the same pattern as length: the default square metre gives null, square inch
        /// gives a unit, and anything else throws.
        /// </summary>
        private IIfcConversionBasedUnit CreateAreaConversionUnits(IModel model, AreaMeasurementUnit strUnit)
        {
            IIfcConversionBasedUnit convertedUnit = null;
            switch (strUnit)
            {
                case AreaMeasurementUnit.SquareInch:
                    // 25.4² = 645.16, so 1 square inch = 645.16 mm²: the factor is in square
                    // metres with the MILLI prefix.
                    convertedUnit = CreateCustomConversionUnits(model, "square inch", 645.16, IfcUnitEnum.AREAUNIT,
                        IfcSIUnitName.SQUARE_METRE, IfcSIPrefix.MILLI);
                    break;

                case AreaMeasurementUnit.MeterSquare:
                    break;

                default:
                    throw new System.NotImplementedException("AreaMeasurementUnit " + strUnit.ToString() + " Conversion has not been implemented.");
            }

            return convertedUnit;
        }

        private IIfcConversionBasedUnit CreateVolumeConversionUnits(IModel model, VolumeMeasurementUnit strUnit)
        {
            IIfcConversionBasedUnit convertedUnit = null;
            switch (strUnit)
            {
                case VolumeMeasurementUnit.CubicInch:
                    // 25.4³ = 16387.064, so 1 cubic inch = 16387.064 mm³: the factor is in cubic
                    // metres with the MILLI prefix.
                    convertedUnit = CreateCustomConversionUnits(model, "cubic inch", 16387.064, IfcUnitEnum.VOLUMEUNIT,
                        IfcSIUnitName.CUBIC_METRE, IfcSIPrefix.MILLI);
                    break;

                case VolumeMeasurementUnit.MeterCube:
                    break;

                default:
                    throw new System.NotImplementedException("VolumeMeasurementUnit " + strUnit.ToString() + " Conversion has not been implemented.");
            }

            return convertedUnit;
        }

        /// <summary>
        /// Pound is declared as 0.454 of GRAM with the KILO prefix, so one pound reads as 0.454 kg.
        /// Kilogram is the default and returns null.
        /// </summary>
        private IIfcConversionBasedUnit CreateMassConversionUnits(IModel model, MassMeasurementUnit strUnit)
        {
            IIfcConversionBasedUnit convertedUnit = null;
            switch (strUnit)
            {
                case MassMeasurementUnit.Pound:
                    convertedUnit = CreateCustomConversionUnits(model, "pound", 0.454, IfcUnitEnum.MASSUNIT,
                        IfcSIUnitName.GRAM, IfcSIPrefix.KILO);
                    break;

                case MassMeasurementUnit.Kilogram:
                    break;

                default:
                    throw new System.NotImplementedException("MassMeasurementUnit " + strUnit.ToString() + " Conversion has not been implemented.");
            }

            return convertedUnit;
        }

        /// <summary>
        /// Degree uses pi/180, about 0.01745 radians, and passes a null prefix because the base
        /// unit is the plain radian.
        /// </summary>
        private IIfcConversionBasedUnit CreateAngleConversionUnits(IModel model, AngleMeasurementUnit strUnit)
        {
            IIfcConversionBasedUnit convertedUnit = null;
            switch (strUnit)
            {
                case AngleMeasurementUnit.Degree:
                    convertedUnit = CreateCustomConversionUnits(model, "degree", 0.0174532925199433, IfcUnitEnum.PLANEANGLEUNIT,
                        IfcSIUnitName.RADIAN, null);
                    break;

                case AngleMeasurementUnit.Radian:
                    break;

                default:
                    throw new System.NotImplementedException("AngleMeasurementUnit " + strUnit.ToString() + " Conversion has not been implemented.");
            }

            return convertedUnit;
        }

        /// <summary>
        /// Ifc4UnitsExportConverter implements these two methods for IFC4. The unit returned here
        /// is added to the project's unit assignment by SetOrReplaceProjectConversionUnit.
        /// </summary>
        protected abstract IIfcConversionBasedUnit CreateCustomConversionUnits(IModel model, string name,
            double conversionRatio, IfcUnitEnum unitType, IfcSIUnitName siUnitName, IfcSIPrefix? siUnitPrefix);

        /// <summary>
        /// Supplies the dimensions entity that the conversion unit points to.
        /// </summary>
        protected abstract IIfcDimensionalExponents CreateDimensionalExponents(IModel model, IfcUnitEnum unitType);
    }
}
