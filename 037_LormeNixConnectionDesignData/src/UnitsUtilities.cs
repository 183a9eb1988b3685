using LormeNix.Foundation.Units;
using LormeNix.Geometry.Utilities;
using System;

namespace LormeNix.ConnectionDesign.Data
{
    /// <summary>
    /// Provides utility functions for units.
    /// </summary>
    public static class UnitsUtilities
    {
        /// <summary>
        /// Gets the reaction output unit.
        /// </summary>
        public static ExternalUnit<ForceMeasurementUnit> ReactionOutputUnit => (ExternalUnit<ForceMeasurementUnit>)GetExternalUnits(UnitOutput.Reaction);

        /// <summary>
        /// Gets the length output unit.
        /// </summary>
        public static ExternalUnit<LengthMeasurementUnit> LengthOutputUnit => (ExternalUnit<LengthMeasurementUnit>)GetExternalUnits(UnitOutput.Length);

        /// <summary>
        /// Gets the regular load output unit.
        /// </summary>
        public static ExternalUnit<PressureMeasurementUnit> RegularLoadOutputUnit => (ExternalUnit<PressureMeasurementUnit>)GetExternalUnits(UnitOutput.RegularLoad);

        /// <summary>
        /// Gets the angle output unit.
        /// </summary>
        public static ExternalUnit<AngleMeasurementUnit> AngleOutputUnit => (ExternalUnit<AngleMeasurementUnit>)GetExternalUnits(UnitOutput.Angle);

        /// <summary>
        /// Gets the speed output unit.
        /// </summary>
        public static ExternalUnit<SpeedMeasurementUnit> SpeedOutputUnit => (ExternalUnit<SpeedMeasurementUnit>)GetExternalUnits(UnitOutput.Speed);

        /// <summary>
        /// Gets the reaction output unit symbol.
        /// </summary>
        public static string ReactionOutputUnitSymbol => UnitsAPI.Instance.GetUnitSymbol(ReactionOutputUnit.MeasurementUnit).GetDisplayString(UnitSymbolFormat.TrimUnderlineCharacters);

        /// <summary>
        /// Gets the distance output unit symbol.
        /// </summary>
        public static string DistanceOutputUnitSymbol => UnitsAPI.Instance.GetUnitSymbol(LengthOutputUnit.MeasurementUnit).GetDisplayString(UnitSymbolFormat.TrimUnderlineCharacters);

        /// <summary>
        /// Gets the regular load output unit symbol.
        /// </summary>
        public static string RegularLoadOutputUnitSymbol => UnitsAPI.Instance.GetUnitSymbol(RegularLoadOutputUnit.MeasurementUnit).GetDisplayString(UnitSymbolFormat.TrimUnderlineCharacters);

        /// <summary>
        /// Gets the angle output unit symbol.
        /// </summary>
        public static string AngleOutputUnitSymbol => UnitsAPI.Instance.GetUnitSymbol(AngleOutputUnit.MeasurementUnit).GetDisplayString(UnitSymbolFormat.TrimUnderlineCharacters);

        /// <summary>
        /// Gets the speed output unit symbol.
        /// </summary>
        public static string SpeedOutputUnitSymbol => UnitsAPI.Instance.GetUnitSymbol(SpeedOutputUnit.MeasurementUnit).GetDisplayString(UnitSymbolFormat.TrimUnderlineCharacters);

        /// <summary>
        /// Converts the given value to string.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unitOutput">The unit output.</param>
        /// <param name="hint">The hint.</param>
        /// <returns></returns>
        public static string ConvertToString(float value, IExternalUnit unitOutput, IUnitFormatHint hint)
        {
            // The null check covers only unitOutput; a null hint fails on the next line, because
            // this overload has no default hint.
            if (unitOutput == null)
            {
                throw new ArgumentNullException("unitOutput");
            }

            // The caller's hint object is changed in place, so any later use of the same hint also
            // shows the value without a unit symbol.
            hint.UnitDisplayFormat = DisplayFormat.Value;
            return UnitsAPI.ConvertToExternal(value, unitOutput, hint);
        }

        /// <summary>
        /// Converts the given value to string using the given unit output.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="unitOutput"></param>
        /// <param name="hint"></param>
        /// <returns></returns>
        public static string ConvertToStringWithUnitSymbol(float value, IExternalUnit unitOutput, IUnitFormatHint hint = null)
        {
            if (unitOutput == null)
            {
                throw new ArgumentNullException("unitOutput");
            }
            // When no hint is passed, one is taken from the unit itself, so callers need not build
            // one just to get the symbol.
            if (hint == null)
            {
                hint = unitOutput.GetHint(false);
            }
            // A hint passed in is changed in place and keeps showing value and unit after the call
            // returns.
            hint.UnitDisplayFormat = DisplayFormat.ValueWithMeasurementUnitSymbol;
            return UnitsAPI.ConvertToExternal(value, unitOutput, hint);
        }

