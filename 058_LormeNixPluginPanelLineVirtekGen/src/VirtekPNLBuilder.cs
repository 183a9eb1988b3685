/*
 * Builds the text of a line-oriented file with a .pnl extension in memory, one StringBuilder line
 * per record. Each record starts with a keyword and a space, followed by arguments joined with
 * "|". Enum arguments are upper-cased, floats use four decimals, and points become x|y, with blank
 * values written as NULL. Layers are numbered from 1 in call order, and a callback is told each
 * layer's name. Members, polygons, rectangles and symbols all end with the six pre-formatted
 * optional fields. ToString returns the accumulated text, and Reset clears it for reuse.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using Daldaren.Geometry;
using LormeNix.PlugIn.PanelObjects;

namespace LormeNix.Plugin.PanelLineVirtekGenerator
{
    internal class VirtekPNLBuilder
    {
        /// <summary>
        /// Invoked after each numbered layer line is written; sub-layers do not trigger it.
        /// </summary>
        public delegate void AppendLayerCallback(String layerName);

        /// <summary>
        /// Pre-formats the six trailing fields once, at construction, so every record that shares
        /// an instance writes identical text.
        /// </summary>
        internal class VirtekPNLOptionalArgs
        {
            /// <summary>
            /// Empty formats to NULL|0.0000|0.0000|0.0000|NULL|NULL: null strings become NULL and
            /// the zero floats get four decimals.
            /// </summary>
            public static readonly VirtekPNLOptionalArgs Empty = new VirtekPNLOptionalArgs();

            public VirtekPNLOptionalArgs(string projectedText, float x, float y, float textAngle, string flashText,
                string additionalText)
            {
                FormattedString = GetFormattedString(projectedText, x, y, textAngle, flashText, additionalText);
            }

            /// <summary>
            /// Leaves the flash and additional text fields as NULL.
            /// </summary>
            public VirtekPNLOptionalArgs(string projectedText, float x, float y, float textAngle) : this(projectedText,
                x, y, textAngle, null, null)
            {
            }

            private VirtekPNLOptionalArgs() : this(null, 0f, 0f, 0f, null, null)
            {
            }

            public string FormattedString { get; }

            /// <summary>
            /// Fields keep the constructor's order: projected text, x, y, angle, flash text,
            /// additional text.
            /// </summary>
            private string GetFormattedString(params object[] args)
            {
                return string.Join("|", args.Select(a => FormatArg(a)));
            }
        }

        /// <summary>
        /// Starts at 1 and only AppendLayer advances it, so layer numbers are consecutive per
        /// builder or since the last Reset.
        /// </summary>
        private Int32 _nextLayer;
        private readonly StringBuilder _buffer;
        private readonly AppendLayerCallback _appendLayerCallback;

        public VirtekPNLBuilder(AppendLayerCallback callback)
        {
            _nextLayer = 1;
            _buffer = new StringBuilder();
            _appendLayerCallback = callback;
        }

        private Int32 NextLayer
        {
            get { return _nextLayer; }
            set { _nextLayer = value; }
        }

        private StringBuilder Buffer
        {
            get { return _buffer; }
        }

        public override string ToString()
        {
            return Buffer.ToString();
        }

        /// <summary>
        /// Restores numbering to 1 and empties the text; the callback is kept.
        /// </summary>
        public void Reset()
        {
            _nextLayer = 1;
            _buffer.Clear();
        }

        public void AppendLayer(String layerName, String optionalText = null)
        {
            // The current number is used before the increment and joined with no space, so the
            // first call yields "#1".
            String delimiter = String.Format("{0}{1}", KeyWords.Delimiter, NextLayer++);
            // Blank optional text is dropped rather than written as NULL, e.g. "#1 MEMBER" versus
            // "#1 MEMBER|x".
            if (String.IsNullOrWhiteSpace(optionalText))
                Buffer.AppendLine(Format(delimiter, layerName));
            else
                Buffer.AppendLine(Format(delimiter, layerName, optionalText));
            _appendLayerCallback?.Invoke(layerName);
        }

        public void AppendSubLayer(string layerName)
        {
            // Written as "[SUB] name"; neither the layer counter nor the callback is touched.
            Buffer.AppendLine(Format(KeyWords.SubDelimiter, layerName));
        }

        public void AppendMainInfoText(String title, String data = null)
        {
            // Produces "infotext M|title", or "infotext M|title|data" when data is not blank.
            AppendInfoText(TitleType.M, title, data);
        }

        public void AppendSubInfoText(String title, String data = null)
        {
            AppendInfoText(TitleType.S, title, data);
        }

        public void AppendSubSubInfoText(String title, String data = null)
        {
            AppendInfoText(TitleType.SS, title, data);
        }

        /// <summary>
        /// Fewer than three points throw. A triangle repeats its first point as the fourth corner.
        /// Points past the fourth follow as separate polypoint lines, e.g. five points give one
        /// member line with p0 to p3 and one "polypoint x|y" line for p4.
        /// </summary>
        public void AppendMember(MemberOrientation orientation, MemberType memberType, PolygonN polygon, float thickness,
            VirtekPNLOptionalArgs optionalArgs = null)
        {
            FPoint[] points = polygon.Points;
            if (points.Length < 3)
                throw new Exception("polygon must contain at least 3 points.");

            FPoint cornerFour;
            if (points.Length == 3)
                cornerFour = points[0];
            else
                cornerFour = points[3];

            if (optionalArgs == null)
                optionalArgs = VirtekPNLOptionalArgs.Empty;

            Buffer.AppendLine(Format(KeyWords.Member, orientation, memberType, points[0], points[1], points[2],
                cornerFour, thickness, optionalArgs));

            for (Int32 i = 4; i < points.Length; ++i)
                AppendPolyPoint(points[i]);
        }

        public void AppendMember(MemberOrientation orientation, MemberType memberType, float x1, float y1, float x2, float y2,
            float x3, float y3, float x4, float y4, float thickness, VirtekPNLOptionalArgs optionalArgs = null)
        {
            if (optionalArgs == null)
                optionalArgs = VirtekPNLOptionalArgs.Empty;

            // Output order: orientation, type, four corner x|y pairs, thickness, then the six
            // optional fields.
            Buffer.AppendLine(Format(KeyWords.Member, orientation, memberType, x1, y1, x2, y2, x3, y3, x4, y4, thickness, optionalArgs));
        }

        /// <summary>
        /// The parameters arrive as minX, maxX, minY, maxY but are passed on as corners
        /// bottom-left, bottom-right, top-right, top-left.
        /// </summary>
        public void AppendMember(MemberOrientation orientation, MemberType memberType, float minX, float maxX,
            float minY, float maxY, float thickness, VirtekPNLOptionalArgs optionalArgs = null)
        {
            AppendMember(orientation, memberType, minX, minY, maxX, minY, maxX, maxY, minX, maxY, thickness,
                optionalArgs);
        }

        /// <summary>
        /// A line member fills corners three and four with zeros, so it writes "member
        /// NA|LN|x1|y1|x2|y2|0.0000|0.0000|0.0000|0.0000|thickness|…".
        /// </summary>
        public void AppendLineMember(float x1, float y1, float x2, float y2, float thickness,
            VirtekPNLOptionalArgs optionalArgs = null)
        {
            float y4 = 0.0f;
            float x3;
            float y3;

            float x4 = y4;

            y3 = y4;
            x3 = y4;

            AppendMember(MemberOrientation.NA, MemberType.LN, x1, y1, x2, y2, x3, y3, x4, y4, thickness, optionalArgs);
        }

        public void AppendPolygon(PolygonN polygon, float thickness, VirtekPNLOptionalArgs optionalArgs = null)
        {
            AppendMember(MemberOrientation.NA, MemberType.POLY, polygon, thickness, optionalArgs);
        }

        /// <summary>
        /// Same corner rule as the PolygonN overload, for PointObj lists: a triangle repeats point
        /// 0, and points from index 4 become polypoint lines.
        /// </summary>
        public void AppendPolygon(IList<PointObj> points, float thickness, VirtekPNLOptionalArgs optionalArgs = null)
        {
            if (points.Count < 3)
                throw new Exception("points must contain at least 3 points.");

            PointObj cornerFour;
            if (points.Count == 3)
                cornerFour = points[0];
            else
                cornerFour = points[3];

            if (optionalArgs == null)
                optionalArgs = VirtekPNLOptionalArgs.Empty;

            Buffer.AppendLine(Format(KeyWords.Member, MemberOrientation.NA, MemberType.POLY, points[0], points[1], points[2], cornerFour, thickness, optionalArgs));

            for (Int32 i = 4; i < points.Count; ++i)
                AppendPolyPoint(points[i]);
        }

        public void AppendRectangle(FRect rectangle, float thickness, VirtekPNLOptionalArgs optionalArgs = null)
        {
            if (optionalArgs == null)
                optionalArgs = VirtekPNLOptionalArgs.Empty;

            // Corners go bottom-left, bottom-right, top-right, top-left, matching the min/max
            // overload's winding.
            Buffer.AppendLine(Format(KeyWords.Member, MemberOrientation.NA, MemberType.POLY, rectangle.BottomLeft,
                rectangle.BottomRight, rectangle.TopRight, rectangle.TopLeft, thickness, optionalArgs));
        }

        public void AppendSymbol(SymbolType symbolType, float size, float x, float y, float thickness,
            VirtekPNLOptionalArgs optionalArgs = null)
        {
            if (optionalArgs == null)
                optionalArgs = VirtekPNLOptionalArgs.Empty;

            // Produces "symbol TYPE|size|x|y|thickness" followed by the six optional fields.
            Buffer.AppendLine(Format(KeyWords.Symbol, symbolType, size, x, y, thickness, optionalArgs));
        }

        public void AppendSymbol(SymbolType symbolType, float size, FPoint point, float thickness,
            VirtekPNLOptionalArgs optionalArgs = null)
        {
            AppendSymbol(symbolType, size, point.X, point.Y, thickness, optionalArgs);
        }

        public void AppendSymbol(SymbolType symbolType, float size, PointObj point, float thickness,
            VirtekPNLOptionalArgs optionalArgs = null)
        {
            AppendSymbol(symbolType, size, point.X, point.Y, thickness, optionalArgs);
        }

        private void AppendInfoText(TitleType titleType, string title, string data = null)
        {
            if (String.IsNullOrWhiteSpace(data))
                Buffer.AppendLine(Format(KeyWords.InfoText, titleType, title));
            else
                Buffer.AppendLine(Format(KeyWords.InfoText, titleType, title, data));
        }

        private void AppendPolyPoint(FPoint point)
        {
            Buffer.AppendLine(Format(KeyWords.PolyPoint, point));
        }

        private void AppendPolyPoint(PointObj point)
        {
            Buffer.AppendLine(Format(KeyWords.PolyPoint, point));
        }

        /// <summary>
        /// Checks types in order: string as is, enum upper-cased, float fixed to four invariant
        /// decimals (2.5f gives "2.5000"), points as X|Y, and optional args as their stored text;
        /// anything else uses ToString. Null, empty or whitespace results become NULL.
        /// </summary>
        private static String FormatArg(Object arg)
        {
            string value;
            if (arg is string)
                value = (string)arg;
            else if (arg is Enum)
                value = arg.ToString().ToUpper();
            else if (arg is float)
                value = ((float)arg).ToString("F4", System.Globalization.CultureInfo.InvariantCulture);
            else if (arg is FPoint)
            {
                FPoint locArg = (FPoint)arg;
                value = FormatArg(locArg.X) + VirtekPNLFormatConstants.ParamSeperator + FormatArg(locArg.Y);
            }
            else if (arg is PointObj)
            {
                PointObj locArg = (PointObj)arg;
                value = FormatArg(locArg.X) + VirtekPNLFormatConstants.ParamSeperator + FormatArg(locArg.Y);
            }
            else if (arg is VirtekPNLOptionalArgs)
            {
                value = ((VirtekPNLOptionalArgs)arg).FormattedString;
            }
            else
                value = arg?.ToString();

            if (String.IsNullOrWhiteSpace(value))
                value = VirtekPNLFormatConstants.Null;

            return value;
        }

        /// <summary>
        /// Every record starts with the keyword, one space, then the first argument.
        /// </summary>
        private static string Format(string keyword, object keyWordArg)
        {
            return keyword + " " + FormatArg(keyWordArg);
        }

        /// <summary>
        /// A call with exactly one extra argument binds here rather than to the params overload;
        /// the result is the same "keyword a|b".
        /// </summary>
        private static string Format(string keyword, object keyWordArg, object additionalArg)
        {
            return Format(keyword, keyWordArg) + VirtekPNLFormatConstants.ParamSeperator + FormatArg(additionalArg);
        }

        private static string Format(string keyword, object keyWordArg, params object[] additionalArgs)
        {
            string main = Format(keyword, keyWordArg);

            // With no extra arguments, only the keyword and first argument are returned.
            if (additionalArgs != null && additionalArgs.Any())
            {
                string others = string.Join(VirtekPNLFormatConstants.ParamSeperator,
                    additionalArgs.Select(arg => FormatArg(arg)));

                return main + VirtekPNLFormatConstants.ParamSeperator + others;
            }

            return main;
        }
    }
    /// <summary>
    /// Extension, field separator and the placeholder written for blank values in the generated
    /// text.
    /// </summary>
    public static class VirtekPNLFormatConstants
    {
        public const String FileExtension = ".pnl";

        public const String ParamSeperator = "|";

        public const String Null = "NULL";
    }
}
