/*
 * Writes an indented, line-by-line text dump of object state to an ILogStream, and does nothing
 * when no stream was given. Each ILoggable is framed by BEGIN and END lines and then asked to dump
 * itself back through this instance's field writers, so its fields sit one tab deeper. Collections
 * are copied and sorted by id before they are dumped. The field writers format numbers, geometry,
 * colours and fonts with fixed precision, and all of them end in the WriteLine overloads, which
 * prefix the current indent. The indent counter is shared mutable state, raised and lowered in
 * try/finally pairs so it returns to its prior level after each block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal class Log
    {

        #region Public Constructor(s)

        /// <summary>
        /// A null logOutput is accepted and turns every write into a no-op. Null options are
        /// accepted too, which makes IsLoggable return false.
        /// </summary>
        public Log(ILogStream logOutput, LoggingOptions options)
        {
            _logStream = logOutput;
            _options = options;
            _indent = 0;
        }

        #endregion Public Constructor(s)

        #region Public Propert(ies)
        public bool IsLogging { get { return _logStream != null; } }
        public LoggingOptions Options { get { return _options; } }

        #endregion Public Propert(ies)

        #region Public Method(s)

        /// <summary>
        /// Writes "BEGIN type : id", lets the object write its own fields one level deeper, then
        /// writes "END id". A null object writes nothing, and a blank id or type is replaced by a
        /// placeholder.
        /// </summary>
        public void LogState(ILoggable loggable)
        {
            if (loggable != null)
            {
                string objType = loggable.ObjectType;
                string logId = loggable.LogId;

                if (String.IsNullOrWhiteSpace(logId)) { logId = "(unknown id)"; }
                if (String.IsNullOrWhiteSpace(objType)) { objType = "(unknown type)"; }

                WriteLine("BEGIN {0} : {1}", objType, logId);
                ++_indent;
                // The finally restores the indent even if DumpState throws, though the END line is
                // then not written.
                try
                {
                    loggable.DumpState(this);
                }
                finally
                {
                    --_indent;
                }
                WriteLine("END {0}", logId);
            }
        }

        /// <summary>
        /// Dumps each item one indent level deeper than the caller, with no header of its own.
        /// </summary>
        public void LogState(IEnumerable<ILoggable> collection)
        {
            // Any() is checked first so an empty collection writes nothing; the collection is then
            // enumerated a second time when it is copied into the list.
            if (IsLogging && collection != null && collection.Any())
            {
                List<ILoggable> lst = new List<ILoggable>(collection);
                // Sorting a copy leaves the caller's collection untouched, and the output follows
                // id order rather than source order.
                lst.Sort(_compareById);
                ++_indent;
                try
                {
                    foreach (ILoggable item in lst)
                    {
                        LogState(item);
                    }
                }
                finally
                {
                    --_indent;
                }
            }
        }

        public void LogState(String collectionName, IEnumerable<ILoggable> collection)
        {
            // A blank name falls back to the unnamed form, with no BEGIN COLLECTION or END
            // COLLECTION lines.
            if (String.IsNullOrWhiteSpace(collectionName))
            {
                LogState(collection);
                return;
            }
            if (IsLogging && collection != null && collection.Any())
            {
                try
                {
                    WriteLine("BEGIN COLLECTION {0}", collectionName);
                    LogState(collection);
                }
                finally
                {
                    // The name is repeated so the END line matches its BEGIN line.
                    WriteLine("END COLLECTION {0}", collectionName);
                }
            }
        }

        public void WriteBoolField(String fieldName, bool value)
        {
            WriteLine("{0}: {1}", fieldName, value.ToString());
        }

        public void WriteIntField(String fieldName, int value)
        {
            WriteLine("{0}: {1:D}", fieldName, value);
        }

        public void WriteFlagsField(String fieldName, uint value)
        {
            // Writes uppercase hex with no padding, e.g. 255 is written as 0xFF.
            WriteLine("{0}: 0x{1:X}", fieldName, value);
        }

        public void WriteRealField(string fieldName, double value)
        {
            WriteLine("{0}: {1}", fieldName, value);
        }

        public void WriteEnumField(String fieldName, Enum value)
        {
            WriteLine("{0}: {1}", fieldName, value);
        }

        public void WriteStringField(String fieldName, String value)
        {
            // A blank field name becomes (unknown).
            string fieldNameText = TextOrDefault(fieldName, "(unknown)");
            // A null or empty value writes (blank); otherwise the value is quoted, so leading or
            // trailing spaces stay visible.
            if (String.IsNullOrEmpty(value))
            {
                WriteLine("{0}: (blank)", fieldNameText);
                return;
            }
            WriteLine("{0}: \"{1}\"", fieldNameText, value);
        }

        public void WriteAngleField(String fieldName, Double angleInRadians)
        {
            // Converts radians to whole degrees, e.g. Math.PI / 2 gives 90.
            WriteLine("{0}: {1:F0}", fieldName, (angleInRadians * 180.0) / Math.PI);
        }

        public void WritePaperSizeField(String fieldName, Double sizeInPts)
        {
            // F0 rounds to whole points, e.g. 595.3 becomes 595pt.
            WriteLine("{0}: {1:F0}pt", fieldName, sizeInPts);
        }

        public void WriteDistanceField(String fieldName, Double distance)
        {
            WriteLine("{0}: {1:F1}", TextOrDefault(fieldName, "(unknown)"), distance);
        }

        public void WritePositionField(String fieldName, Vector2 position)
        {
            WriteLine("{0}: X={1:F1} Y={2:F1}", TextOrDefault(fieldName, "(Position)"), position.X, position.Y);
        }

        public void WriteScaleField(String fieldName, Double scale)
        {
            // N6 under the invariant culture gives six decimals with comma grouping, e.g. 1234.5
            // becomes 1,234.500000.
            WriteLine("{0}: {1:N6}", fieldName, scale);
        }

        public void WriteVectorField(String fieldName, Vector2 position)
        {
            WriteLine("{0}: Dx={1:F1} Dy={2:F1}", TextOrDefault(fieldName, "(Offset)"), position.X, position.Y);
        }

        public void WriteRectangleField(String fieldName, Rectangle rect)
        {
            WriteLine("{0}: X={1:F1} Y={2:F1} Width={3:F1} Height={4:F1}", fieldName, rect.X, rect.Y, rect.Width, rect.Height);
        }

        public void WriteLineSegmentField(String fieldName, Vector2 start, Vector2 end)
        {
            // The end point is written as an offset from the start, e.g. start (10,20) and end
            // (40,25) give X=10.0 Y=20.0 Dx=30.0 Dy=5.0.
            WriteLine("{0}: X={1:F1} Y={2:F1} Dx={3:F1} Dy={4:F1}", TextOrDefault(fieldName, "(LineSegment)"), start.X, start.Y, end.X - start.X, end.Y - start.Y);
        }

        public void WriteLineSegmentField(String fieldName, LineSegment2 segment)
        {
            // Here the segment's Direction is written as Dx and Dy as it stands.
            WriteLine("{0}: X={1:F1} Y={2:F1} Dx={3:F1} Dy={4:F1}", TextOrDefault(fieldName, "(LineSegment)"), segment.Start.X, segment.Start.Y, segment.Direction.X, segment.Direction.Y);
        }

        public void WriteLineEquation(String fieldName, LineEquation2 line)
        {
            // A and B are written with three decimals and the distance term with one.
            WriteLine("{0}: A={1:F3} B={2:F3} C={3:F1}", fieldName, line.Alpha, line.Beta, line.Distance);
        }

        public void WriteLineEquation(String fieldName, double alpha, double beta, double c)
        {
            WriteLine("{0}: A={1:F3} B={2:F3} C={3:F1}", fieldName, alpha, beta, c);
        }

        public void WriteVerticies(String collectionName, Vector2Collection verticies)
        {
            // A null or empty collection writes a single EMPTY VERTICIES line and no BEGIN or END.
            if (verticies == null || verticies.Count < 1)
            {
                WriteLine("EMPTY VERTICIES {0}", TextOrEmpty(collectionName));
                return;
            }

            WriteLine("BEGIN VERTICIES {0}", TextOrEmpty(collectionName));
            try
            {
                _indent++;
                int i = 0;
                foreach (Vector2 v in verticies)
                {
                    // Indices are zero based and padded to three digits: 000, 001 and so on.
                    WriteLine("{0:D3}: X={1:F1} Y={2:F1}", i++, v.X, v.Y);
                }
            }
            finally
            {
                // The indent is lowered before END is written, so END lines up with BEGIN.
                _indent--;
                WriteLine("END VERTICIES");
            }
        }

        public void WriteColourField(String fieldName, Colour value)
        {
            // Alpha is left out when it is 255.
            if (value.Alpha == 255)
            {
                WriteLine("{0}: Red={1} Green={2} Blue={3}", fieldName, value.Red, value.Green, value.Blue);
            }
            else
            {
                WriteLine("{0}: Red={1} Green={2} Blue={3} Alpha={4}", fieldName, value.Red, value.Green, value.Blue, value.Alpha);
            }
        }

        public void WriteFontField(String fieldName, Font font)
        {
            if (font == null)
            {
                WriteLine("{0}: (no font defined)", fieldName);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(fieldName);
                sb.Append(": ");
                sb.Append(font.Name);
                // Height is written as its absolute value, so a height of -12 prints as 12pt.
                sb.AppendFormat(" {0:F0}pt", Math.Abs(font.Height));
                // A weight of exactly 400 adds no word; a lower weight adds Light and a higher one
                // adds Bold, e.g. 700 gives Bold.
                if (font.Weight < 400.0)
                {
                    sb.Append(" Light");
                }
                else if (font.Weight > 400.0)
                {
                    sb.Append(" Bold");
                }
                if (font.IsItalic) { sb.Append(" Italic"); }
                if (font.IsUnderlined) { sb.Append(" Underlined"); }
                if (font.IsStrikeThrough) { sb.Append(" Strike Through"); }
                if (font.Angle != 0.0)
                {
                    // Angle is written as given, without the radians conversion that
                    // WriteAngleField applies.
                    sb.AppendFormat(" @ {0:F0} degrees", font.Angle);
                }
                WriteLine(sb.ToString());
            }
        }

        public void WriteCollection(String collectionName, String itemPrefix, System.Collections.IEnumerable values)
        {
            // Requires a stream and a non-null sequence; items are formatted through String.Format
            // under the invariant culture.
            if (_logStream != null && values != null)
            {
                bool emptyList = true;
                bool hasPrefix = !String.IsNullOrWhiteSpace(itemPrefix);
                int counter = 1; // 1 based ordinal position.
                foreach (object value in values)
                {
                    // Null items are skipped and take no ordinal, so a, null, b is numbered #01
                    // and #02.
                    if (value != null)
                    {
                        // BEGIN is written only when the first non-null item appears, so an empty
                        // or all-null sequence writes nothing at all.
                        if (emptyList)
                        {
                            emptyList = false;
                            WriteLine("BEGIN {0}", collectionName);
                        }
                        if (hasPrefix)
                        {
                            // The tab adds to the current indent, so items sit one level deeper
                            // than BEGIN.
                            WriteLine("\t{0} #{1:D2} : {2}", itemPrefix, counter++, value);
                        }
                        else
                        {
                            WriteLine("\t#{0:D2} : {1}", counter++, value);
                        }
                    }
                }
                if (!emptyList)
                {
                    WriteLine("END {0}", collectionName);
                }
            }
        }

        public void WriteLine(String text)
        {
            // A null stream or blank text writes nothing. The text is written verbatim, so braces
            // in it are not treated as format items.
            if (_logStream != null && !String.IsNullOrWhiteSpace(text))
            {
                OutputIndent();
                _logStream.Write(text + Environment.NewLine);
            }
        }

        public void WriteLine(String text, params object[] args)
        {
            if (_logStream != null && !String.IsNullOrWhiteSpace(text))
            {
                // The invariant culture keeps decimal points as dots whatever the machine's
                // culture.
                string outText = String.Format(CultureInfo.InvariantCulture, text, args);
                OutputIndent();
                _logStream.Write(outText + Environment.NewLine);
            }
        }

        /// <summary>
        /// Produces a one-line summary: Point=id followed by ", name=value" for each property, in
        /// the order PointOptions.Values yields them.
        /// </summary>
        public static string SummariseDimensionPoint(DimensionPointOptions pointOptions)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(CultureInfo.InvariantCulture, "Point={0}", pointOptions.PointId);
            foreach (BaseProperty property in pointOptions.PointOptions.Values)
            {
                sb.AppendFormat(", {0}={1}", property.Name, property.GetStringValue());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Hands out per-key counters starting at 1: the first call for a key stores 2 and returns
        /// 1, and the next call returns 2 and stores 3. The caller owns the dictionary, so reusing
        /// it continues the sequence.
        /// </summary>
        public static int GenerateUniqueRef<T>(T itemType, IDictionary<T, int> seedsByType)
            where T : struct, IComparable, IConvertible, IFormattable
        {
            int result;
            if (seedsByType.TryGetValue(itemType, out result))
            {
                seedsByType[itemType] = result + 1;
            }
            else
            {
                seedsByType[itemType] = 2;
                result = 1;
            }
            return result;
        }

        #endregion Public Method(s)

        #region Implementation

        void OutputIndent()
        {
            if (_indent > 0)
            {
                // Writes one tab per level, e.g. an indent of 2 writes two tabs before the text.
                _logStream.Write(new string(_indentChar, _indent));
            }
        }

        /// <summary>
        /// Only GlobalMarker and DimensionPoint can pass. Any other category, a null stream, null
        /// options or disabled options give false.
        /// </summary>
        bool IsLoggable(LogCategory category)
        {
            bool result = false;
            if (_logStream != null && _options != null && _options.IsEnabled)
            {
                switch (category)
                {
                    case LogCategory.GlobalMarker:
                        result = true;
                        break;

                    case LogCategory.DimensionPoint:
                        result = _options.HasDimensionPoints;
                        break;
                }
            }
            return result;
        }

        static string TextOrEmpty(string text)
        {
            if (!String.IsNullOrWhiteSpace(text))
            {
                return text;
            }
            return String.Empty;
        }

        static string TextOrDefault(string text, string defaultText)
        {
            if (!String.IsNullOrWhiteSpace(text))
            {
                return text;
            }
            return defaultText;
        }

        /// <summary>
        /// Orders by LogId ignoring case, with null or blank ids treated as empty so they sort
        /// before the rest.
        /// </summary>
        class CompareLoggableById : IComparer<ILoggable>
        {
            public int Compare(ILoggable lhs, ILoggable rhs)
            {
                string lhsId = Log.TextOrEmpty(lhs.LogId);
                string rhsId = Log.TextOrEmpty(rhs.LogId);

                return String.Compare(lhsId, rhsId, true);
            }
        }
        const char _indentChar = '\t';
        const string _newLine = "\n";

        /// <summary>
        /// One comparer instance is shared by every Log, since it holds no state.
        /// </summary>
        readonly static IComparer<ILoggable> _compareById = new CompareLoggableById();
        readonly ILogStream _logStream;
        LoggingOptions _options;
        /// <summary>
        /// Current nesting depth; each increment is paired with a decrement in a finally block.
        /// </summary>
        int _indent;
        #endregion Implementation
    }
}
