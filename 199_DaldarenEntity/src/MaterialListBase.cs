using System;
using Daldaren.DisplayProperties;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>
    /// The base of the material lists: a table with a title, a header row of columns and one row
    /// per entry, which a list fills from its own entries on Refresh.
    /// </summary>
    [Serializable]
    public abstract class MaterialListBase : EntityBase, IMaterialList
    {
        private string[][] _rows = new string[0][];

        /// <summary>
        /// The id shared by the lists made together.
        /// </summary>
        public Guid GroupingID { get; set; }

        protected abstract MaterialListPropertiesBase BaseProperties { get; }

        protected abstract Mask MaterialListMask { get; }

        protected abstract string Title { get; }

        /// <summary>
        /// The columns, in order.
        /// </summary>
        protected abstract Enum[] HeaderTypes { get; }

        protected abstract bool UseDynamicHeaders { get; }

        protected abstract int MaterialCount { get; }

        protected abstract int ListCount { get; }

        protected abstract string GetEntry(int row, Enum column);

        protected abstract OptiFont CellFont { get; }

        protected abstract OptiFont LayoutCellFont { get; }

        public abstract OptiFont LayoutFont { get; set; }

        /// <summary>
        /// The table's rows as the last Refresh made them: the header, then one row per entry.
        /// </summary>
        protected string[][] Rows
        {
            get { return _rows; }
        }

        /// <summary>
        /// Rebuilds the table's rows from the list's columns and entries.
        /// </summary>
        public void Refresh()
        {
            Enum[] columns = HeaderTypes;
            int count = ListCount;
            string[][] rows = new string[count + 1][];
            rows[0] = Array.ConvertAll(columns, c => c.ToString());
            for (int row = 0; row < count; row++)
                rows[row + 1] = Array.ConvertAll(columns, c => GetEntry(row, c));
            _rows = rows;
        }

        /// <summary>
        /// Called once a job is read; a list keeps itself (no delete) and reports success.
        /// </summary>
        public virtual bool CleanUpAfterJobLoad(out bool delete)
        {
            delete = false;
            return true;
        }
    }
}
