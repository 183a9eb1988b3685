/*
 * Holds a nailing record for output: the nail type, length and diameter, the MemberInternalHead
 * and MemberInternalTail strings, several 3D nail lines, an end gap and identifiers. The copy
 * constructor builds a copy with its own lines, and Clone returns it as IOutputAssemblyFeature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputNailingRecord : IOutputNailingRecord
    {
        public OutputNailingRecord()
        {
        }

        public OutputNailingRecord(OutputNailingRecord nailingRecord)
        {

            this.NailType = nailingRecord.NailType;
            this.Length = nailingRecord.Length;
            this.Diameter = nailingRecord.Diameter;
            this.MemberInternalHead = nailingRecord.MemberInternalHead;
            this.MemberInternalTail = nailingRecord.MemberInternalTail;
            // Each line is copied into a new Line3, and the result is stored as a List, so later
            // changes to the source sequence or its lines do not reach the copy. For example, a
            // source with two lines yields a new list of two new Line3 objects. A null list stays
            // null.
            this.NailLineList = nailingRecord.NailLineList?.Select(line => new Line3(line)).ToList();
            this.Id = nailingRecord.Id;
            this.MatchingId = nailingRecord.MatchingId;
            this.NailingEndGap = nailingRecord.NailingEndGap;
        }

        public string NailType { get; set; }
        public double Length { get; set; }
        public double Diameter { get; set; }
        public string MemberInternalHead { get; set; }
        public string MemberInternalTail { get; set; }
        public IEnumerable<Line3> NailLineList { get; set; }
        public long Id { get; set; }
        public int MatchingId { get; set; }
        public double NailingEndGap { get; set; }

        public IOutputAssemblyFeature Clone()
        {
            return new OutputNailingRecord(this);
        }
    }
}
