/*
 * Singleton reporting converter for a millimetre and newton unit set. It reuses the unit scheme of
 * SuiteSchemeNMMConverter, reports itself as metric, and uses millimetres as its default length.
 * Hint defaults are resolved in three layers: a value the caller already set on the HintHelper
 * wins, then the millimetre and newton cases in ConfigureHintHelper, and then
 * MetricUnitsConverterHelper for every other value type.
 */
using System;
using LormeNix.Foundation.Units;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// Wraps the 'mm - N' unit scheme for easy access
    /// </summary>
    internal class MillimetresNewtonsConverter : BaseReportingSystemUnitsConverter
    {
        /// <summary>
        /// Returns the one instance created by the static field initializer. The constructor is
        /// private, so no other instance can be created.
        /// </summary>
        public static MillimetresNewtonsConverter Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Fixed id returned by UnitsSetId. It identifies this unit set on its own, apart from the
        /// N - mm scheme converter whose unit scheme it shares.
        /// </summary>
        private readonly Guid _millimetresNewtonsId = new Guid("6153E57D-E617-43FB-AA45-0B8D095D2FBF");

        #region Constructor(s)

        /// <summary>
        /// Reading SuiteSchemeNMMConverter.Instance here makes that singleton initialize first, and
        /// its SuiteUnitScheme becomes the scheme this converter is built on.
        /// </summary>
        private MillimetresNewtonsConverter()
            : base(SuiteSchemeNMMConverter.Instance.SuiteUnitScheme)
        {
            // Nothing to see here
        }

        #endregion Constructor(s)

        #region Public Properties

        public override Guid UnitsSetId
        {
            get { return _millimetresNewtonsId; }
        }

        public override bool IsImperial
        {
            get { return false; }
        }

        /// <summary>
        /// This is a resource key, not the text shown to users.
        /// </summary>
        public override string UnitsSetDisplayNameKey
        {
            get { return "SelectionLists_MUnit_MM_N"; }
        }

        public override string UnitsSetDescriptionKey
        {
            get { return "SelectionListsDescription_UnitsConverter_MM_Newtons"; }
        }

        public override LengthMeasurementUnit DefaultLengthMeasurementUnit
        {
            get { return LengthMeasurementUnit.Millimeter; }
        }

        #endregion Public Properties

        #region  Protected Methods

        /// <summary>
        /// Each case sets only the values the caller left unset. Value types not listed here drop
        /// to the metric helper, so a Length value comes out in millimetres and a Distance value in
        /// kilometres.
        /// </summary>
        protected override void ConfigureHintHelper(ValueUnitType valueUnitType, HintHelper hintHelper)
        {
            switch (valueUnitType)
            {
                // Length here overrides the helper's metre default with whole millimetres, the
                // same defaults the helper gives SmallLength.
                case ValueUnitType.Length:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(LengthMeasurementUnit.Millimeter);
                    }

                    if (!hintHelper.Precision.HasValue)
                    {
                        hintHelper.Precision = 0;
                    }
                    break;

                // Density is expressed per cubic millimetre and uses 2 decimals, where the helper
                // would give kg/m³ with 1 decimal.
                case ValueUnitType.Density:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(DensityMeasurementUnit.KilogramPerMillimeterCube);
                    }

                    if (!hintHelper.Precision.HasValue)
                    {
                        hintHelper.Precision = 2;
                    }
                    break;

                case ValueUnitType.Force:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(ForceMeasurementUnit.Newton);
                    }

                    if (!hintHelper.Precision.HasValue)
                    {
                        hintHelper.Precision = 2;
                    }
                    break;

                // Only LineLoad is listed. LineStress falls to the helper and gets kN/m with 2
                // decimals.
                case ValueUnitType.LineLoad:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(LineLoadMeasurementUnit.NewtonsPerMillimeter);
                    }

                    if (!hintHelper.Precision.HasValue)
                    {
                        hintHelper.Precision = 2;
                    }
                    break;

                // Moment of inertia uses mm⁴ with 2 decimals, where the helper gives m⁴ with 3
                // decimals.
                case ValueUnitType.MomentOfInertia:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(MomentOfInertiaMeasurementUnit.MillimeterPowerFour);
                    }

                    if (!hintHelper.Precision.HasValue)
                    {
                        hintHelper.Precision = 2;
                    }
                    break;

                // Only Pressure is switched to MPa here. Stress falls to the helper and gets kPa.
                case ValueUnitType.Pressure:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(PressureMeasurementUnit.MegaPascal);
                    }

                    if (!hintHelper.Precision.HasValue)
                    {
                        hintHelper.Precision = 2;
                    }
                    break;

                // The price-per cases switch the length part of each unit to millimetres and keep
                // 2 decimals.
                case ValueUnitType.PricePerLength:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(PricePerLengthMeasurementUnit.CurrencyPerMillimeter);
                    }

                    if (!hintHelper.Precision.HasValue)
                    {
                        hintHelper.Precision = 2;
                    }
                    break;

                case ValueUnitType.PricePerArea:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(PricePerAreaMeasurementUnit.CurrencyPerSquareMillimeter);
                    }

                    if (!hintHelper.Precision.HasValue)
                    {
                        hintHelper.Precision = 2;
                    }
                    break;

                case ValueUnitType.PricePerVolume:
                    if (!hintHelper.HasOutputMeasurementUnit)
                    {
                        hintHelper.SetOutputMeasurementUnit(PricePerVolumeMeasurementUnit.CurrencyPerCubicMillimeter);
                    }

                    if (!hintHelper.Precision.HasValue)
                    {
                        hintHelper.Precision = 2;
                    }
                    break;

                // Covers every remaining type, including Distance, Area, Volume, Mass, Moment and
                // Currency. The helper applies its metric defaults to these.
                default:
                    MetricUnitsConverterHelper.ConfigureHintHelper(valueUnitType, hintHelper);
                    break;
            }
        }

        #endregion  Protected Methods

        /// <summary>
        /// Created by the static field initializer before the first read of Instance.
        /// </summary>
        private static MillimetresNewtonsConverter _instance = new MillimetresNewtonsConverter();

    }
}
