using System;
using System.Data;

namespace LormeNix.Production.Output.ProductionItemObjects
{
    /// <summary>
    /// The dataset the output plug-ins fill: the job's items (dtItemObject) and the items merged by
    /// match key (dtConsolidatedItemObject), each row an item with its keys.
    /// </summary>
    public static class ItemObjectDatabaseHelper
    {
        public static DataSet CreateItemObjectDataSet()
        {
            var dataset = new DataSet();
            AddItemObjectTable(dataset, "dtItemObject");
            AddItemObjectTable(dataset, "dtConsolidatedItemObject");
            return dataset;
        }

        /// <summary>
        /// Adds the table of items under the name, unless the dataset has it already.
        /// </summary>
        public static DataTable AddItemObjectTable(DataSet dataset, string tableName)
        {
            if (dataset.Tables.Contains(tableName))
                return dataset.Tables[tableName];
            DataTable table = dataset.Tables.Add(tableName);
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("DesignId", typeof(Guid));
            table.Columns.Add("MatchKey", typeof(string));
            table.Columns.Add("SortKey", typeof(string));
            table.Columns.Add("FamilyMember", typeof(string));
            table.Columns.Add("Item", typeof(object));
            return table;
        }
    }
}
