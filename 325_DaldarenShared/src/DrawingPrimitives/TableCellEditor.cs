using System;
using System.Collections.Generic;

namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// A table cell the user picks a value for from a list (an entity manager puts one in an
    /// elevation table's row; the elevation details grid shows it as a combo box, and hands a new
    /// one back with the chosen index when the user changes it): the choices, the one chosen and
    /// the cell's name.
    /// </summary>
    [Serializable]
    public class TableCellEditor
    {
        public TableCellEditor(int currentSelection, IEnumerable<string> items, string name)
        {
            CurrentSelection = currentSelection;
            Items = items != null ? new List<string>(items) : new List<string>();
            Name = name;
        }

        /// <summary>The index of the chosen item (-1 for none).</summary>
        public int CurrentSelection { get; set; }

        /// <summary>The choices shown, in order.</summary>
        public List<string> Items { get; }

        /// <summary>The cell's name, by which the entity manager knows which value changed.</summary>
        public string Name { get; }

        public override string ToString()
        {
            return CurrentSelection >= 0 && CurrentSelection < Items.Count ? Items[CurrentSelection] : string.Empty;
        }
    }
}
