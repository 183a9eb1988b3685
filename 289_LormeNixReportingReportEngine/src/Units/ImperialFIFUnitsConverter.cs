/*
 * Defines one shared imperial units set for reports, built on the suite unit scheme from
 * SuiteSchemeLbFIFTickConverter.Instance, and supplies display defaults used when values are
 * formatted. ConfigureHintHelper assigns a unit, format or precision only where the incoming
 * HintHelper has none, so earlier choices take precedence. Length and SmallLength are configured
 * here in inches, and every other value type is passed on to ImperialUnitsConverterHelper.
 */
using LormeNix.Foundation.Units;
using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    internal class ImperialFIFUnitsConverter : BaseReportingSystemUnitsConverter
    {
        /// <summary>
        /// The single shared instance; the private constructor prevents any other from being
        /// created.
        /// </summary>
        public static ImperialFIFUnitsConverter Instance => _instance;

        private ImperialFIFUnitsConverter() : base(SuiteSchemeLbFIFTickConverter.Instance.SuiteUnitScheme)
        {
        }

        public override Guid UnitsSetId => _ImperialFIFUnitsId;

        public override bool IsImperial => true;

        public override string UnitsSetDisplayNameKey => "SelectionLists_IUnit_FIF";

        public override string UnitsSetDescriptionKey => "SelectionListsDescription_UnitsConverter_Imperial_FIF";

        public override UnitFormat DefaultLengthUnitFormat
        {
            get
            {
                // Looked up from UnitsAPI on every read rather than cached.
                return UnitsAPI.Instance.GetUnitFormat("TickFIFraction");
            }
        }

        public override LengthMeasurementUnit DefaultLengthMeasurementUnit => LengthMeasurementUnit.Inch;

        protected override void ConfigureHintHelper(ValueUnitType valueUnitType, HintHelper hintHelper)
        {
            switch (valueUnitType)
            {
                case ValueUnitType.Length:
                    // Defaults are applied one by one: a Length hint carrying its own UnitFormat
                    // keeps it and only gains Inch and, if missing, two decimals.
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
                        // Two decimals for Length, matching SmallLength and the shared helper.
                        hintHelper.Precision = 2;
                    }
                    break;

                case ValueUnitType.SmallLength:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        // SmallLength settings match the FIE set's exactly, inches with
                        // InchesFraction; only Length's TickFIFraction format distinguishes the
                        // two.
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

                default:
                    ImperialUnitsConverterHelper.ConfigureHintHelper(valueUnitType, hintHelper);
                    break;
            }
        }

        /// <summary>
        /// Static initializers run in declaration order, so this instance is built before the id
        /// field below is assigned; construction must not depend on UnitsSetId.
        /// </summary>
        private static ImperialFIFUnitsConverter _instance = new ImperialFIFUnitsConverter();

        private static readonly Guid _ImperialFIFUnitsId = new Guid("{D5F8298C-8FA2-4672-8F8A-EBE89C5835BB}");
    }
}
