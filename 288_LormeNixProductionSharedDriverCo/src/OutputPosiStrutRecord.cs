/*
 * Holds a strut record for output: 2D points, an angle, a type string, Z positions and
 * identifiers. The copy constructor accepts any IOutputPosiStrutRecord and copies both lists into
 * new Lists, and Clone passes the current record to it.
 */
using System;
using System.Collections.Generic;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputPosiStrutRecord : IOutputPosiStrutRecord
    {
        public OutputPosiStrutRecord()
        {
        }

        /// <summary>
        /// Points and ZPositions must be non-null, because the List constructor throws
        /// ArgumentNullException when given a null collection.
        /// </summary>
        public OutputPosiStrutRecord(IOutputPosiStrutRecord copyRecord)
        {
            Id = copyRecord.Id;
            MatchingId = copyRecord.MatchingId;
            // The new list holds the same Point2 objects as the source, so only the list itself is
            // separate.
            Points = new List<Point2>(copyRecord.Points);
            Angle = copyRecord.Angle;
            Type = copyRecord.Type;
            ZPositions = new List<double>(copyRecord.ZPositions);
        }

        public long Id { get; set; }
        public int MatchingId { get; set; }
        public List<Point2> Points { get; set; }
        public double Angle { get; set; }
        public string Type { get; set; }
        public List<double> ZPositions { get; set; }

        public IOutputAssemblyFeature Clone()
        {
            return new OutputPosiStrutRecord(this);
        }
    }
}
