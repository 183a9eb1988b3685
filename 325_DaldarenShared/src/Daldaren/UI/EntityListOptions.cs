using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Daldaren.UI
{
    /// <summary>
    /// The saved layout of an entity list (the truss synchronisation list and its kin): one
    /// EntityListColumn per column of the list view, with its order, visibility, width and header.
    /// </summary>
    [Serializable]
    public partial class EntityListOptions
    {
        public List<EntityListColumn> ColumnsData { get; set; } = new List<EntityListColumn>();

        /// <summary>
        /// Lays the list view's columns out as the data says: each column's width (0 hides it) and
        /// its display order; with setHeaders the saved header texts are put back too. Data for a
        /// column the list view does not have is skipped.
        /// </summary>
        public void ApplySettings(ListView listView, bool setHeaders)
        {
            if (listView == null)
                return;

            List<EntityListColumn> ordered = new List<EntityListColumn>(ColumnsData);
            ordered.Sort();

            listView.BeginUpdate();
            try
            {
                int displayIndex = 0;
                foreach (EntityListColumn column in ordered)
                {
                    if (column.ColumnIndex < 0 || column.ColumnIndex >= listView.Columns.Count)
                        continue;
                    ColumnHeader header = listView.Columns[column.ColumnIndex];
                    if (setHeaders && !string.IsNullOrEmpty(column.ColumnHeader))
                        header.Text = column.ColumnHeader;
                    header.Width = column.ColumnVisibility ? column.ColumnWidth : 0;
                    header.DisplayIndex = Math.Min(displayIndex++, listView.Columns.Count - 1);
                }
            }
            finally
            {
                listView.EndUpdate();
            }
        }
    }

    /// <summary>
    /// A program setting that holds an entity list's layout (an entity list applies it on start,
    /// and puts its current layout back into it when it saves).
    /// </summary>
    public interface IOptionsProperties
    {
        EntityListOptions Options { get; set; }
    }
}
