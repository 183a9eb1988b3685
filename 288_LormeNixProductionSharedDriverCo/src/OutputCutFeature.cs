/*
 * Describes one cut on a piece as a serializable feature record: the face it lies on, miter and
 * bevel values with their offsets and lengths, and integers tying it to a member end and a cut
 * number. Clone routes through the copy constructor and returns the new instance as
 * IOutputPieceFeature. OutputCuttingMember uses that call to duplicate its Features.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputCutFeature : IOutputCut
    {
        public OutputCutFeature()
        {
        }

        /// <summary>
        /// Assigns all twelve properties one by one, and the source must not be null. Any property
        /// added to the class must also be added here, or Clone will silently leave it at its
        /// default.
        /// </summary>
        public OutputCutFeature(OutputCutFeature outputCutFeature)
        {
            Id = outputCutFeature.Id;
            Face = outputCutFeature.Face;
            MiterOffset = outputCutFeature.MiterOffset;
            Miter = outputCutFeature.Miter;
            Bevel = outputCutFeature.Bevel;
            MatchingId = outputCutFeature.MatchingId;
            MemberEnd = outputCutFeature.MemberEnd;
            CutNumber = outputCutFeature.CutNumber;
            BevelOffset = outputCutFeature.BevelOffset;
            MiterLength = outputCutFeature.MiterLength;
            BevelLength = outputCutFeature.BevelLength;
            Offset = outputCutFeature.Offset;
        }

        public long Id { get; set; }

        public PieceFace Face { get; set; }

        public double MiterOffset { get; set; }

        public double Miter { get; set; }

        public double Bevel { get; set; }

        public int MatchingId { get; set; }

        public int MemberEnd { get; set; }

        public int CutNumber { get; set; }

        public double BevelOffset { get; set; }

        public double MiterLength { get; set; }

        public double BevelLength { get; set; }

        public double Offset { get; set; }

        public IOutputPieceFeature Clone()
        {
            return new OutputCutFeature(this);
        }
    }
}
