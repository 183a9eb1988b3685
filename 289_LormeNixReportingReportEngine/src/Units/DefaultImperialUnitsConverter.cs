/*
 * Singleton reporting converter with imperial defaults. It is built on the suite unit scheme of
 * SuiteSchemeLbFISDashConverter.Instance and reports a fixed id, imperial flag and resource keys.
 * Its ConfigureHintHelper override fills gaps in the hints that the base GetExternalUnit passes
 * in, before those hints are applied. Length and SmallLength default to feet with precision 2,
 * using the DashedFIS and DashedInchesSixteenths formats respectively, and every other value type
 * goes to ImperialUnitsConverterHelper.
 */
using System;

using LormeNix.Foundation.Units;
using LormeNix.Reporting.ReportEngine.Constants;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Reporting System default Imperial implementation of IUnitsConverter
    /// </summary>
    class DefaultImperialUnitsConverter : BaseReportingSystemUnitsConverter
    {
        public static DefaultImperialUnitsConverter Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Reading SuiteSchemeLbFISDashConverter.Instance here means that converter's static
        /// instance is created first, while this class's static field initializer runs.
        /// </summary>
        private DefaultImperialUnitsConverter()
            :base(SuiteSchemeLbFISDashConverter.Instance.SuiteUnitScheme)
        {
        }

        public override Guid UnitsSetId
        {
            get { return UnitsConstants.DefaultImperialId; }
        }

        public override bool IsImperial
        {
            get { return true; }
        }

        public override string UnitsSetDisplayNameKey
        {
            get { return "SelectionLists_IUnit_FIS"; }
        }

        public override string UnitsSetDescriptionKey
        {
            get { return "SelectionListsDescription_UnitsConverter_Imperial_FIS"; }
        }

        public override UnitFormat DefaultLengthUnitFormat
        {
            get
            {
                return UnitsAPI.Instance.GetUnitFormat("DashedFIS");
            }
        }

        public override LengthMeasurementUnit DefaultLengthMeasurementUnit
        {
            get { return LengthMeasurementUnit.Foot; }
        }

        /// <summary>
        /// The base GetExternalUnit passes a clone of the caller's hints, so these defaults never
        /// reach the caller's instance. Each default is applied only where the hint left that
        /// setting empty. Example: hint "P=4" for Length keeps precision 4 but gains Foot and
        /// DashedFIS.
        /// </summary>
        protected override void ConfigureHintHelper(ValueUnitType valueUnitType, HintHelper hintHelper)
        {
            switch (valueUnitType)
            {
                case ValueUnitType.Length:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(this.DefaultLengthMeasurementUnit);
                    }

                    if (hintHelper.UnitFormat == null)
                    {
                        hintHelper.UnitFormat = this.DefaultLengthUnitFormat;
                    }

                    if (!hintHelper.Precision.HasValue)
                    {
                        // Going through the Precision setter also sets NoTrailingZeros to false.
                        hintHelper.Precision = 2;
                    }
                    break;
                case ValueUnitType.SmallLength:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(this.DefaultLengthMeasurementUnit);
                    }

                    if (hintHelper.UnitFormat == null)
                    {
                        hintHelper.UnitFormat = UnitsAPI.Instance.GetUnitFormat("DashedInchesSixteenths");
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

        private static DefaultImperialUnitsConverter _instance = new DefaultImperialUnitsConverter();
    }
}
