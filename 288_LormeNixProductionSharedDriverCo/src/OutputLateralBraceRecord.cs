/*
 * Holds a lateral brace as an id, a matching id and a list of 2D points, and makes copies of
 * itself through Clone, which returns the copy as an IOutputAssemblyFeature.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System;
using System.Collections.Generic;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputLateralBraceRecord : IOutputLateralBraceRecord
    {
	    public OutputLateralBraceRecord()
		{
		}

		public OutputLateralBraceRecord(IOutputLateralBraceRecord copyRecord)
		{
			Id = copyRecord.Id;
			MatchingId = copyRecord.MatchingId;
			// A null point list stays null; otherwise the copy gets its own list object holding
			// the same elements, so adding or removing points on one record leaves the other's
			// list unchanged.
			Points = copyRecord.Points == null ? null : new List<Point2>(copyRecord.Points);
		}

		public long Id { get; set; }
        public int MatchingId { get; set; }

        public List<Point2> Points { get; set; }

        public IOutputAssemblyFeature Clone()
        {
	        return new OutputLateralBraceRecord(this);
        }
    }
}
