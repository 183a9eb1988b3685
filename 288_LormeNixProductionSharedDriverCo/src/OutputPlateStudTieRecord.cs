/*
 * Holds a stud tie on a plate for output: a member type, an on-top flag, an elevation outline, a
 * 3D start point, a depth, a manual-add flag, a material and identifiers. The copy constructor
 * duplicates the outline and the start point and copies the other values directly. Clone returns
 * the copy as IOutputAssemblyFeature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputPlateStudTieRecord : IOutputPlateStudTieRecord
    {
        public OutputPlateStudTieRecord()
        {
        }

        public OutputPlateStudTieRecord(OutputPlateStudTieRecord studTieRecord)
        {
            this.Id = studTieRecord.Id;
            this.MatchingId = studTieRecord.MatchingId;
            this.MemberType = studTieRecord.MemberType;
            this.IsOnTop = studTieRecord.IsOnTop;
            // The points are rebuilt from their X and Y values rather than through a Point2 copy
            // constructor, so only those two coordinates are passed on to the copy. A null polygon
            // stays null.
            this.ElevationPolygon = studTieRecord.ElevationPolygon?.Select(p => new Point2(p.X, p.Y)).ToList();
            // StartPoint gets its own Point3 through the copy constructor. A null start point
            // stays null.
            this.StartPoint = studTieRecord.StartPoint is null ? null : new Point3(studTieRecord.StartPoint);
            this.Depth = studTieRecord.Depth;
            this.IsManuallyAdded = studTieRecord.IsManuallyAdded;
            this.Material = studTieRecord.Material;
        }

        public long Id { get; set; }
        public int MatchingId { get; set; }
        public OutputMemberType MemberType { get; set; }
        public bool IsOnTop { get; set; }
        public List<Point2> ElevationPolygon { get; set; }
        public Point3 StartPoint { get; set; }
        public double Depth { get; set; }
        public bool IsManuallyAdded { get; set; }
        public string Material { get; set; }

        public IOutputAssemblyFeature Clone()
        {
            return new OutputPlateStudTieRecord(this);
        }
    }
}
