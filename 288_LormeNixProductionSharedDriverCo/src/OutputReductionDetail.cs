/*
 * Holds one reduction detail: a location and a rotation on each of three axes, the record id and
 * label of an intersecting member, and a list of reduction profiles. The copy constructor copies
 * the numbers and strings directly, and Clone returns the copy as IOutputReductionDetail.
 */
using System;
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputReductionDetail : IOutputReductionDetail
    {
        public OutputReductionDetail(){}
        public OutputReductionDetail(OutputReductionDetail outputReductionDetail)
        {
            this.XLocation = outputReductionDetail.XLocation;
            this.YLocation = outputReductionDetail.YLocation;
            this.ZLocation = outputReductionDetail.ZLocation;
            this.XRotation = outputReductionDetail.XRotation;
            this.YRotation = outputReductionDetail.YRotation;
            this.ZRotation = outputReductionDetail.ZRotation;
            this.IntersectingMemberRecordId = outputReductionDetail.IntersectingMemberRecordId;
            this.IntersectingMemberLabel = outputReductionDetail.IntersectingMemberLabel;
            // A profile list is copied only when it is non-null, into a new List that holds the
            // same profile objects. A null source list leaves ReductionProfiles at its default of
            // null.
            if (outputReductionDetail.ReductionProfiles != null)
                this.ReductionProfiles = new List<IOutputReductionProfile>(outputReductionDetail.ReductionProfiles);
        }

        public double XLocation { get; set; }
        public double YLocation { get; set; }
        public double ZLocation { get; set; }
        public double XRotation { get; set; }
        public double YRotation { get; set; }
        public double ZRotation { get; set; }
        public long IntersectingMemberRecordId { get; set; }
        public string IntersectingMemberLabel { get; set; }
        public List<IOutputReductionProfile> ReductionProfiles { get; set; }
        public IOutputReductionDetail Clone()
        {
            return new OutputReductionDetail(this);
        }
    }
}
