using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Describes a chord
    /// </summary>
    public sealed class EngrChord
    {
        #region Constructors
        /// <summary>
        /// Parameter specific constructor
        /// </summary>
        public EngrChord()
        {
        }

        /// <summary>
        /// Parameter specific constructor
        /// </summary>
        /// <param name="iContinuity"></param>
        /// <param name="jpStart"></param>
        /// <param name="jpEnd"></param>
        /// <param name="startJoint"></param>
        /// <param name="endJoint"></param>
        /// <param name="loadCaseChordFailFlags"></param>
        /// <param name="cumulativeChordFailFlags"></param>
        /// <param name="bracing"></param>
        /// <param name="fQMidPnl"></param>
        /// <param name="fQPnlPnt"></param>
        /// <param name="mp1"></param>
        /// <param name="mp2"></param>
        /// <param name="iPolyPt1"></param>
        /// <param name="iPolyPt2"></param>
        /// <param name="iID"></param>
        /// <param name="iType"></param>
        /// <param name="fAngle"></param>
        /// <param name="panels"></param>
        public EngrChord(int? iContinuity, EngrJoint jpStart, EngrJoint jpEnd, EngrJoint startJoint, EngrJoint endJoint, 
                        ChordFailFlags loadCaseChordFailFlags, ChordFailFlags cumulativeChordFailFlags, ChordBracing bracing, 
                        float? fQMidPnl, float? fQPnlPnt, Member mp1, Member mp2, int? iPolyPt1, 
                        int? iPolyPt2, int? iID, ChordType? iType, float? fAngle, List<Panel2> panels)
        {
            // The chord keeps two pairs of end joints: the direct start and end joints, and the
            // analogous start and end joints, which may refer to different objects.
            this.iContinuity = iContinuity;
            this.jpStart = jpStart;
            this.jpEnd = jpEnd;
            this.StartJoint = startJoint;
            this.EndJoint = endJoint;
            // The load-case fail flags are kept apart from the cumulative flags so that one load
            // case's failures can be reported without losing the overall result.
            this.LoadCaseChordFailFlags = loadCaseChordFailFlags;
            this.CumulativeChordFailFlags = cumulativeChordFailFlags;
            this.Bracing = bracing;
            // The two ratios are relative to Le: one for the unbraced mid-panel length and one for
            // the sheathed width at panel points.
            this.fQMidPnl = fQMidPnl;
            this.fQPnlPnt = fQPnlPnt;
            // mp1 and mp2 mark the first and last members of the panel, and iPolyPt1 and iPolyPt2
            // bound the polygon points it covers.
            this.mp1 = mp1;
            this.mp2 = mp2;
            this.iPolyPt1 = iPolyPt1;
            this.iPolyPt2 = iPolyPt2;
            this.iID = iID;
            this.iType = iType;
            this.fAngle = fAngle;
            // The panel list is stored by reference and is not copied.
            this.panels = panels;
        }
        #endregion Constructors

        #region Public properties
        /// <summary>
        /// Gets or sets the left adjacent panel continuity
        /// </summary>
        public int? iContinuity { get; set; }

        /// <summary>
        /// Gets or sets the starting joint
        /// </summary>
        public EngrJoint jpStart { get; set; }

        /// <summary>
        /// Gets or sets the ending joint
        /// </summary>
        public EngrJoint jpEnd { get; set; }

        /// <summary>
        /// Gets or sets the analogus starting joint
        /// </summary>
        public EngrJoint StartJoint { get; set; }

        /// <summary>
        /// Gets or sets the analogus ending joint
        /// </summary>
        public EngrJoint EndJoint { get; set; }

        /// <summary>
        /// Gets or sets the fail flags for the chord based on the load case
        /// </summary>
        public ChordFailFlags LoadCaseChordFailFlags { get; set; }

        /// <summary>
        /// Gets or sets the cumulative fail flags for the chord
        /// </summary>
        public ChordFailFlags CumulativeChordFailFlags { get; set; }

        /// <summary>
        /// Gets or sets the bracing for the chord
        /// </summary>
        public ChordBracing Bracing { get; set; }

        /// <summary>
        /// Gets or sets the ratio of unbraced length to Le
        /// </summary>
        public float? fQMidPnl { get; set; }

        /// <summary>
        /// Gets or sets the ratio of sheathed width to Le
        /// </summary>
        public float? fQPnlPnt { get; set; }

        /// <summary>
        /// Gets or sets the first member in the panel
        /// </summary>
        public Member mp1 { get; set; }

        /// <summary>
        /// Gets or sets the last member in the panel
        /// </summary>
        public Member mp2 { get; set; }

        /// <summary>
        /// Gets or sets the first polygon point of coverage
        /// </summary>
        public int? iPolyPt1 { get; set; }

        /// <summary>
        /// Gets or sets the last polygon point of coverage
        /// </summary>
        public int? iPolyPt2 { get; set; }

        /// <summary>
        /// Gets or sets the integer identifier of the chord
        /// </summary>
        public int? iID { get; set; }

        /// <summary>
        /// Gets or sets the type of chord
        /// </summary>
        public ChordType? iType { get; set; }

        /// <summary>
        /// Gets or sets the angular position of the chord
        /// </summary>
        public float? fAngle { get; set; }

        /// <summary>
        /// Gets or sets the list of panels contributing to the chord
        /// </summary>
        public List<Panel2> panels { get; set; }
        #endregion Public properties
    }
}
