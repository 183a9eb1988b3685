/*
 * Describes another assembly that meets this one: its label and type, the member's internal name,
 * a bracket id and a list of elevation points. It is a serializable feature record. Clone copies
 * it through IOutputAssemblyFeature, like the connector, fastener, jig rake and joint records.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputIntersectingAssemblyRecord : IOutputIntersectingAssemblyRecord
    {
        public OutputIntersectingAssemblyRecord()
        {
        }

        public OutputIntersectingAssemblyRecord(OutputIntersectingAssemblyRecord outputIntersecting)
        {
            IntersectingLabel = outputIntersecting.IntersectingLabel;
            IntersectingType = outputIntersecting.IntersectingType;
            MemberInternalName = outputIntersecting.MemberInternalName;
            BracketId = outputIntersecting.BracketId;
            // The elevation points are copied into a new List of new Point3 objects, so the copy
            // can be edited independently. A null list stays null, and each entry must be
            // non-null.
            ElevationLocationList = outputIntersecting.ElevationLocationList?.Select(p => new Point3(p)).ToList();
            Id = outputIntersecting.Id;
            MatchingId = outputIntersecting.MatchingId;
        }

        public string IntersectingType { get; set; }

        public string IntersectingLabel { get; set; }

        public string MemberInternalName { get; set; }

        public int BracketId { get; set; }

        public IEnumerable<Point3> ElevationLocationList { get; set; }

        public long Id { get; set; }

        public int MatchingId { get; set; }

        /// <summary>
        /// Returns a new instance built by the copy constructor, which copies members in a
        /// different order from their declarations but covers all seven.
        /// </summary>
        public IOutputAssemblyFeature Clone()
        {
            return new OutputIntersectingAssemblyRecord(this);
        }
    }
}
