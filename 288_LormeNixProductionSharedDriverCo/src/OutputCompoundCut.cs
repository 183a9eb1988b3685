/*
 * Joins a miter cut and a bevel cut on one piece face into a compound cut, with a cut number,
 * member end and ids. The computed flags compare each cut's angle with a right angle (PI/2
 * radians) within a small tolerance to decide whether a miter, a bevel or a square cut is present.
 * The copy constructor clones both cut details.
 */
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [global::System.Serializable]
    public class OutputCompoundCut : IOutputCompoundCut
    {
        #region Private Statics Field(s)

        /// <summary>
        /// The value is in radians, to match the angles it is compared with.
        /// </summary>
        private const double _angleTolerance = 0.0017453292519943296D; // 0.1 degrees

        #endregion

        #region Constructor(s)

        public OutputCompoundCut()
        { }

        public OutputCompoundCut(OutputCompoundCut outputCompoundCut)
        {
            CutNumber = outputCompoundCut.CutNumber;
            // Each cut's details are cloned so the copy does not share them; a missing cut stays
            // null.
            MiterCut = outputCompoundCut.MiterCut?.Clone();
            BevelCut = outputCompoundCut.BevelCut?.Clone();
            Id = outputCompoundCut.Id;
            MatchingId = outputCompoundCut.MatchingId;
            MemberEnd = outputCompoundCut.MemberEnd;
            Face = outputCompoundCut.Face;
        }

        /// <summary>
        /// Keeps the given details objects as they are, without cloning; CutNumber, Id, MatchingId
        /// and MemberEnd keep their default of 0.
        /// </summary>
        public OutputCompoundCut(PieceFace face, IOutputCutDetails miter, IOutputCutDetails bevel)
        {
            Face = face;
            MiterCut = miter;
            BevelCut = bevel;
        }

        #endregion

        #region IOutputTransferCompoundCut Properties

        public int CutNumber { get; set; }
        public IOutputCutDetails MiterCut { get; set; }
        public IOutputCutDetails BevelCut { get; set; }
        public long Id { get; set; }
        public int MatchingId { get; set; }
        public int MemberEnd { get; set; }
        public PieceFace Face { get; set; }
        #endregion

        #region IOutputTransferCompoundCut Computed Properties

        /// <summary>
        /// False when MiterCut is null; otherwise checks the angle against PI/2 with
        /// Utilities.IsNotEqual and _angleTolerance. For example, an angle of PI/4 differs from
        /// PI/2 by about 0.785 rad, far beyond the 0.00175 tolerance.
        /// </summary>
        public bool HasMiterCut => MiterCut != null
                                   && Utilities.IsNotEqual(MiterCut.Angle, Math.PI / 2D, _angleTolerance);

        /// <summary>
        /// Applies the same test as HasMiterCut to the bevel angle.
        /// </summary>
        public bool HasBevelCut => BevelCut != null
                                   && Utilities.IsNotEqual(BevelCut.Angle, Math.PI / 2D, _angleTolerance);

        /// <summary>
        /// Needs both cuts present, so a null miter or bevel gives false; when both are null, all
        /// three flags are false.
        /// </summary>
        public bool IsSquareCut => MiterCut != null
                                   && BevelCut != null
                                   && Utilities.IsZero(MiterCut.Angle - Math.PI / 2D, _angleTolerance)
                                   && Utilities.IsZero(BevelCut.Angle - Math.PI / 2D, _angleTolerance);

        #endregion

        #region IOutputTransferCompoundCut Methods

        /// <summary>
        /// Returns a copy whose miter and bevel details are cloned as well.
        /// </summary>
        public IOutputPieceFeature Clone()
        {
            return new OutputCompoundCut(this);
        }

        #endregion
    }
}
