/*
 * Defines one shared imperial units set for reports, built on the suite unit scheme from
 * SuiteSchemeLbFIDConverter.Instance, and fills in display defaults for values before they are
 * formatted. ConfigureHintHelper writes into a HintHelper only where the caller left the output
 * unit, format or precision unset, so settings made earlier take precedence. Length and
 * SmallLength get their defaults here, and every other value type goes to
 * ImperialUnitsConverterHelper.
 */
using LormeNix.Foundation.Units;
using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    internal class ImperialFIDUnitsConverter : BaseReportingSystemUnitsConverter
    {
        /// <summary>
        /// The single shared instance; the private constructor keeps code outside the class from
        /// creating another.
        /// </summary>
        public static ImperialFIDUnitsConverter Instance => _instance;

        /// <summary>
        /// ImperialTickedFIDUnitsConverter passes the same suite unit scheme to its base, so the
        /// two sets differ only in what this class overrides.
        /// </summary>
        private ImperialFIDUnitsConverter() : base(SuiteSchemeLbFIDConverter.Instance.SuiteUnitScheme)
        {
        }

        public override Guid UnitsSetId => _ImperialFIDUnitsId;

        public override bool IsImperial => true;

        public override string UnitsSetDisplayNameKey => "SelectionLists_IUnit_FID";

        public override string UnitsSetDescriptionKey => "SelectionListsDescription_UnitsConverter_Imperial_FID";

        public override UnitFormat DefaultLengthUnitFormat
        {
            get
            {
                // Looked up from UnitsAPI on every read rather than cached.
                return UnitsAPI.Instance.GetUnitFormat("FID");
            }
        }

        public override LengthMeasurementUnit DefaultLengthMeasurementUnit => LengthMeasurementUnit.Inch;

        protected override void ConfigureHintHelper(ValueUnitType valueUnitType, HintHelper hintHelper)
        {
            switch (valueUnitType)
            {
                case ValueUnitType.Length:
                    // Each default is checked on its own: a Length hint that arrives with
                    // Precision 1 but no unit or format keeps 1 and gains Inch and the FID format.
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
                        // helper use.
                        hintHelper.Precision = 3;
                    }
                    break;

                case ValueUnitType.SmallLength:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        // SmallLength is shown as a count of sixteenths in the plain StandardValue
                        // format, not in inches like Length.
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
        /// field below is assigned; the constructor must not rely on UnitsSetId.
        /// </summary>
        private static ImperialFIDUnitsConverter _instance = new ImperialFIDUnitsConverter();

        private static readonly Guid _ImperialFIDUnitsId = new Guid("{BE588E83-4FE9-4ADA-A0BD-03273831A6D3}");
    }
}
