namespace LormeNix.Administration.DataAccess.Calculations
{
    using System.Data;
    using System.Collections.Generic;
    using BusinessEntities.Calculations;

    /// <summary>
    /// A Factory class to create <see cref="DataTable"/> from <see cref="CellValue"/>
    /// </summary>
    public class CellValueDataTableFactory
    {
        /// <summary>
        /// Create a DataTable using the specified one-to-one relationship for cell and value
        /// </summary>
        /// <param name="entities">The cell values.</param>        
        /// <returns>A DataTable from the specified cellValues.</returns>
        public static DataTable CreateDataTable(IEnumerable<CellValue> entities)
        {
            DataTable cellValueTable = new DataTable();
            // A null sequence returns null rather than an empty table.
            if (entities == null)
            {
                return null;
            }

            // DataTable column arrangement must be same as in the SQL function [CellValuesType]
            cellValueTable.Columns.Add("[CellValuesID]", typeof(System.Guid));
            cellValueTable.Columns.Add("[LayerID]", typeof(System.Guid));
            cellValueTable.Columns.Add("[ColumnID]", typeof(System.Guid));
            cellValueTable.Columns.Add("[RowID]", typeof(System.Guid));
            cellValueTable.Columns.Add("[CellValue]", typeof(System.String));
            cellValueTable.Columns.Add("[RecordVersion]", typeof(System.Data.SqlTypes.SqlBinary));

            foreach (CellValue cellValue in entities)
            {
                cellValueTable.Rows.Add(
                    cellValue.Id,
                    cellValue.LayerValueId,
                    cellValue.ColumnValueId,
                    cellValue.RowValueId,
                    cellValue.Value,
                    cellValue.TimeStamp);
            }

            return cellValueTable;
        }
    }
}
