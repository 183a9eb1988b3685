/*
 * Keeps one shared design-unit setting, imperial or metric, and a table of named length display
 * formats, and uses them to convert and format lengths. The singleton is created lazily in
 * imperial mode, and SetUnits switches its internal unit between inch and millimetre. The static
 * conversion and formatting methods all read that unit through Instance. Formatting lowercases the
 * requested key and looks it up, falling back to "imperial" or "mm" when the key is unknown. It
 * may swap in a custom format string with the same key, then sends the value through UnitsAPI
 * internal-then-external conversion to produce text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Units;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.Geometry
{
   public class OutputUnits
   {
      /// <summary>
      /// Created on the first read of Instance and reused by every static method after that.
      /// </summary>
      private static OutputUnits _instance;

      private readonly Dictionary<string, OutputUnitFormat> _unitFormats = new Dictionary<string, OutputUnitFormat>();
      private DesignUnits _designUnits;

      private const string DefaultImperialFormat = "imperial";
      private const string DefaultMetricFormat = "mm";

      private OutputUnits()
      {
         // Starts imperial, so InternalMeasurementUnit reports Inch until SetUnits is called.
         _designUnits = DesignUnits.Imperial;
         _unitFormats = GetDefaultUnitFormats();
      }

      public static OutputUnits Instance
      {
         get
         {
            if (_instance == null)
            {
               _instance = new OutputUnits();
            }

            return _instance;
         }
      }

      public DesignUnits DesignUnits
      {
         get => _designUnits;
      }

      public Dictionary<string, OutputUnitFormat> UnitFormats
      {
         get => _unitFormats;
      }

      /// <summary>
      /// Imperial gives Inch and any other DesignUnits value gives Millimeter, so with metric set,
      /// a stored 25.4 is read as 25.4 mm.
      /// </summary>
      public LengthMeasurementUnit InternalMeasurementUnit => _designUnits == DesignUnits.Imperial ? LengthMeasurementUnit.Inch : LengthMeasurementUnit.Millimeter;

      /// <summary>
      /// Only replaces the mode, so values converted earlier keep the numbers they had; later
      /// conversions use the new internal unit.
      /// </summary>
      public void SetUnits(DesignUnits designUnits)
      {
         _designUnits = designUnits;
      }

      /// <summary>
      /// Example: "FIS" lowercases to "fis", which is in the table. An unknown "xyz" in metric mode
      /// returns the "mm" entry instead. A null format throws at ToLower before any lookup.
      /// </summary>
      public OutputUnitFormat GetOutputUnitFormat(string format)
      {
         var lowerFormat = format.ToLower();

         if (Instance.UnitFormats.ContainsKey(lowerFormat))
         {
            return UnitFormats[lowerFormat];
         }

         return UnitFormats[DesignUnits == DesignUnits.Imperial ? DefaultImperialFormat : DefaultMetricFormat];
      }

      /// <summary>
      /// Converts from the current internal unit, inch or millimetre, to the given external unit.
      /// </summary>
      public static float GetExternalValue(float value, LengthMeasurementUnit externalMeasurementUnit)
      {
         return UnitsAPI.Convert(value, Instance.InternalMeasurementUnit, externalMeasurementUnit);
      }

      public static double GetExternalValue(double value, LengthMeasurementUnit externalMeasurementUnit)
      {
         return UnitsAPI.Convert(value, Instance.InternalMeasurementUnit, externalMeasurementUnit);
      }

      /// <summary>
      /// Converts the other way, from the given external unit into the current internal unit.
      /// </summary>
      public static float GetInternalValue(float value, LengthMeasurementUnit externalMeasurementUnit)
      {
         return UnitsAPI.Convert(value, externalMeasurementUnit, Instance.InternalMeasurementUnit);
      }

      public static double GetInternalValue(double value, LengthMeasurementUnit externalMeasurementUnit)
      {
         return UnitsAPI.Convert(value, externalMeasurementUnit, Instance.InternalMeasurementUnit);
      }

      public static string GetFormattedDisplayString(float value, string format)
      {
         var outputFormat = Instance.GetOutputUnitFormat(format);
         // The ExternalUnit takes the caller's unlowered key as given, the entry's FormatUnit, and
         // the UnitsAPI unit format named by the entry's Format.
         var externalUnit = new ExternalUnit<LengthMeasurementUnit>(format, outputFormat.FormatUnit, UnitsAPI.Instance.GetUnitFormat(outputFormat.Format));

         // The value is taken as being in the internal unit, passed to ConvertToInternal with that
         // unit, and then rendered through externalUnit.
         return UnitsAPI.ConvertToExternal(UnitsAPI.ConvertToInternal(value, Instance.InternalMeasurementUnit), externalUnit);
      }

      public static string GetFormattedDisplayString(float value, string format, List<OutputUnitFormat> customFormats)
      {
         var formatWithDefault = Instance.GetOutputUnitFormat(format);
         // Custom entries are matched on the resolved entry's FormatKey, so an unknown key is
         // matched against customs for "imperial" or "mm". The first match wins, and an empty list
         // leaves the default.
         var customFormat = customFormats.FirstOrDefault(f => f.FormatKey == formatWithDefault.FormatKey);
         // Only the format string comes from the custom entry; the measurement unit always stays
         // that of the table entry.
         var formatToUse = customFormat == null ? formatWithDefault.Format : customFormat.Format;
         var externalUnit = new ExternalUnit<LengthMeasurementUnit>(format, formatWithDefault.FormatUnit, UnitsAPI.Instance.GetUnitFormat(formatToUse));

         return UnitsAPI.ConvertToExternal(UnitsAPI.ConvertToInternal(value, Instance.InternalMeasurementUnit), externalUnit);
      }

      /// <summary>
      /// Same steps as the float overload, using the double conversions.
      /// </summary>
      public static string GetFormattedDisplayString(double value, string format)
      {
         var outputFormat = Instance.GetOutputUnitFormat(format);
         var externalUnit = new ExternalUnit<LengthMeasurementUnit>(format, outputFormat.FormatUnit, UnitsAPI.Instance.GetUnitFormat(outputFormat.Format));

         return UnitsAPI.ConvertToExternal(UnitsAPI.ConvertToInternal(value, Instance.InternalMeasurementUnit), externalUnit);
      }

      public static string GetFormattedDisplayString(double value, string format, List<OutputUnitFormat> customFormats)
      {
         var formatWithDefault = Instance.GetOutputUnitFormat(format);
         var customFormat = customFormats.FirstOrDefault(f => f.FormatKey == formatWithDefault.FormatKey);
         var formatToUse = customFormat == null ? formatWithDefault.Format : customFormat.Format;
         var externalUnit = new ExternalUnit<LengthMeasurementUnit>(format, formatWithDefault.FormatUnit, UnitsAPI.Instance.GetUnitFormat(formatToUse));

         return UnitsAPI.ConvertToExternal(UnitsAPI.ConvertToInternal(value, Instance.InternalMeasurementUnit), externalUnit);
      }

      /// <summary>
      /// Keys are all lowercase to match the lowercasing in GetOutputUnitFormat. ToDictionary
      /// throws on a repeated key, so each key must be unique, though several keys share a format
      /// name, such as "imperial" and "f-ii-ss".
      /// </summary>
      private Dictionary<string, OutputUnitFormat> GetDefaultUnitFormats()
      {
         return new List<(string, OutputUnitFormat)>
         {
            GetOutputFormatPair("fis", "FIS", LengthMeasurementUnit.Foot),
            GetOutputFormatPair("f-i-s", "DashedFISNoZeroPrefix", LengthMeasurementUnit.Foot),
            GetOutputFormatPair("imperial", "DashedFIS", LengthMeasurementUnit.Foot),
            GetOutputFormatPair("f-ii-ss", "DashedFIS", LengthMeasurementUnit.Foot),
            GetOutputFormatPair("ff-ii-ss", "DashedFFIISS", LengthMeasurementUnit.Foot),
            GetOutputFormatPair("fif", "DashedFIFraction", LengthMeasurementUnit.Foot),
            GetOutputFormatPair("f-i-fs", "DashedFIFractionalSixteenths", LengthMeasurementUnit.Foot),
            GetOutputFormatPair("f'i''s", "TickFIS", LengthMeasurementUnit.Foot),
            GetOutputFormatPair("ft", "Precision3Value", LengthMeasurementUnit.Foot),
            GetOutputFormatPair("fid", "FID", LengthMeasurementUnit.Foot),
            GetOutputFormatPair("f'i''fs", "TickFIFractionalSixteenths", LengthMeasurementUnit.Foot),
            GetOutputFormatPair("f'i''f", "TickFIFraction", LengthMeasurementUnit.Foot),
            GetOutputFormatPair("is", "InchesSixteenths", LengthMeasurementUnit.Foot),
            GetOutputFormatPair("i-s", "DashedInchesSixteenths", LengthMeasurementUnit.Foot),
            GetOutputFormatPair("metric", "Precision0Value", LengthMeasurementUnit.Millimeter),
            GetOutputFormatPair("m", "Precision3Value", LengthMeasurementUnit.Meter),
            GetOutputFormatPair("cm", "Precision1Value", LengthMeasurementUnit.Centimeter),
            GetOutputFormatPair("mm", "Precision0Value", LengthMeasurementUnit.Millimeter),
            GetOutputFormatPair("m braveria", "Precision3Value", LengthMeasurementUnit.Meter),
            GetOutputFormatPair("kgs", "Precision0Value", LengthMeasurementUnit.Millimeter),
            GetOutputFormatPair("f-i-f ns", "TickFIFractionNoSpace", LengthMeasurementUnit.Foot),
            GetOutputFormatPair("t f-i-f", "TickFID", LengthMeasurementUnit.Foot),
            GetOutputFormatPair("i-f", "InchesFraction", LengthMeasurementUnit.Inch),
            GetOutputFormatPair("i", "Precision3Value", LengthMeasurementUnit.Inch),
         }.ToDictionary(f => f.Item1, f => f.Item2);
      }

      /// <summary>
      /// The key is stored both as the dictionary key and inside the OutputUnitFormat, whose
      /// FormatKey is what the custom-format overloads compare against.
      /// </summary>
      private (string, OutputUnitFormat) GetOutputFormatPair(string formatKey, string format, LengthMeasurementUnit formatUnit)
      {
         var outputUnitFormat = new OutputUnitFormat(formatKey, format, formatUnit);
         return (formatKey, outputUnitFormat);
      }
   }
}
