using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The methods an expression can call on the values of a multi-value setting.
    /// </summary>
    internal static class CollectionMethodHelper
    {
        /// <summary>
        /// The method of that name, in any case; no name is Value.
        /// </summary>
        internal static bool TryGetType(string methodName, out CollectionMethodType type)
        {
            if (string.IsNullOrEmpty(methodName))
            {
                type = CollectionMethodType.Value;
                return true;
            }
            return Enum.TryParse(methodName, true, out type) && Enum.IsDefined(typeof(CollectionMethodType), type);
        }

        /// <summary>
        /// Applies the method to the values: Value gives them all, Count their number, Index
        /// the one at the argument, Contains whether the argument is among them, IndexOf,
        /// LastIndexOf and BinarySearch where it stands. Without values, unknownValue.
        /// </summary>
        internal static object EvaluateCollectionMethod(CollectionMethodType type, object argument, ArrayList values, string unknownValue)
        {
            if (values == null)
                return type == CollectionMethodType.Count ? (object)0 : unknownValue;
            object match = Match(values, argument);
            switch (type)
            {
                case CollectionMethodType.Value:
                    return values.ToArray();
                case CollectionMethodType.Count:
                    return values.Count;
                case CollectionMethodType.Index:
                    int index = Convert.ToInt32(argument, CultureInfo.InvariantCulture);
                    return index >= 0 && index < values.Count ? values[index] : null;
                case CollectionMethodType.Contains:
                    return values.Contains(match);
                case CollectionMethodType.IndexOf:
                    return values.IndexOf(match);
                case CollectionMethodType.LastIndexOf:
                    return values.LastIndexOf(match);
                case CollectionMethodType.BinarySearch:
                    ArrayList sorted = new ArrayList(values);
                    sorted.Sort();
                    return sorted.BinarySearch(match);
                default:
                    return unknownValue;
            }
        }

        /// <summary>
        /// The argument in the type of the values, so that 2 finds the value 2.0.
        /// </summary>
        private static object Match(ArrayList values, object argument)
        {
            if (argument == null || values.Count == 0 || values[0] == null || values[0].GetType() == argument.GetType() || !(argument is IConvertible))
                return argument;
            try
            {
                return Convert.ChangeType(argument, values[0].GetType(), CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return argument;
            }
        }
    }

    /// <summary>
    /// Multi-value texts in their legacy form (comma separated, quoted where needed), and the
    /// images that HTML output carries inside itself.
    /// </summary>
    public static class StringMultivalueHelper
    {
        private static readonly Regex _embeddedImage = new Regex("src\\s*=\\s*([\"'])data:image/[^;]+;base64,[^\"']*\\1", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        internal static IList<string> StringToMultivalue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return new string[0];
            return new ParameterLexer(value).Lex().Cast<object>().Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)).ToList();
        }

        /// <summary>
        /// The values in the form StringToMultivalue reads: comma separated, a value that holds a
        /// comma or a quote, or starts or ends with a space, in double quotes ("" for a quote).
        /// </summary>
        internal static string MultivalueToString(IEnumerable<string> values)
        {
            return string.Join(",", (values ?? new string[0]).Select(v =>
            {
                v = v ?? string.Empty;
                bool quote = v.IndexOf(',') >= 0 || v.IndexOf('"') >= 0 || v.Trim().Length != v.Length;
                return quote ? "\"" + v.Replace("\"", "\"\"") + "\"" : v;
            }));
        }

        /// <summary>
        /// Removes the images written into the HTML as data addresses, and gives them back.
        /// </summary>
        public static string StripMetadata(string html, out List<string> externalImages)
        {
            var images = new List<string>();
            string stripped = _embeddedImage.Replace(html ?? string.Empty, match =>
            {
                images.Add(match.Value);
                return "src=\"\"";
            });
            externalImages = images;
            return stripped;
        }
    }

    /// <summary>
    /// The data types a report parameter declares.
    /// </summary>
    internal static class DataType
    {
        internal static TypeCode MapTypeNameToTypeCode(string typeName)
        {
            switch ((typeName ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "boolean": return TypeCode.Boolean;
                case "datetime": return TypeCode.DateTime;
                case "integer":
                case "int32": return TypeCode.Int32;
                case "int64": return TypeCode.Int64;
                case "float":
                case "double": return TypeCode.Double;
                case "decimal": return TypeCode.Decimal;
                case "string": return TypeCode.String;
                default: return TypeCode.Object;
            }
        }

        internal static bool IsNumeric(TypeCode typeCode)
        {
            switch (typeCode)
            {
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>The kind of value an input of the type code is edited as (text for the others).</summary>
        internal static Integration.SettingValueType ConvertToInputType(TypeCode typeCode)
        {
            switch (typeCode)
            {
                case TypeCode.Boolean: return Integration.SettingValueType.Boolean;
                case TypeCode.DateTime: return Integration.SettingValueType.DateTime;
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64: return Integration.SettingValueType.Integer;
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal: return Integration.SettingValueType.Real;
                default: return Integration.SettingValueType.String;
            }
        }

        internal static ExpressionType ConvertToExpressionType(TypeCode typeCode)
        {
            switch (typeCode)
            {
                case TypeCode.Boolean: return ExpressionType.Boolean;
                case TypeCode.DateTime: return ExpressionType.Date;
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64: return ExpressionType.Integer;
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal: return ExpressionType.Double;
                case TypeCode.String: return ExpressionType.String;
                default: return ExpressionType.Variant;
            }
        }
    }

    /// <summary>
    /// The colour palettes of charts.
    /// </summary>
    internal static class ChartPalette
    {
        internal static ChartPaletteEnum GetStyle(string name, ReportLog log)
        {
            if (Enum.TryParse(name, true, out ChartPaletteEnum palette) && Enum.IsDefined(typeof(ChartPaletteEnum), palette))
                return palette;
            if (name == "EarthTones" || name == "Excel" || name == "GrayScale" || name == "Light" || name == "Pastel" || name == "SemiTransparent")
                return (ChartPaletteEnum)Enum.Parse(typeof(ChartPaletteEnum), "Legacy" + name);
            log?.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ChartPalette_UnknownElement"), name));
            return ChartPaletteEnum.Default;
        }

        /// <summary>
        /// The colours of a palette, used in turn by the series; Custom has none of its own.
        /// </summary>
        internal static Color[] LookupPaletteColours(ChartPaletteEnum palette)
        {
            switch (palette)
            {
                case ChartPaletteEnum.LegacyEarthTones:
                case ChartPaletteEnum.DataEarthTones:
                    return Colours("#FF8000", "#B8860B", "#C04000", "#6B8E23", "#CD853F", "#C0C000", "#228B22", "#D2691E", "#808000", "#20B2AA", "#F4A460", "#00C000");
                case ChartPaletteEnum.LegacyExcel:
                case ChartPaletteEnum.DataExcel:
                    return Colours("#9999FF", "#993366", "#FFFFCC", "#CCFFFF", "#660066", "#FF8080", "#0066CC", "#CCCCFF", "#000080", "#FF00FF", "#FFFF00", "#00FFFF");
                case ChartPaletteEnum.LegacyGrayScale:
                case ChartPaletteEnum.DataGrayScale:
                    return Colours("#C8C8C8", "#BDBDBD", "#B2B2B2", "#A7A7A7", "#9C9C9C", "#919191", "#868686", "#7A7A7A", "#6F6F6F", "#646464", "#595959", "#4E4E4E");
                case ChartPaletteEnum.LegacyLight:
                case ChartPaletteEnum.DataLight:
                    return Colours("#E6E6FA", "#FFF0F5", "#FFDAB9", "#FFFACD", "#FFE4E1", "#F0FFF0", "#F0F8FF", "#F5F5F5", "#FAEBD7", "#E0FFFF");
                case ChartPaletteEnum.LegacyPastel:
                case ChartPaletteEnum.DataPastel:
                case ChartPaletteEnum.DataBrightPastel:
                    return Colours("#87CEEB", "#32CD32", "#BA55D3", "#F08080", "#4682B4", "#9ACD32", "#40E0D0", "#FF69B4", "#F0E68C", "#D2B48C", "#8FBC8B", "#6495ED");
                case ChartPaletteEnum.LegacySemiTransparent:
                case ChartPaletteEnum.DataSemiTransparent:
                    return Colours("#FF0000", "#00FF00", "#0000FF", "#FFFF00", "#00FFFF", "#FF00FF").Select(c => Color.FromArgb(150, c)).ToArray();
                case ChartPaletteEnum.DataBerry:
                    return Colours("#8A2BE2", "#BA55D3", "#4169E1", "#C71585", "#0000FF", "#8A2BE2", "#DA70D6", "#7B68EE", "#C000C0", "#0000CD", "#800080");
                case ChartPaletteEnum.DataChocolate:
                    return Colours("#A0522D", "#D2691E", "#8B0000", "#CD853F", "#A52A2A", "#F4A460", "#8B4513", "#C04000", "#E2A76F", "#B5651D");
                case ChartPaletteEnum.DataFire:
                    return Colours("#FFD700", "#FF0000", "#FF1493", "#DC143C", "#FF8C00", "#FF00FF", "#FFFF00", "#FF4500", "#C71585", "#DDE221");
                case ChartPaletteEnum.DataSeaGreen:
                    return Colours("#2E8B57", "#66CDAA", "#4682B4", "#008B8B", "#5F9EA0", "#3CB371", "#48D1CC", "#B0C4DE", "#FFFFFF", "#87CEEB");
                case ChartPaletteEnum.Custom:
                    return new Color[0];
                default:
                    return Colours("#4169E1", "#FF4500", "#32CD32", "#FFD700", "#9370DB", "#20B2AA", "#FF69B4", "#A0522D", "#708090", "#DC143C", "#00CED1", "#9ACD32");
            }
        }

        /// <summary>
        /// The palette's colours as WPF brushes (the designer's drawings).
        /// </summary>
        internal static System.Windows.Media.Brush[] LookupPaletteBrushes(ChartPaletteEnum palette)
        {
            return LookupPaletteColours(palette)
                .Select(c => (System.Windows.Media.Brush)new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B)))
                .ToArray();
        }

        private static Color[] Colours(params string[] html)
        {
            return html.Select(ColorTranslator.FromHtml).ToArray();
        }
    }

    /// <summary>
    /// Splits text into the lines that fit a width, at the breaks between words, measured in the
    /// text's own style.
    /// </summary>
    internal static class WpfTextFormatter
    {
        internal static bool TrySplitMultiLineText(PageText pageText, double widthWpf, out List<string> lines, out List<double> widths)
        {
            lines = new List<string>();
            widths = new List<double>();
            if (pageText == null || pageText.SI == null || widthWpf <= 0)
                return false;
            foreach (string paragraph in (pageText.Text ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
            {
                string line = string.Empty;
                double lineWidth = 0;
                foreach (string word in paragraph.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    double width = WpfHelper.MeasureString(pageText.SI, candidate, 0, 0).Width;
                    if (width > widthWpf && line.Length > 0)
                    {
                        lines.Add(line);
                        widths.Add(lineWidth);
                        line = word;
                        lineWidth = WpfHelper.MeasureString(pageText.SI, word, 0, 0).Width;
                    }
                    else
                    {
                        line = candidate;
                        lineWidth = width;
                    }
                }
                lines.Add(line);
                widths.Add(lineWidth);
            }
            return true;
        }
    }
}
