/*
 * Groups settable state: flags marking first and last table, bearing and span, column indices for
 * left and right bearings and span bounds, a span index, a bearing text alignment and left and
 * right cantilever flags.
 */
namespace LanvaNor.Tables.EngineeringTables.Models
{
    public class LoadCasesFlags
    {
        public bool IsMetric { get; set; }
        public bool IsMaximumValues { get; set; }
        public bool IsFirstTable { get; set; }
        public bool IsFirstTableBearing { get; set; }
        public bool IsFirstBearing { get; set; }
        public bool IsLastTable { get; set; }
        public bool IsLastTableBearing { get; set; }
        public bool IsLastBearing { get; set; }
        public bool IsLastTableSpan { get; set; }
        public int ColumnIndexLeftBearing { get; set; }
        public int ColumnIndexRightBearing { get; set; }
        public int ColumnIndexBeginSpan { get; set; }
        public int ColumnIndexEndSpan { get; set; }
        public int SpanIndex { get; set; }
        public MigraDocCore.DocumentObjectModel.ParagraphAlignment BearingTextAlignment { get; set; }

        public bool HasLeftCantilever { get; set; }
        public bool HasRightCantilever { get; set; }

        /// <summary>
        /// The constructor sets nothing, so every flag starts false and every index starts at 0.
        /// </summary>
        public LoadCasesFlags()
        {
        }
    }
}
