using System;
using System.Data;

namespace Daldaren.DbManager
{
    /// <summary>
    /// The data set that an IHangerDataSupplier fills with hanger and connector data, with its
    /// connector cost adjustment table.
    /// </summary>
    [Serializable]
    public class ConnectorDataSet : DataSet
    {
        public ConnectorDataSet()
        {
            Tables.Add(new ConnectorCostAdjustmentDataTable());
        }

        public ConnectorCostAdjustmentDataTable ConnectorCostAdjustment
        {
            get { return (ConnectorCostAdjustmentDataTable)Tables["ConnectorCostAdjustment"]; }
        }

        /// <summary>
        /// The cost adjustments of connectors.
        /// </summary>
        [Serializable]
        public class ConnectorCostAdjustmentDataTable : DataTable
        {
            public ConnectorCostAdjustmentDataTable()
                : base("ConnectorCostAdjustment")
            {
            }
        }
    }
}
