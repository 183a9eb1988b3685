using System.Collections.Generic;

namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// A table of an entity's data that a view shows under the entity's switch (the wood wall's
    /// cutting list): its name, column headers and rows.
    /// </summary>
    public partial class Table : Primitive
    {
        /// <summary>A table shown under the switch (its Mask).</summary>
        public Table(Mask mask)
        {
            Mask = mask;
        }

        public string Name { get; set; }

        public HeaderItemList Headers { get; } = new HeaderItemList();

        public List<TableRow> Rows { get; } = new List<TableRow>();
    }
}
