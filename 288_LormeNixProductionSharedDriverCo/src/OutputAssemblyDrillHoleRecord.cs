/*
 * Describes a drill hole as an assembly feature: diameter, the line it follows, a description of
 * what it intersects, and ids. Clone goes through the copy constructor, which gives the copy its
 * own Line3 rather than sharing the source's.
 */
using System;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputAssemblyDrillHoleRecord : IOutputAssemblyDrillHoleRecord
    {
        #region Construction

        public OutputAssemblyDrillHoleRecord() { }

        public OutputAssemblyDrillHoleRecord(OutputAssemblyDrillHoleRecord assemblyDrillHoleRecord)
        {
            Diameter = assemblyDrillHoleRecord.Diameter;
            IntersectingItemDescription = assemblyDrillHoleRecord.IntersectingItemDescription;
            MemberInternalStart = assemblyDrillHoleRecord.MemberInternalStart;
            // A null line stays null; otherwise a new Line3 is built from the source, so later
            // changes to one record's line do not reach the other.
            DrillLine = assemblyDrillHoleRecord.DrillLine == null ? null : new Line3( assemblyDrillHoleRecord.DrillLine );
            Id = assemblyDrillHoleRecord.Id;
            MatchingId = assemblyDrillHoleRecord.MatchingId;
        }

        #endregion

        #region IOutputAssemblyDrillHoleRecord Driver Implementation

        public double Diameter { get; set; }

        public string IntersectingItemDescription { get; set; }

        public string MemberInternalStart { get; set; }

        public Line3 DrillLine { get; set;}

        public long Id { get; set; }

        public int MatchingId { get; set; }

        #endregion
        #region IOutputAssemblyFeature Implementation

        public IOutputAssemblyFeature Clone()
        {
            return new OutputAssemblyDrillHoleRecord( this );
        }

        #endregion

    }
}
