/*
 * Defines the shared metric millimetre units set for reports, built on the suite unit scheme from
 * SuiteSchemeKNMMConverter.Instance and identified by UnitsConstants.DefaultMetricMmId.
 * ConfigureHintHelper fills only unset values and handles Length alone; every other value type
 * goes to MetricUnitsConverterHelper.
 */
using LormeNix.Foundation.Units;
using LormeNix.Reporting.ReportEngine.Constants;
using System;

namespace LormeNix.Reporting.ReportEngine.Units
{
    internal class MetricMillimetreConverter : BaseReportingSystemUnitsConverter
    {
        /// <summary>
        /// The single shared instance; the private constructor prevents other code from creating
        /// another.
        /// </summary>
        public static MetricMillimetreConverter Instance => _instance;

        private MetricMillimetreConverter() : base(SuiteSchemeKNMMConverter.Instance.SuiteUnitScheme)
        {
        }

        public override Guid UnitsSetId => UnitsConstants.DefaultMetricMmId;

        public override bool IsImperial => false;

        public override string UnitsSetDisplayNameKey => "SelectionLists_MUnit_MM";

        public override string UnitsSetDescriptionKey => "SelectionListsDescription_UnitsConverter_Metric_MM";

        public override LengthMeasurementUnit DefaultLengthMeasurementUnit => LengthMeasurementUnit.Millimeter;

        protected override void ConfigureHintHelper(ValueUnitType valueUnitType, HintHelper hintHelper)
        {
            // Length gets millimetres and a precision when unset, but no UnitFormat is assigned
            // here, unlike the imperial converters.
            if (valueUnitType == ValueUnitType.Length)
            {
                if (!hintHelper.HasOutputMeasurementUnit)
                {
                    hintHelper.SetOutputMeasurementUnit(DefaultLengthMeasurementUnit);
                }
                if (!hintHelper.Precision.HasValue)
                {
                    // Zero decimals, so Length shows whole millimetres.
                    hintHelper.Precision = 0;
                }
            }
            else
            {
                MetricUnitsConverterHelper.ConfigureHintHelper(valueUnitType, hintHelper);
            }
        }

        /// <summary>
        /// Assigned by a static initializer.
        /// </summary>
        private static MetricMillimetreConverter _instance = new MetricMillimetreConverter();
    }
}
