/*
 * Holds a reduction on a piece for output: a reduction type, a list of reduction details, the
 * piece face, a member end number and identifiers. Unlike the assembly feature records, its Clone
 * returns the copy as IOutputPieceFeature.
 */
using System;
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputReduction : IOutputReduction
    {
        public OutputReduction()
        {
        }

        public OutputReduction(OutputReduction outputReduction)
        {
            this.ReductionType = outputReduction.ReductionType;
            // A new List is created, but it holds the same IOutputReductionDetail objects, and
            // their own Clone is not called here. The copy and the source therefore share their
            // detail objects. A null list stays null.
            this.ReductionDetails = outputReduction.ReductionDetails == null ? null : new List<IOutputReductionDetail>(outputReduction.ReductionDetails);
            this.Id = outputReduction.Id;
            this.MatchingId = outputReduction.MatchingId;
            this.MemberEnd = outputReduction.MemberEnd;
            this.Face = outputReduction.Face;
        }

        public ReductionType ReductionType { get; set; }
        public List<IOutputReductionDetail> ReductionDetails { get; set; }
        public PieceFace Face { get; set; }
        public long Id { get; set; }
        public int MatchingId { get; set; }
        public int MemberEnd { get; set; }

        public IOutputPieceFeature Clone()
        {
            return new OutputReduction(this);
        }
    }
}
