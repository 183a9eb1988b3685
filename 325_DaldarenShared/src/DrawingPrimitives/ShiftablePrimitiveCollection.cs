using System.Collections.Generic;
using System.Drawing;

namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// The kind of primitives a report drawing may shift to keep them clear of each other.
    /// </summary>
    public enum TrussReportPrimitiveType
    {
        GeneralTextAndLines,
        HorizontalTextAndLines,
        HorizontalNotTruncatedTextAndLines,
        VerticalTruncatedTextAndLines,
        VerticalNotTruncatedTextAndLines,
        // The kinds part 186's truss report tells apart when it shifts primitives. The order is
        // its processing order: its general pass takes the kinds up to ProfileLine in this order
        // (the truss's points, web holes, members, chords, manual webs and purlin lines, the
        // dimension groups on each side, the profile), and the dimensions and labels by
        // direction, after ProfileLine, get passes of their own.
        Point,
        WebHole,
        Member,
        Chord,
        ManualWeb,
        PurlinLine,
        LeftDimensionGroup,
        RightDimensionGroup,
        TopDimensionGroup,
        BottomlDimensionGroup,
        ProfileLine,
        DimensionVertical,
        LabelVertical,
        DimensionHorizontal,
        LabelHorizontal
    }

    /// <summary>
    /// Primitives of a report drawing that are shifted together along a vector.
    /// </summary>
    public partial class ShiftablePrimitiveCollection
    {
        public ShiftablePrimitiveCollection(TrussReportPrimitiveType primitiveType, DrawingBuffer consideredPrimitives, PointF mitigationVector)
        {
            PrimitiveType = primitiveType;
            ConsideredPrimitives = consideredPrimitives;
            MitigationVector = mitigationVector;
        }

        public TrussReportPrimitiveType PrimitiveType { get; private set; }

        public DrawingBuffer ConsideredPrimitives { get; private set; }

        public PointF MitigationVector { get; private set; }

        /// <summary>
        /// The primitives shifted along their own vector instead of the collection's.
        /// </summary>
        public Dictionary<Primitive, PointF> SpecializedPrimitiveMitigation { get; set; } = new Dictionary<Primitive, PointF>();

        /// <summary>
        /// The order in which collections of one kind are shifted (part 186's truss report sorts
        /// and groups them by kind, then by this); 0 unless set.
        /// </summary>
        public int MitigationOrder { get; set; }
    }

    /// <summary>
    /// What a truss report asks its entities to draw; they hand back the primitives it may shift.
    /// </summary>
    public partial class TrussReportDrawingBufferArgs : Daldaren.ServiceInterfaces.DrawingBufferArgs
    {
        public TrussReportDrawingBufferArgs()
        {
        }

        public TrussReportDrawingBufferArgs(Daldaren.ServiceInterfaces.DrawingBufferViewStateFlags exclusionFlags, Daldaren.ServiceInterfaces.DrawingBufferContextFlags contexts)
            : base(contexts, exclusionFlags)
        {
        }

        public List<ShiftablePrimitiveCollection> ShiftablePrimitiveInfo { get; } = new List<ShiftablePrimitiveCollection>();
    }
}
