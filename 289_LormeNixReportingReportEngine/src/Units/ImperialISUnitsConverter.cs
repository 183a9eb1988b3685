/*
 * Defines one shared imperial units set for reports, built on the suite unit scheme from
 * SuiteSchemeLbISDashConverter.Instance, which ImperialIFUnitsConverter also uses.
 * ConfigureHintHelper fills a HintHelper's unit, format or precision only where they are still
 * unset, so earlier settings are kept. Length, SmallLength and the three price types are handled
 * here, and every other value type goes to ImperialUnitsConverterHelper.
 */
using LormeNix.Foundation.Units;
using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    // Imperial Inches With Sixteenths
    internal class ImperialISUnitsConverter : BaseReportingSystemUnitsConverter
    {
        /// <summary>
        /// The single shared instance; the private constructor prevents creating another.
        /// </summary>
        public static ImperialISUnitsConverter Instance => _instance;

        private ImperialISUnitsConverter() : base(SuiteSchemeLbISDashConverter.Instance.SuiteUnitScheme)
        {
        }

        public override Guid UnitsSetId => _ImperialISUnitsId;

        public override bool IsImperial => true;

        public override string UnitsSetDisplayNameKey => "SelectionLists_IUnit_IS";

        public override string UnitsSetDescriptionKey => "SelectionListsDescription_UnitsConverter_Imperial_IS";

        public override UnitFormat DefaultLengthUnitFormat
        {
            get
            {
                // Looked up from UnitsAPI on every read rather than cached.
                return UnitsAPI.Instance.GetUnitFormat("DashedInchesSixteenths");
            }
        }

        public override LengthMeasurementUnit DefaultLengthMeasurementUnit => LengthMeasurementUnit.Inch;

        protected override void ConfigureHintHelper(ValueUnitType valueUnitType, HintHelper hintHelper)
        {
            switch (valueUnitType)
            {
                case ValueUnitType.Length:
                    // Each default is independent: a Length hint that already names a unit keeps
                    // it and only gains the DashedInchesSixteenths format and, if missing, two
                    // decimals.
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(DefaultLengthMeasurementUnit);
                    }
                    if (hintHelper.UnitFormat is null)
                    {
                        hintHelper.UnitFormat = DefaultLengthUnitFormat;
                    }
                    if (!hintHelper.Precision.HasValue)
                    {
                        hintHelper.Precision = 2;
                    }
                    break;

                case ValueUnitType.SmallLength:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        // SmallLength uses the same unit, format and precision as Length, so both
                        // lengths display identically in this set.
                        hintHelper.SetOutputMeasurementUnit(DefaultLengthMeasurementUnit);
                    }
                    if (hintHelper.UnitFormat is null)
                    {
                        hintHelper.UnitFormat = UnitsAPI.Instance.GetUnitFormat("DashedInchesSixteenths");
                    }
                    if (!hintHelper.Precision.HasValue)
                    {
                        hintHelper.Precision = 2;
                    }
                    break;

                case ValueUnitType.PricePerLength:
                    // PricePerLength and PricePerArea get the same unit and precision the shared
                    // helper would give them.
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(PricePerLengthMeasurementUnit.CurrencyPerFoot);
                    }
                    if (!hintHelper.Precision.HasValue)
                    {
                        hintHelper.Precision = 2;
                    }
                    break;

                case ValueUnitType.PricePerArea:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(PricePerAreaMeasurementUnit.CurrencyPerSquareFeet);
                    }
                    if (!hintHelper.Precision.HasValue)
                    {
                        hintHelper.Precision = 2;
                    }
                    break;

                case ValueUnitType.PricePerVolume:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        // Board feet replace the cubic feet the shared helper would use for
                        // PricePerVolume, the same choice ImperialIFUnitsConverter makes.
                        hintHelper.SetOutputMeasurementUnit(PricePerVolumeMeasurementUnit.CurrencyPerBoardFeet);
                    }
                    if (!hintHelper.Precision.HasValue)
                    {
                        hintHelper.Precision = 2;
                    }
                    break;

                default:
                    // Distance, Area, Volume and all other unlisted types take the shared imperial
                    // defaults.
                    ImperialUnitsConverterHelper.ConfigureHintHelper(valueUnitType, hintHelper);
                    break;
            }
        }

        /// <summary>
        /// Static initializers run in declaration order, so this instance exists before the id
        /// field below is assigned; construction must not depend on UnitsSetId.
        /// </summary>
        private static ImperialISUnitsConverter _instance = new ImperialISUnitsConverter();

        private static readonly Guid _ImperialISUnitsId = new Guid("{832f67f7-6504-4591-a14b-ecd8121312d3}");
    }
}
