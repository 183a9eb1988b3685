/*
 * Singleton reporting converter with metric defaults, built on the suite unit scheme of
 * SuiteSchemeKNMConverter.Instance, with a fixed id, resource keys and millimeters as the default
 * length unit. It keeps the base "StandardValue" length format and hands the filling of missing
 * hints for every value type to MetricUnitsConverterHelper.
 */
using System;
using LormeNix.Foundation.Units;
using LormeNix.Reporting.ReportEngine.Constants;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Reporting System default Metric implementation of IUnitsConverter.
    /// </summary>
    class DefaultMetricUnitsConverter : BaseReportingSystemUnitsConverter
    {
        public static DefaultMetricUnitsConverter Instance
        {
            get { return _instance; }
        }

        private DefaultMetricUnitsConverter()
            :base(SuiteSchemeKNMConverter.Instance.SuiteUnitScheme)
        {
        }

        public override Guid UnitsSetId
        {
            get { return UnitsConstants.DefaultMetricId; }
        }

        public override bool IsImperial
        {
            get { return false; }
        }

        public override string UnitsSetDisplayNameKey
        {
            get { return "SelectionLists_MUnit_M"; }
        }

        public override string UnitsSetDescriptionKey
        {
            get { return "SelectionListsDescription_UnitsConverter_Metric"; }
        }

        public override LengthMeasurementUnit DefaultLengthMeasurementUnit
        {
            get { return LengthMeasurementUnit.Millimeter; }
        }

        /// <summary>
        /// The base GetExternalUnit calls this on a cloned HintHelper, so whatever the helper sets
        /// stays off the caller's instance.
        /// </summary>
        protected override void ConfigureHintHelper(ValueUnitType valueUnitType, HintHelper hintHelper)
        {
            MetricUnitsConverterHelper.ConfigureHintHelper(valueUnitType, hintHelper);
        }

        private static DefaultMetricUnitsConverter _instance = new DefaultMetricUnitsConverter();
    }
}
