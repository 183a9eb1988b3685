/*
 * Describes a girder: section sizes, angle, ply count, wood group and strength values, chord type,
 * a list of MemberPoly and a truss name. Every value is optional and null until set; the class
 * neither computes nor checks anything.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class Girder 
    {
        public float? Thick { get; set; }

        public float? Depth { get; set; }

        public float? Angle { get; set; }

        public int? Plies { get; set; }

        public int? WoodGroup { get; set; }

        public float? Fv { get; set; }

        public float? Fcp { get; set; }

        public bool? PitchBreak { get; set; }

        public ChordType? ChordType { get; set; }

        public bool? Infill { get; set; }

        /// <summary>
        /// The list is kept by reference, so later changes through the caller's list appear here;
        /// it stays null unless assigned.
        /// </summary>
        public List<MemberPoly> MemberPolyArray { get; set; }

        public string TrussName { get; set; }

        public float? EffBrgLength { get; set; }

        public Girder()
        {
        }

        /// <summary>
        /// Stores all thirteen arguments as given; a null memberPolyArray is not replaced with an
        /// empty list.
        /// </summary>
        public Girder(float? thick, float? depth, float? angle, int? plies, int? woodGroup, float? fv, float? fcp, bool? pitchBreak, ChordType? chordType, bool? infill, List<MemberPoly> memberPolyArray, string trussName, float? effBrgLength)
        {
            Thick = thick;
            Depth = depth;
            Angle = angle;
            Plies = plies;
            WoodGroup = woodGroup;
            Fv = fv;
            Fcp = fcp;
            PitchBreak = pitchBreak;
            ChordType = chordType;
            Infill = infill;
            MemberPolyArray = memberPolyArray;
            TrussName = trussName;
            EffBrgLength = effBrgLength;
        }
    }
}
