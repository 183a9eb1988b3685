/*
 * Holds production tracking values for output: a workstation id, a work type, a labour unit
 * string, and setup and construction production values. The copy constructor assigns each of the
 * five properties directly from the source. Clone returns the copy as IOutputProductionTracking.
 */
using System;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputProductionTracking : IOutputProductionTracking
    {
        public OutputProductionTracking()
        {
        }

        /// <summary>
        /// The source must be non-null. Nothing is validated here, so zero or negative production
        /// values pass through unchanged.
        /// </summary>
        public OutputProductionTracking(OutputProductionTracking productionTracking)
        {
            this.ProductionWorkstationId = productionTracking.ProductionWorkstationId;
            this.WorkType = productionTracking.WorkType;
            this.LabourUnit = productionTracking.LabourUnit;
            this.SetupProductionValue = productionTracking.SetupProductionValue;
            this.ConstructionProductionValue = productionTracking.ConstructionProductionValue;
        }

        public int ProductionWorkstationId { get; set; }
        public ProductionWorkType WorkType { get; set; }
        public string LabourUnit { get; set; }
        public double SetupProductionValue { get; set; }
        public double ConstructionProductionValue { get; set; }

        public IOutputProductionTracking Clone()
        {
            return new OutputProductionTracking(this);
        }
    }
}
