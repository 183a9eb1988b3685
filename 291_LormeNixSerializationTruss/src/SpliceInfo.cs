/*
 * Describes one splice: its list of points, an end value for each of two members, a distance, the
 * original label, a plumb location, and four Member objects involved. Nothing is computed; the
 * constructor stores each argument as passed.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{ 
    /// <summary>
    /// Class for Masterlib7 Splice Info
    /// </summary>
    public sealed class SpliceInfo
    {
        #region constructors
        public SpliceInfo() { }

        /// <summary>
        /// mp1, mp2, mpSplice and mpPlumb share one type, so their order alone decides which
        /// property each fills. Each is stored as the same object the caller passed.
        /// </summary>
        public SpliceInfo(
            List<Point2D> pt,
            int? member1End,
            int? member2End,
            float? dist,
            String origLabel,
            LineLocn plumbLoc,
            Member mp1,
            Member mp2,
            Member mpSplice,
            Member mpPlumb)
        {
            this.Pt = pt;
            this.Member1End = member1End;
            this.Member2End = member2End;
            this.Dist = dist;
            this.OrigLabel = origLabel;
            this.PlumbLoc = plumbLoc;
            this.Mp1 = mp1;
            this.Mp2 = mp2;
            this.MpSplice = mpSplice;
            this.MpPlumb = mpPlumb;
        }
        #endregion

        #region Properties
        public List<Point2D> Pt { get; set; }
        public int? Member1End { get; set; }
        public int? Member2End { get; set; }
        public float? Dist { get; set; }
        /// <summary>
        /// The constructor takes origLabel as String while the property is string; both name
        /// System.String, so no conversion happens.
        /// </summary>
        public string OrigLabel { get; set; }
        public LineLocn PlumbLoc { get; set; }
        public Member Mp1 { get; set; }
        public Member Mp2 { get; set; }
        public Member MpSplice { get; set; }
        public Member MpPlumb { get; set; }
        #endregion
    }
}
