using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>
    /// What the host hands the frame image renderer besides the frame: the settings, where and
    /// how to draw (the render target), the units of input and output and the style overrides.
    /// </summary>
    public class FrameOutputContext
    {
        public FrameOutputContext()
        {
        }

        /// <summary>
        /// What a frame or member is drawn into and how: the target, the frame settings (when the
        /// settings given are frame settings), the units read from the units service (input and
        /// output imperial or metric), the override settings, and whether primitives are clipped.
        /// </summary>
        public FrameOutputContext(FrameRenderTarget renderTarget, object imageSettings, ReportEngine.Units.ICriUnitsService unitsService, string overrideSettings, bool clipOutputPrimitives)
        {
            RenderTarget = renderTarget;
            ImageSettings = imageSettings as FrameSettings;
            IsInputUnitsImperial = unitsService?.InputUnitsSet != null && ReportEngine.Units.UnitsManager.IsUnitsSetImperial(unitsService.InputUnitsSet);
            IsOutputUnitsImperial = unitsService?.OutputUnitsSet != null && ReportEngine.Units.UnitsManager.IsUnitsSetImperial(unitsService.OutputUnitsSet);
            OverrideSettings = overrideSettings;
            ClipOutputPrimitives = clipOutputPrimitives;
        }

        public bool ClipOutputPrimitives { get; set; }
        public FrameSettings ImageSettings { get; set; }
        public bool IsInputUnitsImperial { get; set; }
        public bool IsOutputUnitsImperial { get; set; }
        public string OverrideSettings { get; set; }
        public FrameRenderTarget RenderTarget { get; set; }
        public string SmallLengthHint { get; set; }

        /// <summary>
        /// The length written with a unit ("25.4mm", "1in", "2 ft", "0.5m"; millimetres when no
        /// unit is given) in the native unit, the millimetre.
        /// </summary>
        public double ConvertLengthToNativeUnits(string length)
        {
            Match match = Regex.Match(length ?? string.Empty, @"^\s*([-+]?[0-9]*\.?[0-9]+(?:[eE][-+]?[0-9]+)?)\s*(mm|cm|m|in|""|ft|')?\s*$");
            if (!match.Success) throw new FormatException("Not a length: " + length);
            double value = double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            switch (match.Groups[2].Value)
            {
                case "cm": return value * 10.0;
                case "m": return value * 1000.0;
                case "in":
                case "\"": return value * 25.4;
                case "ft":
                case "'": return value * 304.8;
                default: return value;
            }
        }

        /// <summary>
        /// The value (millimetres for lengths, degrees for angles, kilograms for weights) as text
        /// in the output units: feet and inches (to a sixteenth) or whole millimetres for lengths,
        /// with the unit where asked for. A hint, where given, is a .NET number format for angles.
        /// </summary>
        public string FormatMeasurementValue(double value, MeasurementType type = MeasurementType.Length, bool includeUnits = true, bool isSmallLength = false, string hint = null)
        {
            switch (type)
            {
                case MeasurementType.AngleDegrees:
                    string format = string.IsNullOrEmpty(hint) ? "0.#" : hint;
                    return value.ToString(format, CultureInfo.InvariantCulture) + (includeUnits ? "\u00B0" : string.Empty);
                case MeasurementType.Weight:
                    return IsOutputUnitsImperial
                        ? (value * 2.20462262).ToString("0.#", CultureInfo.InvariantCulture) + (includeUnits ? " lb" : string.Empty)
                        : value.ToString("0.#", CultureInfo.InvariantCulture) + (includeUnits ? " kg" : string.Empty);
                default:
                    if (!IsOutputUnitsImperial)
                    {
                        return Math.Round(value).ToString(CultureInfo.InvariantCulture) + (includeUnits ? "mm" : string.Empty);
                    }
                    double inches = value / 25.4;
                    int feet = (int)Math.Floor(Math.Abs(inches) / 12.0);
                    double rest = Math.Round((Math.Abs(inches) - feet * 12.0) * 16.0) / 16.0;
                    string sign = inches < 0 ? "-" : string.Empty;
                    string inchText = rest.ToString("0.####", CultureInfo.InvariantCulture) + "\"";
                    return feet > 0 ? $"{sign}{feet}'-{inchText}" : sign + inchText;
            }
        }
    }
}
