/*
 * Records one fastener as a serializable assembly feature: its name, type and id, its size, the
 * member ends it relates to, the intersecting assembly type, spacing and end-gap values, and an
 * optional nail line. Clone returns a separate copy through IOutputAssemblyFeature, so fasteners
 * can be copied alongside the other feature records in this document that share that interface.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputFastenerRecord : IOutputFastenerRecord
    {
        public OutputFastenerRecord()
        {
        }

        /// <summary>
        /// The source must not be null. Strings and numbers are assigned directly. NailLine is the
        /// only member rebuilt as a new object, so the copy and the source never share a Line3
        /// instance.
        /// </summary>
        public OutputFastenerRecord(OutputFastenerRecord fastenerRecord)
        {
            FastenerName = fastenerRecord.FastenerName;
            FastenerType = fastenerRecord.FastenerType;
            FastenerId = fastenerRecord.FastenerId;
            Length = fastenerRecord.Length;
            Diameter = fastenerRecord.Diameter;
            MemberInternalStart = fastenerRecord.MemberInternalStart;
            MemberInternalEnd = fastenerRecord.MemberInternalEnd;
            IntersectingAssemblyTypeName = fastenerRecord.IntersectingAssemblyTypeName;
            FactoryFitted = fastenerRecord.FactoryFitted;
            MaxFastenerSpacing = fastenerRecord.MaxFastenerSpacing;
            // A null nail line stays null instead of being passed to the Line3 constructor, so a
            // fastener without one still copies.
            NailLine = fastenerRecord.NailLine == null ? null : new Line3(fastenerRecord.NailLine);
            Id = fastenerRecord.Id;
            MatchingId = fastenerRecord.MatchingId;
            FastenerEndGap = fastenerRecord.FastenerEndGap;
        }

        public string FastenerName { get; set; }

        public FastenersType FastenerType { get; set; }

        public string FastenerId { get; set; }

        public double Length { get; set; }

        public double Diameter { get; set; }

        public string MemberInternalStart { get; set; }

        public string MemberInternalEnd { get; set; }

        public string IntersectingAssemblyTypeName { get; set; }

        public int FactoryFitted { get; set; }

        public double MaxFastenerSpacing { get; set; }

        public Line3 NailLine { get; set; }

        public long Id { get; set; }

        public int MatchingId { get; set; }

        public double FastenerEndGap { get; set; }

        /// <summary>
        /// Goes through the copy constructor, so anything missing from that constructor is missing
        /// from every clone.
        /// </summary>
        public IOutputAssemblyFeature Clone()
        {
            return new OutputFastenerRecord(this);
        }
    }
}
