/*
 * Holds a receptacle record for output, on top of the obstruction fields it inherits. It adds
 * vertical and horizontal tolerances and their offsets, a routing tolerance flag, attached and
 * primary flags, a material name and stud marking text. The copy constructor lets the base copy
 * constructor copy the inherited fields, then copies these directly.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputReceptacleRecord : OutputAssemblyObstructionRecord, IOutputReceptacleRecord
    {
        public OutputReceptacleRecord()
        {
        }
        /// <summary>
        /// base(receptacleRecord) runs first, so the inherited fields are set before the
        /// receptacle-specific ones.
        /// </summary>
        public OutputReceptacleRecord(OutputReceptacleRecord receptacleRecord): base (receptacleRecord)
        {
            this.VerticalTolerance = receptacleRecord.VerticalTolerance;
            this.HorizontalTolerance = receptacleRecord.HorizontalTolerance;
            this.ToleranceVerticalOffset = receptacleRecord.ToleranceVerticalOffset;
            this.ToleranceHorizontalOffset = receptacleRecord.ToleranceHorizontalOffset;
            this.IncludeRoutingTolerance = receptacleRecord.IncludeRoutingTolerance;
            this.IsAttached = receptacleRecord.IsAttached;
            this.IsPrimary = receptacleRecord.IsPrimary;
            this.MaterialName = receptacleRecord.MaterialName;
            this.StudMarkingText = receptacleRecord.StudMarkingText;
        }
        public float VerticalTolerance { get; set; }
        public float HorizontalTolerance { get; set; }
        public float ToleranceVerticalOffset { get; set; }
        public float ToleranceHorizontalOffset { get; set; }
        public bool IncludeRoutingTolerance { get; set; }
        public bool IsAttached { get; set; }
        public bool IsPrimary { get; set; }
        public string MaterialName { get; set; }
        public string StudMarkingText { get; set; }
        /// <summary>
        /// This Clone hides the inherited one rather than overriding it. A call through an
        /// OutputAssemblyObstructionRecord variable does not run this method.
        /// </summary>
        public new IOutputAssemblyFeature Clone()
        {
            return new OutputReceptacleRecord(this);
        }
    }
}
