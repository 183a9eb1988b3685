/*
 * Holds one jig rake as a start point, an end point and a dimension, with ids, as a serializable
 * assembly feature that can be cloned.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputJigRakeRecord : IOutputJigRakeRecord
    {
        public OutputJigRakeRecord()
        {
        }

        public OutputJigRakeRecord(OutputJigRakeRecord jigRakeRecord)
        {
            // Both end points are rebuilt as new Point2 objects when present, so the copy and the
            // source share no point. A null point stays null.
            StartPoint = jigRakeRecord.StartPoint == null ? null : new Point2(jigRakeRecord.StartPoint);
            EndPoint = jigRakeRecord.EndPoint == null ? null : new Point2(jigRakeRecord.EndPoint);
            Dimension = jigRakeRecord.Dimension;
            Id = jigRakeRecord.Id;
            MatchingId = jigRakeRecord.MatchingId;
        }

        public Point2 StartPoint { get; set; }

        public Point2 EndPoint { get; set; }

        public double Dimension { get; set; }

        public long Id { get; set; }

        public int MatchingId { get; set; }

        public IOutputAssemblyFeature Clone()
        {
            return new OutputJigRakeRecord(this);
        }
    }
}
