/*
 * Defines one shared imperial units set for reports, built on the suite unit scheme from
 * SuiteSchemeLbISDashConverter.Instance, and supplies display defaults for values before they are
 * formatted. ConfigureHintHelper sets a unit, format or precision only where the HintHelper has
 * none yet, so choices made earlier are kept. Besides Length and SmallLength, it handles the three
 * price types itself, so those never reach ImperialUnitsConverterHelper; every other value type
 * still does.
 */
using LormeNix.Foundation.Units;
using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    internal class ImperialIFUnitsConverter : BaseReportingSystemUnitsConverter
    {
        /// <summary>
        /// The single shared instance; the private constructor prevents other code from making
        /// another.
        /// </summary>
        public static ImperialIFUnitsConverter Instance => _instance;

        /// <summary>
        /// ImperialISUnitsConverter passes the same suite unit scheme to its base.
        /// </summary>
        private ImperialIFUnitsConverter() : base(SuiteSchemeLbISDashConverter.Instance.SuiteUnitScheme)
        {
        }

        public override Guid UnitsSetId => _ImperialIFUnitsId;

        public override bool IsImperial => true;

        public override string UnitsSetDisplayNameKey => "SelectionLists_IUnit_IF";

        public override string UnitsSetDescriptionKey => "SelectionListsDescription_UnitsConverter_Imperial_IF";

        public override UnitFormat DefaultLengthUnitFormat
        {
            get
            {
                // Looked up from UnitsAPI on every read rather than cached.
                return UnitsAPI.Instance.GetUnitFormat("InchesFraction");
            }
        }

        public override LengthMeasurementUnit DefaultLengthMeasurementUnit => LengthMeasurementUnit.Inch;

        protected override void ConfigureHintHelper(ValueUnitType valueUnitType, HintHelper hintHelper)
        {
            switch (valueUnitType)
            {
                case ValueUnitType.Length:
                    // Each default is checked on its own: a Length hint with no unit, format or
                    // precision ends as Inch, InchesFraction and 2 decimals.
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
                        // SmallLength ends with exactly the same unit, format and precision as
                        // Length in this set.
                        hintHelper.SetOutputMeasurementUnit(DefaultLengthMeasurementUnit);
                    }
                    if (hintHelper.UnitFormat is null)
                    {
                        hintHelper.UnitFormat = UnitsAPI.Instance.GetUnitFormat("InchesFraction");
                    }
                    if (!hintHelper.Precision.HasValue)
                    {
                        hintHelper.Precision = 2;
                    }
                    break;

                case ValueUnitType.PricePerLength:
                    // The unit and precision chosen here for PricePerLength, and below for
                    // PricePerArea, are the same the shared helper would choose; unlike the
                    // helper, these cases fill no other missing defaults.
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
                        // Board feet, whereas the shared helper would pick cubic feet for
                        // PricePerVolume; this is the one price default this set changes.
                        hintHelper.SetOutputMeasurementUnit(PricePerVolumeMeasurementUnit.CurrencyPerBoardFeet);
                    }
                    if (!hintHelper.Precision.HasValue)
                    {
                        hintHelper.Precision = 2;
                    }
                    break;

                // All types not listed above, including Distance, Area and Volume, take the shared
                // imperial defaults.
                default:
                    ImperialUnitsConverterHelper.ConfigureHintHelper(valueUnitType, hintHelper);
                    break;
            }
        }

        /// <summary>
        /// Static initializers run in declaration order, so this instance exists before the id
        /// field below is assigned; construction must not depend on UnitsSetId.
        /// </summary>
        private static ImperialIFUnitsConverter _instance = new ImperialIFUnitsConverter();

        private static readonly Guid _ImperialIFUnitsId = new Guid("{05d4b493-e3d0-4875-8510-ad1f37c972ee}");
    }
}
