using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace LormeNix.Production.Output.ProductionItemObjects
{
    public static class ItemObjectHelpers
    {
        /// <summary>
        /// The items of the named table, in row order; rows that hold no item object are skipped.
        /// </summary>
        public static List<ItemObject> GenerateListForItemObjectCollection(DataSet dataset, string tableName)
        {
            return dataset.Tables[tableName].AsEnumerable().Select(r => r["Item"]).OfType<ItemObject>().ToList();
        }
    }
}
