/*
 * Finds the Chord2 in an analog model that holds a given member, and reads geometry from a chord's
 * first member: whether to offset negatively, which bounding line is outer, a line at a chosen
 * location, and whether the chord angle is vertical. These helpers look only at members[0] and
 * return null or false when a chord has no members. Angle90 folds any angle into 0..90 for the
 * vertical test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LormeNix.Analogs;
using LormeNix.Geometry;
using LormeNix.Pieces;
using LormeNix.Parts;
using LormeNix.FabricatedItems;
using LormeNix.Defaults;
using LormeNix.Geometry.Utilities;

namespace LormeNix.Utilities.Analogs
{
    public static class Chord2Utils
    {
        /// <summary>
        /// Scans the chords in order and returns the first one whose member list contains mp, or
        /// null if none does.
        /// </summary>
        public static Chord2 GetChord2(AnalogModel analogModel, Member mp)
        {
            foreach (Chord2 chord in analogModel.Chords)
            {
                List<SolidMember> members = chord.GetMembers();
                if (members != null && members.Count > 0)
                {
                    if (members.Contains(mp))
                    {
                        return chord;
                    }
                }
            }
            return null;
        }
        public static bool UseNegativeOffset(Chord2 chord)
        {
            // Parallel chords always offset negatively; otherwise only a first member labelled
            // "EV1" gives true.
            if (chord.iType == ChordType.Parallel)
            {
                return true;
            }

            List<SolidMember> members = chord.GetMembers();
            if(members != null && members.Count > 0)
            {
                Member mp = (Member)members[0];
                if(mp.InternalLabel.Equals("EV1"))
                {
                    return true;
                }
            }

            return false;
        }
        public static Line GetOuterLine(Chord2 chord)
        {
            List<SolidMember> members = chord.GetMembers();
            if (members != null && members.Count > 0)
            {
                Member mp = (Member)members[0];
                if (mp.InternalLabel.Equals("EV1"))
                {
                    // For "EV1" the line with the smaller C is outer, and a tie gives Bottom; the
                    // "EV2" branch below picks the larger C instead.
                    if (mp.MLine[LineLocn.Bottom].ln.C > mp.MLine[LineLocn.Top].ln.C)
                    {
                        return mp.MLine[LineLocn.Top].ln;
                    }
                    return mp.MLine[LineLocn.Bottom].ln;
                }
                else if (mp.InternalLabel.Equals("EV2"))
                {
                    if (mp.MLine[LineLocn.Bottom].ln.C < mp.MLine[LineLocn.Top].ln.C)
                    {
                        return mp.MLine[LineLocn.Top].ln;
                    }

                    return mp.MLine[LineLocn.Bottom].ln;
                }
                else if (mp.MemberType == MemberType.Chrd_Trn)
                {
                    // Members without an EV label get a result from GetLine: Chrd_Trn uses the
                    // bottom line, all others the top line.
                    return GetLine(chord, LineLocn.Bottom);
                }

                return GetLine(chord, LineLocn.Top);
            }
            return null;
        }
        public static Line GetLine(Chord2 chord, LineLocn lineLoc)
        {
            Line ln = null;
            List<SolidMember> members = chord.GetMembers();
            if (members != null && members.Count > 0)
            {
                // For a memberless chord ln stays null; otherwise a new Line is filled by Copy
                // from the first member's line at lineLoc.
                ln = new Line();
                ln.Copy(((Member)members[0]).MLine[lineLoc].ln);
            }
            return ln;
        }
        public static bool IsChordVertical(Chord2 chord)
        {
            // Vertical means the folded angle is within tolerance of 90, so both 90 and 270 count.
            return Tolerance.IsNearZero(Angle90(chord.fAngle) - 90);
        }
        public static float Angle90(float angle)
        {
            // Negative angles are shifted by 360 once, e.g. -30 becomes 330 and then folds to 30.
            if (angle < 0)
            {
                angle = 360 + angle;
            }

            // Folds by quadrant: 135 becomes 45, 200 becomes 20, 300 becomes 60.
            if (!(angle >= 0 && angle <= 90))
            {
                if (angle > 90 && angle <= 180)
                {
                    angle = 180 - angle;
                }

                if (angle > 180 && angle <= 270)
                {
                    angle -= 180;
                }

                if (angle > 270 && angle <= 360)
                {
                    angle = 360 - angle;
                }
            }

            // Truncates toward zero to two decimals, e.g. 45.678 becomes 45.67.
            angle = (int)(angle * 100) / 100f;
            return angle;
        }
    }
}
