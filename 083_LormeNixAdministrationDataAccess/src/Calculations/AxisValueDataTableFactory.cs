namespace LormeNix.Administration.DataAccess.Calculations
{
    using System.Data.SqlTypes;
    using System.Data;
    using System;
    using System.Linq;
    using BusinessEntities.Calculations;
    using Infrastructure.Entity;

    /// <summary>
    /// A Factory class to create <see cref="DataTable"/> from <see cref="AxisValue"/>
    /// </summary>
    public class AxisValueDataTableFactory
    {
        /// <summary>
        /// Creates a DataTable using the specified axis entities
        /// </summary>
        /// <param name="axisValues">The axis.</param>
        /// <param name="entityParentInfoCollection">The entity's parent info collection</param>
        /// <returns>A DataTable from the specified axis values</returns>
        public static DataTable CreateDataTable(AxisValue[] axisValues, EntityParentInfo[] entityParentInfoCollection)
        {
            // The bracketed column names are only labels; SQL Server matches the table-valued
            // parameter by column position.
            DataTable facilityAxisValueTable = new DataTable();
            
            // DataTable coulmn arrangement must be same as in the database
            facilityAxisValueTable.Columns.Add("[AxisValuesId]", typeof(System.Guid));
            facilityAxisValueTable.Columns.Add("[AxisDefinitionsId]", typeof(Guid));
            facilityAxisValueTable.Columns.Add("[AxisValue]", typeof(String));
            facilityAxisValueTable.Columns.Add("[AxisOrder]", typeof(Int32));

            // consulting a lookup table of parents infos while creating data table
            var entityParentInfoLookup = entityParentInfoCollection != null ? entityParentInfoCollection.ToLookup(e => e.EntityId) : Enumerable.Empty<EntityParentInfo>().ToLookup(x => default(Guid));

            foreach (AxisValue axisValue in axisValues)
            {
                // need to fetch the parent id to store to database
                Guid axisDefinitionId = Guid.Empty;
                // Only the first parent entry for an id is used, so duplicates in the parent info
                // collection are ignored.
                EntityParentInfo entityParentinfo = entityParentInfoLookup[axisValue.Id].FirstOrDefault();

                // A value without parent info, or a null collection, is written with Guid.Empty as
                // its axis definition id.
                if (entityParentinfo != null)
                {
                    axisDefinitionId = entityParentinfo.ParentId;
                }

                // Argument order must follow the column order above: id, definition id, value,
                // order.
                facilityAxisValueTable.Rows.Add(axisValue.Id, axisDefinitionId, axisValue.Value, axisValue.ItemOrder);
            }

            return facilityAxisValueTable;
        }
    }
}
