using System;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    /// <summary>
    /// Encapsulates information about a partial cut of the cross-section
    /// of the size of a piece.
    /// </summary>
    [Serializable]
    public class OutputMemberPartialCut : OutputCompoundCut, IOutputMemberPartialCut
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public OutputMemberPartialCut() { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="face">Face to be partially cut.</param>
        /// <param name="miter">Applicable miter.</param>
        /// <param name="bevel">Applicable bevel.</param>
        public OutputMemberPartialCut(PieceFace face, IOutputCutDetails miter, IOutputCutDetails bevel)
            : base(face, miter, bevel) { }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public OutputMemberPartialCut(OutputMemberPartialCut partialCut)
            : base(partialCut)
        {
            // DepthRemaining is declared only in this class, so the base copy constructor cannot
            // copy it. Without this line the copy would keep the default depth of 0.
            DepthRemaining = partialCut.DepthRemaining;
        }

        #region Properties

        /// <summary>
        /// The depth of the cross-section not cut.
        /// </summary>
        public double DepthRemaining { get; set; }

        #endregion

        /// <summary>
        /// Copy of <see cref="OutputMemberPartialCut"/>
        /// </summary>
        public IOutputPieceFeature Clone()
        {
            // Uses the copy constructor so DepthRemaining carries over. The runtime type stays
            // OutputMemberPartialCut, so callers can cast the result back.
            return new OutputMemberPartialCut(this);
        }

    }
}
