/*
 * Gathers the settings of one profile: its outline as a Point2D list, an index into that outline,
 * drop-hip values, hip extension values, and nullable switches for rafters, vertical webs and flat
 * top chords. Every member is nullable or a reference, so any value left out stays null rather
 * than taking a default.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class ProfInfo
    {
        public List<Point2D> ProfPolygon { get; set; }
        /// <summary>
        /// Nothing here checks that IRHPoint falls inside ProfPolygon. With a four-point list, for
        /// example, only 0 through 3 index it, yet any value is stored, even when the list is null.
        /// </summary>
        public int? IRHPoint { get; set; }
        public bool? DropHip { get; set; }
        public float? DropHipAngle { get; set; }
        public float? DropHipThickness { get; set; }
        public bool? IsCHip { get; set; }
        /// <summary>
        /// Elements are float?, so single entries can be null; ProfExtensionInfo keeps the same
        /// kind of data as a List&lt;float&gt;.
        /// </summary>
        public List<float?> CalHipExtension { get; set; }
        public float? CalHipCornerThickness { get; set; }
        public float? CalHipFrontAngle { get; set; }
        public bool? CornerRafter { get; set; }
        public bool? StackedRafter { get; set; }
        public bool? MoveVertWebsTruss { get; set; }
        public bool? InsetLeftEndVertical { get; set; }
        public bool? InsetRightEndVertical { get; set; }
        public float? CalhipTCVerticalOffset { get; set; }
        public bool? ApplyDropToAllFlatTopChords { get; set; }
        public bool? BFlatTCDropped { get; set; }
        public ProfInfo()
        {
        }
        /// <summary>
        /// Seventeen positional parameters in property order, most of them bool? or float?. Two
        /// neighbours of the same type, such as dropHipAngle and dropHipThickness, swap silently if
        /// passed in the wrong order.
        /// </summary>
        public ProfInfo(List<Point2D> profPolygon, int? iRHPoint, bool? dropHip, float? dropHipAngle, float? dropHipThickness, bool? isCHip, List<float?> calHipExtension, float? calHipCornerThickness, float? calHipFrontAngle, bool? cornerRafter, bool? stackedRafter, bool? moveVertWebsTruss, bool? insetLeftEndVertical, bool? insetRightEndVertical, float? calhipTCVerticalOffset, bool? applyDropToAllFlatTopChords, bool? bFlatTCDropped)
        {
            this.ProfPolygon = profPolygon;
            this.IRHPoint = iRHPoint;
            this.DropHip = dropHip;
            this.DropHipAngle = dropHipAngle;
            this.DropHipThickness = dropHipThickness;
            this.IsCHip = isCHip;
            this.CalHipExtension = calHipExtension;
            this.CalHipCornerThickness = calHipCornerThickness;
            this.CalHipFrontAngle = calHipFrontAngle;
            this.CornerRafter = cornerRafter;
            this.StackedRafter = stackedRafter;
            this.MoveVertWebsTruss = moveVertWebsTruss;
            this.InsetLeftEndVertical = insetLeftEndVertical;
            this.InsetRightEndVertical = insetRightEndVertical;
            this.CalhipTCVerticalOffset = calhipTCVerticalOffset;
            this.ApplyDropToAllFlatTopChords = applyDropToAllFlatTopChords;
            this.BFlatTCDropped = bFlatTCDropped;
        }
    }
}
