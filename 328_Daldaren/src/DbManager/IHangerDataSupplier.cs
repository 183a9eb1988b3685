namespace Daldaren.DbManager
{
    /// <summary>
    /// Supplies hanger and connector data to a ConnectorDataSet, loading it with Fill and writing
    /// it back with the Update overloads.
    /// </summary>
    public interface IHangerDataSupplier
    {
        /// <summary>
        /// fills the specified call out data into the data set
        /// </summary>
        /// <param name="cds">the connector data set.</param>
        void Fill(ConnectorDataSet cds);
        /// <summary>
        /// Updates the connectordataset
        /// </summary>
        /// <param name="cds"></param>
        void Update(ConnectorDataSet cds);

        /// <summary>
        /// Updates the ConnectorCostAdjustmentDataTable
        /// </summary>
        /// <param name="caTableToUpdate">The table to be updated</param>
        void Update(ConnectorDataSet.ConnectorCostAdjustmentDataTable caTableToUpdate);
    }
}
