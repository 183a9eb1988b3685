/*
 * Describes a birdsmouth on a piece by its location, angle, depth, remaining depth, length, member
 * end and face, together with an Id and a MatchingId. Clone copies it through the copy
 * constructor.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [global::System.Serializable]
    public class OutputBirdsmouth : IOutputBirdsmouth
    {
        #region Constructor(s)

        public OutputBirdsmouth()
        { }

        /// <summary>
        /// Copies every property one by one; a new property must be added here or clones will lose
        /// it.
        /// </summary>
        public OutputBirdsmouth(OutputBirdsmouth outputBirdsmouth)
        {
            Location = outputBirdsmouth.Location;
            Angle = outputBirdsmouth.Angle;
            DepthRemaining = outputBirdsmouth.DepthRemaining;
            Id = outputBirdsmouth.Id;
            MatchingId = outputBirdsmouth.MatchingId;
            MemberEnd = outputBirdsmouth.MemberEnd;
            Face = outputBirdsmouth.Face;
            Depth = outputBirdsmouth.Depth;
            Length = outputBirdsmouth.Length;
        }

        #endregion

        #region IOutputBirdsmouth Properties

        public double Location { get; set; }
        public double Angle { get; set; }
        public double DepthRemaining { get; set; }
        public long Id { get; set; }
        public int MatchingId { get; set; }
        public int MemberEnd { get; set; }
        public PieceFace Face { get; set; }
        public double Depth { get; set; }
        public double Length { get; set; }
        #endregion

        #region IOutputTransferFeature Methods

        /// <summary>
        /// Returned as IOutputPieceFeature, so callers get a feature of the same concrete type.
        /// </summary>
        public IOutputPieceFeature Clone()
        {
            return new OutputBirdsmouth(this);
        }

        #endregion
    }
}
