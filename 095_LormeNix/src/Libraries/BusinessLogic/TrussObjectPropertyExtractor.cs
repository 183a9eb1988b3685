using LormeNix.EntityTypes;
using LormeNix.FabricatedItems;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Foundation.Units;
using static LormeNix.Foundation.Units.Constants;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Integration.Utilities;
using LormeNix.TrussLibrary.BLL.BusinessEntities;
using LormeNix.Truss.Helper;
using LormeNix.TrussBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace LormeNix.Libraries.BusinessLogic
{
    /// <summary>
    /// The debugger shows the truss label.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Label}")]
    public class TrussObjectPropertyExtractor
    {
        #region Fields
        /// <summary>
        /// The truss to extract the meta data from
        /// </summary>
        private TLPersist tlPersist;
        /// <summary>
        /// The truss byte stream
        /// </summary>
        private byte[] trussStream;
        /// <summary>
        /// The label for the truss
        /// </summary>
        private string label;
        /// <summary>
        /// Flag to note if the truss is obsolete during the process of importing the truss
        /// </summary>
        private readonly bool obsolete = false;

        /// <summary>
        /// Truss Library the import truss will be saved before/after entity matching
        /// </summary>
        private string trussLibraryName;
        #endregion

        #region Public Properties
        internal TLPersist TLPersist => tlPersist;
        internal byte[] TrussStream => trussStream;

        internal string Label => label;
        internal bool Obsolete => obsolete;
        internal IEnumerable<Point2D> ProfilePoints
        {
            get
            {
                List<Point2D> points = new List<Point2D>();
                // The profile is computed lazily once and cached on tlPersist; it is recomputed
                // only while either chord list is still null.
                if (tlPersist.TopChordPoints == null || tlPersist.BottomChordPoints == null)
                {
                    // With no truss both chords are cached as empty, so the property returns an
                    // empty sequence and never tries again.
                    if (tlPersist.Truss == null)
                    {
                        tlPersist.TopChordPoints = Enumerable.Empty<Point2D>();
                        tlPersist.BottomChordPoints = Enumerable.Empty<Point2D>();
                    }
                    else
                    {
                        DetermineProfilePoints(tlPersist.Truss, out List<Point2D> tcSortedPoints, out List<Point2D> bcSortedPoints);
                        tlPersist.TopChordPoints = tcSortedPoints;
                        tlPersist.BottomChordPoints = bcSortedPoints;
                    }
                }
                // Bottom chord points come first, then top chord points, each left to right;
                // consumers depend on this order.
                points.AddRange(tlPersist.BottomChordPoints);
                points.AddRange(tlPersist.TopChordPoints);
                return points;
            }
        }
        internal Guid TrussID => tlPersist.ID;
        internal string TrussTypeName
        {
            get
            {
                string name = tlPersist.Truss?.Defaults.TrussApplicationType.ToString() ?? string.Empty;
                name = name.ToUpper().Replace("_APP", "");
                // ToTitleCase uses the current thread culture, so the same type can be cased
                // differently under different cultures; for example "FLOOR_APP" becomes "Floor".
                name = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(name.ToLower());
                return name;
            }
        }
        internal double Span => tlPersist.Truss?.Span ?? 0d;
        internal float Spacing => tlPersist.Truss?.Center ?? 0;
        internal string BuildingCode => tlPersist.Truss?.Defaults.BuildingCodeSettings.BuildingCodeTitle ?? string.Empty;
        /// <summary>
        /// -1 marks a building code that is not an INABuildingCodeSettings, or a missing truss.
        /// </summary>
        internal int LoadingStandard => (tlPersist.Truss?.Defaults.BuildingCodeSettings is Defaults.INABuildingCodeSettings nabc) ? (int)nabc.LoadingStandard.LoadingStandardType : -1;
        internal int ExposureCategory => (tlPersist.Truss?.Defaults.BuildingCodeSettings is Defaults.INABuildingCodeSettings nabc) ? (int)nabc.LoadingStandard.ExposureCategory : -1;
        internal float WindSpeed => (tlPersist.Truss?.Defaults.BuildingCodeSettings is Defaults.INABuildingCodeSettings nabc) ? (float)nabc.LoadingStandard.WindVelocity : 0;

        /// <summary>
        /// Live Load Attributed to Top Chord
        /// </summary>
        internal double TopChordLiveLoad => tlPersist.Truss?.Defaults.BuildingCodeSettings.LoadingOptions.TopLive ?? 0d;
        /// <summary>
        /// Dead Load Attributed to Top Chord
        /// </summary>
        internal double TopChordDeadLoad => tlPersist.Truss?.Defaults.BuildingCodeSettings.LoadingOptions.TopDead ?? 0d;
        /// <summary>
        /// Snow Load Attributed to Top Chord
        /// </summary>
        internal double TopChordSnowLoad => 0d; // Doesn't appear to exist in BOTH VersaTruss and LormeNix; always zero.

        /// <summary>
        /// Live Load Attributed to Bottom Chord
        /// </summary>
        internal double BottomChordLiveLoad => tlPersist.Truss?.Defaults.BuildingCodeSettings.LoadingOptions.BotLive ?? 0d;
        /// <summary>
        /// Dead Load Attributed to Bottom Chord
        /// </summary>
        internal double BottomChordDeadLoad => tlPersist.Truss?.Defaults.BuildingCodeSettings.LoadingOptions.BotDead ?? 0d;
        /// <summary>
        /// Ratio Attributed to the proportion of Load Associated with Live Load?
        /// </summary>
        internal double LiveLoadRatio => 0d; // Doesn't appear to exist in BOTH VersaTruss and LormeNix; always zero.
        /// <summary>
        /// Absolute value Attributed to the Live Load?
        /// </summary>
        internal double LiveLoadAbsolute => 0d; // Doesn't appear to exist in BOTH VersaTruss and LormeNix; always zero.
        /// <summary>
        /// Ratio Attributed to the proportion of Load Associated with the Live Load Duration?
        /// </summary>
        internal double LiveLoadDurationFactor => 0d; // Doesn't appear to exist in BOTH VersaTruss and LormeNix; always zero.

        /// <summary>
        /// Total TC Pressure
        /// </summary>
        internal double TotalLoadRatio => 0d; // Doesn't appear to exist in BOTH VersaTruss and LormeNix; always zero.
        internal double TotalLoadAbsolute => 0d; // Doesn't appear to exist in BOTH VersaTruss and LormeNix; always zero.

        internal int BearingCount
        {
            get
            {
                int count = 0;
                var bearings = tlPersist.Truss?.Bearings;
                if (bearings != null)
                {
                    foreach (var brg in bearings)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Gets the bearing widths for all bearings in the specified order from left to right.
        /// </summary>
        internal ICollection<float> BearingWidths
        {
            get
            {
                var widths = new List<float>();

                foreach (var brg in GetSortedBearings())
                {
                    widths.Add(brg.Size);
                }

                return widths.ToArray();
            }
        }

        /// <summary>
        /// Gets the bearing locations for all bearings in the specified order from left to right.
        /// </summary>
        internal ICollection<float> BearingLocations
        {
            get
            {
                var locs = new List<float>();

                foreach (var brg in GetSortedBearings())
                {
                    float loc = brg.Point.x;

                    // Right bearings report their right edge and Left bearings their left edge;
                    // for example x = 10 with size 3.5 gives 11.75 on the right and 8.25 on the
                    // left.
                    switch (brg.Location)
                    {
                        case Bearings.BearingLocation.Right:
                            loc += brg.Size / (2f);
                            break;
                        case Bearings.BearingLocation.Left:
                            loc -= brg.Size / (2f);
                            break;
                        case Bearings.BearingLocation.Middle:
                        default:
                            break;
                    }
                    locs.Add(loc);
                }

                return locs;
            }
        }
        /// <summary>
        /// Gets the truss bearings sorted lowest x-axis value to highest x-axis value. 
        /// Secondary sorting is performed on size values.
        /// </summary>
        private List<Bearings.IBearing> GetSortedBearings()
        {
            var sornbrgs = new List<Bearings.IBearing>();
            var brgs = tlPersist.Truss?.Bearings;
            if (brgs != null)
            {
                foreach (var brg in brgs)
                {
                    sornbrgs.Add(brg);
                }
                sornbrgs.Sort((a, b) =>
                {
                    if (a == b)
                    {
                        return 0;
                    }
                    int val;
                    // Ordered by X, then by size; equal bearings keep no defined order, since
                    // List.Sort is not stable.
                    val = a.Point.X.CompareTo(b.Point.X);
                    if (val != 0) { return val; }
                    val = a.Size.CompareTo(b.Size);
                    if (val != 0) { return val; }

                    return 0;
                });
            }

            return sornbrgs;
        }
        /// <summary>
        /// Note about overhang sizes, overhang value extracted 
        /// from a TL Truss is typically in the format of:
        /// (0.0000, n) (0, left)
        /// (3.0000, n) (3, right).
        /// Where the left value is the overhang size
        /// And the right value is the clear span.
        /// </summary>
        internal ICollection<float> Overhangs
        {
            get
            {
                var ohgs = new List<float>();

                var leftohg = tlPersist.Truss?.LeftEnd.Overhang;
                var rightohg = tlPersist.Truss?.RightEnd.Overhang;

                // A missing overhang counts as zero, and the list always holds two values, left
                // then right.
                ohgs.Add(leftohg == null ? 0 : leftohg.OverhangLength);
                ohgs.Add(rightohg == null ? 0 : rightohg.OverhangLength);

                return ohgs;
            }
        }

        /// <summary>
        /// Note about BC extension sizes, BC extension value extracted 
        /// from a TL Truss is typically in the format of:
        /// (0.0000, n) (0, left)
        /// (3.0000, n) (3, right).
        /// Where the left value is the extension size
        /// And the right value is the clear span.
        /// (NOTE THIS Will always return an empty collection as we do not support this logic)
        /// </summary>
        internal ICollection<float> Extensions
        {
            get
            {
                var exts = new List<float>();

                return exts;
            }
        }

        /// <summary>
        /// The material type or property name name of the top chord
        /// </summary>
        internal string TopChordMaterial
        {
            get
            {
                return GetMaterial(EntityTypeMember.TopChord);
            }
        }

        /// <summary>
        /// The material type or property name name of the bottom chord
        /// </summary>
        internal string BottomChordMaterial
        {
            get
            {
                return GetMaterial(EntityTypeMember.BottomChord);
            }
        }
        /// <summary>
        /// The material type or property name name of the web chord
        /// </summary>
        internal string WebMaterial
        {
            get
            {
                return GetMaterial(EntityTypeMember.Web);
            }
        }

        /// <summary>
        /// Value indicating if this truss should be used as a girder
        /// </summary>
        internal bool IsGirder => tlPersist.Truss?.IsGirder ?? false;

        /// <summary>
        /// _0 = none 
        /// _1 = (-) = Left Gable, 
        /// _2 = (|) = Right Gable
        /// </summary>
        internal byte GableType
        {
            get
            {
                // Left gable wins when both flags are set; a truss that is not an EntityItem, or
                // has no entity results, reports 0.
                if (tlPersist.Truss is EntityItem e && e.EntityTypeResults != null)
                {
                    if (e.EntityTypeResults.IsPropertySet(EntityTypeProperty.IsLeftGable))
                    {
                        // (-)
                        return 1;
                    }
                    else if (e.EntityTypeResults.IsPropertySet(EntityTypeProperty.IsRightGable))
                    {
                        // (|)
                        return 2;
                    }
                    else
                    {
                        // none
                        return 0;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Number of plies of the truss
        /// </summary>
        internal int Ply => tlPersist.Truss?.Plies ?? 0;


        /// <summary>
        /// Height (top of bottom chord to top of top chord)?
        /// </summary>
        internal float Height
        {
            get
            {
                float min = float.PositiveInfinity, max = float.NegativeInfinity;
                bool foundBottomChord = false;

                var mbrs = tlPersist.Truss?.Pieces.Members.AllPieces();
                if (mbrs != null)
                {
                    foreach (var m in mbrs)
                    {
                        foreach (var pt in m.Polygon)
                        {
                            if (pt.Y > max)
                            {
                                max = pt.Y;
                            }
                            // Only bottom chord points lower the minimum, while every member
                            // raises the maximum, so this measures from the lowest bottom chord
                            // point to the highest point of any member.
                            if (m.EntityMemberType == EntityTypeMember.BottomChord && pt.Y < min)
                            {
                                min = pt.Y;
                                foundBottomChord = true;
                            }
                        }
                    }
                }
                // With no bottom chord member found this falls back to the full vertical extent of
                // all members.
                return !foundBottomChord ? OverallHeight : Math.Abs(max - min);
            }
        }

        /// <summary>
        /// The overall height of the truss, from the bottom point of the lowest member to the top point of the top chord
        /// </summary>
        internal float OverallHeight
        {
            get
            {
                float min = float.PositiveInfinity, max = float.NegativeInfinity;
                var mbrs = tlPersist.Truss?.Pieces.Members.AllPieces();
                if (mbrs != null)
                {
                    foreach (var m in mbrs)
                    {
                        foreach (var pt in m.Polygon)
                        {
                            if (pt.Y < min)
                            {
                                min = pt.Y;
                            }
                            if (pt.Y > max)
                            {
                                max = pt.Y;
                            }
                        }
                    }
                }
                // With no members min and max stay at infinity and the difference is not a finite
                // number.
                float height = Math.Abs(max - min);
                return height;
            }
        }

        /// <summary>
        /// Top chord pitch one end
        /// </summary>
        internal float LeftTopChordSlope
        {
            get
            {
                double result = tlPersist.Truss?.Pieces.LeftTopPitch ?? 0;
                return ConvertToRadians(result);
            }
        }

        /// <summary>
        /// Bottom chord pitch at the left end
        /// </summary>
        internal float LeftBottomChordSlope
        {
            get
            {
                var result = tlPersist.Truss?.Pieces.LeftBottomPitch ?? 0;
                return ConvertToRadians(result);
            }
        }

        /// <summary>
        /// The stored pitch is taken to be in degrees and returned as radians.
        /// </summary>
        private static float ConvertToRadians(double pitchAngle)
        {
            return (float)UnitsAPI.Convert(pitchAngle, AngleMeasurementUnit.Degrees, AngleMeasurementUnit.Radians);
        }

        /// <summary>
        /// Height distance from top of bottom chord to the WP at the left end
        /// </summary>
        internal float LeftHeelHeight => tlPersist.Truss?.LeftEnd.HeelHeight ?? 0;
        /// <summary>
        /// Height distance from top of bottom chord to the WP at the right end
        /// </summary>
        internal float RightHeelHeight => tlPersist.Truss?.RightEnd.HeelHeight ?? 0;

        /// <summary>
        /// None = 0, Notch = 1 or 1.5 = (|.|), Bevel = 2 = (//), Step = 3 = (\), Other = 4 = (*)
        /// </summary>
        internal BevelType LeftEndCut
        {
            get
            {
                BevelType result = BevelType.None;
                var tcLeft = tlPersist.Truss?.Pieces.Members.FirstMember;
                if (tcLeft != null && tcLeft.Bevels != null)
                {
                    // Each bevel overwrites the result, so the last bevel's type wins; only when
                    // it is Other, or there are none, does the bevel count choose the value.
                    result = BevelType.Other;
                    int cnt = 0;
                    foreach (var b in tcLeft.Bevels)
                    {
                        result = b.BevelType;
                        cnt++;
                    }
                    if (result == BevelType.Other)
                    {
                        // Zero bevels give None, one gives Level, more give Plumb.
                        if (cnt == 0)
                        {
                            result = BevelType.None;
                        }
                        else if (cnt == 1)
                        {
                            result = BevelType.Level;
                        }
                        else
                        {
                            result = BevelType.Plumb;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// None = 0, Notch = 1 or 1.5 = (|.|), Bevel = 2 = (//), Step = 3 = (\), Other = 4 = (*)
        /// </summary>
        internal BevelType RightEndCut
        {
            get
            {
                BevelType result = BevelType.None;
                // Uses the last member of the member list as the right end piece.
                var tcRight = tlPersist.Truss?.Pieces.Members.LastMember;
                if (tcRight != null && tcRight.Bevels != null)
                {
                    result = BevelType.Other;
                    int cnt = 0;
                    foreach (var b in tcRight.Bevels)
                    {
                        result = b.BevelType;
                        cnt++;
                    }
                    if (result == BevelType.Other)
                    {
                        if (cnt == 0)
                        {
                            result = BevelType.None;
                        }
                        else if (cnt == 1)
                        {
                            result = BevelType.Level;
                        }
                        else
                        {
                            result = BevelType.Plumb;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Truss Library Name this import truss is imported into
        /// </summary>
        internal string TrussLibraryName => trussLibraryName;

        /// <summary>
        /// LastEdit info
        /// </summary>
        internal DateTime LastEdit => tlPersist.LastEdit;
        internal string LastUserEdited => tlPersist.LastUserEdited;

        #endregion

        /// <summary>
        /// Constructor that takes a Truss Object
        /// </summary>
        /// <param name="trussObj">the Truss Object to extract from</param>
        /// <param name="trussStream">the bytes of the truss object</param>
        /// <param name="label">the name of the truss object and/or entity</param>
        /// <param name="trussLibraryName">the truss library the truss is imported into</param>
        public TrussObjectPropertyExtractor(TLPersist trussObj, byte[] trussStream, string label, string trussLibraryName)
        {
            // Null stream or label is rejected here so later property reads can use them without
            // checks; trussLibraryName may be null.
            if (trussObj == null)
            {
                throw new ArgumentException("Truss Object cannot be null", "trussObj");
            }
            if (trussStream == null)
            {
                throw new ArgumentException("Truss Bytes cannot be null", "trussStream");
            }
            if (label == null)
            {
                throw new ArgumentException("Truss Label cannot be null", "label");
            }

            this.tlPersist = trussObj;
            this.trussStream = trussStream;
            this.label = label;
            this.trussLibraryName = trussLibraryName;
        }

        #region Methods
        public TrussMetaData ExtractMetaData()
        {
            return new TrussMetaData(this);
        }

        /// <summary>
        /// Returns the Material for the given member type.
        /// </summary>
        private string GetMaterial(EntityTypeMember mbrType)
        {
            var members = tlPersist.Truss?.Pieces.Members.AllPieces();
            if (members != null)
            {
                foreach (var m in members)
                {
                    // Returns the first matching member's material; when no member of that type
                    // exists the result is empty.
                    if (m.EntityMemberType == mbrType)
                    {
                        return m.Material.Name;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Given a truss calculate the polygon representing the profile view
        /// of a truss.  This will be used to match a fuzzy search for trusses.
        /// </summary>
        /// <param name="truss">truss to provide the profile</param>
        /// <param name="tcPoints">list to populate with the polygon representing the top chord of the truss</param>
        /// <param name="bcPoints">list to populate with the polygon representing the bottom chord of the truss</param>
        private static void DetermineProfilePoints(ITruss truss, out List<Point2D> tcPoints, out List<Point2D> bcPoints)
        {
            tcPoints = new List<Point2D>();
            bcPoints = new List<Point2D>();
            // Flat roof trusses skip member geometry and use a rectangle of span by overall
            // height, with the bottom chord at Y = 0.
            if (truss.Defaults.TrussApplicationType == Defaults.TrussApplicationType.FlatRoof)
            {
                TrussHelper.ITrussHelper trussHelper = TrussHelper.TrussHelperFactory.CreateTrussHelper(truss);
                var span = truss.Span;
                var height = trussHelper.GetOverallTrussHeight(truss);
                bcPoints.Add(new Point2D(0.0f, 0.0f));
                bcPoints.Add(new Point2D(span, 0.0f));
                tcPoints.Add(new Point2D(0.0f, height));
                tcPoints.Add(new Point2D(span, height));

                return;
            }
            // The global comparison tolerance is widened for the geometry work below and restored
            // in finally, so callers see the previous value even when an exception is thrown.
            double prevTol = Tolerance.ComparisonTolerance;
            try
            {
                Tolerance.SetTolerance(Constants.Length.OneThirtySecondsOfAnInch);

                List<LineSeg2D> tcSegs = new List<LineSeg2D>();
                List<LineSeg2D> bcSegs = new List<LineSeg2D>();
                foreach (var member in truss.Pieces.Members.AllPieces())
                {
                    if (member == null)
                        continue;
                    switch (member.EntityMemberType)
                    {
                        case EntityTypeMember.None:
                            break;
                        case EntityTypeMember.Web:
                            continue;
                        case EntityTypeMember.TopChord:
                        case EntityTypeMember.Flat:
                        case EntityTypeMember.Gable:
                            var sortedSeg = GetTopChordProfileSeg(member);
                            tcSegs.Add(sortedSeg);
                            continue;
                        case EntityTypeMember.BottomChord:
                        case EntityTypeMember.Overhang:
                            foreach (var profSeg in GetBottomChordProfileSeg(member))
                            {
                                bcSegs.Add(profSeg);
                            }
                            continue;
                        default:
                            continue;

                    }
                }

                SortProfileSegments(tcSegs);
                SortProfileSegments(bcSegs);
                LineSeg2D firstBtmSeg = null;
                LineSeg2D lastBtmSeg = null;
                // A heel below 1/16 inch counts as no heel; on that side the first or last top
                // chord segment may be extended down to meet the outer bottom chord segment.
                if (bcSegs.Count > 0)
                {
                    // Relies on bcSegs being sorted first, so index 0 is the leftmost bottom
                    // segment and the last index the rightmost.
                    if (truss.LeftEnd.HeelHeight < Constants.Length.OneSixteenthOfAnInch)
                    {
                        firstBtmSeg = bcSegs[0];
                    }
                    if (truss.RightEnd.HeelHeight < Constants.Length.OneSixteenthOfAnInch)
                    {
                        lastBtmSeg = bcSegs[bcSegs.Count - 1];
                    }
                }
                tcPoints = GetTopChordPoints(tcSegs, firstBtmSeg, lastBtmSeg);
                bcPoints = GetBottomChordPoints(bcSegs);

                //Clean up any points that serve no purpose. (Duplicated Points, Inline Points).
                if (tcPoints.Count > 2)
                {
                    var polygon = new Polygon2D(tcPoints);
                    Polygon2DUtils.RemoveDuplicatePoints(polygon);
                    Polygon2DUtils.RemoveInlinePoints(polygon);
                    // The simplified polygon replaces the list only when points were removed.
                    if (polygon.Count != tcPoints.Count)
                    {
                        tcPoints = polygon;
                    }
                }

                if (bcPoints.Count > 2)
                {
                    var polygon = new Polygon2D(bcPoints);
                    Polygon2DUtils.RemoveDuplicatePoints(polygon);
                    Polygon2DUtils.RemoveInlinePoints(polygon);
                    if (polygon.Count != bcPoints.Count)
                    {
                        bcPoints = polygon;
                    }
                }

            }
            finally
            {
                Tolerance.SetTolerance(prevTol);
            }
        }

        private static void SortProfileSegments(List<LineSeg2D> segs)
        {
            segs.Sort((a, b) =>
            {
                if (a == b)
                {
                    return 0;
                }
                int val;
                val = a.Start.X.CompareTo(b.Start.X);
                if (val != 0) { return val; }
                // Starts at equal X are ordered by descending Y, so the higher segment comes
                // first; for example starts (0, 5) and (0, 2) sort as (0, 5) then (0, 2).
                val = a.Start.Y.CompareTo(b.Start.Y) * -1;
                if (val != 0) { return val; }
                return 0;
            });
        }

        /// <summary>
        /// Reorders the segments into a sorted list of points defining the top chord
        /// from left to right.
        /// If a side of the truss has a heel and is not deep seated we extend that side up to intersect the bottom chord.
        /// </summary>
        /// <param name="firstBtmSeg">The bottom segment that is the left side of the bottom chord if there is heel.  Null if not applicable.</param>
        /// <param name="lastBtmSeg">The bottom segment that is the right side of the bottom chord if there is heel.  Null if not applicable.</param>
        private static List<Point2D> GetTopChordPoints(List<LineSeg2D> topSegs, LineSeg2D firstBtmSeg, LineSeg2D lastBtmSeg)
        {
            var result = new List<Point2D>();
            for (int idx = 0; idx < topSegs.Count; idx++)
            {
                var currSeg = topSegs[idx];
                var currLine = new Line2D(currSeg[0], currSeg[1]);
                var nextSeg = idx + 1 < topSegs.Count ? topSegs[idx + 1] : null;

                // currLine is built from the unextended segment, so a one-segment chord can be
                // extended at both ends from the same line.
                if (idx == 0 && firstBtmSeg != null)
                {
                    var firstBtmLine = new Line2D(firstBtmSeg[0], firstBtmSeg[1]);
                    Point2D intersection = default(Point2D);
                    if (LinearEntity2DUtils.IntersectWith(currLine, firstBtmLine, out intersection))
                    {
                        var extendSeg = new LineSeg2D(intersection, currSeg.End);
                        // The extension is kept only when the intersection lies beyond the segment
                        // and the longer segment points the same way; this stops an intersection
                        // behind the segment from reversing or shortening it.
                        if (!LineSeg2DUtils.IsOn(currSeg, intersection) && Vector2DUtils.AreEqual(Vector2DUtils.Normal(currSeg.Direction()), Vector2DUtils.Normal(extendSeg.Direction())))
                        {
                            currSeg = extendSeg;
                        }
                    }
                }
                if (idx == (topSegs.Count - 1) && lastBtmSeg != null)
                {
                    var lastBtmLine = new Line2D(lastBtmSeg[0], lastBtmSeg[1]);
                    Point2D intersection = default(Point2D);
                    if (LinearEntity2DUtils.IntersectWith(currLine, lastBtmLine, out intersection))
                    {
                        var extendSeg = new LineSeg2D(currSeg.Start, intersection);
                        if (!LineSeg2DUtils.IsOn(currSeg, intersection) && Vector2DUtils.AreEqual(Vector2DUtils.Normal(currSeg.Direction()), Vector2DUtils.Normal(extendSeg.Direction())))
                        {
                            currSeg = extendSeg;
                        }
                    }
                }

                AddProfilePoints(result, currSeg);
            }
            return result;
        }

        private static List<Point2D> GetBottomChordPoints(List<LineSeg2D> btmSegs)
        {
            var result = new List<Point2D>();
            foreach (var seg in btmSegs)
            {
                AddProfilePoints(result, seg);
            }
            return result;
        }

        /// <summary>
        /// Consecutive segments that share an end point add that point once, so the profile is a
        /// continuous polyline without repeated joints.
        /// </summary>
        private static void AddProfilePoints(List<Point2D> points, LineSeg2D profileSeg)
        {
            if (points.Count == 0)
            {
                points.Add(profileSeg.Start);
            }
            else
            {
                // SamePoints decides when two points count as one; for example, segments
                // (0,0)-(5,3) and (5,3)-(10,0) give three points.
                if (!TrussMetaDataAdapter.SamePoints(points[points.Count - 1], profileSeg.Start))
                {
                    points.Add(profileSeg.Start);
                }
            }
            if (!TrussMetaDataAdapter.SamePoints(points[points.Count - 1], profileSeg.End))
            {
                points.Add(profileSeg.End);
            }
        }

        /// <summary>
        /// Find and return the points of the member necessary be the line segment
        /// comprising the profile view of the input truss member.
        /// NOTE: assuming that an x-coordinate greater than 0 (of type float) is right
        /// of the input location when inspecting the order of the point list in the input
        /// polygon.
        /// </summary>
        private static LineSeg2D GetTopChordProfileSeg(ITrussMember mbr)
        {
            var verticeList = mbr.Polygon;
            // The first and last vertices show whether the polygon runs left to right; this
            // decides which of the two points around PointsOnEnd0 is the left end.
            var firstSeg = new LineSeg2D(verticeList[0], verticeList[verticeList.Count - 1]);
            Point2D left, right;

            if (firstSeg[0].X < firstSeg[1].X)
            {
                // not reversed in the list
                int pointsOnEnd0 = mbr.PointsOnEnd0;
                // PointsOnEnd0 must be at least 1 and less than the vertex count, or these indexes
                // fall outside the polygon.
                left = verticeList[pointsOnEnd0 - 1];
                right = verticeList[pointsOnEnd0];
            }
            else
            {
                // reversed in the list
                int pointsOnEnd0 = mbr.PointsOnEnd0;
                left = verticeList[pointsOnEnd0];
                right = verticeList[pointsOnEnd0 - 1];
            }
            var result = new LineSeg2D(left, right);
            return result;
        }

        /// <summary>
        /// Multiple points can represent the bottom chord, this will provide a list of
        /// line segments for each pair of points.
        /// </summary>
        /// <returns>A list of Line segments for the bottom chord.</returns>
        private static LineSeg2D[] GetBottomChordProfileSeg(ITrussMember mbr)
        {
            var verts = mbr.Polygon;

            // verts[0] and the last vertex seed the two ends; each loop only moves an end outward
            // along the same horizontal level, so the result spans the full flat run of the
            // member.
            Point2D btmPt = verts[0];
            Point2D endPt = verts[verts.Count - 1];
            // The 1/32 inch tolerance absorbs float noise in the member polygon, so points that
            // differ only by rounding are not taken as a lower or higher bottom line.
            var tol = Constants.Length.OneThirtySecondsOfAnInch;
            int x = 1;  //[0] - either.
            // Vertices before PointsOnEnd0 belong to end 0 of the member; this walk finds the
            // leftmost point level with the starting bottom point.
            for (; x < mbr.PointsOnEnd0; x++)
            {
                Point2D pt = verts[x];

                if (pt.X < (btmPt.X - tol) && Math.Abs(pt.Y - btmPt.Y) <= tol)
                {
                    btmPt = pt;
                }
            }

            // Walks end 1 backwards, skipping the last vertex that already seeded endPt, to find
            // the rightmost point level with it.
            for (x = verts.Count - 2; x >= mbr.PointsOnEnd0; x--)
            {
                Point2D pt = verts[x];

                if (pt.X > (endPt.X + tol) && Math.Abs(pt.Y - endPt.Y) <= tol)
                {
                    endPt = pt;
                }
            }
            // A middle point is a third vertex level with the bottom line that lies strictly
            // between the ends; when found, the bottom chord is split into two segments at it so
            // the profile keeps that vertex.
            var foundMiddle = false;
            Point2D midPt = default(Point2D);
            for (x = 0; x < mbr.PointsOnEnd0; x++)
            {
                var pt = verts[x];

                if (pt.X > btmPt.X + tol && Math.Abs(pt.Y - btmPt.Y) <= tol)
                {
                    midPt = pt;
                    foundMiddle = true;
                    break;
                }
            }
            // Only when end 0 gives no middle point is end 1 searched, so at most one split point
            // is ever used.
            if (!foundMiddle)
            {
                for (x = mbr.PointsOnEnd0; x < verts.Count; x++)
                {
                    var pt = verts[x];

                    if (pt.X < endPt.X - tol && Math.Abs(pt.Y - endPt.Y) <= tol)
                    {
                        midPt = pt;
                        foundMiddle = true;
                        break;
                    }
                }
            }
            if (foundMiddle)
            {
                var bottomSeg1 = new LineSeg2D(btmPt, midPt);
                var bottomSeg2 = new LineSeg2D(midPt, endPt);
                return new LineSeg2D[] { bottomSeg1, bottomSeg2 };
            }
            else
            {
                // With no middle point the member adds a single segment from btmPt to endPt.
                return new LineSeg2D[] { new LineSeg2D(btmPt, endPt) };
            }
        }
        #endregion

    }
}
