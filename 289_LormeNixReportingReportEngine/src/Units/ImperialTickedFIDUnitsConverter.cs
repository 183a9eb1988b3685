/*
 * Defines one shared imperial units set for reports on the same suite unit scheme as
 * ImperialFIDUnitsConverter, taken from SuiteSchemeLbFIDConverter.Instance. ConfigureHintHelper
 * fills only the unit, format or precision a HintHelper leaves unset, so choices made earlier stay
 * in force. Its defaults match the FID set except for the Length format, TickFDecimalInches;
 * everything other than Length and SmallLength goes to ImperialUnitsConverterHelper.
 */
using LormeNix.Foundation.Units;
using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    internal class ImperialTickedFIDUnitsConverter : BaseReportingSystemUnitsConverter
    {
        /// <summary>
        /// The single shared instance; the private constructor keeps code outside the class from
        /// creating another.
        /// </summary>
        public static ImperialTickedFIDUnitsConverter Instance => _instance;

        private ImperialTickedFIDUnitsConverter() : base(SuiteSchemeLbFIDConverter.Instance.SuiteUnitScheme)
        {
        }

        public override Guid UnitsSetId => _ImperialTickedFIDUnitsId;

        public override bool IsImperial => true;

        public override string UnitsSetDisplayNameKey => "SelectionLists_IUnit_TFID";

        public override string UnitsSetDescriptionKey => "SelectionListsDescription_UnitsConverter_Imperial_TickedFID";

        public override UnitFormat DefaultLengthUnitFormat
        {
            get
            {
                // Looked up from UnitsAPI on every read rather than cached.
                return UnitsAPI.Instance.GetUnitFormat("TickFDecimalInches");
            }
        }

        public override LengthMeasurementUnit DefaultLengthMeasurementUnit => LengthMeasurementUnit.Inch;

        protected override void ConfigureHintHelper(ValueUnitType valueUnitType, HintHelper hintHelper)
        {
            switch (valueUnitType)
            {
                case ValueUnitType.Length:
                    // Defaults are applied one at a time: a Length hint with Precision 0 keeps 0
                    // and only gains Inch and the TickFDecimalInches format.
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
                        // Three decimals for Length, one more than SmallLength and the shared
                        // helper.
                        hintHelper.Precision = 3;
                    }
                    break;

                case ValueUnitType.SmallLength:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        // SmallLength is shown as a count of sixteenths in the plain StandardValue
                        // format rather than in inches.
                        hintHelper.SetOutputMeasurementUnit(LengthMeasurementUnit.Sixteenths);
                    }
                    if (hintHelper.UnitFormat is null)
                    {
                        hintHelper.UnitFormat = UnitsAPI.Instance.GetUnitFormat("StandardValue");
                    }
                    if (!hintHelper.Precision.HasValue)
                    {
                        hintHelper.Precision = 2;
                    }
                    break;

                default:
                    ImperialUnitsConverterHelper.ConfigureHintHelper(valueUnitType, hintHelper);
                    break;
            }
        }

        /// <summary>
        /// Static initializers run in declaration order, so this instance is built before the id
        /// field below is assigned; construction must not depend on UnitsSetId.
        /// </summary>
        private static ImperialTickedFIDUnitsConverter _instance = new ImperialTickedFIDUnitsConverter();

        private static readonly Guid _ImperialTickedFIDUnitsId = new Guid("{17E55555-5F85-4BBB-9B14-FE2783618A7F}");
    }
}
