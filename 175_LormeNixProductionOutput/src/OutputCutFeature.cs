using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;

namespace LormeNix.Production.Output
{
    /// <summary>
    /// Contains all of the information about a cut that will be output to xml or csv.
    /// </summary>
    public class OutputCutFeature : IOutputCut
    {
        /// <summary>
        /// Copies only the IOutputCut members listed. MatchingId, MemberEnd and CutNumber start at
        /// 0 and must be set separately.
        /// </summary>
        public OutputCutFeature(IOutputCut cut)
        {
            this.Id = cut.Id;
            this.Face = cut.Face;
            this.Miter = cut.Miter;
            this.MiterOffset = cut.MiterOffset;
            this.MiterLength = cut.MiterLength;
            this.Bevel = cut.Bevel;
            this.BevelOffset = cut.BevelOffset;
            this.BevelLength = cut.BevelLength;
            this.Offset = cut.Offset;
        }

        /// <summary>
        /// Identifier used to read this class from a database.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// The side or end of the commponent that the cut is being made.
        /// </summary>
        public PieceFace Face { get; set; }

        /// <summary>
        /// The setback distance of the miter cut.  Calculated by tan(miterangle) * bevelOffset.
        /// This is always a positive distance relative to the face.
        /// </summary>
        public double MiterOffset { get; set; }

        /// <summary>
        /// The miter angle of this cut in degrees.  This represents the angle of the miter cut 
        /// when viewed from the face of the component. For the most part it will be zero.  When
        /// the component is net squared this represents the angle on the short side.
        /// </summary>
        public double Miter { get; set; }

        /// <summary>
        /// The bevel angle of this cut in degrees.  This represents the angle of the miter cut 
        /// when viewed from the face of the component. For the most part it will be zero.  When
        /// the component is net squared this represents the angle on the long side.
        /// </summary>
        public double Bevel { get; set; }

        /// <summary>
        /// The id of the matching cut that was found earlier.  
        /// </summary>
        public int MatchingId { get; set; }

        /// <summary>
        /// This is the end of the component where this cut happens.  Start of member = 1, end of member = 2.
        /// </summary>
        public int MemberEnd { get; set; }

        /// <summary>
        /// This is the cut number, or order of which multiple cuts come off the same end.
        /// </summary>
        public int CutNumber { get; set; }

        /// <summary>
        /// The setback distance of the bevel cut.  This value is always positive and calculated by tan(bevelAngle) * componentThickness / 2.  
        /// Positive values are always along the longest edge of the component (top and bottom)
        /// If the component is square cut, this value will be zero.
        /// </summary>
        public double BevelOffset { get; set; }

        /// <summary>
        /// Miter panel length when layout units are inches sent as inches and to the 1000th. When the
        /// layout units are millimeters, we send them in millimeters to the 100th.
        /// </summary>
        public double MiterLength { get; set; }

        /// <summary>
        /// Bevel panel length when layout units are inches sent as inches and to the 1000th. When the
        /// layout units are millimeters, we send them in millimeters to the 100th.
        /// </summary>
        public double BevelLength { get; set; }

        /// <summary>
        /// Offset value for end compensation that applies to all webs not including double springers

        /// </summary>
        public double Offset { get; set; }

        /// <summary>
        /// Any face other than Top or Bottom counts as a rip bevel, including faces not named here.
        /// </summary>
        public bool IsRipBevel => Face != PieceFace.Top && Face != PieceFace.Bottom;

        /// <summary>
        /// A copy of this cut, so that a member's piece features can be cloned with it.
        /// </summary>
        public IOutputPieceFeature Clone()
        {
            return new OutputCutFeature(this) { MatchingId = MatchingId, MemberEnd = MemberEnd, CutNumber = CutNumber };
        }

        /// <summary>
        /// Requires a Top or Bottom face. A rip-bevel cut therefore returns false from this and
        /// from IsMiterOnly and IsBevelOnly.
        /// </summary>
        public bool IsSquare()
        {
            // Angles are compared to zero within Tolerance.Angle, so tiny residual angles still
            // count as square.
            if ((Face == PieceFace.Top || Face == PieceFace.Bottom) &&
                NumericComparisonHelper.IsZero(Miter, Tolerance.Angle) && NumericComparisonHelper.IsZero(Bevel, Tolerance.Angle))
            {
                return true;
            }
            return false;
        }

        public bool IsMiterOnly()
        {
            // A cut with both miter and bevel non-zero matches none of the three checks.
            if ((Face == PieceFace.Top || Face == PieceFace.Bottom) &&
                NumericComparisonHelper.IsNotZero(Miter, Tolerance.Angle) && NumericComparisonHelper.IsZero(Bevel, Tolerance.Angle))
            {
                return true;
            }
            return false;
        }

        public bool IsBevelOnly()
        {
            if ((Face == PieceFace.Top || Face == PieceFace.Bottom) &&
                NumericComparisonHelper.IsZero(Miter, Tolerance.Angle) && NumericComparisonHelper.IsNotZero(Bevel, Tolerance.Angle))
            {
                return true;
            }
            return false;
        }
    }
}
