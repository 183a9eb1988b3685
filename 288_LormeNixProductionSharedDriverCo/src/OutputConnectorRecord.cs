/*
 * Holds one connector's data as a serializable record behind IOutputConnectorRecord. Clone and the
 * copy constructor together produce a separate copy of the record.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputConnectorRecord : IOutputConnectorRecord
    {
        public OutputConnectorRecord()
        {
        }

        public OutputConnectorRecord(OutputConnectorRecord outputConnectorRecord)
        {
            ProductName = outputConnectorRecord.ProductName;
            ConnectorType = outputConnectorRecord.ConnectorType;
            // Each side point is rebuilt as a new Point2, so the copy does not hold the source's
            // point objects. A null side stays null instead of being passed to the Point2
            // constructor.
            LeftSide = outputConnectorRecord.LeftSide == null ? null : new Point2(outputConnectorRecord.LeftSide);
            RightSide = outputConnectorRecord.RightSide == null ? null : new Point2(outputConnectorRecord.RightSide);
            Id = outputConnectorRecord.Id;
            MatchingId = outputConnectorRecord.MatchingId;
        }

        public string ProductName { get; set; }

        public string ConnectorType { get; set; }

        public Point2 LeftSide { get; set; }

        public Point2 RightSide { get; set; }

        public long Id { get; set; }

        public int MatchingId { get; set; }

        /// <summary>
        /// The result is typed as IOutputAssemblyFeature, so a holder of that interface can copy
        /// the connector without knowing its concrete class.
        /// </summary>
        public IOutputAssemblyFeature Clone()
        {
            return new OutputConnectorRecord(this);
        }
    }
}
