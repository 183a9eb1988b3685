using System.Data;
using LormeNix.Administration.BusinessEntities.Calculations;
using System.Collections.Generic;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Administration.DataAccess.Calculations
{
    /// <summary>
    /// Creates a DataTable used by Sql Server Bulk copy.
    /// the data table is set up to mimic the table type of axisdefinitions.
    /// </summary>
    public class AxisDefinitionDataTableFactory
    {
        /// <summary>
        /// Creates a datatable for use in Sql Server Bulk Copy
        /// </summary>
        /// <param name="axisDefinitions">Axis Definitions with information on a axis definition</param>
        /// <returns>Axis Definitions datatable with all available data </returns>
        public static DataTable CreateDataTable(IEnumerable<AxisDefinition> axisDefinitions)
        {
            // Columns are added in the order of the table type and rows are filled by position, so
            // this order and the order of values below must stay in step with the table type.
            DataTable axisDefinitionDataTable = new DataTable();
            // The brackets are part of each DataTable column name; any mapping by column name must
            // use the bracketed form.
            axisDefinitionDataTable.Columns.Add("[AxisDefinitionsId]", typeof(System.Guid));
            axisDefinitionDataTable.Columns.Add("[MatricesId]", typeof(System.Guid));
            axisDefinitionDataTable.Columns.Add("[DataType]", typeof(System.Byte));
            axisDefinitionDataTable.Columns.Add("[AxisType]", typeof(System.Byte));
            axisDefinitionDataTable.Columns.Add("[AxisTitle]", typeof(System.String));
            axisDefinitionDataTable.Columns.Add("[SelectionType]", typeof(System.Byte));
            axisDefinitionDataTable.Columns.Add("[RangeType]", typeof(System.Byte));
            axisDefinitionDataTable.Columns.Add("[EntityTypeGroupId]", typeof(System.Guid));
            // An empty sequence yields a table with columns and no rows. A null EntityTypeGroupID
            // is stored in that column as a null value.
            foreach (AxisDefinition axisDefinition in axisDefinitions)
            {
                axisDefinitionDataTable.Rows.Add(new object[]
                {
                axisDefinition.Id,
                axisDefinition.MatricesId,
                axisDefinition.DataType,
                axisDefinition.AxisType,
                axisDefinition.AxisTitle,
                axisDefinition.SelectionType,
                axisDefinition.RangeType,
                axisDefinition.EntityTypeGroupID
                });
            }
            return axisDefinitionDataTable;
        }
    }
}
