/*
 * Holds order and project metadata for output. This covers the identifiers, names and references
 * for the order, project, transaction and structure, along with a delivery pack id, delivery and
 * production groups, and a priority. Every property is a long or a string, so the field-by-field
 * copy constructor yields a copy that shares no mutable state with its source. Clone returns that
 * copy as IOutputOrderRecord rather than as an assembly feature.
 */
using System;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputOrderRecord : IOutputOrderRecord
    {
        public OutputOrderRecord()
        {
        }

        /// <summary>
        /// The source must be non-null. All sixteen properties are copied in declaration order. A
        /// property added to the class must also be added here, or Clone will leave it at its
        /// default.
        /// </summary>
        public OutputOrderRecord(OutputOrderRecord outputOrderRecord)
        {
            this.OrderId = outputOrderRecord.OrderId;
            this.OrderName = outputOrderRecord.OrderName;
            this.JobDisplayName = outputOrderRecord.JobDisplayName;
            this.OrderReference = outputOrderRecord.OrderReference;
            this.OrderTypeName = outputOrderRecord.OrderTypeName;
            this.ProjectId = outputOrderRecord.ProjectId;
            this.ProjectName = outputOrderRecord.ProjectName;
            this.ProjectReference = outputOrderRecord.ProjectReference;
            this.OrderTransactionReference = outputOrderRecord.OrderTransactionReference;
            this.OrderTransactionName = outputOrderRecord.OrderTransactionName;

            this.StructureReference = outputOrderRecord.StructureReference;
            this.StructureName = outputOrderRecord.StructureName;

            this.DeliveryPackId = outputOrderRecord.DeliveryPackId;
            this.DeliveryGroup = outputOrderRecord.DeliveryGroup;
            this.ProductionGroup = outputOrderRecord.ProductionGroup;
            this.OrderPriority = outputOrderRecord.OrderPriority;
        }

        public long OrderId { get; set; }
        public string OrderName { get; set; }
        public string JobDisplayName { get; set; }
        public string OrderReference { get; set; }
        public string OrderTypeName { get; set; }
        public long ProjectId { get; set; }
        public string ProjectName { get; set; }
        public string ProjectReference { get; set; }
        public string OrderTransactionReference { get; set; }
        public string OrderTransactionName { get; set; }
        public string StructureReference { get; set; }
        public string StructureName { get; set; }
        public long DeliveryPackId { get; set; }
        public string DeliveryGroup { get; set; }
        public string ProductionGroup { get; set; }
        public long OrderPriority { get; set; }

        public IOutputOrderRecord Clone()
        {
            return new OutputOrderRecord(this);
        }
    }
}
