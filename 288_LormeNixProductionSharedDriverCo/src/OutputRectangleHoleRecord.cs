/*
 * Holds a rectangular hole for output: an intersecting item description, a MemberInternalStart
 * string, a list of 3D coordinates, a direction point and identifiers. The copy constructor
 * rebuilds every point as a new Point3, and Clone returns the copy as IOutputAssemblyFeature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputRectangleHoleRecord : IOutputRectangleHoleRecord
    {
        public OutputRectangleHoleRecord()
        {
        }

        public OutputRectangleHoleRecord(OutputRectangleHoleRecord rectangleHoleRecord)
        {
            this.IntersectingItemDescription = rectangleHoleRecord.IntersectingItemDescription;
            this.MemberInternalStart = rectangleHoleRecord.MemberInternalStart;
            // The coordinates are copied into a new List of new Point3 objects, so the copy's
            // points are its own. A null list stays null.
            this.CoordinateList = rectangleHoleRecord.CoordinateList?.Select(p => new Point3(p)).ToList();
            // The direction point gets its own Point3. A null point stays null.
            this.DirectionPoint = rectangleHoleRecord.DirectionPoint is null ? null : new Point3(rectangleHoleRecord.DirectionPoint);
            this.Id = rectangleHoleRecord.Id;
            this.MatchingId = rectangleHoleRecord.MatchingId;
        }

        public string IntersectingItemDescription { get; set; }
        public string MemberInternalStart { get; set; }
        public IEnumerable<Point3> CoordinateList { get; set; }
        public Point3 DirectionPoint { get; set; }
        public long Id { get; set; }
        public int MatchingId { get; set; }

        public IOutputAssemblyFeature Clone()
        {
            return new OutputRectangleHoleRecord(this);
        }
    }
}
