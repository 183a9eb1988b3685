/*
 * Describes a butterfly cut on a piece by its location, angle, remaining depth, width, member end
 * and face, with an Id and a MatchingId. Clone copies it through the copy constructor.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [global::System.Serializable]
    public class OutputButterflyCut : IOutputButterflyCut
    {
        #region Constructor(s)

        public OutputButterflyCut()
        { }

        /// <summary>
        /// Copies every property; a new property must be added here or clones will lose it.
        /// </summary>
        public OutputButterflyCut(OutputButterflyCut butterflyCut)
        {
            Location = butterflyCut.Location;
            Angle = butterflyCut.Angle;
            DepthRemaining = butterflyCut.DepthRemaining;
            Width = butterflyCut.Width;
            Id = butterflyCut.Id;
            MatchingId = butterflyCut.MatchingId;
            MemberEnd = butterflyCut.MemberEnd;
            Face = butterflyCut.Face;
        }

        #endregion

        #region IOutputTransferCut Properties

        public double Location { get; set; }
        public double Angle { get; set; }
        public double DepthRemaining { get; set; }
        public double Width { get; set; }
        public long Id { get; set; }
        public int MatchingId { get; set; }
        public int MemberEnd { get; set; }
        public PieceFace Face { get; set; }
        #endregion

        #region IOutputTransferFeature Methods

        /// <summary>
        /// Returns a separate copy typed as a piece feature.
        /// </summary>
        public IOutputPieceFeature Clone()
        {
            return new OutputButterflyCut(this);
        }

        #endregion

    }
}
