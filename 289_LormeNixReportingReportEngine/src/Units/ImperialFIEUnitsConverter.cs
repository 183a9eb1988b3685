/*
 * Defines one shared imperial units set for reports, built on the suite unit scheme from
 * SuiteSchemeLbFISConverter.Instance, and supplies display defaults for values before formatting.
 * ConfigureHintHelper fills only what a HintHelper leaves unset, so a unit, format or precision
 * chosen earlier stays as it is. Length and SmallLength are handled here, both in inches, and
 * every other value type is passed on to ImperialUnitsConverterHelper.
 */
using LormeNix.Foundation.Units;
using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    internal class ImperialFIEUnitsConverter : BaseReportingSystemUnitsConverter
    {
        /// <summary>
        /// The single shared instance; the private constructor prevents other code from creating
        /// another.
        /// </summary>
        public static ImperialFIEUnitsConverter Instance => _instance;

        private ImperialFIEUnitsConverter() : base(SuiteSchemeLbFISConverter.Instance.SuiteUnitScheme)
        {
        }

        public override Guid UnitsSetId => _ImperialFIEUnitsId;

        public override bool IsImperial => true;

        public override string UnitsSetDisplayNameKey => "SelectionLists_IUnit_FIE";

        public override string UnitsSetDescriptionKey => "SelectionListsDescription_UnitsConverter_Imperial_FIE";

        public override UnitFormat DefaultLengthUnitFormat
        {
            get
            {
                // Looked up from UnitsAPI on every read rather than cached.
                return UnitsAPI.Instance.GetUnitFormat("DashedFIE");
            }
        }

        public override LengthMeasurementUnit DefaultLengthMeasurementUnit => LengthMeasurementUnit.Inch;

        protected override void ConfigureHintHelper(ValueUnitType valueUnitType, HintHelper hintHelper)
        {
            switch (valueUnitType)
            {
                case ValueUnitType.Length:
                    // Each default is applied independently: a Length hint that arrives with
                    // Precision 3 keeps 3 and only gains Inch and the DashedFIE format.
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
                        // Two decimals here, where the FID sets use three for Length.
                        hintHelper.Precision = 2;
                    }
                    break;

                case ValueUnitType.SmallLength:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        // SmallLength keeps inches like Length; only the format differs,
                        // InchesFraction instead of DashedFIE.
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
        /// Static initializers run in declaration order, so this instance exists before the id
        /// field below is assigned; construction must not depend on UnitsSetId.
        /// </summary>
        private static ImperialFIEUnitsConverter _instance = new ImperialFIEUnitsConverter();

        private static readonly Guid _ImperialFIEUnitsId = new Guid("{DFA3CFB1-47AA-44c5-ABA1-EE135B47AA21}");
    }
}
