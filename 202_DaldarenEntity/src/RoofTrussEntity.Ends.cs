using System.Collections;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties;

// The roof truss's chord end cuts and mitres that its files call and no file holds: written from the
// roof truss's chord end and mitre line code (this part), with only the members called.
namespace Daldaren.Entity
{
    /// <summary>
    /// A bevel cut of a truss chord as the truss design takes it: its key, its line in the truss's
    /// member-local frame, the chord segment it cuts, and the chord end it is at.
    /// </summary>
    public class MitreLine
    {
        public MitreLine(string key, LineEq line, LormeNix.Geometry.LineSeg2D chordSegment, LormeNix.ModeledTruss.ChordEnd chordEnd)
        {
            Key = key;
            Line = line;
            ChordSegment = chordSegment;
            ChordEnd = chordEnd;
        }

        public string Key { get; }

        public LineEq Line { get; }

        public LormeNix.Geometry.LineSeg2D ChordSegment { get; }

        public LormeNix.ModeledTruss.ChordEnd ChordEnd { get; }
    }

    public partial class RoofTrussEntity
    {
        /// <summary>
        /// Adds the end's bevel under the key, as the extension bevels are added: only an end with a
        /// line that is not square to the truss.
        /// </summary>
        private void TryToAddMitreLine(TrussEnd end, string key, ArrayList mitres, LormeNix.Geometry.LineSeg2D chordSegment, LormeNix.ModeledTruss.ChordEnd chordEnd)
        {
            if (end != null && end.IsValidEquation && !end.GetLineEq().IsPerpendicular(new LineEq(tLineA)))
            {
                mitres.Add(new MitreLine(key, new LineEq(end.MitreEq(this)), chordSegment, chordEnd));
            }
        }

        /// <summary>
        /// Whether the two ends cut alike.
        /// </summary>
        private bool EquivalentEnds(TrussEnd first, TrussEnd second)
        {
            return first.IdenticalEnd(second, this);
        }

        /// <summary>
        /// Records why the truss could not be built (the text of the id) and gives false.
        /// </summary>
        private static bool BTERROR_RETURNF(Strings.ID reason)
        {
            MostRecentTrussBuildInformation.AddBuildFailureFlag(TrussBuildFailure.Undefined, Strings.Text(reason));
            return false;
        }

        /// <summary>
        /// Works out where an end's cut meets the truss's lines: its top line on the first reference
        /// line (tLineA), its bottom line (the second end's where the chords meet there) on the second
        /// (tLineB), and the cut's point on the centre line (the third), to which the chord's end point
        /// moves. False, with the end unchanged, when a line misses.
        /// </summary>
        private bool SetEnd(out TrussEnd trussEnd, TrussEnd end, bool isMultiChord, TrussEnd secondEnd, LineEqArray refLines,
            TrussProperties.TrussEndCut endType, FPoint otherChordPoint, ref FPoint chordPoint,
            ref FPoint topLocation, ref FPoint bottomLocation, ref FPoint refLocation, LineEq topLine, LineEq bottomLine)
        {
            trussEnd = new TrussEnd(end);
            if (refLines.Count < 3)
            {
                return false;
            }
            FPoint top;
            FPoint bottom;
            FPoint centre;
            if (!topLine.Intersect(refLines[0], out top) || !bottomLine.Intersect(refLines[1], out bottom))
            {
                return false;
            }
            LineEq centreCut = isMultiChord ? new LineEq(top, bottom) : topLine;
            if (!centreCut.Intersect(refLines[2], out centre))
            {
                return false;
            }
            if (endType == TrussProperties.TrussEndCut.DoubleBevel)
            {
                // A double bevel is cut from both faces to the centre line: its outer points are
                // where the end's line, mirrored across the centre line, meets each face.
                LineEq mirrored = new LineEq(refLines[2].GetMirrorPoint(top), centre);
                FPoint mirroredBottom;
                if (!mirrored.Intersect(refLines[1], out mirroredBottom))
                {
                    return false;
                }
                bottom = mirroredBottom;
            }
            topLocation = top;
            bottomLocation = bottom;
            refLocation = centre;
            chordPoint = centre;
            return true;
        }
    }
}