        /// <summary>
        /// Converts the internal reaction to external units.
        /// </summary>
        /// <param name="reaction">The reaction.</param>
        /// <returns></returns>
        public static float ConvertToExternalReaction(float reaction)
        {
            // Each conversion reads ReactionOutputUnit again, so a change to the current unit
            // scheme takes effect on the next call.
            return UnitsAPI.ConvertToExternal<ForceMeasurementUnit, float>(reaction, ReactionOutputUnit.MeasurementUnit);
        }
        /// <summary>
        /// Converts the internal regular load to external units.
        /// </summary>
        /// <param name="regularLoad">The value.</param>
        /// <returns></returns>
        public static float ConvertToExternalRegularLoad(float regularLoad)
        {
            return UnitsAPI.ConvertToExternal<PressureMeasurementUnit, float>(regularLoad, RegularLoadOutputUnit.MeasurementUnit);
        }
        /// <summary>
        /// Converts the internal speed to external units.
        /// </summary>
        /// <param name="speed">The speed.</param>
        /// <returns></returns>
        public static float ConvertToExternalSpeed(float speed)
        {
            return UnitsAPI.ConvertToExternal<SpeedMeasurementUnit, float>(speed, SpeedOutputUnit.MeasurementUnit);
        }
        /// <summary>
        /// Converts the internal distance to external units.
        /// </summary>
        /// <param name="distance">The distance.</param>
        /// <returns></returns>
        public static float ConvertToExternalDistance(float distance)
        {
            return UnitsAPI.ConvertToExternal<LengthMeasurementUnit, float>(distance, LengthOutputUnit.MeasurementUnit);
        }
        /// <summary>
        /// Converts the external reaction to internal units.
        /// </summary>
        /// <param name="reaction">The reaction.</param>
        /// <returns></returns>
        public static float ConvertToInternalReaction(float reaction)
        {
            // This is the inverse of ConvertToExternalReaction for the same unit, so a value taken
            // out and brought back should round-trip apart from float rounding.
            return UnitsAPI.ConvertToInternal<ForceMeasurementUnit, float>(reaction, ReactionOutputUnit.MeasurementUnit);
        }
        /// <summary>
        /// Converts the external regular load to internal units.
        /// </summary>
        /// <param name="regularLoad">The value.</param>
        /// <returns></returns>
        public static float ConvertToInternalRegularLoad(float regularLoad)
        {
            return UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(regularLoad, RegularLoadOutputUnit.MeasurementUnit);
        }
        /// <summary>
        /// Converts the external speed to internal units.
        /// </summary>
        /// <param name="speed">The speed.</param>
        /// <returns></returns>
        public static float ConvertToInternalSpeed(float speed)
        {
            return UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, float>(speed, SpeedOutputUnit.MeasurementUnit);
        }
        /// <summary>
        /// Converts the external distance to internal units.
        /// </summary>
        /// <param name="distance">The distance.</param>
        /// <returns></returns>
        public static float ConvertToInternalDistance(float distance)
        {
            return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(distance, LengthOutputUnit.MeasurementUnit);
        }

        /// <summary>
        /// The unit is looked up in the current unit scheme on every call; nothing is cached. An
        /// output kind not listed in the switch returns null, and the typed properties above pass
        /// that null on unchanged.
        /// </summary>
        private static IExternalUnit GetExternalUnits(UnitOutput outputUnit)
        {
            IExternalUnit externalUnit = null;
            // The result is discarded; the property is read only for whatever its getter does.
            _ = Tolerance.IsMetric;

            switch (outputUnit)
            {
                case UnitOutput.Length:
                    // The scheme slot names "Tiny", "Medium", "Large", "Small" and "AngleRegular"
                    // must match the names the unit scheme defines, or no unit is found.
                    externalUnit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<LengthMeasurementUnit>("Tiny");
                    break;

                case UnitOutput.Speed:
                    externalUnit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<SpeedMeasurementUnit>("Medium");
                    break;

                case UnitOutput.Reaction:
                    externalUnit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<ForceMeasurementUnit>("Large");
                    break;

                case UnitOutput.RegularLoad:
                // Regular load and pressure share the same slot, so both always show in the same
                // unit.
                case UnitOutput.Pressure:
                    externalUnit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<PressureMeasurementUnit>("Small");
                    break;

                case UnitOutput.Angle:
                    externalUnit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<AngleMeasurementUnit>("AngleRegular");
                    break;
            }

            return externalUnit;
        }
    }
}
