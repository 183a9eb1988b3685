/*
 * Holds the output data for one nailing line: the nail type, length and diameter, the maximum
 * spacing, the end gap, an external flag, a 3D line and identifiers, all as settable properties.
 * The copy constructor copies a record field by field, and Clone returns that copy typed as
 * IOutputAssemblyFeature.
 */
using System;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputNailingLineRecord : IOutputNailingLineRecord
    {
        public OutputNailingLineRecord()
        {
        }

        /// <summary>
        /// The source must be non-null, because its members are read directly. Value and string
        /// properties are assigned as they are.
        /// </summary>
        public OutputNailingLineRecord(OutputNailingLineRecord nailingLineRecord)
        {

            this.NailType = nailingLineRecord.NailType;
            this.Length = nailingLineRecord.Length;
            this.Diameter = nailingLineRecord.Diameter;
            this.MemberInternalHead = nailingLineRecord.MemberInternalHead;
            this.MaximumNailSpacing = nailingLineRecord.MaximumNailSpacing;
            // The line is rebuilt through the Line3 copy constructor, so the copy gets its own
            // line object. A null line stays null.
            this.NailLine = nailingLineRecord.NailLine is null ? null : new Line3(nailingLineRecord.NailLine);
            this.Id = nailingLineRecord.Id;
            this.MatchingId = nailingLineRecord.MatchingId;
            this.NailingEndGap = nailingLineRecord.NailingEndGap;
            this.IsExternalNailingLine = nailingLineRecord.IsExternalNailingLine;
        }

        public string NailType { get; set; }
        public double Length { get; set; }
        public double Diameter { get; set; }
        public string MemberInternalHead { get; set; }
        public double MaximumNailSpacing { get; set; }
        public Line3 NailLine { get; set; }
        public long Id { get; set; }
        public int MatchingId { get; set; }
        public double NailingEndGap { get; set; }
        public bool IsExternalNailingLine { get; set; }

        public IOutputAssemblyFeature Clone()
        {
            return new OutputNailingLineRecord(this);
        }
    }
}
