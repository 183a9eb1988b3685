using System;

namespace Daldaren.UI
{
    /// <summary>
    /// A column of an entity list; the columns are shown in their ColumnOrder.
    /// </summary>
    [Serializable]
    public class EntityListColumn
    {
        public int ColumnOrder { get; set; }
    }
}
