/*
 * Builds the IFC4 entities behind a conversion-based unit: a named IfcConversionBasedUnit whose
 * conversion factor is a ratio measured in a new IfcSIUnit, plus dimensional exponents chosen by
 * unit type. The base class calls these two overrides when a project needs a unit other than the
 * default.
 */
using Xbim.Common;
using Xbim.Ifc4.Interfaces;
using Xbim.Ifc4.MeasureResource;

namespace LormeNix.Plugin.IFCExporter.Helper_Classes
{
    public class Ifc4UnitsExportConverter : IfcUnitsExportConverterBase
    {
        public Ifc4UnitsExportConverter(Daldaren.Shared.Units units)
            : base(units)
        {
        }

        protected override IIfcConversionBasedUnit CreateCustomConversionUnits(IModel model, string name, double conversionRatio, IfcUnitEnum unitType, IfcSIUnitName siUnitName, IfcSIPrefix? siUnitPrefix)
        {
            var u = model.Instances.New<IfcConversionBasedUnit>();

            u.Name = name;
            u.UnitType = unitType;

            // For inch the base passes 25.4 with METRE and MILLI, so the factor reads as one unit
            // equals 25.4 millimetres.
            u.ConversionFactor = model.Instances.New<IfcMeasureWithUnit>();
            u.ConversionFactor.ValueComponent = new IfcRatioMeasure(conversionRatio);
            u.ConversionFactor.UnitComponent = model.Instances.New<IfcSIUnit>(s =>
            {
                s.UnitType = unitType;
                s.Name = siUnitName;
                s.Prefix = siUnitPrefix;
            });
            u.Dimensions = (IfcDimensionalExponents)CreateDimensionalExponents(model, unitType);

            return u;
        }

        protected override IIfcDimensionalExponents CreateDimensionalExponents(IModel model, IfcUnitEnum unitType)
        {
            var dim = model.Instances.New<IfcDimensionalExponents>();

            // Plane angle is not among these cases, so an angle unit gets an exponents entity with
            // no exponent assigned.
            switch (unitType)
            {
                case IfcUnitEnum.AREAUNIT:
                    dim.LengthExponent = 2;
                    break;
                case IfcUnitEnum.LENGTHUNIT:
                    dim.LengthExponent = 1;
                    break;
                case IfcUnitEnum.MASSUNIT:
                    dim.MassExponent = 1;
                    break;
                case IfcUnitEnum.VOLUMEUNIT:
                    dim.LengthExponent = 3;
                    break;
            }

            return dim;
        }
    }
}
